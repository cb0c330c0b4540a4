using Core.Messaging.UI;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;

// starts the game and plays as the player would: passes the seizure warning,
// then presses play on the menu with the level index given (0 when none)
var level = args.Length > 0 ? int.Parse(args[0]) : 0;
var loadedScenes = 0;
UIMessageBus.FinishedLoading += () => loadedScenes++;

var boot = new BootScene();
boot.RunUntil(() => boot.seizureWarningContinue.activeSelf);
Input.anyKey = true;
boot.RunUntil(() => loadedScenes == 1);
Input.anyKey = false;

UIMessageBus.InvokePlayButton(level);
boot.RunUntil(() => loadedScenes == 2);
Debug.Log("Active scene: " + SceneManager.GetActiveScene().name);

// quitting destroys the objects: the preferences are saved
Application.Quit();
