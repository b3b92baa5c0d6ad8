/*
 * Holds one word as a moving on-screen object. While alive it draws the Spanish text. Destroy
 * swaps it to the English text and sets a fixed velocity: down 8 for a target, up 3 otherwise.
 * Velocity starts at zero, so the object stays put until Destroy runs or vel is set from outside.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Spanish
{
    class Enemy
    {
        public Texture2D texture;
        public WordEntry word;
        public Vector2 pos;
        public Vector2 vel;
        public bool isTarget;
        public bool isAlive = true;

        public Enemy(WordEntry word, bool target, Vector2 pos)
        {
            this.word = word;
            this.pos = pos;
            this.isTarget = target;
        }

        public void LoadContent(ContentManager content)
        {
        }

        public void Update(GameTime gameTime)
        {
            // Velocity is in pixels per call and is not scaled by elapsed time.
            pos += vel;
        }

        public void Draw(SpriteBatch batch, GameTime gameTime, SpriteFont font)
        {
            if (isAlive)
            batch.DrawString(font,word.Spanish, pos, Color.RosyBrown);
            else{
                if (isTarget)
                batch.DrawString(font, word.English, pos, Color.DarkOrange);
                else
                batch.DrawString(font, word.English, pos, Color.White);
                }
        }

        public void Destroy()
        {
          isAlive = false;
          if (isTarget)
          vel = new Vector2(0,8);

        else
          vel = new Vector2(0,-3);
        }

        public float GetWidth(SpriteFont font)
        {
            // Measures the Spanish text, which is what is drawn while alive, less 2 pixels.
            return font.MeasureString(word.Spanish).X - 2;
        }
    }
}
