/*
 * Static events carry menu button presses and the loading screen's steps. The example host and the
 * tests count FinishedLoading raises to know when a scene has loaded. A raise with no handler
 * attached does nothing.
 */
using System;

namespace Core.Messaging.UI
{
    // messages from and to the menus and the loading screen
    public static class UIMessageBus
    {
        #region events
        public static event Action<int> PlayButton;
        public static event Action MenuButton;
        public static event Action ResetButton;
        public static event Action StartLoading;
        public static event Action<float> UpdateLoadingProgress;
        public static event Action FinishedLoading;
        #endregion

        #region invokers
        // index of the level, 1000+ a side mission, 10000+ a dev scene
        public static void InvokePlayButton(int index) => PlayButton?.Invoke(index);
        public static void InvokeMenuButton() => MenuButton?.Invoke();
        public static void InvokeResetButton() => ResetButton?.Invoke();
        public static void InvokeStartLoading() => StartLoading?.Invoke();
        /// <summary>
        /// In the boot test this reports 0, 0.25, 0.5, 0.75 and 1 after StartLoading, one value per
        /// frame of the scene load.
        /// </summary>
        public static void InvokeUpdateLoadingProgress(float progress) => UpdateLoadingProgress?.Invoke(progress);
        public static void InvokeFinishedLoading() => FinishedLoading?.Invoke();
        #endregion
    }
}
