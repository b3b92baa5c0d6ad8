/*
 * Shows one word balloon that can be popped. It holds a word entry, a position and a velocity in
 * pixels per Update call. While intact it draws the balloon sprites with the Spanish word. After
 * Pop it draws only the English word, colored by whether the balloon was a target. Pop also sets a
 * fixed velocity, up for targets and down for decoys, and Update then moves the balloon by that
 * amount. LoadContent must run before Draw, because Draw uses the textures and balloonCenter that
 * it sets.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion


namespace Spanish
{
    class Balloon
    {
        /// <summary>
        /// Half the top texture's size, set in LoadContent. Draw adds it to pos so the text is
        /// centered on the balloon top rather than on its corner.
        /// </summary>
        Vector2 balloonCenter;
        public Texture2D balloonTop;
        public Texture2D balloonString;

        public WordEntry word;
        public Vector2 pos, vel;

        public bool isTarget;
        public bool IsPopped = false;

        public float radius;

        public Balloon(WordEntry word, bool target, Vector2 pos)
        {
            this.word = word;
            this.pos = pos;
            isTarget = target;
        }

        public void LoadContent(ContentManager content)
        {
            balloonTop = content.Load<Texture2D>("balloonTop");
            balloonString = content.Load<Texture2D>("balloonString");
            radius = balloonTop.Width;
            balloonCenter = new Vector2(balloonTop.Width / 2, balloonTop.Height / 2);
        }

        public void Update(GameTime gameTime)
        {
            // The step is not scaled by elapsed time, so movement speed depends on how often
            // Update is called.
            pos += vel;
        }


        public void Draw(SpriteBatch batch, GameTime gameTime, SpriteFont font)
        {
            if (!IsPopped)
            {
                // The string sprite sits at a fixed (110, 275) offset from the balloon's position
                // and is drawn only while the balloon is intact.
                batch.Draw(balloonString, pos + new Vector2(110, 275), Color.White);
                batch.Draw(balloonTop, pos, Color.White);
            }
            Vector2 origin;
            if (!IsPopped)
            {
                // Halving the measured text size gives the shift that centers the text. For
                // example, a 100x20 string is drawn 50 left and 10 up from the balloon center.
                origin = font.MeasureString(word.Spanish) / new Vector2(2);
                batch.DrawString(font, word.Spanish, pos + balloonCenter - origin, Color.RosyBrown);
            }
            else
            {
                // Target and decoy words get different colors after popping, so the player can see
                // whether the shot was a good one.
                if (isTarget)
                {
                    origin = font.MeasureString(word.English) / new Vector2(2f);
                    batch.DrawString(font, word.English, pos + balloonCenter - origin, Color.DarkOrange);
                }

                else
                {
                    origin = font.MeasureString(word.English) / new Vector2(2f);
                    batch.DrawString(font, word.English, pos + balloonCenter - origin, Color.White);
                }

            }
        }

        public void Pop()
        {
            IsPopped = true;
            if (isTarget)
            {
                Game1.soundBank.PlayCue("pop4");
                // In XNA screen space Y grows downward. A popped target therefore rises 5 pixels
                // per update, and a popped decoy sinks 2.
                vel = new Vector2(0, -5);
            }
            else
            {
                Game1.soundBank.PlayCue("hiss");
                vel = new Vector2(0, 2);
            }
        }






    }
}
