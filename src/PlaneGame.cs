/*
 * Sixty-second shooting round. Each active player steers a plane and fires bullets at word enemies
 * supplied by EnemyManager. Shooting a target word scores 2 and shooting a decoy costs 2. Touching
 * a target word kills the plane. The first active Update loads the words and resets the timer, and
 * Draw renders nothing until that has happened. The round ends when the timer runs out, at which
 * point surviving planes gain 10, or when every plane is dead. Either ending pushes a PlaneResults
 * popup, and that popup's ReturnToGame event finishes the game.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Spanish
{
    class PlaneGame : WordGames
    {
        const int POINTS_PER_HIT = 2;
        const int POINTS_PER_MISS = -2;
        const int POINTS_FOR_FINISHING = 10;

        /// <summary>
        /// The finish line starts at the right edge and appears with ten seconds left.
        /// </summary>
        Vector2 finishPos = new Vector2(1280, 300);
        Texture2D finishLine;
        bool showFinish = false;

        /// <summary>
        /// Indexed by player index. Only the slots for active players are filled.
        /// </summary>
        Plane[] planes = new Plane[4];
        BulletManager bulletManager;
        /// <summary>
        /// One start point per player index, stacked 150 pixels apart down the left side.
        /// </summary>
        Vector2[] startPos = { new Vector2(50, 100),
                               new Vector2(50, 250),
                               new Vector2(50, 400),
                               new Vector2(50, 550) };
        EnemyManager eManager;
        /// <summary>
        /// Filled by Update on each active frame and read by HandleInput. Until the first poll,
        /// each entry is a default state that moves nothing.
        /// </summary>
        GamePadState[] gamePadStates;
        /// <summary>
        /// HandleInput sets this to each active player's keyboard state before testing it.
        /// </summary>
        KeyboardState kState = new KeyboardState();
        ProgressBar progressBar = new ProgressBar();
        /// <summary>
        /// Incremented once per plane killed. The round ends when it reaches the number of active
        /// players.
        /// </summary>
        int deadPlayers = 0;
        Cue cue;

        public override void InitializePlayer(int i)
        {
            base.InitializePlayer(i);
            planes[i] = new Plane(i, pDisplay[i].GetColor(i));
            planes[i].Pos = startPos[i];
            // During construction content can still be null. In that case LoadContent loads the
            // plane textures afterwards.
            if (content != null)
                planes[i].LoadContent(content);
        }

        public PlaneGame(List<int> activePlayers, PlayerDisplay[] pDisplay, SubCat subCat, PlayerData[] pData)
            : base( activePlayers, pDisplay, subCat, pData )
        {
            // Round music starts as soon as the screen is constructed.
            cue = Game1.soundBank.GetCue("planes");
            cue.Play();
            timeLimit = 60; isTimed = true;
            showTimer = false;
            gamePadStates = new GamePadState[4];
            eManager = new EnemyManager();
            bulletManager = new BulletManager(pDisplay);

            foreach (int i in activePlayers)
                InitializePlayer(i);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            bulletManager.LoadContent(content);
            foreach (int i in activePlayers)
                planes[i].LoadContent(content);
            progressBar.LoadContent(content);
            finishLine = content.Load<Texture2D>("brownpanel");
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);
            if (input == null)
                throw new ArgumentNullException("input");

            foreach (int i in activePlayers)
            {
                // A dead plane skips all of its input, including the pause check.
                if (!planes[i].isAlive)
                    continue;
                kState = input.CurrentKeyboardStates[i];
                if (input.IsPauseGame((PlayerIndex)i))
                    ScreenManager.AddScreen(new PauseMenuScreen((PlayerIndex)i));
                // Any rightward stick deflection, the D-pad or the arrow key moves the plane. Each
                // direction is tested separately, so opposite directions can both act in one
                // frame.
                if (gamePadStates[i].ThumbSticks.Left.X > 0 || gamePadStates[i].DPad.Right == ButtonState.Pressed || kState.IsKeyDown(Keys.Right))
                    planes[i].MoveRight();
                if (gamePadStates[i].ThumbSticks.Left.X < 0 || gamePadStates[i].DPad.Left == ButtonState.Pressed || kState.IsKeyDown(Keys.Left))
                    planes[i].MoveLeft();
                if (gamePadStates[i].ThumbSticks.Left.Y > 0 || gamePadStates[i].DPad.Up == ButtonState.Pressed || kState.IsKeyDown(Keys.Up))
                    planes[i].MoveUp();
                if (gamePadStates[i].ThumbSticks.Left.Y < 0 || gamePadStates[i].DPad.Down == ButtonState.Pressed || kState.IsKeyDown(Keys.Down))
                    planes[i].MoveDown();
                if (input.IsA((PlayerIndex)i))
                    shoot((PlayerIndex)i, planes[i].Pos);
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            foreach (int i in activePlayers)
                planes[i].Update(gameTime);

            if (IsActive)
            {
                // One-time setup on the first active frame. It runs before eManager.Update so that
                // the word lists exist before any enemy spawns.
                if (!isInitialized)
                {
                    details = new GameCompleteEventArgs(subCat.Category, subCat.Title);
                    eManager.LoadWords(subCat, pData);
                    isInitialized = true;
                    timer.Reset(timeLimit);
                }
                foreach (int i in activePlayers)
                {
                    gamePadStates[i] = GamePad.GetState((PlayerIndex)i);
                }

                bulletManager.Update(gameTime);
                eManager.Update(gameTime);

                // Compared for exact equality. Once set, the flag is never cleared.
                if (timer.TimeRemaining == 10)
                    showFinish = true;
                // The line slides one pixel per frame from 1280 to 900, which takes 380 frames.
                // After that every active plane is pushed one pixel right per frame.
                if (showFinish && finishPos.X > 900)
                    finishPos.X--;
                if (finishPos.X <= 900)
                    foreach (int i in activePlayers)
                        planes[i].Pos.X++;

                timer.Update(gameTime);
                // Stopping the timer makes isRunning false, so this block runs once. It also stops
                // the all-dead check below from pushing a second popup in the same frame.
                if (isTimed && timer.TimeRemaining <= 0 && timer.isRunning)
                {
                    timer.Stop();
                    foreach (int i in activePlayers)
                        if(planes[i].isAlive)
                            pDisplay[i].UpdateRoundScore(POINTS_FOR_FINISHING);
                    Game1.soundBank.PlayCue("trumpet");
                    PlaneResults result = new PlaneResults(pDisplay, activePlayers);
                    result.ReturnToGame += new EventHandler<ReturnToGameArgs>(ReturnToGame);
                    ScreenManager.AddScreen(result);
                }
                
                // Bullets to remove are collected here and removed after the loops, because
                // removing them while iterating bulletManager.bullets would modify the collection
                // being enumerated.
                Stack<Enemy> removeEnemies = new Stack<Enemy>();
                Stack<Bullet> removeBullets = new Stack<Bullet>();
                foreach (Enemy e in eManager.enemyList)
                {
                    foreach (Bullet b in bulletManager.bullets)
                    {
                        // Axis-aligned box test that skips the pair on any separating side. The
                        // bullet box is its texture size times its scale. The enemy box is its
                        // text width in Font2 by the line spacing of Font2.
                        if (b.pos.X + b.texture.Width * b.Scale < e.pos.X)
                            continue;
                        if (b.pos.X > e.pos.X + e.GetWidth(ScreenManager.Font2))
                            continue;
                        if (b.pos.Y + b.texture.Height * b.Scale < e.pos.Y)
                            continue;
                        if (b.pos.Y > e.pos.Y + ScreenManager.Font2.LineSpacing)
                            continue;
                        //Bullet hit the letter
                        if (e.isAlive)
                        {
                            removeBullets.Push(b);
                            e.Destroy();
                            if (e.isTarget)
                            {
                                Game1.soundBank.PlayCue("ding");
                                // Points go to the player who fired the bullet, not to any plane.
                                pDisplay[(int)b.pIndex].UpdateRoundScore(POINTS_PER_HIT);
                            }
                            else
                            {
                                Game1.soundBank.PlayCue("scream4");
                                pDisplay[(int)b.pIndex].UpdateRoundScore(POINTS_PER_MISS);
                            }
                        }
                    }
                    // Shrinks the plane's box vertically by 30 pixels at the top and 30 at the
                    // bottom. For example, a 100-pixel-high texture at Y 200 only collides between
                    // Y 230 and 240.
                    float planeBuffer = 30;
                    foreach (int i in activePlayers)
                    {
                        if (!planes[i].isAlive)
                            continue;
                        if (planes[i].Pos.X + planes[i].texture.Width < e.pos.X)
                            continue;
                        if (planes[i].Pos.Y + planes[i].texture.Height - planeBuffer * 2 < e.pos.Y)
                            continue;
                        if (planes[i].Pos.X > e.pos.X + e.GetWidth(ScreenManager.Font2))
                            continue;
                        if (planes[i].Pos.Y + planeBuffer > e.pos.Y + ScreenManager.Font2.LineSpacing)
                            continue;
                        // Only live target words kill a plane. Decoys pass through, and a crash
                        // changes no score.
                        if (e.isTarget && e.isAlive)
                        {
                            planes[i].Kill();
                            deadPlayers++;
                            e.Destroy();
                        }
                    }
                }

                while(removeEnemies.Count > 0)
                    eManager.enemyList.Remove(removeEnemies.Pop());
                while(removeBullets.Count > 0)
                    bulletManager.RemoveBullet(removeBullets.Pop());
                    
                progressBar.Update(timer);
                if (deadPlayers >= activePlayers.Count && timer.isRunning)
                {
                    timer.Stop();
                    Game1.soundBank.PlayCue("buzuki");
                    PlaneResults result = new PlaneResults(pDisplay, activePlayers);
                    result.ReturnToGame += new EventHandler<ReturnToGameArgs>(ReturnToGame);
                    ScreenManager.AddScreen(result);
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // Nothing but the base screen is drawn until Update has done its one-time setup.
            if (isInitialized)
            {
                SpriteBatch batch = ScreenManager.SpriteBatch;
                batch.Begin();
                batch.Draw(finishLine, finishPos, Color.White);
                bulletManager.Draw(batch, gameTime);
                eManager.Draw(batch, gameTime, wordGameFont);
                foreach (int i in activePlayers)
                    planes[i].Draw(batch, gameTime);
                progressBar.Draw(batch);
                batch.End();
            }
            // While transitioning, the back buffer fades in proportion to the transition alpha.
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        void shoot(PlayerIndex pIndex, Vector2 aim)
        {
            bulletManager.CreateBullet(pIndex, aim);
        }

        /// <summary>
        /// Called when the results popup raises ReturnToGame. It reports the elapsed time and flags
        /// the game as over.
        /// </summary>
        void ReturnToGame(object sender, ReturnToGameArgs args)
        {
            gameOver(timer.timeElapsed);
            gameIsOver = true;
        }
    }
}
