/*
 * Holds the Spanish word of a guessing game as a row of hidden letters, one per character, spaces
 * included. The constructor builds the letters and centres the row. Guess reveals matching letters
 * and lowers lettersLeft, and Show reveals the rest.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Spanish
{
    class SecretWord
    {
        public WordEntry word;
        char [] chars = new char[0];
        /// <summary>
        /// Keyed by character position from 0, so Show can index it directly.
        /// </summary>
        Dictionary<int, SecretLetter> letters = new Dictionary<int, SecretLetter>();
        Vector2 pos = new Vector2(1280/2, 270);
        int columnWidth = 30;
        int totalLetters = 0;
        public int lettersLeft = 0;

        public SecretWord(WordEntry word)
        {
            this.word = word;
            chars = word.Spanish.ToCharArray();
            int spaces = 0;
            for(int i = 0; i < chars.Length; i++)
            {
                SecretLetter letter = new SecretLetter(chars[i]);
                // Spaces are shown from the start and left out of lettersLeft, so the count only
                // tracks letters players must guess.
                if (letter.character.ToString() == " ")
                {
                    letter.Reveal();
                    spaces++;
                }
                letters.Add(i, letter);
                totalLetters++;
                
            }
            lettersLeft = totalLetters - spaces;
            // Shifts the row left by half its width, at 30 pixels per character: a 7-character
            // word starts at 640 - 105 = 535.
            pos.X -= 15 * totalLetters;
        }
        public void Update(GameTime gameTime)
        {

        }
        public void Draw(SpriteBatch batch, SpriteFont font, GameTime gameTime)
        {
            int i = 0;
            foreach (KeyValuePair<int, SecretLetter> entry in letters)
            {
                entry.Value.Draw(batch, font, gameTime, pos + new Vector2(i * columnWidth, 0));
                i++;
            }
        }
        public int Guess(char c)
        {
            int right = 0;
            foreach (KeyValuePair<int, SecretLetter> entry in letters)
            {
                Console.WriteLine(entry.Value.character.GetTypeCode().ToString());
                // The guess is lowercased before comparing, and every position holding it is
                // revealed, so a letter appearing twice returns 2.
                if (entry.Value.character.ToString() == c.ToString().ToLower())
                {
                    right++;
                    entry.Value.Reveal();
                    lettersLeft--;
                }
            }

            return right;
        }
        public void Show()
        {
            // Reveals every position, so the whole word shows.
            for (int i = 0; i < letters.Count; i++)
                letters[i].Reveal();
        }
    }
    class SecretLetter
    {
        public char character;
        bool isVisible = false;
        Color color = Color.DarkOrange;
        public SecretLetter(char c)
        {
            this.character = c;

        }
        public void Update(GameTime gameTime)
        {

        }
        /// <summary>
        /// A hidden letter draws as an underscore in the same place and colour.
        /// </summary>
        public void Draw(SpriteBatch batch, SpriteFont font, GameTime gameTime, Vector2 pos)
        {
            if (isVisible)
                batch.DrawString(font, character.ToString(), pos, color);
            else
                batch.DrawString(font, "_", pos, color);
        }
        public void Reveal()
        {
            isVisible = true;
        }

    }
}
