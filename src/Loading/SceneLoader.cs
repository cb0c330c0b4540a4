using System.Collections;
using System.Collections.Generic;
using Core.Messaging;
using Core.Messaging.UI;
using Core.Settings;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace Core.Loading
{
    // Loads and unloads scenes (duh)
    public class SceneLoader : MonoBehaviour
    {
        #region scene references
        [SerializeField] private AssetReference persistent;
        [SerializeField] private AssetReference titleScreen;
        [SerializeField] private AssetReference menu;
        [SerializeField] private List<AssetReference> levels;
        [SerializeField] private List<AssetReference> devScenes;
        [SerializeField] private GameObject eventSystem;
        [SerializeField] private GameObject seizureWarning;
        [SerializeField] private GameObject seizureWarningContinue;
        [Header("Side Missions")]
        [SerializeField] private List<AssetReference> sideMissions;
        #endregion

        #region fields and properties
        private float LoadingProgress => Mathf.Clamp01(currentHandle.PercentComplete);
        
        private AsyncOperationHandle<SceneInstance> currentHandle;
        /// <summary>
        /// False until the first menu or level load. The persistent scene's handle is never stored
        /// here, so scene switches never unload it.
        /// </summary>
        private bool hasHandle;
        private AssetReference sceneToLoad;

        #endregion

        #region boot
        // Boot game
        private void Start() { BootGame(); }
        #endregion

        #region event subscriptions
        /// <summary>
        /// Subscribed only while enabled, so the static events hold no reference to a disabled or
        /// destroyed loader.
        /// </summary>
        private void OnEnable()
        {
            UIMessageBus.PlayButton += LoadGame;
            UIMessageBus.MenuButton += LoadMenu;
            // Reset also reloads the menu; the save-state import raises it after reloading prefs.
            UIMessageBus.ResetButton += LoadMenu;
        }

        private void OnDisable()
        {
            UIMessageBus.PlayButton -= LoadGame;
            UIMessageBus.MenuButton -= LoadMenu;
            UIMessageBus.ResetButton -= LoadMenu;
        }
        #endregion
        
        #region load/unload logic
        // Called when the game first starts.
        private void BootGame()
        {
            // load playerpref data
            print("Booting...");
            PlayerPreferences.Load();
            print("Save state loaded.");
            // Returns at once; the language is applied on a later frame, after the rest of
            // BootGame.
            StartCoroutine(WaitForLocalizationManager());
            
            // Runs before lastPlayedVersion is overwritten below, so it and the print still see
            // the previous session's version.
            FollowupHandler.UnlockMissedAchievements();
            print("Handled followup - last played version was " + PlayerPreferences.lastPlayedVersion + ".");
            
            // wait for resolution settings, then apply fullscreen
            StartCoroutine(WaitForResolutionManager());
            
            // set saved version to current
            PlayerPreferences.lastPlayedVersion = Application.version;
            print("New version transferred to savestate: " + Application.version + ".");
            
            // load persistent scene
            LoadScene(persistent);
            print("Loaded persistent scene.");
            
            // destroy preloaded event system
            Destroy(eventSystem);
            
            StartCoroutine(SeizureWarning());
        }
        
        IEnumerator SeizureWarning()
        {
            yield return new WaitForSeconds(2f);

            // Slows game time while the prompt is shown; it returns to 1 only after a key press.
            Time.timeScale = 0.1f;

            seizureWarningContinue.SetActive(true);
            
            // Polled every frame regardless of timeScale. Mouse buttons count, and a key still
            // held passes at once.
            yield return new WaitUntil(() => Input.anyKey);
                
            print("Confirmed seizure warning.");

            Time.timeScale = 1f;
            seizureWarning.SetActive(false);
            
            LoadMenu();
        }
        
        // Loads the main menu
        private void LoadMenu()
        {
            print("Loading main menu...");
            
            // cache scene to load
            sceneToLoad = menu;

            // load it
            LoadSceneAndSetAsCurrent();
        }

        // Loads a level
        private void LoadGame(int index)
        {
            // 10000 and up picks devScenes, 1000 to 9999 sideMissions, anything lower levels, e.g.
            // 10002 gives devScenes[2], 1001 sideMissions[1]. An out-of-range index throws before
            // anything loads.
            print($"Loading game scene {index}...");
            
            // get scene data
            sceneToLoad =
                index > 9999 ? devScenes[index - 10000] :
                index > 999 ? sideMissions[index - 1000] :
                levels[index];

            FollowupHandler.HandleGameStart();
            
            // load
            LoadSceneAndSetAsCurrent();
        }

        // Loads a scene and unloads and previous current one
        private void LoadSceneAndSetAsCurrent()
        {
            // call general loading screen fade in
            MessageBus.InvokeOnSceneLoading();
            
            // show custom loading screen
            UIMessageBus.InvokeStartLoading();

            // if scene is already loaded, unload it first to prevent collision
            if (hasHandle)
            {
                // Unloading is started, not awaited, so old and new scenes can briefly be loaded
                // together.
                if (currentHandle.IsValid())
                    UnloadScene(currentHandle);
            }
            
            // save handle
            // load by asset reference
            currentHandle = LoadScene(sceneToLoad);
            hasHandle = true;
            
            // set as active scene once loaded
            currentHandle.Completed += handle =>
                SceneManager.SetActiveScene(handle.Result.Scene);
            
            StartCoroutine(WaitForSceneLoadToFinish());
        }
        #endregion

        #region load/unload core logic
        // loads a scene, and returns the
        // handle of the loaded scene
        private static AsyncOperationHandle<SceneInstance> LoadScene(AssetReference scene)
        {
            // Additive, so the persistent scene stays loaded and each new scene must be made
            // active explicitly.
            return Addressables.LoadSceneAsync(scene, LoadSceneMode.Additive);
        }
        
        // unloads a scene based on a handle
        private static void UnloadScene(AsyncOperationHandle<SceneInstance> sceneInstance)
        {
            Addressables.UnloadSceneAsync(sceneInstance);
        }

        // check for user input while scene is loading
        // sends UI update event to loading screen UI elements
        private IEnumerator WaitForSceneLoadToFinish()
        {
            // the loading progress slightly passes 1 f when done, thus the while condition checks for done
            while (!currentHandle.IsDone)
            {
                UIMessageBus.InvokeUpdateLoadingProgress(LoadingProgress);
                yield return null;
            }
            // Sends exactly 1 after completion, then waits one frame before the finish event.
            UIMessageBus.InvokeUpdateLoadingProgress(1);
            yield return null;
            
            // send finish event to loading screen ui element
            UIMessageBus.InvokeFinishedLoading();
        }
        #endregion
        

        #region loading step/routine waiters
        // waits for locabus to load
        // sets loaded language so that loca bus can choose its starting language
        private static IEnumerator WaitForLocalizationManager()
        {
            yield return new WaitUntil(() => LocalizationSettings.AvailableLocales.Locales.Count > 0);
            
            print("Loca settings loaded.");
            
            PlayerPreferences.language = LocaleSetter.SetLocale(PlayerPreferences.language);
            
            print("Language set.");
        }

        // waits for resolutions to be available
        // applies saved fullscreen pref value
        private static IEnumerator WaitForResolutionManager()
        {
            yield return new WaitUntil(() => Screen.resolutions.Length > 0);
        
            print("Resolution settings loaded.");
            
            ResolutionSetter.SetFullscreen(PlayerPreferences.fullscreen);
        }
        #endregion
    }
}
