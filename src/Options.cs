/*
 * Menu screen that keeps game-wide settings in static fields and offers entries for a co-op
 * time-limit toggle, a stats reset, credits and, in trial mode only, an upgrade purchase. Each
 * entry's Selected event is wired to a handler in the constructor. Update removes the buy entry
 * once trial mode ends and swaps the help text beside the menu when the selection moves. A stats
 * reset needs a storage device and a signed-in player. Without a device it shows the device
 * selector and continues in resetFinish. A confirmation box then leads to ResetScoreNow, which
 * deletes the player's file from the storage container.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Spanish
{
    /// <summary>
    /// The options screen is brought up over the top of the main menu
    /// screen, and gives the user a chance to configure the game
    /// in various hopefully useful ways.
    /// </summary>
    [Serializable()]
    public class Options : MenuScreen
    {
        #region Fields and Properties

        /// <summary>
        /// This is static, so every Options instance and any other code share one value. The first
        /// menu entry toggles it.
        /// </summary>
        public static bool timeLimit = true;
        public static bool coop = false;
        public static int GroupScore = 0;

        MenuEntry timeLimitMenuEntry;
        MenuEntry resetScoreMenuEntry;
        MenuEntry creditsMenuEntry;
        MenuEntry buyMenuEntry;
        MenuEntry highlightedEntry;
        /// <summary>
        /// Starts as the first entry's help text, matching selectedEntry and prevSelectedEntry both
        /// being 0 before any move.
        /// </summary>
        private string information = "Turn the time limit on or off.\nOnly applies to certain minigames.";
        private Vector2 infoPos = new Vector2(650, 250);
        /// <summary>
        /// The index whose help text was last loaded. Update compares it with selectedEntry so the
        /// text changes only when the selection moves.
        /// </summary>
        int prevSelectedEntry = 0;
        #endregion

        #region Initialization

        public Options(PlayerIndex playerIndex) : base("Options", playerIndex)
        {
            // Create our menu entries.
            timeLimitMenuEntry = new MenuEntry(string.Empty);
            resetScoreMenuEntry = new MenuEntry(string.Empty);
            creditsMenuEntry = new MenuEntry(string.Empty);
            buyMenuEntry = new MenuEntry(string.Empty);
            highlightedEntry = timeLimitMenuEntry;
           
            // The labels are filled in after the entries are created, so the time-limit label
            // shows the current static value. The same method refreshes it after a toggle.
            SetMenuEntryText();
            resetScoreMenuEntry.Selected += ResetScoreMenuEntrySelected;
            timeLimitMenuEntry.Selected += TimeLimitMenuEntrySelected;
            creditsMenuEntry.Selected += CreditsMenuEntrySelected;
            buyMenuEntry.Selected += BuyMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(timeLimitMenuEntry);
            MenuEntries.Add(resetScoreMenuEntry);
            MenuEntries.Add(creditsMenuEntry);
            // The buy entry is added only in trial mode, which makes it the fourth entry, index 3.
            if (Guide.IsTrialMode)
                MenuEntries.Add(buyMenuEntry);
        }

        #endregion
        #region Update and Draw
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // If trial mode ends while this screen is open, the entry is removed and the menu
            // shrinks back to three items.
            if (MenuEntries.Contains(buyMenuEntry) && !Guide.IsTrialMode)
            {
                MenuEntries.Remove(buyMenuEntry);
            }

            // The indices follow the order the entries were added: 0 is the time limit, 1 is
            // reset, 2 is credits and 3 is buy.
            if (selectedEntry != prevSelectedEntry)
            {
                if (selectedEntry == 0)
                {
                    information = "Turn the time limit on or off.\nOnly applies to certain minigames.";
                    prevSelectedEntry = 0;
                }
                if (selectedEntry == 1)
                {
                    information = "Reset your stats here.\nOnly applies to current player";
                    prevSelectedEntry = 1;
                }
                else if (selectedEntry == 2)
                {
                    information = "Who made this? Maybe it was you!\nSelect to find out.";
                    prevSelectedEntry = 2;
                }
                else if(selectedEntry == 3)
                {
                    information = "Unlock the full version for many\nmore Spanish words, uninterrupted\nplay, and warm fuzzy feelings.";
                    prevSelectedEntry = 3;
                }
            }
        }
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            SpriteBatch b = ScreenManager.SpriteBatch;
            byte alpha = TransitionAlpha;
            b.Begin();
            // Each case draws the same translucent box 15 pixels out from infoPos. Index 3 gets a
            // larger 565 by 130 box to fit its three-line text.
            if(selectedEntry == 0)
                b.Draw(ScreenManager.blankTexture, new Rectangle((int)infoPos.X - 15, (int)infoPos.Y - 15, 555, 95), new Color(0, 0, 0, 100));
            else if (selectedEntry == 1)
                b.Draw(ScreenManager.blankTexture, new Rectangle((int)infoPos.X - 15, (int)infoPos.Y - 15, 555, 95), new Color(0, 0, 0, 100));
            else if (selectedEntry == 2)
                b.Draw(ScreenManager.blankTexture, new Rectangle((int)infoPos.X - 15, (int)infoPos.Y - 15, 555, 95), new Color(0, 0, 0, 100));
            else if (selectedEntry == 3)
                b.Draw(ScreenManager.blankTexture, new Rectangle((int)infoPos.X - 15, (int)infoPos.Y - 15, 565, 130), new Color(0, 0, 0, 100));
            // The help text fades with the screen transition through its alpha channel.
            b.DrawString(ScreenManager.Font2, information, infoPos, new Color(255, 255, 255, (int)alpha));
            b.End();
        }

        #endregion
        #region Handle Input

        /// <summary>
        /// Fills in the latest values for the options screen menu text.
        /// </summary>
        void SetMenuEntryText()
        {
            // With timeLimit false, for example, the entry reads "Co-op Time Limit: off".
            timeLimitMenuEntry.Text = "Co-op Time Limit: " + (timeLimit ? "on" : "off");
            resetScoreMenuEntry.Text = "Reset Stats";
            creditsMenuEntry.Text = "Credits";
            buyMenuEntry.Text = "Upgrade to Full Version!";
        }

        /// <summary>
        /// Event handler for when the Reset Stats menu entry is selected.
        /// </summary>
        void ResetScoreMenuEntrySelected(object sender, EventArgs e)
        {
            // With no storage device chosen yet, the selector opens asynchronously and resetFinish
            // carries on from there. Otherwise the sign-in and confirmation checks run at once.
            if (Game1.device == null)
                Guide.BeginShowStorageDeviceSelector(resetFinish, null);
            else
            {
                string message;
                MessageBoxScreen confirmResetScoreMessageBox;

                // A signed-in player with a connected device gets a delete confirmation. If the
                // device is disconnected, nothing is shown.
                if (Gamer.SignedInGamers[playerIndex] != null)
                {
                    if (Game1.device.IsConnected)
                    {
                        message = "Are you sure you want to delete your stats?\n ";
                        confirmResetScoreMessageBox = new MessageBoxScreen(message, true);
                        confirmResetScoreMessageBox.Accepted += ResetScoreNow;
                        ScreenManager.AddScreen(confirmResetScoreMessageBox);
                    }
                }
                else if (Gamer.SignedInGamers[playerIndex] == null)
                {
                    message = "You must sign in to your profile to check your stats!\nDo you want to sign in right now?";
                    confirmResetScoreMessageBox = new MessageBoxScreen(message, true);
                    // Accepting opens a one-pane sign-in guide that allows local profiles.
                    confirmResetScoreMessageBox.Accepted += delegate(object a, EventArgs b)
                    { Guide.ShowSignIn(1, false); };
                    ScreenManager.AddScreen(confirmResetScoreMessageBox);
                }
            }
        }
        void ResetScoreNow(object sender, EventArgs e)
        {
            // The file sits in the "Arriba" container and is named with the player's gamertag
            // followed by "arriba". The container is disposed whether or not a file was deleted.
            StorageContainer container = Game1.device.OpenContainer("Arriba");
            string filePath = Path.Combine(container.Path,
                // Sign the file with local user's gamertag
                Gamer.SignedInGamers[playerIndex].Gamertag + "arriba");
            // Check if file exists in storage container
            if (File.Exists(filePath))
            {
                // Delete file
                File.Delete(filePath);
            }
            container.Dispose();
        }

        /// <summary>
        /// Selector callback. It stores the chosen device in the shared Game1.device and then
        /// repeats the checks from ResetScoreMenuEntrySelected. If no device comes back, nothing
        /// further is shown.
        /// </summary>
        void resetFinish(IAsyncResult result)
        {
            // Get a storage device object from BeginShowSelector's AsyncState
            // parameter
            Game1.device = Guide.EndShowStorageDeviceSelector(result);
            if (Gamer.SignedInGamers == null)
                Guide.ShowSignIn(1, false);
            else
            {
                if (Game1.device != null)
                {
                    string message;
                    MessageBoxScreen confirmResetScoreMessageBox;

                    if (Gamer.SignedInGamers[playerIndex] != null)
                    {
                        if (Game1.device.IsConnected)
                        {
                            message = "Are you sure you want to delete your stats?\n";
                            confirmResetScoreMessageBox = new MessageBoxScreen(message, true);
                            confirmResetScoreMessageBox.Accepted += ResetScoreNow;
                            ScreenManager.AddScreen(confirmResetScoreMessageBox);
                        }
                    }
                    else if (Gamer.SignedInGamers[playerIndex] == null)
                    {

                        message = "You must sign in to your profile to check your stats!\nDo you want to sign in right now?";
                        confirmResetScoreMessageBox = new MessageBoxScreen(message, true);
                        confirmResetScoreMessageBox.Accepted += delegate(object a, EventArgs b)
                        { Guide.ShowSignIn(1, false); };
                        ScreenManager.AddScreen(confirmResetScoreMessageBox);
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for when the Upgrade to Full Version menu entry is selected.
        /// </summary>
        void BuyMenuEntrySelected(object sender, EventArgs e)
        {
            // Buying needs a signed-in Live profile. With no profile, sign-in opens directly. A
            // profile not signed in to Live gets a box offering to switch. A Live profile opens
            // the marketplace for this player.
            if (Gamer.SignedInGamers[playerIndex] != null)
            {
                if (Gamer.SignedInGamers[playerIndex].IsSignedInToLive)
                {
                    //show guide
                    Guide.ShowMarketplace(playerIndex);
                }
                else
                {
                    string message = "You must be signed in with an Xbox LIVE-enabled" +
                        " profile to buy.\nWould you like to change profiles now?";
                    MessageBoxScreen confirmGiveUpMessageBox;
                    confirmGiveUpMessageBox = new MessageBoxScreen(message, true);
                    // ShowSignIn with true limits the one-pane guide to Live-enabled profiles.
                    confirmGiveUpMessageBox.Accepted += delegate(object a, EventArgs b)
                    { Guide.ShowSignIn(1, true); };
                    ScreenManager.AddScreen(confirmGiveUpMessageBox);
                }
            }
            else
                Guide.ShowSignIn(1, true);
        }


        /// <summary>
        /// Event handler for when the Co-op Time Limit menu entry is selected.
        /// </summary>
        void TimeLimitMenuEntrySelected(object sender, EventArgs e)
        {
            // Flips the shared static flag, then rewrites the entry label so the change shows at
            // once.
            timeLimit = !timeLimit;
            SetMenuEntryText();
        }

        /// <summary>
        /// Event handler for when the credits menu entry is selected.
        /// </summary>
        void CreditsMenuEntrySelected(object sender, EventArgs e)
        {
            // Credits opens as a new screen added on top of this one.
            ScreenManager.AddScreen(new CreditsScreen());
        }
        #endregion
    }
}
