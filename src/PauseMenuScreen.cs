/*
 * Shows a popup pause menu with entries for buying the full version, resuming, options, dropping
 * out and quitting. Each entry's Selected event goes to its own handler, and Resume reuses the
 * base cancel handler. Update removes the buy entry once Guide.IsTrialMode is false. Quitting asks
 * for confirmation first, then loads the background and main menu screens. Pressing pause again
 * closes the menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Spanish
{
    class PauseMenuScreen : MenuScreen
    {
        MenuEntry buyMenuEntry;

        public PauseMenuScreen(PlayerIndex playerIndex)
            : base("Paused", playerIndex)
        {
            // Create our menu entries.

            buyMenuEntry = new MenuEntry("Upgrade to Full Version!");
            // Added first so it appears at the top while the game is in trial mode.
            buyMenuEntry.Selected += BuyMenuEntrySelected;
            MenuEntries.Add(buyMenuEntry);

            
            this.IsPopup = true;
            MenuEntry ResumeGameMenuEntry = new MenuEntry("Resume Game");
            // Resume goes through the base OnCancel, the same path as backing out of the menu.
            ResumeGameMenuEntry.Selected += new EventHandler<EventArgs>(OnCancel);
            MenuEntries.Add(ResumeGameMenuEntry);

            MenuEntry OptionsMenuEntry = new MenuEntry("Options");
            OptionsMenuEntry.Selected += OptionsMenuEntrySelected;
            MenuEntries.Add(OptionsMenuEntry);

            MenuEntry SignoutMenuEntry = new MenuEntry("Drop Out");
            SignoutMenuEntry.Selected += SignoutMenuEntrySelected;
            MenuEntries.Add(SignoutMenuEntry);

            MenuEntry QuitGameMenuEntry = new MenuEntry("Quit Game");
            QuitGameMenuEntry.Selected += QuitGameMenuEntrySelected;
            MenuEntries.Add(QuitGameMenuEntry);


        }

        private void QuitGameMenuEntrySelected(object sender, EventArgs e)
        {
            const string message = "Are you sure you want to\nreturn to the main menu?";

            MessageBoxScreen confirmQuitMessageBox = new MessageBoxScreen(message);

            // The main-menu load happens only if the player accepts the message box. Declining
            // just closes the box.
            confirmQuitMessageBox.Accepted += ConfirmQuitMessageBoxAccepted;

            ScreenManager.AddScreen(confirmQuitMessageBox);
        }

        void ConfirmQuitMessageBoxAccepted(object sender, EventArgs e)
        {
            Game1.soundBank.PlayCue("adios_long");
            // The background screen and the main menu replace the current screens through the
            // loading screen.
            LoadingScreen.Load(ScreenManager, false, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen() });

        }

        private void OptionsMenuEntrySelected(object sender, EventArgs e)
        {
            ScreenManager.AddScreen(new Options(playerIndex));
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            // Runs after the base menu input so the pause button also closes the menu.
            if (input.IsPauseGame(playerIndex))
            {
                this.ExitScreen();
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The Contains check means the entry is removed once, on the first update after trial
            // mode ends.
            if (MenuEntries.Contains(buyMenuEntry) && !Guide.IsTrialMode)
            {
                MenuEntries.Remove(buyMenuEntry);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Darkens the screens below by two thirds of the transition alpha before drawing the
            // menu over them.
            this.ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            base.Draw(gameTime);
        }

        void BuyMenuEntrySelected(object sender, EventArgs e)
        {
            if (Gamer.SignedInGamers[playerIndex] != null)
            {
                // Only profiles signed in online can open the marketplace. Other signed-in
                // profiles are offered a profile change.
                if (Gamer.SignedInGamers[playerIndex].IsSignedInToLive)
                {
                    Guide.ShowMarketplace(playerIndex);
                }
                else
                {
                    string message = "You must be signed in with an Xbox LIVE-enabled profile to buy." +
                                     "\nWould you like to change profiles now?";

                    MessageBoxScreen messageBox = new MessageBoxScreen(message, true);

                    messageBox.Accepted += delegate(object sender2, EventArgs e2)
                    {
                        // Opens the sign-in guide with one pane, limited to online profiles.
                        Guide.ShowSignIn(1, true);
                    };

                    ScreenManager.AddScreen(messageBox);
                }
            }
            else
            {
                // just in case
                Guide.ShowSignIn(1, true);
            }
        }

        void SignoutMenuEntrySelected(object sender, EventArgs e)
        {
            // Opens the sign-in guide with four panes, allowing offline profiles.
            Guide.ShowSignIn(4, false);
        }


    }
}
