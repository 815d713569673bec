/*
 * Keeps a process-wide table of audio clips keyed by string id and plays them through
 * EazySoundManager as sounds, looping music or UI sounds. Awake fills the table from every
 * AudioClip under the Resources "sound" folder, keyed by clip name, and AddSoundDemoAudioData can
 * register more under any id. Each play call stores the returned Audio handle back into its
 * record. The volume setters push a value to EazySoundManager and save it to PlayerPrefs under a
 * matching key, and isAllVolumeOn reads the global one back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Hellmade.Sound;

namespace CommonWorkFlow.SoundManager
{
    public class MSoundManager : MonoBehaviour
    {
        void Awake()
        {
            AddAllSoundDemoAudioData();
        }
        
        /// <summary>
        /// Static, so every instance and every static call share one table; a second MSoundManager
        /// reloading the folder overwrites entries by name instead of failing.
        /// </summary>
        static Dictionary<string, SoundDemoAudioData> soundDemoAudioDatas = new Dictionary<string, SoundDemoAudioData>();
        
        /// <summary>
        /// Uses Dictionary.Add, so registering an id that is already present, including a clip name
        /// loaded from Resources, throws ArgumentException.
        /// </summary>
        public static  void AddSoundDemoAudioData(string _strID, AudioClip _dataAudioClip)
        {
            SoundDemoAudioData _cSoundDemoAudioData = new SoundDemoAudioData();
            _cSoundDemoAudioData.audioclip = _dataAudioClip;
            soundDemoAudioDatas.Add(_strID, _cSoundDemoAudioData);
        }

        //加载所有声音
        public static void AddAllSoundDemoAudioData()
        {
            AudioClip[] _ls = Resources.LoadAll<AudioClip>("sound");
            
            for(int i=0;i< _ls.Length; i++)
            {
                SoundDemoAudioData _cSoundDemoAudioData = new SoundDemoAudioData();
                _cSoundDemoAudioData.audioclip = _ls[i];
                // Indexer assignment replaces any existing entry, so when two clips share a name
                // the last one loaded is kept.
                soundDemoAudioDatas[_ls[i].name] = _cSoundDemoAudioData;
            }
        }
       

        public static void PlaySound(string _strID, float vol = 1)
        {
            // Unknown ids are logged and ignored instead of throwing.
            if(!soundDemoAudioDatas.ContainsKey(_strID))
            {
                Debug.LogError("音乐列表不存在Key:"+ _strID);
                return;
            }
            SoundDemoAudioData _cSoundDemoAudioData = soundDemoAudioDatas[_strID];
            int id = EazySoundManager.PlaySound(_cSoundDemoAudioData.audioclip, vol);
            _cSoundDemoAudioData.audio = EazySoundManager.GetAudio(id);
            // Writing the record back under the same key keeps the newest Audio handle in the
            // table, so a later play of the same id replaces the earlier handle.
            soundDemoAudioDatas[_strID] = _cSoundDemoAudioData;
        }

        public static void PlayMusic(string _strID,float vol = 1)
        {
            // The id must already be registered; the dictionary indexer throws
            // KeyNotFoundException otherwise.
            SoundDemoAudioData _cSoundDemoAudioData = soundDemoAudioDatas[_strID];
            int id = EazySoundManager.PlayMusic(_cSoundDemoAudioData.audioclip, vol);
            _cSoundDemoAudioData.audio = EazySoundManager.GetAudio(id);
            _cSoundDemoAudioData.audio.Loop = true;
            soundDemoAudioDatas[_strID] = _cSoundDemoAudioData;
        }

        public static void PlayUISound(string _strID, float vol = 1)
        {
            SoundDemoAudioData _cSoundDemoAudioData = soundDemoAudioDatas[_strID];
           int id= EazySoundManager.PlayUISound(_cSoundDemoAudioData.audioclip, vol);
            _cSoundDemoAudioData.audio = EazySoundManager.GetAudio(id);
            soundDemoAudioDatas[_strID] = _cSoundDemoAudioData;
        }


        public static void StopAllSound()
        {
            // Volume 0 is saved as well, so the muted state persists across sessions; OpenAllSound
            // sets and saves all three back to 1.
            GlobalVolumeChanged(0);
            GlobalMusicVolumeChanged(0);
            GlobalSoundVolumeChanged(0);
        }

        public static void OpenAllSound()
        {
            GlobalVolumeChanged(1);
            GlobalMusicVolumeChanged(1);
            GlobalSoundVolumeChanged(1);
        }

        //切换背景音乐
        public static void SwitchBGM(float value)
        {
            GlobalMusicVolumeChanged(value);
        }

        //切换音效
        public static void SwitchSound(float value)
        {
            GlobalSoundVolumeChanged(value);
        }


        public static void GlobalVolumeChanged(float _value)
        {
            EazySoundManager.GlobalVolume = _value;
            PlayerPrefs.SetFloat("GlobalVolume", _value);
        }

        public static void GlobalMusicVolumeChanged(float _value)
        {
            EazySoundManager.GlobalMusicVolume = _value;
            PlayerPrefs.SetFloat("GlobalBGM", _value);
        }

        public static void GlobalSoundVolumeChanged(float _value)
        {
            EazySoundManager.GlobalSoundsVolume = _value;
            PlayerPrefs.SetFloat("GlobalSound", _value);
        }

        
        public static bool isAllVolumeOn()
        {
            // Defaults to 1 when nothing was saved, so a fresh install counts as on; any saved
            // value other than exactly 1, such as 0.5, returns false.
            return PlayerPrefs.GetFloat("GlobalVolume", 1) == 1;
        }
    }
}
