/*
 * Runs a timed balloon-shooting round in which each active player moves a crosshair and fires at
 * balloons held by a BalloonManager, with every shot's result added to that player's round score.
 * The constructor sets a 60-unit limit and builds one crosshair per active player. The first
 * active Update loads the round's words and resets the timer. Each later Update polls the
 * gamepads, moves the crosshairs and balloons, and opens a results screen when time runs out. That
 * screen's ReturnToGame callback ends the game. HandleInput reads keyboard state from its
 * InputState argument but takes gamepad state from the array Update fills.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Spanish
{
    class BalloonGame : WordGames
    {
        /// <summary>
        /// Places the player's crosshair at the start position for that player's index and tints it
        /// with the player's display color. Textures load here only when content already exists;
        /// otherwise LoadContent loads them later.
        /// </summary>
        public override void InitializePlayer(int i)
        {
            base.InitializePlayer(i);

            playerCrosshair[i] = new Crosshair(i, pDisplay[i].GetColor(i));
            playerCrosshair[i].Pos = startPos[i];

            if (content != null)
                playerCrosshair[i].LoadContent(this.content);
        }

        BalloonManager bManager;
        /// <summary>
        /// Indexed by player index 0 to 3, not by position in activePlayers, so slots of inactive
        /// players stay null.
        /// </summary>
        Crosshair[] playerCrosshair = new Crosshair[4];
        /// <summary>
        /// Written by Update and read by the next HandleInput.
        /// </summary>
        GamePadState[] gamePadStates;
        KeyboardState kState = new KeyboardState();

        /// <summary>
        /// One start position per player index: top-left, top-right, bottom-left, bottom-right.
        /// </summary>
        Vector2[] startPos = { new Vector2(50, 75), 
                                 new Vector2(1000, 75), 
                                 new Vector2(50, 640), 
                                 new Vector2(1000, 640) };

        public BalloonGame (List<int> activePlayers, 
                            PlayerDisplay[] pDisplay,
                            SubCat subCat,
                            PlayerData[] pData)
            : base (activePlayers, pDisplay, subCat, pData)
        {
            //forces the game to keep going until the timer runs out
            timeLimit     = 60;   
            isTimed       = true;

            gamePadStates = new GamePadState[4];
            // Sized by the number of players, not by their indices.
            bManager = new BalloonManager(activePlayers.Count);

            // Player indices must be 0 to 3, because the per-player arrays have four slots.
            foreach (int i in activePlayers)
                InitializePlayer(i);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            bManager.LoadContent(content);

            foreach (int i in activePlayers)
            {
                playerCrosshair[i].LoadContent(content);
            }

        }

        /// <summary>
        /// The pad states read here come from the previous Update, so pad movement lags input by
        /// one frame. Any positive stick value moves the crosshair, with no dead zone.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");

            base.HandleInput(input);

            foreach (int i in activePlayers)
            {
                // Keyboard state is looked up per player index, the same way as the gamepads.
                kState = input.CurrentKeyboardStates[i];
                if (input.IsPauseGame((PlayerIndex)i))
                    ScreenManager.AddScreen(new PauseMenuScreen((PlayerIndex)i));

                // Each direction is tested on its own, so a diagonal input moves the crosshair on
                // both axes in one frame.
                if ((gamePadStates[i].ThumbSticks.Left.X > 0 || gamePadStates[i].DPad.Right == ButtonState.Pressed || kState.IsKeyDown(Keys.Right)))
                    playerCrosshair[i].MoveRight();

                if ((gamePadStates[i].ThumbSticks.Left.X < 0 || gamePadStates[i].DPad.Left == ButtonState.Pressed || kState.IsKeyDown(Keys.Left)))
                    playerCrosshair[i].MoveLeft();

                if ((gamePadStates[i].ThumbSticks.Left.Y > 0 || gamePadStates[i].DPad.Up == ButtonState.Pressed || kState.IsKeyDown(Keys.Up)))
                    playerCrosshair[i].MoveUp();

                if ((gamePadStates[i].ThumbSticks.Left.Y < 0 || gamePadStates[i].DPad.Down == ButtonState.Pressed || kState.IsKeyDown(Keys.Down)))
                    playerCrosshair[i].MoveDown();

                // Aims at the centre of the crosshair texture. For example, a 64x64 texture at
                // (50,75) fires at (82,107).
                if (input.IsA((PlayerIndex)i))
                    shoot((PlayerIndex)i, playerCrosshair[i].Pos + new Vector2(playerCrosshair[i].texture.Width/2, playerCrosshair[i].texture.Height/2));
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // pause system
            if (this.IsActive)
            {
                // The one-time setup runs on the first active frame rather than in the
                // constructor. It creates the details object that shoot later updates and loads
                // the balloon words before the timer starts.
                if (!isInitialized)
                {
                    details = new GameCompleteEventArgs(subCat.Category, subCat.Title);
                    bManager.LoadWords(this.subCat ,pData);
                    isInitialized = true;
                    timer.Reset(timeLimit);
                }

                foreach (int i in activePlayers)
                {
                    // The state stored here is only used on the next HandleInput call.
                    gamePadStates[i] = GamePad.GetState((PlayerIndex)i);
                    playerCrosshair[i].Update(gameTime);
                }

                bManager.Update(gameTime);

                timer.Update(gameTime);

                // The isRunning test skips this block once the timer is stopped, so a single
                // expiry opens one results screen.
                if (timer.TimeRemaining <= 0 && timer.isRunning)
                {
                    timer.Stop();
                    BalloonResults result = new BalloonResults(pDisplay, activePlayers);
                    result.ReturnToGame += new EventHandler<ReturnToGameArgs>(ReturnToGame);
                    this.ScreenManager.AddScreen(result);
                }
            }

            // Sits outside the IsActive check and fires only when the remaining time equals
            // exactly 3.
            if (timer.TimeRemaining == 3 && isTimed)
                timer.GiveWarning();
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // Nothing of the round is drawn until the first active Update has loaded the words.
            if (isInitialized)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

                spriteBatch.Begin();

                bManager.Draw(spriteBatch, gameTime, wordGameFont);

                foreach (int i in activePlayers)
                {
                    playerCrosshair[i].Draw(spriteBatch, gameTime);
                }

                spriteBatch.End();
            }

            // During a screen transition the back buffer is darkened in step with TransitionAlpha.
            if ((TransitionPosition > 0))
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        /// <summary>
        /// CheckForHit's result goes straight into the shooter's round score. Any negative result
        /// also marks the round as not perfect.
        /// </summary>
        private void shoot(PlayerIndex pIndex, Vector2 aim)
        {
            int result = bManager.CheckForHit(aim);
            pDisplay[(int)pIndex].UpdateRoundScore(result);
            if (result < 0)
                details.Perfect = false;
        }

        /// <summary>
        /// Called by the results screen. It reports the game as over using the full time limit and
        /// then sets the flag.
        /// </summary>
        private void ReturnToGame(object sender, ReturnToGameArgs args)
        {
            gameOver(timeLimit);
            this.gameIsOver = true;
        }

     }
}
