/*
 * Builds the first menu and turns each choice into a screen change. Versus and Co-op set the
 * shared Options.coop flag, then LoadingScreen replaces every screen with a new GameEngine. Stats
 * and Options open on top for the player held in playerIndex, and the Exit entry and the back
 * action both close the game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace Spanish
{
    /// <summary>
    /// The first menu: starts a versus or co-op game, or opens stats or options for the player
    /// who pressed select.
    /// </summary>
    class MainMenuScreen : MenuScreen
    {
        #region Initialization

        public MainMenuScreen()
            : base(null)
        {
            backText = "exit";

            MenuEntry versusMenuEntry = new MenuEntry("Versus");
            MenuEntry coopMenuEntry = new MenuEntry("Co-op");
            MenuEntry statsMenuEntry = new MenuEntry("Stats");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            versusMenuEntry.Selected += VersusMenuEntrySelected;
            coopMenuEntry.Selected += CoopMenuEntrySelected;
            statsMenuEntry.Selected += StatsMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            // Exit is wired to OnCancel, so choosing it and pressing back do the same thing.
            exitMenuEntry.Selected += OnCancel;

            MenuEntries.Add(versusMenuEntry);
            MenuEntries.Add(coopMenuEntry);
            MenuEntries.Add(statsMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(exitMenuEntry);
        }

        #endregion

        #region Handle Input

        void VersusMenuEntrySelected(object sender, EventArgs e)
        {
            Options.coop = false;
            // Passing true makes the loading screen show its message while the engine is set up.
            LoadingScreen.Load(ScreenManager, true, new GameEngine());
        }

        void CoopMenuEntrySelected(object sender, EventArgs e)
        {
            Options.coop = true;
            // Every new co-op game starts the group total again from zero; Versus leaves it as it
            // was.
            Options.GroupScore = 0;
            LoadingScreen.Load(ScreenManager, true, new GameEngine());
        }

        /// <summary>
        /// Stats belong to a profile, so a player who is not signed in is offered the sign-in
        /// guide first.
        /// </summary>
        void StatsMenuEntrySelected(object sender, EventArgs e)
        {
            // The player is copied into a local, so the sign-in callback, which may run later,
            // still uses the player who chose Stats even if playerIndex has changed since.
            PlayerIndex player = playerIndex;

            if (Gamer.SignedInGamers[player] != null)
                ScreenManager.AddScreen(new StatsMenuScreen(player));
            else
            {
                SignInScreen signIn = new SignInScreen();
                signIn.ProfileSignedIn += delegate(object s, EventArgs args)
                {
                    // This is checked again because the sign-in screen can finish without that
                    // player having signed in.
                    if (Gamer.SignedInGamers[player] != null)
                        ScreenManager.AddScreen(new StatsMenuScreen(player));
                };
                ScreenManager.AddScreen(signIn);
            }
        }

        void OptionsMenuEntrySelected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new Options(playerIndex));
        }

        protected override void OnCancel()
        {
            ScreenManager.Game.Exit();
        }

        #endregion
    }
}
