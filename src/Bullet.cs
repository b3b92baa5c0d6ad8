/*
 * Moves a shot a fixed 12 pixels to the right on every Update, tinted with the color it was given
 * and drawn at Scale. pIndex records which player fired it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Spanish
{
    /// <summary>
    /// A shot from a player's plane; it flies right until BulletManager drops it off screen.
    /// </summary>
    class Bullet
    {
        public PlayerIndex pIndex;
        public Vector2 pos;
        public Texture2D texture;
        public float Scale = 1f;

        Vector2 vel = new Vector2(12f, 0f);
        Color color;

        public Bullet(PlayerIndex pIndex, Vector2 pos, Color color)
        {
            this.pIndex = pIndex;
            this.pos = pos;
            this.color = color;
        }

        public void LoadContent(ContentManager content)
        {
            texture = content.Load<Texture2D>("bullet");
        }

        public void Update(GameTime gameTime)
        {
            // The step is per frame, not per elapsed second, so the shot's speed follows the
            // update rate.
            pos += vel;
        }

        public void Draw(SpriteBatch batch, GameTime gameTime)
        {
            batch.Draw(texture, pos, null, color, 0f, Vector2.Zero, Scale, SpriteEffects.None, 0f);
        }
    }
}
