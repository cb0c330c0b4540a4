using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Core.Loading;
using Core.Messaging.UI;
using Example;
using UnityEngine;
using Xunit;

// the buses, PlayerPrefs and PlayerPreferences are static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // each test starts from a cleared and loaded save state, and quits the game after
    public abstract class GameTest : IDisposable
    {
        protected BootScene boot;
        protected int loadedScenes;

        protected GameTest()
        {
            PlayerPreferences.Clear();
            // Load after Clear, so each test starts from what an empty save state gives.
            PlayerPreferences.Load();
            UIMessageBus.FinishedLoading += CountLoadedScene;
        }

        public void Dispose()
        {
            UIMessageBus.FinishedLoading -= CountLoadedScene;
            // Quit destroys every object and resets time, scenes and input for the next test.
            Application.Quit();
        }

        private void CountLoadedScene() => loadedScenes++;

        #region player
        // boots, waits for the continue prompt and presses a key, until the menu has loaded
        protected void BootToMenu()
        {
            boot = new BootScene();
            // RunUntil returns false when the condition never held, so every wait is asserted.
            Assert.True(boot.RunUntil(() => boot.seizureWarningContinue.activeSelf));
            Input.anyKey = true;
            Assert.True(boot.RunUntil(() => loadedScenes == 1));
            // Released, so a later wait isn't passed by this press.
            Input.anyKey = false;
        }

        // presses a button, until the scene it loads has finished loading
        protected void Press(Action button)
        {
            // loadedScenes is a running total, so progress is measured from its value before the
            // press.
            var before = loadedScenes;
            button();
            Assert.True(boot.RunUntil(() => loadedScenes > before));
        }
        #endregion

        #region preferences
        // every preference kept in the save state
        // (the best times of washington dc and madrid are never saved by the game)
        private static IEnumerable<FieldInfo> Preferences() =>
            typeof(PlayerPreferences).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => !field.FieldType.IsArray && !field.Name.EndsWith("WashingtonDc") && !field.Name.EndsWith("Madrid"));

        // sets every preference to a value other than the one it has
        protected static void ChangeEveryPreference()
        {
            var i = 0;
            foreach (var field in Preferences())
            {
                i++;
                // i starts at 1 and grows, so every value moves off its current one: the third
                // field, an int of 0, becomes 3; a float of 0 there would become 3.5.
                field.SetValue(null, field.GetValue(null) switch
                {
                    bool flag => !flag,
                    int number => number + i,
                    float number => number + i + 0.5f,
                    string _ => "value" + i,
                    var collection => collection
                });
            }
            PlayerPreferences.objectives["Recruit_Gunner"] = 7;
            PlayerPreferences.submittedAssignments.Add("Modules_AOE");
            PlayerPreferences.activeAssignments.AddRange(new[] { "Skills_Revive", "Weapons_TechBurst" });
        }

        // sets every preference to its type's default
        protected static void ClearPreferences()
        {
            foreach (var field in Preferences())
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }

        protected static string Snapshot() =>
            string.Join("\n", Preferences().Select(field => field.Name + " = " + Format(field.GetValue(null))));

        private static string Format(object value) =>
            value is IEnumerable values and not string ? string.Join(", ", values.Cast<object>()) : Convert.ToString(value);
        #endregion
    }
}
