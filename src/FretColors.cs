using UnityEngine;

/// <summary>
/// The five fret colours, in the same order in both arrays: green, red, yellow, blue, orange.
/// Inner colours are the light tint, outer colours the strong one.
/// </summary>
public static class FretColors
    {
        public static readonly Color[] innerColors =
        {
            new Color(0.6f, 1f, 0.6f),
            new Color(1f, 0.6f, 0.6f),
            new Color(1f, 1f, 0.6f),
            new Color(0.6f, 0.7f, 1f),
            new Color(1f, 0.8f, 0.5f)
        };

        public static readonly Color[] outerColors =
        {
            new Color(0f, 0.8f, 0f),
            new Color(0.9f, 0f, 0f),
            new Color(1f, 0.85f, 0f),
            new Color(0f, 0.3f, 1f),
            new Color(1f, 0.5f, 0f)
        };
    }
