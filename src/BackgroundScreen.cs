/*
 * Draws one texture across the whole screen beneath the menus and fades it with half-second
 * transitions. A private ContentManager, created once in LoadContent and emptied in UnloadContent,
 * holds the texture only while the screen is loaded.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Spanish
{
    /// <summary>
    /// The background drawn beneath the menus; it stays on when other screens cover it.
    /// </summary>
    class BackgroundScreen : GameScreen
    {
        #region Fields

        ContentManager content;
        Texture2D backgroundTexture;

        #endregion

        #region Initialization

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            backgroundTexture = content.Load<Texture2D>("bg_blue");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Coverage is always passed to the base as false, so the base transition never fades
            // this screen out while a menu sits on top of it.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();
            // The texture is stretched to 1280 by 720, and its alpha follows TransitionAlpha, so
            // it fades in and out with the screen's transition.
            spriteBatch.Draw(backgroundTexture, new Rectangle(0, 0, 1280, 720), new Color((byte)255, (byte)255, (byte)255, TransitionAlpha));
            spriteBatch.End();
        }

        #endregion
    }
}
