/*
 * One registered sound: its clip and the audio that last played it.
 */
using Hellmade.Sound;
using UnityEngine;

namespace CommonWorkFlow.SoundManager
{
    public struct SoundDemoAudioData
    {
        public AudioClip audioclip;
        public Audio audio;
    }
}
