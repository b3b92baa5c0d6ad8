/*
 * Spawns, moves and draws the word enemies that scroll leftward across the screen. A three-second
 * warm-up on timer t runs first. When it reaches zero, the instruction text starts drifting left
 * and DeployEnemies begins releasing enemies. Each time the five-second release countdown reaches
 * zero, the timer is stopped and DeployEnemies restarts it, so releasing continues for as long as
 * Update is called. Spawning indexes into both word lists, so LoadWords has to run before the
 * warm-up ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

namespace Spanish
{
    class EnemyManager
    {
        public List<Enemy> enemyList = new List<Enemy>();
        string instructions = "";
        private Vector2 instructionsPos = new Vector2(300);
        Vector2 instructionsVel = Vector2.Zero;
        /// <summary>
        /// Selects which branch Update takes: the warm-up countdown or the release countdown.
        /// </summary>
        bool warmingUp = true;
        bool releasingEnemies = false;
        List<WordEntry> realList = new List<WordEntry>();
        List<WordEntry> decoyList = new List<WordEntry>();
        Timer t = new Timer();
        Random random = new Random();
        int tick = 0;

        public EnemyManager()
        {
            t.Initialize(3);
            t.Start();
        }

        public void LoadContent(ContentManager content)
        {
            foreach (Enemy e in enemyList)
                e.LoadContent(content);
        }

        public void Update(GameTime gameTime)
        {
            // Warm-up branch. At zero it sets instructions moving one pixel left per update and
            // hands t over to the release countdown through DeployEnemies.
            if (warmingUp)
            {
                t.Update(gameTime);
                switch (t.TimeRemaining)
                {
                    case 2:
                        instructions = "";
                        break;
                    case 1:
                        break;
                    case 0:
                        instructionsVel = new Vector2(-1, 0);
                        warmingUp = false;
                        t.Stop();
                        DeployEnemies();
                        break;
                }
            }
            else
            {
                t.Update(gameTime);
                if (t.TimeRemaining == 0)
                {
                    // Clearing the flag here has no lasting effect, because DeployEnemies sets it
                    // back to true on the next line and restarts a five-second countdown.
                    releasingEnemies = false;
                    t.Stop();
                    DeployEnemies();
                }
            }

            if (releasingEnemies)
            {
                tick++;
                // The tick counter is reset after each spawn, so one enemy appears every 51
                // updates while releasing.
                if (tick > 50)
                {
                    // Next(3) returns 0, 1 or 2, so two spawns in three use a real word marked as
                    // a target, and one in three uses a decoy.
                    int num = random.Next(3);
                    if (num > 0)
                    {
                        num = random.Next(realList.Count);
                        // Next excludes its upper bound, so enemies start at x 1280 to 1299, just
                        // past the right edge, and at y 50 to 669.
                        Enemy e = new Enemy(realList[num], true, new Vector2(random.Next(1280, 1300), random.Next(50, 670)));
                        // Speed is 0.01 to 1.99 pixels per frame to the left.
                        e.vel = new Vector2(-(float)random.Next(1, 200)/100, 0);
                        enemyList.Add(e);
                    }
                    else
                    {
                        num = random.Next(decoyList.Count);
                        Enemy e = new Enemy(decoyList[num], false, new Vector2(random.Next(1280, 1300), random.Next(50, 670)));
                        e.vel = new Vector2(-(float)random.Next(1, 200) / 100, 0);
                        enemyList.Add(e);
                    }
                    tick = 0;
                }
            }

            // Stays zero until the warm-up ends, after which the text moves one pixel left per
            // update.
            instructionsPos += instructionsVel;
            foreach (Enemy e in enemyList)
                e.Update(gameTime);
        }

        public void Draw(SpriteBatch batch, GameTime gameTime, SpriteFont font)
        {
            batch.DrawString(font, instructions, instructionsPos, Color.OrangeRed);
            foreach (Enemy e in enemyList)
                e.Draw(batch, gameTime, font);
        }

        /// <summary>
        /// Restarts t as a five-second countdown and turns spawning on. It is also called again
        /// each time that countdown expires.
        /// </summary>
        public void DeployEnemies()
        {
            t.Initialize(5);
            t.Start();
            releasingEnemies = true;
        }

        public void LoadWords(SubCat subCat, PlayerData[] pData)
        {
            // Holds the subcategory's own list rather than a copy.
            realList = subCat.List;
            // Redraws the decoy list until its first entry's English differs from the real list's
            // first entry. Only the first entries are compared.
            do
            {
                decoyList = ManagerOfList.GetWordList();
            } while (decoyList[0].English == realList[0].English);
        }
    }
}
