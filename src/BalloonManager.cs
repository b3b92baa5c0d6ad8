/*
 * Runs one balloon round. The constructor makes one countdown balloon per player and starts a
 * timer at 3. During warm-up, Update relabels those balloons as the timer reaches 2 and 1. At 0 it
 * calls DeployBalloons, which sets an upward drift, restarts the timer at 5 and turns spawning on.
 * After warm-up, every time the timer reaches 0, DeployBalloons runs again, so spawning continues.
 * LoadWords must fill both word lists, and LoadContent must store the content manager, before
 * spawning starts. CheckForHit pops whatever is under the aim point and returns the score change.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Spanish
{
    class BalloonManager
    {
        Random random = new Random();
        /// <summary>
        /// Counts Update calls since the last spawn.
        /// </summary>
        int tick = 0;
        ContentManager content;
        bool warmingUp = true;
        bool releasingBalloons = false;

        List<WordEntry> realList = new List<WordEntry>();
        List<WordEntry> decoyList = new List<WordEntry>();
        List<Balloon> balloonList = new List<Balloon>();
        /// <summary>
        /// Gives the countdown balloons' spacing and height. Player b is placed at x = b*300 + 240,
        /// so player 0 is at 240 and player 1 is at 540, both at y 300.
        /// </summary>
        Vector2 start = new Vector2(300, 300);

        Timer t = new Timer();
        float floatSpeed = 0f;

        public BalloonManager(int players)
        {
            for (int b = 0; b < players; b++)
            {
                // Countdown balloons are targets, so popping one scores +2. The two null fields of
                // the entry are left empty.
                balloonList.Add(new Balloon(new WordEntry("preparados...", "ready...",null,null), true, new Vector2(b * start.X + 240, start.Y)));
            }
            t.Initialize(3);
            t.Start();
        }

        public void LoadContent(ContentManager content)
        {
            this.content = content;

            foreach (Balloon b in balloonList)
            {
                b.LoadContent(content);
            }
        }

        public void Update(GameTime gameTime)
        {

            if (warmingUp)
            {
                t.Update(gameTime);

                // Only the values 2, 1 and 0 do anything. Any other remaining time leaves the
                // labels unchanged.
                switch (t.TimeRemaining)
                {
                    //if 2 seconds left change to "listos, set" else if 1 second left change to "ya"
                    case 2:
                        foreach (Balloon b in balloonList)
                        {
                            b.word = new WordEntry("listos...", "set...",null,null);
                        }
                        break;
                    case 1:
                        foreach (Balloon b in balloonList)
                        {
                            b.word = new WordEntry("¡ya!", "go!",null,null);
                        }
                        break;
                    case 0:
                        warmingUp = false;
                        t.Stop();
                        DeployBalloons();

                        break;
                    default:
                        break;
                }
            }
            else//if not warming up 
            {
                t.Update(gameTime);
                if (t.TimeRemaining == 0)
                {
                    // Spawning stops here only briefly, because DeployBalloons on the next line
                    // turns it back on and restarts the 5-unit timer.
                    releasingBalloons = false;
                    t.Stop();
                    DeployBalloons();
                }
            }
            if (releasingBalloons)
            {//release balloons
            
                tick++;
                // A balloon spawns on the 51st call since the last spawn, and then the count
                // resets.
                if (tick > 50)
                {
                    // Next(2) returns 0 or 1, so a real balloon and a decoy are equally likely.
                    int r = random.Next(2);
                    if (r > 0)//release a real balloon
                    {
                        r = random.Next(realList.Count);
                        // New balloons start at x between 100 and 1179 and y between 720 and 729,
                        // then drift upward.
                        Balloon b = new Balloon(realList[r], true, new Vector2(random.Next(100, 1180), random.Next(720, 730)));
                        b.LoadContent(content);
                        // Horizontal speed runs from -1.00 to 0.99 and vertical speed from 0 to
                        // -3.99. For example, draws of 150 and 250 give a velocity of (0.5, -2.5).
                        b.vel = new Vector2((random.Next(200) - 100) / 100f, -random.Next(400) / 100f);
                        balloonList.Add(b);
                    }
                    else//release a decoy
                    {
                        r = random.Next(decoyList.Count);
                        Balloon b = new Balloon(decoyList[r], false, new Vector2(random.Next(100, 1180), random.Next(720, 730)));
                        b.LoadContent(content);
                        b.vel = new Vector2((random.Next(200) - 100) / 100f, -random.Next(400) / 100f);
                        balloonList.Add(b);
                    }
                    tick = 0;
                }
            }

            // Balloons are gathered first and removed after the loop, because removing from a List
            // during foreach throws InvalidOperationException.
            List<Balloon> balloonsForDeath = new List<Balloon>();
            foreach (Balloon b in balloonList)
            {
                if (b.IsPopped)
                {
                    b.Update(gameTime);
                }
                else
                {
                    // Intact balloons also get floatSpeed, which is -0.5 after deployment. A
                    // balloon with vel.Y -2.5 therefore rises 3 pixels per update. Popped balloons
                    // move by their velocity only.
                    b.pos.Y += floatSpeed;
                    b.Update(gameTime);
                }
                // Balloons are dropped once they are more than 800 pixels above the top of the
                // screen.
                if (b.pos.Y < -800)
                {
                    balloonsForDeath.Add(b);
                }

            }

            foreach (Balloon b in balloonsForDeath)
            {
                balloonList.Remove(b);
            }
        }

        public void Draw(SpriteBatch batch, GameTime gameTime, SpriteFont font)
        {
            foreach (Balloon b in balloonList)
            {
                b.Draw(batch, gameTime, font);
            }
        }


        public void LoadWords(SubCat subCat, PlayerData[] pData)
        {
            // realList refers to the subcategory's own list. Decoy lists are drawn again until
            // their first English word differs from the real list's first, so both lists need at
            // least one entry.
            realList = subCat.List;
            do { decoyList = ManagerOfList.GetWordList(); }
            while (decoyList[0].English == realList[0].English);
        }

        public void DeployBalloons()
        {
            // The negative float speed makes every intact balloon drift up on each later Update.
            floatSpeed = -.5f;
            t.Initialize(5);
            t.Start();
            releasingBalloons = true;
        }

        /// <summary>
        /// Plays the shot sound on every call. It then tests each intact balloon against a box
        /// inset 15 pixels from the top texture's edges. One shot can pop several overlapping
        /// balloons: each target adds 2 and each decoy subtracts 2. For example, a balloon at x 200
        /// with a 220-wide texture is hit for aim.X from 215 to 405.
        /// </summary>
        public int CheckForHit(Vector2 aim)
        {
            Game1.soundBank.PlayCue("gun1");
            int score = 0;

            foreach (Balloon b in balloonList)
            {
                if (b.IsPopped)
                { continue; }

                float allowance = 15; //a little fat on the middle to help detection so you don't feel like you need perfect aim

                if (aim.X < b.pos.X + allowance) { continue; }
                if (aim.X > b.pos.X + b.balloonTop.Width - allowance) { continue; }
                if (aim.Y < b.pos.Y + allowance) { continue; }
                if (aim.Y > b.pos.Y + b.balloonTop.Width - allowance) { continue; }

                b.Pop();
                if (b.isTarget)
                    score += 2;
                else
                    score -= 2;
            }




            return score;
        }


    }
}
