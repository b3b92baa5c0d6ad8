using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Spanish
{
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    public abstract class MenuScreen : GameScreen
    {
        #region Fields
        /// <summary>
        /// Player whose controller drives this menu when only one player may use it. When any
        /// player may, it is overwritten with whichever player last pressed select, so it records
        /// who made the choice.
        /// </summary>
        protected PlayerIndex playerIndex;
        List<MenuEntry> menuEntries = new List<MenuEntry>();
        public int selectedEntry = 0;
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }

        protected bool isWaiting = false;

        string menuTitle;
        protected string backText = "back";

        /// <summary>
        /// When true, up and down are read from any controller, and select and cancel are checked
        /// on all four player indexes. The constructors clear it for the "Options" and "Paused"
        /// titles.
        /// </summary>
        bool anyPlayer = true;
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            if (menuTitle != null)
            {
                this.menuTitle = menuTitle;
                // Exact, case-sensitive match: only these two titles restrict the menu to its
                // owning player.
                if (menuTitle == "Options" || menuTitle == "Paused")
                    anyPlayer = false;
            }

            // Half a second each way. Draw squares TransitionPosition, so the slide slows as it
            // ends.
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            Console.WriteLine(playerIndex.ToString());
        }
        /// <summary>
        /// Use this overload when the menu must answer to one player. The other overload leaves
        /// playerIndex at its default, PlayerIndex.One.
        /// </summary>
        public MenuScreen(string menuTitle, PlayerIndex playerIndex)
        {
            if (menuTitle != null)
            {
                this.menuTitle = menuTitle;
                if (menuTitle == "Options" || menuTitle == "Paused")
                    anyPlayer = false;
            }

            this.playerIndex = playerIndex;
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }
        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // Do not accept other input during loading time.
            if (!isWaiting)
            {
                // Any player can control the menus
                if (anyPlayer)
                {
                    if (input.MenuUp)
                    {
                        Game1.soundBank.PlayCue("click2");
                        // Wraps around, so moving up from the first entry selects the last.
                        selectedEntry--;

                        if (selectedEntry < 0)
                            selectedEntry = menuEntries.Count - 1;
                    }

                    if (input.MenuDown)
                    {
                        Game1.soundBank.PlayCue("click2");
                        selectedEntry++;

                        if (selectedEntry >= menuEntries.Count)
                            selectedEntry = 0;
                    }

                    // Every controller is checked in the same frame. A select from one player and
                    // a cancel from another can therefore both fire.
                    for (int i = 0; i < 4; i++)
                    {
                        if (input.IsMenuSelect((PlayerIndex)i))
                        {
                            playerIndex = (PlayerIndex)i;
                            Game1.soundBank.PlayCue("click3");
                            OnSelectEntry(selectedEntry);
                        }
                        else if (input.IsMenuCancel((PlayerIndex)i))
                        {
                            OnCancel();
                        }
                    }
                }
                else
                {
                    if (input.IsMenuUp(playerIndex))
                    {
                        Game1.soundBank.PlayCue("click2");
                        selectedEntry--;

                        if (selectedEntry < 0)
                            selectedEntry = menuEntries.Count - 1;
                    }

                    if (input.IsMenuDown(playerIndex))
                    {
                        Game1.soundBank.PlayCue("click2");
                        selectedEntry++;

                        if (selectedEntry >= menuEntries.Count)
                            selectedEntry = 0;
                    }

                    if (input.IsMenuSelect(playerIndex))
                    {
                        Game1.soundBank.PlayCue("click3");
                        OnSelectEntry(selectedEntry);
                    }
                    else if (input.IsMenuCancel(playerIndex))
                    {
                        OnCancel();
                    }
                }
            }
        }


        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            // Indexes with selectedEntry. Every call in this class passes selectedEntry as
            // entryIndex, so the two agree.
            menuEntries[selectedEntry].OnSelectEntry();
        }


        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel()
        {
            Game1.soundBank.PlayCue("cabasa");
            ExitScreen();
        }
        /// <summary>
        /// The signature matches EventHandler, so cancelling can be subscribed directly to an
        /// entry's event.
        /// </summary>
        protected void OnCancel(object sender, EventArgs e)
        {
            OnCancel();
        }
        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the menu.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Only an active screen highlights an entry, so nothing is highlighted while
                // another screen has focus.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }
        }


        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.FontBig;
            SpriteFont titlefont = ScreenManager.FontTitle;

            Vector2 position = new Vector2(100, 200);

            // Without a title the entries start 70 pixels lower, at y = 270.
            if (menuTitle == null)
                position.Y += 70;

            // Squaring eases the motion. Example: at a TransitionPosition of 0.5 the offset is
            // 0.25, so entries sit 64 pixels left while coming on and 128 pixels right while going
            // off.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            if (ScreenState == ScreenState.TransitionOn)
                position.X -= transitionOffset * 256;
            else
                position.X += transitionOffset * 512;

            // Draw each menu entry in turn.
            spriteBatch.Begin();
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, position, isSelected, gameTime);

                // Spacing is 1.4 times each entry's measured height, so taller text pushes later
                // entries down.
                position.Y += font.MeasureString(menuEntry.Text).Y*1.4f;
            }

            if (menuTitle != null)
            {
                Vector2 titlePosition = new Vector2(640, 100);
                Vector2 titleOrigin = titlefont.MeasureString(menuTitle) / 2;
                // Alpha follows TransitionAlpha, so the title fades with the screen.
                Color titleColor = new Color(255, 69, 00, (int)TransitionAlpha);
                float titleScale = 1.0f;

                // The title rises by up to 100 pixels as the offset grows.
                titlePosition.Y -= transitionOffset * 100;

                spriteBatch.DrawString(titlefont, menuTitle, titlePosition, titleColor, 0,
                                        titleOrigin, titleScale, SpriteEffects.None, 0);
            }
            // The back prompt is fixed and does not slide. Subclasses change its label through
            // backText.
            spriteBatch.Draw(ScreenManager.buttonBsmall, new Vector2(100, 600), Color.White);
            spriteBatch.DrawString(ScreenManager.FontSmall, backText, new Vector2(180, 612), Color.White);
            spriteBatch.End();
        }
        #endregion
    }
}
