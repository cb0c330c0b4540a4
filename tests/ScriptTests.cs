/*
 * The tests drive the game's scripts through the stub engine as a player or host would. They then
 * assert on what the scripts leave behind: the active and loaded scenes, the static preference
 * fields, the messages seen on the buses and the selected locale. Each test starts from the save
 * state that GameTest clears and loads, and the game is quit afterwards. Scene progress is
 * followed through loadedScenes, which rises on each FinishedLoading. The handlers a test adds to
 * the buses record what arrives in the order it arrives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Core.Loading;
using Core.Messaging;
using Core.Messaging.UI;
using Core.Tracking;
using Example;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // a test for each thing the game's scripts do, then the rules they rest on
    public class ScriptTests : GameTest
    {
        #region scripts
        /// <summary>
        /// The values go into PlayerPrefs rather than the preference fields, and fullscreen is set
        /// to the opposite value. The asserts after the warning can then only pass if boot read the
        /// store and applied it.
        /// </summary>
        [Fact]
        public void BootAppliesTheSaveStateAndLoadsTheMenuPastTheWarning()
        {
            PlayerPrefs.SetInt("Language", 1);
            PlayerPrefs.SetInt("Fullscreen", 0);
            Screen.fullScreen = true;
            var loadingScreen = new List<string>();
            // The list records arrivals from both buses in one sequence, so the last assert checks
            // the order of fade, start and progress as well as the values.
            MessageBus.OnSceneLoading += () => loadingScreen.Add("fade");
            UIMessageBus.StartLoading += () => loadingScreen.Add("start");
            UIMessageBus.UpdateLoadingProgress += progress => loadingScreen.Add(progress.ToString(CultureInfo.InvariantCulture));

            boot = new BootScene();
            // RunUntil reports whether the condition came true, so the test fails if the continue
            // prompt never appears.
            Assert.True(boot.RunUntil(() => boot.seizureWarningContinue.activeSelf));
            // Game time advances 1/60 s a frame at a time scale of 1, so at least 120 frames ran
            // before the prompt.
            Assert.True(Time.time >= 2f);
            Assert.True(SceneManager.GetSceneByName(BootScene.persistentScene).isLoaded);
            Assert.Same(LocalizationSettings.AvailableLocales.Locales[1], LocalizationSettings.SelectedLocale);
            Assert.Equal(1, PlayerPreferences.language);
            Assert.False(Screen.fullScreen);
            Assert.Equal(BootScene.version, PlayerPreferences.lastPlayedVersion);
            // The stub's implicit bool makes both a null and a destroyed object false, so either
            // state passes.
            Assert.False(boot.eventSystem);
            // No part of the menu load may start while the warning waits for a key.
            Assert.Empty(loadingScreen);

            // The key stays held until the menu has loaded, the first FinishedLoading of this
            // test.
            Input.anyKey = true;
            Assert.True(boot.RunUntil(() => loadedScenes == 1));
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.False(boot.seizureWarning.activeSelf);
            // The five progress values follow the stub's loads, which rise by 0.25 a frame from 0
            // to 1. A different step there would change this list.
            Assert.Equal(new[] { "fade", "start", "0", "0.25", "0.5", "0.75", "1" }, loadingScreen);
        }

        /// <summary>
        /// Index 1 reaches a level, 1000 a side mission and 10000 a dev scene. After each load, the
        /// scene before it is no longer loaded.
        /// </summary>
        [Fact]
        public void PlayLoadsLevelsSideMissionsAndDevScenesInPlaceOfTheSceneBefore()
        {
            var soldierGames = 0;
            TrackingMessageBus.PlayWithAgentSoldier += () => soldierGames++;
            BootToMenu();

            // Press returns only after one more FinishedLoading, so the asserts see the finished
            // load.
            Press(() => UIMessageBus.InvokePlayButton(1));
            Assert.Equal("Berlin", SceneManager.GetActiveScene().name);
            Assert.False(SceneManager.GetSceneByName("Menu").isLoaded);

            Press(() => UIMessageBus.InvokePlayButton(1000));
            Assert.Equal("SideMission", SceneManager.GetActiveScene().name);
            Assert.False(SceneManager.GetSceneByName("Berlin").isLoaded);

            // Three plays come in all, the last after currentAgent is set to 3, yet only two
            // soldier events are expected.
            PlayerPreferences.currentAgent = 3;
            Press(() => UIMessageBus.InvokePlayButton(10000));
            Assert.Equal("DevScene", SceneManager.GetActiveScene().name);
            Assert.Equal(2, soldierGames);
        }

        /// <summary>
        /// Level 0 is Paris and level 3 is Area51. Both the menu button and the reset button unload
        /// the level and make the menu active again.
        /// </summary>
        [Fact]
        public void MenuAndResetButtonsBringTheMenuBack()
        {
            BootToMenu();
            Press(() => UIMessageBus.InvokePlayButton(0));
            Press(UIMessageBus.InvokeMenuButton);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.False(SceneManager.GetSceneByName("Paris").isLoaded);

            Press(() => UIMessageBus.InvokePlayButton(3));
            Press(UIMessageBus.InvokeResetButton);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.False(SceneManager.GetSceneByName("Area51").isLoaded);
        }

        /// <summary>
        /// Every field gets a value other than its current one, so a field the saver skipped would
        /// differ from the expected snapshot after the reload.
        /// </summary>
        [Fact]
        public void SaverSavesEveryPreferenceOnExitForTheNextLoad()
        {
            ChangeEveryPreference();
            var expected = Snapshot();
            var saver = new GameObject();
            // AddComponent runs Awake and OnEnable at once. Start stays pending, because no frame
            // runs in this test.
            saver.AddComponent<PlayerPreferencesSaver>();

            // Destroy runs OnDisable and OnDestroy, the saver's only callbacks here before the
            // fields are wiped. ClearPreferences then resets the fields, so Load can restore them
            // only from PlayerPrefs.
            Object.Destroy(saver);
            ClearPreferences();
            PlayerPreferences.Load();

            Assert.Equal(expected, Snapshot());
        }

        /// <summary>
        /// OnEnable runs inside AddComponent, so the saved volumes are sent before the handlers are
        /// removed, and only those two values are captured.
        /// </summary>
        [Fact]
        public void OptionsSendSavedVolumesAndStoreNewOnesWhileEnabled()
        {
            PlayerPreferences.sfxVolume = 0.25f;
            PlayerPreferences.bgmVolume = 0.75f;
            var sent = new List<float>();
            MessageBus.SetSfxVolume += sent.Add;
            MessageBus.SetBgmVolume += sent.Add;
            var options = new GameObject();
            options.AddComponent<OptionsSaver>();
            MessageBus.SetSfxVolume -= sent.Add;
            MessageBus.SetBgmVolume -= sent.Add;
            Assert.Equal(new[] { 0.25f, 0.75f }, sent);

            // While the options are enabled, new volumes are stored. After SetActive(false) calls
            // OnDisable, the 0.9 pair must not overwrite them.
            MessageBus.InvokeSetSfxVolume(0.5f);
            MessageBus.InvokeSetBgmVolume(0.1f);
            options.SetActive(false);
            MessageBus.InvokeSetSfxVolume(0.9f);
            MessageBus.InvokeSetBgmVolume(0.9f);

            Assert.Equal(0.5f, PlayerPreferences.sfxVolume);
            Assert.Equal(0.1f, PlayerPreferences.bgmVolume);
        }

        [Fact]
        public void VersionsCompareByNumberWithEmptyAsOldest()
        {
            // RunTests writes one result per line to the console. The writer is swapped to capture
            // those lines and restored before the assert.
            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            VersionHelper.RunTests();
            Console.SetOut(console);

            // "", older, newer rc, equal, older than rc, older rc, equal rc, newer patch, older major, older minor
            var expected = new[] { true, true, false, false, true, true, false, false, true, true };
            // Split leaves an empty string after the final newline, and SkipLast drops it.
            // bool.ToString gives True or False, where true means the first version is the older
            // one.
            Assert.Equal(expected.Select(older => older.ToString()), log.ToString().Split(Environment.NewLine).SkipLast(1));
        }

        /// <summary>
        /// Each call to the local Followup restores the version, the submitted assignments and the
        /// game mode flag, so no run leaks into the next. The sent list keeps the order in which
        /// events were raised.
        /// </summary>
        [Fact]
        public void FollowupResendsUnlocksAndMigratesOlderSaves()
        {
            var sent = new List<string>();
            TrackingMessageBus.UnlockAgentSniper += () => sent.Add("sniper");
            TrackingMessageBus.UnlockUltimateOverdrive += () => sent.Add("overdrive");
            TrackingMessageBus.UpgradeSkillsGear_1 += () => sent.Add("gear 1");
            TrackingMessageBus.UpgradeSkillsGear_2 += () => sent.Add("gear 2");
            TrackingMessageBus.FollowupCurrency += currency => sent.Add("currency " + currency);
            TrackingMessageBus.UnlockAugMoveSpeed += () => sent.Add("move speed");
            PlayerPreferences.isAgentUnlockedSniper = true;
            PlayerPreferences.isUltimateUnlockedOverdrive = true;
            PlayerPreferences.skillLevelAbilitySlots = 2;
            PlayerPreferences.currency = 100;
            PlayerPreferences.totalSpentOnPassiveSkills = 50;
            PlayerPreferences.completedLevel = 1;
            PlayerPreferences.isAugUnlockedMoveSpeed = true;

            string[] Followup(string lastPlayedVersion)
            {
                sent.Clear();
                PlayerPreferences.lastPlayedVersion = lastPlayedVersion;
                PlayerPreferences.submittedAssignments = new List<string> { "Augmentations_MovementSpeed" };
                PlayerPreferences.areGamemodesUnlocked = false;
                FollowupHandler.UnlockMissedAchievements();
                return sent.ToArray();
            }

            // the refund: coins spent on skills, 1000 for the ultimate, 1000 for the sniper
            Assert.Equal(new[] { "sniper", "overdrive", "gear 1", "gear 2", "currency 2150", "move speed" }, Followup("0.7.0"));
            // From 0.7.1 on, no currency is sent. That run also adds Ultimates_Overdrive to the
            // submitted assignments and unlocks the game modes.
            Assert.Equal(new[] { "sniper", "overdrive", "gear 1", "gear 2", "move speed" }, Followup("0.7.1"));
            Assert.Contains("Ultimates_Overdrive", PlayerPreferences.submittedAssignments);
            Assert.True(PlayerPreferences.areGamemodesUnlocked);

            // With no completed level, a 1.0 save gets neither the assignment nor the game modes.
            // A 1.3 save keeps the game modes locked even with a level completed.
            PlayerPreferences.completedLevel = 0;
            Followup("1.0");
            Assert.DoesNotContain("Ultimates_Overdrive", PlayerPreferences.submittedAssignments);
            Assert.False(PlayerPreferences.areGamemodesUnlocked);
            PlayerPreferences.completedLevel = 1;
            Assert.Equal(new[] { "sniper", "overdrive", "gear 1", "gear 2", "move speed" }, Followup("1.3"));
            Assert.False(PlayerPreferences.areGamemodesUnlocked);
            // For both 3.3 and 3.4 saves the four earlier unlocks are sent again, but move speed
            // only for 3.3.
            Assert.Equal(new[] { "sniper", "overdrive", "gear 1", "gear 2", "move speed" }, Followup("3.3"));
            Assert.Equal(new[] { "sniper", "overdrive", "gear 1", "gear 2" }, Followup("3.4"));
        }

        /// <summary>
        /// Between export and import the state is cleared and reloaded. The import must then bring
        /// back every changed field and press reset exactly once.
        /// </summary>
        [Fact]
        public void SaveStateFilesExportAndImportEveryPreference()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cywsav");
            ChangeEveryPreference();
            var expected = Snapshot();
            SaveStateFileIOStreamer.ExportSaveStateToPath(path);
            PlayerPreferences.Clear();
            PlayerPreferences.Load();
            var resets = 0;
            UIMessageBus.ResetButton += () => resets++;

            SaveStateFileIOStreamer.ImportSaveStateFromPath(path);
            File.Delete(path);

            Assert.Equal(expected, Snapshot());
            Assert.Equal(1, resets);

            // a file that can't be read leaves the save as it was
            Assert.Throws<FileNotFoundException>(() => SaveStateFileIOStreamer.ImportSaveStateFromPath(path));
            // Load rereads the stored values, so the same snapshot shows that the failed import
            // wrote nothing.
            PlayerPreferences.Load();
            Assert.Equal(expected, Snapshot());
        }
        #endregion

        #region rules
        /// <summary>
        /// The GameTest constructor clears the save, so boot starts with no language chosen,
        /// selects locale 0 and stores 0.
        /// </summary>
        [Fact]
        public void FirstBootSelectsTheFirstLocaleAndSavesItsIndex()
        {
            boot = new BootScene();
            Assert.True(boot.RunUntil(() => PlayerPreferences.language != -1));
            Assert.Same(LocalizationSettings.AvailableLocales.Locales[0], LocalizationSettings.SelectedLocale);
            Assert.Equal(0, PlayerPreferences.language);
        }

        [Fact]
        public void BootWaitsForTheLocalesAndTheDisplay()
        {
            PlayerPrefs.SetInt("Language", 1);
            PlayerPrefs.SetInt("Fullscreen", 0);
            Screen.fullScreen = true;
            boot = new BootScene();
            var locales = LocalizationSettings.AvailableLocales.Locales;
            var resolutions = Screen.resolutions;
            // With empty locales and no resolutions, boot has nothing to select or apply.
            // SelectedLocale is nulled because LocalizationSettings is static and Application.Quit
            // leaves it alone, so an earlier test's selection would otherwise satisfy the check.
            LocalizationSettings.AvailableLocales.Locales = new List<Locale>();
            Screen.resolutions = new Resolution[0];
            LocalizationSettings.SelectedLocale = null;

            // The expected false means that within the frames RunUntil ran, boot neither selected
            // a locale nor turned fullscreen off.
            Assert.False(boot.RunUntil(() => LocalizationSettings.SelectedLocale != null || !Screen.fullScreen));

            LocalizationSettings.AvailableLocales.Locales = locales;
            Screen.resolutions = resolutions;
            // Once the lists are back, boot goes on and applies both saved values, including
            // locale 1.
            Assert.True(boot.RunUntil(() => LocalizationSettings.SelectedLocale != null && !Screen.fullScreen));
            Assert.Same(locales[1], LocalizationSettings.SelectedLocale);
        }

        [Fact]
        public void ImportReplacesTheSaveStateAndSkipsUnknownTypes()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cywsav");
            // Two entries share the key Coins. Only the int entry is expected to land, as 5 in
            // currency, and the decimal entry is skipped.
            File.WriteAllText(path, "Coins:int=5;Coins:decimal=9;");
            PlayerPrefs.SetInt("SkillLevelDamage", 3);

            SaveStateFileIOStreamer.ImportSaveStateFromPath(path);
            File.Delete(path);

            Assert.Equal(5, PlayerPreferences.currency);
            // SkillLevelDamage was 3 in the store before the import and reads 0 after it, so the
            // import replaces the whole save rather than merging into it.
            Assert.Equal(0, PlayerPreferences.skillLevelDamage);
        }
        #endregion
    }
}
