/*
 * Tracks every live bullet and caps each of the four players at four bullets at once, using a
 * count per player index. CreateBullet spawns a bullet near the shooter in that player's panel
 * colour. It loads the bullet with the stored ContentManager, so LoadContent must have run first.
 * Update advances every bullet and then removes those past x = 1320, which frees the shooter's
 * slot. Draw renders them in list order.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Spanish
{
    class BulletManager
    {
        ContentManager content;
        PlayerDisplay[] pDisplay;

        int maxBulletPerPlayer = 4;
        int[] bulletCount = new int[4] { 0, 0, 0, 0 };

        public List<Bullet> bullets = new List<Bullet>();
        List<Bullet> toBeRemoved = new List<Bullet>();

        public BulletManager(PlayerDisplay[] pDisplay)
        {
            this.pDisplay = pDisplay;
        }

        public void LoadContent(ContentManager content)
        {
            // Only the first manager passed in is kept for later CreateBullet calls, though each
            // existing bullet is reloaded with whichever manager is passed.
            if (this.content == null)
                this.content = content;

            foreach (Bullet b in bullets)
            {
                b.LoadContent(content);
            }
        }

        public void Update(GameTime gameTime)
        {
            foreach (Bullet b in bullets)
            {
                // Removal is deferred to the loop below, because changing the list inside this
                // foreach would throw; an off-screen bullet still gets this frame's Update.
                if (b.pos.X > 1320)
                {
                    toBeRemoved.Add(b);
                }
                b.Update(gameTime);
            }

            foreach (Bullet b in toBeRemoved)
            {
                bullets.Remove(b);
                // Decrementing here lets the shooter fire again, so each removed bullet must have
                // been counted once in CreateBullet.
                bulletCount[(int)b.pIndex]--;
            }

            // Emptying the list stops the same bullets being removed and decremented again next
            // frame.
            toBeRemoved.Clear();
        }

        public void Draw(SpriteBatch batch, GameTime gameTime)
        {
            foreach (Bullet b in bullets)
            {
                b.Draw(batch, gameTime);
            }
        }

        public void CreateBullet(PlayerIndex pIndex, Vector2 pos)
        {
            // A player with four live bullets gets 4 < 4 false, so no bullet appears and no sound
            // plays.
            if (bulletCount[(int)pIndex] < maxBulletPerPlayer)
            {
                // The spawn point sits (300, 60) from the player position. The colour comes from
                // that player's panel colour table.
                Bullet bullet = new Bullet(pIndex, pos + new Vector2(300, 60), pDisplay[(int)pIndex].GetColor((int)pIndex));
                bullet.LoadContent(content);
                bullets.Add(bullet);
                bulletCount[(int)pIndex]++;

                Game1.soundBank.PlayCue("gun3");
            }
        }

        public void RemoveBullet(Bullet bullet)
        {
            // This is for removals outside Update's sweep; it frees the player's slot the same way
            // Update does.
            bulletCount[(int)bullet.pIndex]--;
            bullets.Remove(bullet);
        }
    }
}
