/*
 * Moves one player's plane. Each Move call adds a fixed step to the velocity: 0.7 horizontally,
 * 0.5 vertically. Update multiplies the velocity by 0.8 before moving, so with one Move per Update
 * the speed levels off at 2.8 horizontally and 2.0 vertically. Kill sets the plane dead, plays an
 * explosion and sets a fixed falling velocity. After that, input is ignored, friction no longer
 * applies and the plane is drawn tilted.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Spanish
{
    class Plane
    {
        public Texture2D texture;
        public Vector2 Pos;
        Vector2 vel;
        public int index;
        Color color;
        Vector2 speed = new Vector2(.7f, .5f);
        Vector2 friction = new Vector2(.8f);
        public bool isAlive = true;

        public Plane(int playerIndex, Color color)
        {
            index = playerIndex;
            this.color = color;
        }

        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>("plane");
        }

        public void Update(GameTime gameTime)
        {
            //update x,y directions based on velocity
            if (isAlive)
            {
                // Friction is applied before moving. With one MoveRight per call, v = (v + 0.7) *
                // 0.8 settles at 2.8.
                vel *= friction;
                Pos += (vel);

            }
            else
            {
                // A dead plane keeps its velocity unchanged, because no friction applies.
                Pos += (vel);
            }
        }

        public void Draw(SpriteBatch batch, GameTime gameTime)
        {
            if (isAlive)
                batch.Draw(texture, Pos, color);
            else
                batch.Draw(texture, Pos, new Rectangle(0, 0, texture.Width, texture.Height), color, .2f, Vector2.Zero, 1, SpriteEffects.None, 0);
        }


        public void MoveLeft()
        {
            if (isAlive)
                vel.X -= speed.X;
        }

        public void MoveRight()
        {
            if (isAlive)
                vel.X += speed.X;
        }

        public void MoveUp()
        {
            if (isAlive)
                vel.Y -= speed.Y;
        }

        public void MoveDown()
        {
            if (isAlive)
                vel.Y += speed.Y;
        }

        public void Kill()
        {
            isAlive = false;
            Game1.soundBank.PlayCue("explosion");
            // The falling plane moves 2 pixels right and 8 down per update.
            vel = new Vector2(2f, 8f);
        }
    }
}
