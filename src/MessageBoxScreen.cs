#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
#endregion

namespace Spanish
{
    /// <summary>
    /// A popup message box screen, used to display "are you sure?"
    /// confirmation messages.
    /// </summary>
    class MessageBoxScreen : GameScreen
    {
        #region Fields

        string message;
        Texture2D gradientTexture;

        #endregion

        #region Events

        /// <summary>
        /// Event raised when the user accepts the message box.
        /// </summary>
        public event EventHandler<EventArgs> Accepted;

        /// <summary>
        /// Event raised when the user cancels the message box.
        /// </summary>
        public event EventHandler<EventArgs> Cancelled;

        #endregion
        #region Initialization
        /// <summary>
        /// Constructor automatically includes the standard "A=ok, B=cancel"
        /// usage text prompt.
        /// </summary>
        public MessageBoxScreen(string message)
            : this(message, true)
        { }


        /// <summary>
        /// Constructor lets the caller specify whether to include the standard
        /// "A=ok, B=cancel" usage text prompt.
        /// </summary>
        public MessageBoxScreen(string message, bool includeUsageText)
        {
            // YES and NO are spaced to sit beside the A and B icons Draw places 80 px below the
            // text start, at 0 and 370 px across.
            if (includeUsageText)
                this.message = message + "\n\n         YES                                        NO";
            else
                this.message = message;

            // As a popup, the screen beneath keeps drawing behind the dimmed overlay.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }

        #region LoadContent() 
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            gradientTexture = content.Load<Texture2D>("gradient");
        }
        #endregion

        #endregion

        #region Handle Input

        /// <summary>
        /// Select is checked first, so if select and cancel arrive in the same frame only Accepted
        /// is raised; either way the box exits.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input.MenuSelect)
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                    Accepted(this, EventArgs.Empty);

                ExitScreen();
            }
            else if (input.MenuCancel)
            {
                // Raise the cancelled event, then exit the message box.
                if (Cancelled != null)
                    Cancelled(this, EventArgs.Empty);

                ExitScreen();
            }
        }
        #endregion
        #region Draw

        /// <summary>
        /// Draws the message box.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            //Draw related stuff
            SpriteBatch b = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            // Dims to two-thirds of the transition alpha: fully on, 255 * 2 / 3 = 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            
            // Center the message text in the viewport.
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
           
            Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
            Vector2 textSize = font.MeasureString(message);
            // Centered in the viewport: 1280x720 with 400x100 text gives (440,310).
            Vector2 textPosition = (viewportSize - textSize) / 2;

            // The background includes a border somewhat larger than the text itself.
            const int hPad = 32;
            // Padding on each side: 400x100 text at (440,310) gets a 464x132 box at (408,294).
            const int vPad = 16;

            Rectangle backgroundRectangle = new Rectangle((int)textPosition.X - hPad,
                                                          (int)textPosition.Y - vPad,
                                                          (int)textSize.X + hPad * 2,
                                                          (int)textSize.Y + vPad * 2);
            // Fade the text with the screen transition.
            Color tempColor = new Color(255, 255, 255, (int)TransitionAlpha);
            
            b.Begin();
            // The backdrop keeps a fixed alpha of 75 while the text fades with the transition.
            b.Draw(gradientTexture, backgroundRectangle, new Color(0, 0, 0, 75));
            b.DrawString(font, message, textPosition, tempColor);
            // Button icons use fixed offsets from the text start, matching the usage line's
            // layout.
            b.Draw(ScreenManager.buttonAsmall, textPosition + new Vector2(0,80), Color.White);
            b.Draw(ScreenManager.buttonBsmall, textPosition + new Vector2(370, 80), Color.White);
            b.End();
        }
        #endregion
    }
}
