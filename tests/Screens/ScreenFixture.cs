using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The start to the main screen, for the screen tests: the game to the game server's new
    /// player, the main screen opened as the home state opens it, and the Player's device input
    /// on the screens' blank placeholder prefabs.
    /// </summary>
    public abstract class ScreenFixture : StartFixture
    {
        // Starts the game to its player and opens the main screen; the boot scene holds the EventSystem.
        protected void StartToMainScreen()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            StartServers();
            StartGame();
            Assert.True(StepUntil(() => Logged("ClientPlayerCreated"), 120), Dump());
            DeviceInput.Do("show UIMain status=Shop");
        }

        // Frames until a command's path is there, then the command.
        protected static string DoWhenThere(string command, string path)
        {
            Assert.True(StepUntil(() => !DeviceInput.Do("tree " + path).Contains("refused"), 30), path);
            return DeviceInput.Do(command);
        }

        // Frames until each path is there, then its tap.
        protected static void Tap(params string[] paths)
        {
            foreach (var path in paths)
            {
                Assert.Equal($"[Player] clicked {path}", DoWhenThere("click " + path, path));
            }
        }

        protected static bool Shown<T>() where T : UIBase => WndMgr.Get<T>() is { IsActive: true };
    }
}
