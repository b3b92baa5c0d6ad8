/*
 * Holds one Spanish-English pair with its category labels, plus the state used to draw it as a
 * selectable item. Update moves selectionFade toward 1 while the word is selected and toward 0
 * otherwise. Draw turns that fade into a pulsing scale and draws either language in the stored
 * color. Select and Deselect set that color. The XmlIgnore attributes keep the color and Matched
 * out of XML serialization, while the text and category fields stay in.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

namespace Spanish
{
    [System.Serializable]
    public class WordEntry
    {
        /// <summary>
        /// Kept between 0 and 1 by Update.
        /// </summary>
        private float selectionFade;
        private bool  isSelected;

        private string spanish;
        public string Spanish
        {
            get { return spanish; }
            set { spanish = value; }
        }

        public event System.EventHandler<System.EventArgs> Selected;

        private string english;
        public string English
        {
            get { return english; }
            set { english = value; }
        }

        private Color color;
        [XmlIgnore]
        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        [XmlIgnore]
        public bool Matched = false;

        public string category;
        public string subCategory;

        public WordEntry()
        {

        }

        /// <summary>
        /// Starts white and copies only the text and category fields; Matched and the fade keep
        /// their defaults.
        /// </summary>
        public WordEntry(WordEntry entry)
        {
            color = Color.White;
            Copy(entry);
        }

        public WordEntry(string spanish, string english, string cat, string subCat)
        {
            this.spanish = spanish;
            this.english = english;
            this.color = Color.White;
            category = cat;
            subCategory = subCat;
        }

        public void Update(bool isSelected, GameTime gameTime)
        {
            // Moves 4 units per second, so a full fade takes 0.25 s, or about 0.067 per frame at
            // 60 fps.
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            if (isSelected)
                selectionFade = System.Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = System.Math.Max(selectionFade - fadeSpeed, 0);

            this.isSelected = isSelected;
        }

        public void Draw(bool isSpanish, GameScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            double time = gameTime.TotalGameTime.TotalSeconds;

            // Ranges from 0 to 2.
            float pulsate = (float)System.Math.Sin(time * 6) + 1;

            // Works out to 1 + 0.75 * pulsate * fade, so a fully selected word pulses between
            // scale 1 and 2.5.
            float scale = 1 + 15 * pulsate * 0.05f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            color = new Color(color.R, color.G, color.B, screen.TransitionAlpha);

            ScreenManager sManager = screen.ScreenManager;

            SpriteBatch spriteBatch = sManager.SpriteBatch;
            SpriteFont font = sManager.Font2;

            // This origin centres the text vertically on position while keeping it left-aligned.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            if (isSpanish)
            {
                spriteBatch.DrawString(font, spanish, position, color, 0, origin, scale, SpriteEffects.None, 0);
            }
            else
                spriteBatch.DrawString(font, english, position, color, 0, origin, scale, SpriteEffects.None, 0);
        }

        public void Select(Color color)
        {
            this.color = color;
        }

        public void Deselect()
        {
            this.color = Color.White;
        }

        public void Copy(WordEntry entry)
        {
            english     = entry.English;
            spanish     = entry.Spanish;
            category    = entry.category;
            subCategory = entry.subCategory;
        }

        /// <summary>
        /// Matches on the English text only, so entries with the same English but different Spanish
        /// count as present.
        /// </summary>
        public bool IsIn(List<WordEntry> list)
        {
            foreach (WordEntry word in list)
            {
                if (word.English == english)
                    return true;
            }

            return false;
        }
    }
}
