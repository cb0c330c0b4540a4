/*
 * Keeps saved sound volumes in step with the message bus. On Awake it broadcasts the stored SFX
 * and BGM volumes, and while enabled it writes any volume change on the bus back to
 * PlayerPreferences.
 */
using Core.Messaging;
using UnityEngine;

namespace Core.Loading
{
    public class OptionsSaver : MonoBehaviour
    {
        /// <summary>
        /// Unity calls Awake before OnEnable, so this broadcast happens before the save handlers
        /// subscribe and does not loop back into them.
        /// </summary>
        private void Awake()
        {
            MessageBus.InvokeSetSfxVolume(PlayerPreferences.sfxVolume); 
            MessageBus.InvokeSetBgmVolume(PlayerPreferences.bgmVolume);
        }

        private void OnEnable()
        {
            MessageBus.SetSfxVolume += SaveSfxVolume;
            MessageBus.SetBgmVolume += SaveBgmVolume;
        }

        private void OnDisable()
        {
            MessageBus.SetSfxVolume -= SaveSfxVolume;
            MessageBus.SetBgmVolume -= SaveBgmVolume;
        }

        private void SaveSfxVolume(float volume)
        {
            PlayerPreferences.sfxVolume = volume;
        }

        private void SaveBgmVolume(float volume)
        {
            PlayerPreferences.bgmVolume = volume;
        }
    }
}
