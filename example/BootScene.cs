/*
 * Sets up the engine state a boot scene expects (app version, two locales, one 1920x1080
 * resolution), then adds a scene loader and a preferences saver and fills the loader's private
 * fields by reflection, as the scene would. RunUntil then steps engine frames until a condition
 * holds, adding an options saver once the persistent scene is loaded.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Core.Loading;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;

namespace Example
{
    // the boot scene as unity builds it, with what unity takes from the project's settings
    public class BootScene
    {
        #region project settings
        public const string version = "3.4";
        public const string persistentScene = "Persistent";
        #endregion

        #region scene objects
        public readonly GameObject eventSystem = new GameObject();
        public readonly GameObject seizureWarning = new GameObject();
        public readonly GameObject seizureWarningContinue = new GameObject();
        private GameObject options;
        #endregion

        public BootScene()
        {
            Application.version = version;
            LocalizationSettings.AvailableLocales.Locales = new List<Locale>
            {
                new Locale { LocaleName = "English" },
                new Locale { LocaleName = "Deutsch" }
            };
            Screen.resolutions = new[] { new Resolution { width = 1920, height = 1080 } };

            // starts inactive, so a wait on its activeSelf lasts until the game turns it on
            seizureWarningContinue.SetActive(false);
            var loader = new GameObject();
            var sceneLoader = loader.AddComponent<SceneLoader>();
            loader.AddComponent<PlayerPreferencesSaver>();

            // serialized fields, as the scene fills them
            Serialize(sceneLoader, "persistent", new AssetReference(persistentScene));
            Serialize(sceneLoader, "titleScreen", new AssetReference("TitleScreen"));
            Serialize(sceneLoader, "menu", new AssetReference("Menu"));
            // Scenes keeps the names' order, so Paris is first and Area51 last
            Serialize(sceneLoader, "levels", Scenes("Paris", "Berlin", "Atlantis", "Area51"));
            Serialize(sceneLoader, "sideMissions", Scenes("SideMission"));
            Serialize(sceneLoader, "devScenes", Scenes("DevScene"));
            Serialize(sceneLoader, "eventSystem", eventSystem);
            Serialize(sceneLoader, "seizureWarning", seizureWarning);
            Serialize(sceneLoader, "seizureWarningContinue", seizureWarningContinue);
        }

        #region frames
        // runs frames until done, at most a few minutes of game time; tells whether it got done
        public bool RunUntil(Func<bool> done)
        {
            // done is checked before each frame, so nothing runs if it already holds; 20000 is the
            // frame cap
            for (var frame = 0; frame < 20000 && !done(); frame++)
            {
                EngineLoop.RunFrame();

                // the options belong to the persistent scene
                if (options == null && SceneManager.GetSceneByName(persistentScene).isLoaded)
                {
                    // the null check makes this happen once, on the first frame after the
                    // persistent scene reports loaded
                    options = new GameObject();
                    options.AddComponent<OptionsSaver>();
                }
            }
            // checked again after the last frame; false means the cap was hit first
            return done();
        }
        #endregion

        #region helpers
        /// <summary>
        /// one reference per name, in order; no names give an empty list
        /// </summary>
        private static List<AssetReference> Scenes(params string[] names) =>
            new List<AssetReference>(Array.ConvertAll(names, name => new AssetReference(name)));

        /// <summary>
        /// looks only at non-public fields of the component's own runtime type; a name it can't
        /// find gives null, and SetValue then throws
        /// </summary>
        private static void Serialize(object component, string field, object value) =>
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
        #endregion
    }
}
