/*
 * Puts menus on the shared screen manager and presses keys or gamepad buttons to check movement,
 * which player each menu answers to, and where each entry leads. Open adds a screen and runs ten
 * frames so its transition is over before any input. Entries reads the non-public MenuEntries list
 * to compare the visible texts. Sign-in and purchase go through the simulated guide, whose
 * visibility and trial mode the tests read and set back by hand.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Spanish.Tests
{
    /// <summary>
    /// Main menu, pause menu, options, credits and the trial upgrade entries.
    /// </summary>
    public class MenuTests : GameTest
    {
        public MenuTests(GameFixture fixture) : base(fixture) { }

        T Open<T>(T screen) where T : GameScreen
        {
            Add(screen);
            Steps(10);
            return screen;
        }

        static string[] Entries(MenuScreen menu)
        {
            return ((System.Collections.Generic.IList<MenuEntry>)menu.GetType().GetProperty("MenuEntries", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu)).Select(e => e.Text).ToArray();
        }

        [Fact]
        public void MainMenuMovesWithWrapAndOpensEachEntry()
        {
            MainMenuScreen menu = Open(new MainMenuScreen());
            Assert.Equal(new[] { "Versus", "Co-op", "Stats", "Options", "Exit" }, Entries(menu));

            // Up from the first of five entries wraps to Exit at 4, and Down from there wraps back
            // to 0.
            Step(Press(Keys.Up));
            Assert.Equal(4, menu.selectedEntry);
            Step(Press(Keys.Down));
            Assert.Equal(0, menu.selectedEntry);

            // Options opens for the player who pressed select.
            menu.selectedEntry = 3;
            Step(PadPress(PlayerIndex.Three, Buttons.A));
            Assert.Equal(PlayerIndex.Three, (PlayerIndex)Field(Top<Options>(), "playerIndex"));
            manager.RemoveScreen(Top<Options>());

            // Exit asks the game to close.
            menu.selectedEntry = 4;
            Step(Press(Keys.Enter));
            // Exit shows only as the game's private _shouldExit flag, which is cleared again so
            // that later frames keep running.
            FieldInfo shouldExit = typeof(Game).GetField("_shouldExit", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True((bool)shouldExit.GetValue(game));
            shouldExit.SetValue(game, false);

            // Co-op leaves the menu for a co-op game.
            menu.selectedEntry = 1;
            Step(Press(Keys.Enter));
            WaitFor<GameEngine>();
            Assert.True(Options.coop);
            Assert.Null(Top<MainMenuScreen>());
        }

        [Fact]
        public void VersusStartsAVersusGame()
        {
            // Co-op starts out true, so the assertion shows that Versus, the entry selected at
            // first, sets it to false.
            Options.coop = true;
            Open(new MainMenuScreen());
            Step(Press(Keys.Enter));
            WaitFor<ChooseCategory>();
            Assert.False(Options.coop);
        }

        [Fact]
        public void StatsSignsThePlayerInFirst()
        {
            MainMenuScreen menu = Open(new MainMenuScreen());
            menu.selectedEntry = 2;
            // Player Two chooses Stats while signed out, so the sign-in screen comes first and
            // brings up the guide on the next frame.
            Step(PadPress(PlayerIndex.Two, Buttons.A));
            WaitFor<SignInScreen>();
            Step();
            Assert.True(Guide.IsVisible);

            // Accepting on the guide as player Two lets the sign-in callback open stats for that
            // same player.
            PadOnGuide(PlayerIndex.Two, Buttons.A);
            StatsMenuScreen stats = WaitFor<StatsMenuScreen>();
            Assert.Equal(PlayerIndex.Two, (PlayerIndex)Field(stats, "playerIndex"));
        }

        [Fact]
        public void MenuOfOnePlayerAnswersOnlyThatPlayer()
        {
            Options options = Open(new Options(PlayerIndex.Two));
            // The keyboard is not player Two, so Down leaves the row at 0. Two's pad moves it, and
            // two steps up from row 1 wrap around to row 3, the last.
            Step(Press(Keys.Down));
            Assert.Equal(0, options.selectedEntry);
            Step(PadPress(PlayerIndex.Two, Buttons.DPadDown));
            Assert.Equal(1, options.selectedEntry);
            Step(PadPress(PlayerIndex.Two, Buttons.DPadUp));
            Step(PadPress(PlayerIndex.Two, Buttons.DPadUp));
            Assert.Equal(3, options.selectedEntry);
        }

        [Fact]
        public void PauseMenuActsForThePlayerWhoPaused()
        {
            Open(new BackgroundScreen());
            PauseMenuScreen pause = Open(new PauseMenuScreen(PlayerIndex.Two));
            // In trial mode the upgrade entry comes first, so the others sit one row lower.
            Assert.Equal(new[] { "Upgrade to Full Version!", "Resume Game", "Options", "Drop Out", "Quit Game" }, Entries(pause));

            pause.selectedEntry = 2;
            Step(PadPress(PlayerIndex.Two, Buttons.A));
            Assert.Equal(PlayerIndex.Two, (PlayerIndex)Field(Top<Options>(), "playerIndex"));
            manager.RemoveScreen(Top<Options>());

            // Drop Out brings up the guide, which the test then hides by hand.
            pause.selectedEntry = 3;
            Step(PadPress(PlayerIndex.Two, Buttons.A));
            Assert.True(Guide.IsVisible);
            Guide.IsVisible = false;

            // Upgrade: a local profile cannot buy, so it is offered a LIVE sign-in, which signs
            // nobody in.
            SignIn(PlayerIndex.Two);
            pause.selectedEntry = 0;
            Step(PadPress(PlayerIndex.Two, Buttons.A));
            Step(Press(Keys.Enter));
            Assert.True(Guide.IsVisible);
            PadOnGuide(PlayerIndex.Three, Buttons.A);
            Assert.Null(Gamer.SignedInGamers[PlayerIndex.Three]);
            Assert.True(Guide.IsTrialMode);
            Guide.IsVisible = false;
            Steps(5);

            // Resume closes the menu; only the player who paused may.
            pause.selectedEntry = 1;
            Step(Press(Keys.Enter));
            Steps(10);
            Assert.NotNull(Top<PauseMenuScreen>());
            Step(PadPress(PlayerIndex.Two, Buttons.A));
            Steps(10);
            Assert.Null(Top<PauseMenuScreen>());
        }

        [Fact]
        public void QuitAsksThenReturnsToTheMainMenu()
        {
            Open(new GameEngine());
            PauseMenuScreen pause = Open(new PauseMenuScreen(PlayerIndex.One));
            pause.selectedEntry = 4;
            Step(Press(Keys.Enter));
            Assert.NotNull(Top<MessageBoxScreen>());
            // The five frames let the message box finish its transition before Enter confirms it;
            // then only the background and the main menu remain.
            Steps(5);
            Step(Press(Keys.Enter));
            WaitFor<MainMenuScreen>();
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, manager.GetScreens().Select(s => s.GetType()));
        }

        [Fact]
        public void OptionsTogglesTimeLimitOpensCreditsAndResetsStats()
        {
            Options options = Open(new Options(PlayerIndex.One));
            // Enter on the first row flips the static time limit flag and rewrites the entry text
            // to match.
            Step(Press(Keys.Enter));
            Assert.False(Options.timeLimit);
            Assert.Equal("Co-op Time Limit: off", Entries(options)[0]);

            options.selectedEntry = 2;
            Step(Press(Keys.Enter));
            Assert.NotNull(Top<CreditsScreen>());
            Steps(5);
            Step(Press(Keys.Escape));
            Steps(5);
            Assert.Null(Top<CreditsScreen>());

            // Nobody signed in: sign-in is offered instead.
            options.selectedEntry = 1;
            // The two Enters pass through the offer and bring up the guide, where player One
            // accepts and is signed in.
            Step(Press(Keys.Enter));
            Steps(5);
            Step(Press(Keys.Enter));
            Assert.True(Guide.IsVisible);
            PadOnGuide(PlayerIndex.One, Buttons.A);
            Steps(5);

            // A minimal save file is written where player One's data is kept; the first Enter only
            // asks, and the file is gone after the confirming Enter.
            string save = Path.Combine(Game1.device.OpenContainer("Arriba").Path, "Player1arriba");
            File.WriteAllText(save, "<PlayerData />");
            Step(Press(Keys.Enter));
            Assert.True(File.Exists(save));
            Steps(5);
            Step(Press(Keys.Enter));
            Assert.False(File.Exists(save));
        }

        [Fact]
        public void UpgradeEntriesShowOnlyInTrialMode()
        {
            Options options = Open(new Options(PlayerIndex.One));
            PauseMenuScreen pause = Open(new PauseMenuScreen(PlayerIndex.One));
            Assert.Contains("Upgrade to Full Version!", Entries(options));

            Guide.SimulateTrialMode = false;
            // Options lies under the pause menu, so it is updated directly with focus elsewhere to
            // let it drop its upgrade entry too.
            options.Update(frame, true, false);
            Step();
            Assert.DoesNotContain("Upgrade to Full Version!", Entries(options));
            Assert.DoesNotContain("Upgrade to Full Version!", Entries(pause));
        }
    }
}
