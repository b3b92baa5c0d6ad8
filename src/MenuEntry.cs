#region Using Statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Spanish
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    public class MenuEntry
    {
        #region Properties
        /// <summary>
        /// Holds the color of the last Draw, including transition alpha; every Draw overwrites it.
        /// </summary>
        public Color color;
        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        // This is used to animate the menu entry's size while it's highlighted.
        float selectionFade;

        
        string text;
        #endregion
        #region Events
        
        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<EventArgs> Selected;


        /// <summary>
        /// Method for raising the Selected event.
        /// </summary>
        protected internal virtual void OnSelectEntry()
        {
            if (Selected != null)
                Selected(this, EventArgs.Empty);
        }
        #endregion
        #region Initialization


        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string text)
        {
            this.text = text;
        }


        #endregion
        #region Update
        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected,
                                                     GameTime gameTime)
        {
            // When the menu selection changes, entries gradually fade between
            // their highlighted and normal states.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            // At 4 per second the fade goes from 0 to 1 in 0.25 s (about 15 frames at 60 fps),
            // clamped to [0,1].
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }

        #endregion
        #region Draw

        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, Vector2 position,
                                                   bool isSelected, GameTime gameTime)
        {
            // Draw the selected entry in orange, otherwise white.
            Color color = isSelected ? Color.DarkOrange : Color.White;

            // Pulsate the size of the selected menu entry.
            double time = gameTime.TotalGameTime.TotalSeconds;

            // Ranges 0 to 2 with a period of 2π/6, about 1.05 s.
            float pulsate = (float)Math.Sin(time * 6) + 1;

            // Fully highlighted, the scale swings between 1.0 and 1.1; unhighlighted it stays at
            // exactly 1.
            float scale = 1 + pulsate * 0.05f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            this.color = color;
            this.color = new Color(this.color.R, this.color.G, this.color.B, screen.TransitionAlpha);

            SpriteBatch spriteBatch = screen.ScreenManager.SpriteBatch;
            // The origin below is half of FontBig's line spacing, so text is vertically centered
            // on position but left-aligned.
            SpriteFont font = screen.ScreenManager.FontBig;

            // Center the text around the origin.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            // Draw text, centered on the middle of the line.
            spriteBatch.DrawString(font, text, position, this.color, 0,
                                   origin, scale, SpriteEffects.None, 0);
        }


        /// <summary>
        /// Queries how much space this menu entry requires.
        /// </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            return screen.ScreenManager.Font.LineSpacing;
        }
        #endregion
    }
}
