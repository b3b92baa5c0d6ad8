/*
 * Switches the screen stack from one set of screens to another. Load tells every current screen to
 * exit and adds a LoadingScreen holding the screens to come. Update waits until this is the only
 * screen left, then removes itself, adds the waiting screens and resets the game's elapsed time,
 * so the long load is not counted as one huge frame.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Spanish
{
    /// <summary>
    /// Moves between menu and game: every current screen goes off, then the new screens are
    /// added. A slow load shows "Loading..." meanwhile.
    /// </summary>
    class LoadingScreen : GameScreen
    {
        #region Fields

        bool loadingIsSlow;
        GameScreen[] screensToLoad;

        #endregion

        #region Initialization

        /// <summary>
        /// Private, so Load is the only way in, and it always sets the other screens exiting before
        /// this one starts waiting for them.
        /// </summary>
        private LoadingScreen(bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;

            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        public static void Load(ScreenManager screenManager, bool loadingIsSlow, params GameScreen[] screensToLoad)
        {
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();

            screenManager.AddScreen(new LoadingScreen(loadingIsSlow, screensToLoad));
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // The other screens are gone once this one is the only screen left.
            if (ScreenState == ScreenState.Active && ScreenManager.GetScreens().Length == 1)
            {
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                    ScreenManager.AddScreen(screen);

                ScreenManager.Game.ResetElapsedTime();
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // A quick load draws nothing, so only a slow one shows its message.
            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.Font;
                const string message = "Loading...";

                Vector2 textSize = font.MeasureString(message);
                // Centers the text on a 1280 by 720 screen; for example, a message measuring 200
                // by 40 sits at (540, 340).
                Vector2 textPosition = (new Vector2(1280, 720) - textSize) / 2;

                spriteBatch.Begin();
                spriteBatch.DrawString(font, message, textPosition, new Color((byte)255, (byte)255, (byte)255, TransitionAlpha));
                spriteBatch.End();
            }
        }

        #endregion
    }
}
