/*
 * Moves a tinted crosshair sprite with simple momentum. Each Move call pushes velocity by one unit
 * per axis, and each Update scales velocity by the 0.9 friction and then adds it to Pos. One
 * MoveRight followed by Updates moves the sprite 0.9, 0.81, 0.729 pixels and so on, about 9 pixels
 * in total. LoadContent must run before Draw so that the texture is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Spanish
{
    class Crosshair
    {
        public Texture2D texture;
        public Vector2 Pos;
        private Vector2 vel;
        private Vector2 speed = new Vector2(1f, 1f);
        /// <summary>
        /// Applied every Update, so velocity decays to 90% per frame.
        /// </summary>
        private Vector2 friction = new Vector2(.9f);
        private Color color = Color.White;

        public Crosshair(int playerIndex, Color color)
        {
            this.color = color;
        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            texture = content.Load<Texture2D>("crosshair");
        }

        public void Update(GameTime gameTime)
        {
            // Friction is applied before the position step, so an impulse of 1 moves the sprite
            // only 0.9 on the next frame.
            vel *= friction;
            Pos += vel;
        }

        public void Draw(SpriteBatch batch, GameTime gameTime)
        {
            // Draws the crosshair with its top-left corner at Pos, not centred on it.
            batch.Draw(texture, Pos, color);
        }

        public void MoveLeft()
        {
            vel.X -= speed.X;
        }

        public void MoveRight()
        {
            vel.X += speed.X;
        }

        public void MoveUp()
        {
            vel.Y -= speed.Y;
        }

        public void MoveDown()
        {
            vel.Y += speed.Y;
        }
    }



}
