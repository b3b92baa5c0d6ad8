using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Spanish
{
    /// <summary>
    /// The grid of letters a hangman player guesses from: a to z and the Spanish letters. A letter
    /// once picked is greyed out and the highlight never rests on it again.
    /// </summary>
    class LetterMenu
    {
        #region Fields

        /// <summary>
        /// Colour of the highlighted letter; HangmanGame sets it to the current player's colour.
        /// </summary>
        public static Color HighlightColor = Color.DarkOrange;

        const string letters = "abcdefghijklmnñopqrstuvwxyzáéíóúü";
        const int columns = 11;
        const int rows = 3;

        bool[] used = new bool[letters.Length];
        int selected = 0;
        float pulsate = 0f;

        Vector2 pos = new Vector2(400, 380);
        Vector2 spacing = new Vector2(45, 50);

        #endregion

        #region Movement

        public void MoveLeft()
        {
            move(-1, 0);
        }

        public void MoveRight()
        {
            move(1, 0);
        }

        public void MoveUp()
        {
            move(0, -1);
        }

        public void MoveDown()
        {
            move(0, 1);
        }

        /// <summary>
        /// Steps one cell at a time in one direction, wrapping at the edges, until it reaches a
        /// letter not yet picked; if there is none in that line, the highlight stays.
        /// </summary>
        void move(int dColumn, int dRow)
        {
            int column = selected % columns;
            int row = selected / columns;

            for (int step = 0; step < letters.Length; step++)
            {
                column = (column + dColumn + columns) % columns;
                row = (row + dRow + rows) % rows;

                if (!used[row * columns + column])
                {
                    selected = row * columns + column;
                    return;
                }
            }
        }

        /// <summary>
        /// Picks the highlighted letter, greys it out, and moves the highlight on to the next
        /// letter not yet picked.
        /// </summary>
        public char Select()
        {
            char letter = letters[selected];
            used[selected] = true;

            for (int step = 1; step < letters.Length; step++)
            {
                int next = (selected + step) % letters.Length;
                if (!used[next])
                {
                    selected = next;
                    break;
                }
            }

            return letter;
        }

        #endregion

        #region Update and Draw

        public void Update(GameTime gameTime)
        {
            pulsate = (float)Math.Sin(gameTime.TotalGameTime.TotalSeconds * 6) + 1;
        }

        public void Draw(SpriteBatch batch, SpriteFont font, GameTime gameTime)
        {
            for (int i = 0; i < letters.Length; i++)
            {
                string letter = letters[i].ToString();
                Vector2 origin = font.MeasureString(letter) / 2;
                Vector2 cell = pos + new Vector2(i % columns, i / columns) * spacing;

                if (i == selected)
                    batch.DrawString(font, letter, cell, HighlightColor, 0f, origin, 1f + pulsate * 0.1f, SpriteEffects.None, 0f);
                else
                    batch.DrawString(font, letter, cell, used[i] ? Color.DimGray : Color.White, 0f, origin, 1f, SpriteEffects.None, 0f);
            }
        }

        #endregion
    }
}
