/*
 * Shows one answer button. It draws the face-button icon picked by index, and when active it draws
 * the button's word in black, centered on the icon. The word is shown in Spanish when the question
 * is asked in English, and in English otherwise. LoadContent must run before Draw so the texture
 * exists, and index must be 0 to 3 to match the four texture names.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Spanish
{
    class Button
    {
        public int index;
        Texture2D texture;

        /// <summary>
        /// Starts as an empty entry until a word is assigned.
        /// </summary>
        public WordEntry Word = new WordEntry();
        Vector2 pos = Vector2.Zero;
        Vector2 offSet = new Vector2(50*2);

        Color color = Color.White;
        float targetColor = 255;
        /// <summary>
        /// Index 0 maps to X, 1 to Y, 2 to A and 3 to B.
        /// </summary>
        string[] texString = {"buttonX", "buttonY", "buttonA", "buttonB"};

        public bool isCorrect = false;
        
        public Button(Vector2 pos, int index)
        {
            this.index = index;

            this.pos = pos;
        }

        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>(texString[index]);
        }


        public void Update(GameTime gameTime)
        {

        }

        public void Draw(SpriteBatch spriteBatch, SpriteFont font, bool active, bool askInEnglish)
        {
            // The center is recomputed from the texture on each draw and added to pos to place the
            // text.
            Vector2 buttonCenter = new Vector2(texture.Width/2, texture.Height/2);

            spriteBatch.Draw(texture, pos, Color.White);
            if (active)
            {
                Vector2 origin;
                if (askInEnglish)
                {
                    //measure prompt and average it so it's in the center of icon
                    origin = font.MeasureString(Word.Spanish) / new Vector2(2);

                    spriteBatch.DrawString(font, Word.Spanish, pos + buttonCenter - origin, Color.Black);
                }
                else
                {
                    //measure prompt and average it so it's in the center of icon
                    origin = font.MeasureString(Word.English) / new Vector2(2);

                    spriteBatch.DrawString(font, Word.English, pos + buttonCenter - origin, Color.Black);
                }
                
            }
        }

        /// <summary>
        /// Only stores the target value. Drawing always uses white.
        /// </summary>
        public void Dim(float target)
        {
            targetColor = target;
        }


    }
}
