using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings shared across the game's scenes.
/// </summary>
public class GlobalVariables : MonoBehaviour
    {
        public static GlobalVariables INSTANCE;

        /// <summary>The user's custom pictures by name. Null or empty means none.</summary>
        public Dictionary<string, Sprite> customSprites;

        private void Awake()
        {
            INSTANCE = this;
        }
    }
