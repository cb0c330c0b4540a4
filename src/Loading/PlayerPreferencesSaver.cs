using UnityEngine;

namespace Core.Loading
{
    public class PlayerPreferencesSaver : MonoBehaviour
    {
        #region unity callbacks
        /// <summary>
        /// Unity also calls this when the application quits, so prefs are saved then.
        /// </summary>
        private void OnDestroy()
        {
            // on exit
            // save all the things to playerprefs
            PlayerPreferences.Save();
        }
        #endregion
    }
}
