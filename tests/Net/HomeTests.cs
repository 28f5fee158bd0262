using System;
using GameState;
using Logic;
using Xunit;

namespace Tests.Net
{
    /// <summary>
    /// After the login: GameApp's modules take the created player, and GameStateModule goes on
    /// to the state the player's data chooses. Engine scenes are not written, so the scene loads
    /// empty and the flow stops where the scene's own objects are looked for. The expedition
    /// map's plugin on the state.
    /// </summary>
    public sealed class HomeTests : StartFixture
    {
        /// <summary>
        /// Whether the text is logged after this player's creation began (an earlier test's
        /// player flow may still log in the first frames).
        /// </summary>
        bool LoggedAfterPlayerCreated(string text)
        {
            var log = Dump();
            var start = log.IndexOf("GameApp OnPlayerCreatedAsync lastState", StringComparison.Ordinal);
            return start >= 0 && log.IndexOf(text, start, StringComparison.Ordinal) >= 0;
        }

        sealed class SceneState : GSBase, ISceneHolder
        {
            public bool Active = true;

            public SceneState() : base(102, null) { }
            protected override void EnterImpl(IGState fromState) { }
            protected override void ExitImpl(IGState toState) { }
            public void ActivateScene() => Active = true;
            public void DeactivateScene() => Active = false;
        }

        [Fact]
        public void ExpeditionRemovedAfterItsMapGivesTheStateItsSceneBack()
        {
            var state = new SceneState { Active = false }; // as the expedition map's load leaves it
            var expedition = new Expedition { Master = state };
            expedition.Enter();

            // As the state removes the plugin once the expedition map is destroyed.
            expedition.Exit(GsStatePluginExitReason.MANUAL);

            Assert.True(state.Active);
        }

        [Fact]
        public void ReturningPlayerGoesOnToTheHomeSceneLoad()
        {
            StartServers("--newbie-done", "1");
            StartGame();

            // The home scene loads empty and stays loading; the test process's scene service may
            // still hold Home from an earlier test's player, and then the change ends at once.
            Assert.True(StepUntil(() => LoggedAfterPlayerCreated("LoadSceneOperation name:Home") || LoggedAfterPlayerCreated("ChangeState [null -> 102] end"), 120), Dump());
            // The modules run in turn and a throw ends the loop: GameStateModule changing to
            // home means every module before it finished.
            Assert.True(LoggedAfterPlayerCreated("ChangeState [null -> 102] begin"), Dump());
            Assert.False(LoggedAfterPlayerCreated("OnPlayerCreatedAsync Logic."), Dump());
            Assert.False(LoggedAfterPlayerCreated("FirstTimeShowcase"), Dump());
        }

        [Fact]
        public void NewPlayerSeesTheIntroFirst()
        {
            StartServers();
            StartGame();

            Assert.True(StepUntil(() => LoggedAfterPlayerCreated("LoadSceneOperation name:FirstTimeShowcase"), 120), Dump());
            Assert.True(G.Player.GetMeta<FunctionUnlockMeta>().IsCompleteNewbieGuide);
            Assert.Null(GameApp.I.GetModule<GameStateModule>().AlreadyOrWillEnterStateID());
        }
    }
}
