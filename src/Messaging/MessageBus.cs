/*
 * Static events let the game's systems exchange volume changes and a scene-loading notice without
 * holding references to each other. Each invoker raises its event and does nothing when no handler
 * is attached.
 */
using System;

namespace Core.Messaging
{
    // general messages between the game's systems
    public static class MessageBus
    {
        #region events
        public static event Action<float> SetSfxVolume;
        public static event Action<float> SetBgmVolume;
        public static event Action OnSceneLoading;
        #endregion

        #region invokers
        public static void InvokeSetSfxVolume(float volume) => SetSfxVolume?.Invoke(volume);
        public static void InvokeSetBgmVolume(float volume) => SetBgmVolume?.Invoke(volume);
        public static void InvokeOnSceneLoading() => OnSceneLoading?.Invoke();
        #endregion
    }
}
