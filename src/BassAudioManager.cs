using UnityEngine;

/// <summary>
/// Plays the game's sounds through the AudioSource on its own object.
/// </summary>
public class BassAudioManager : MonoBehaviour
    {
        public static BassAudioManager BAMInstance;

        /// <summary>The clip for each SoundID, indexed by the id's number.</summary>
        public AudioClip[] sounds;

        private AudioSource audioSource;

        /// <summary>True when there is a sound output to play through.</summary>
        public bool DetectsWindowsSoundDevices => audioSource;

        private void Awake()
        {
            BAMInstance = this;
            audioSource = GetComponent<AudioSource>();
        }

        public void PlaySoundExternal(SoundID id)
        {
            audioSource.PlayOneShot(sounds[(int) id]);
        }
    }
