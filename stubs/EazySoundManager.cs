/*
 * Stand-in for Eazy Sound Manager (Hellmade.Sound): plays clips as sounds, music or UI sounds on
 * stand-in AudioSources and keeps the global volumes. Nothing is heard.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Hellmade.Sound
{
    public class Audio
    {
        static int s_NextId;

        internal Audio(AudioClip clip, float volume, AudioSource source)
        {
            AudioID = s_NextId++;
            AudioSource = source;
            source.clip = clip;
            source.volume = volume;
            source.Play();
        }

        public int AudioID { get; private set; }
        public AudioSource AudioSource { get; private set; }

        public bool Loop
        {
            get { return AudioSource.loop; }
            set { AudioSource.loop = value; }
        }
    }

    public static class EazySoundManager
    {
        static readonly Dictionary<int, Audio> s_Audio = new Dictionary<int, Audio>();
        static GameObject s_Host;

        /// <summary>
        /// Only stored: the real manager scales each audio by these, this stub never applies them.
        /// </summary>
        public static float GlobalVolume { get; set; } = 1f;
        public static float GlobalMusicVolume { get; set; } = 1f;
        public static float GlobalSoundsVolume { get; set; } = 1f;

        static int Play(AudioClip clip, float volume)
        {
            if (s_Host == null)
            {
                s_Host = new GameObject("EazySoundManager");
                s_Host.hideFlags = HideFlags.HideAndDontSave;
                Object.DontDestroyOnLoad(s_Host);
            }
            Audio audio = new Audio(clip, volume, s_Host.AddComponent<AudioSource>());
            // Never removed here; the real manager drops finished audio, whose ID then gives null.
            s_Audio[audio.AudioID] = audio;
            return audio.AudioID;
        }

        public static int PlayMusic(AudioClip clip, float volume)
        {
            return Play(clip, volume);
        }

        public static int PlaySound(AudioClip clip, float volume)
        {
            return Play(clip, volume);
        }

        public static int PlayUISound(AudioClip clip, float volume)
        {
            return Play(clip, volume);
        }

        public static Audio GetAudio(int audioID)
        {
            Audio audio;
            return s_Audio.TryGetValue(audioID, out audio) ? audio : null;
        }
    }
}
