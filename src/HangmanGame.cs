using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Spanish
{
    class HangmanGame : WordGames
    {
        #region Fields

        /// <summary>
        /// List of words that are ready to be displayed
        /// </summary>
        List<WordEntry> workingList = new List<WordEntry>();

        /// <summary>
        /// The current position for the player indicator
        /// </summary>
        Vector2 turnIndicatorPos = new Vector2(640, 360);

        /// <summary>
        /// The target position for the player indicator 
        /// </summary>
        Vector2 turnIndicatorTargetPos = new Vector2(640, 360);

        Vector2 turnIndicatorOffset = new Vector2(-10, -10);

        Texture2D turnIndicator;

        Boolean leavingGame = false;

        LetterMenu letterMenu = new LetterMenu();

        /// <summary>
        /// Hanging sprite for each player
        /// </summary>
        HungSprite[] spriteList = new HungSprite[4];
        Vector2[] positions = new Vector2[4] { new Vector2(50,240), new Vector2(1050,240), new Vector2(330,520), new Vector2(740,520)};

        SecretWord secretWord;

        int totalTimeElapsed = 0;

        #endregion

        /// <summary>
        /// public HangmanGame
        /// </summary>
        /// <param name="activePlayers">list of players</param>
        /// <param name="pDisplay">display of players</param>
        /// <param name="subCat">subcategroy for the session</param>
        /// <param name="pData">wrong answers at the end</param>
        public HangmanGame(List<int> activePlayers, PlayerDisplay[] pDisplay, SubCat subCat, PlayerData[] pData, List<WordEntry> workingList)
            : base(activePlayers, pDisplay, subCat, pData)
        {
            timeLimit = 15;

            //Do not time out if they are playing alone (living dangerously here!)
            isTimed = (activePlayers.Count > 1);

            // In coop mode the Options setting decides whether the game is timed, and the limit
            // becomes 120 instead of 15, shared by the whole team.
            if (Options.coop)
            {
                isTimed = Options.timeLimit;
                timeLimit = 120;
            }

            timer.Initialize(timeLimit);
            this.workingList = workingList;

            foreach (int i in activePlayers)
                InitializePlayer(i);
        }

        /// <summary>
        /// public void InitializePlayer
        /// </summary>
        /// <param name="i">index of player to initialize in player list</param>
        public override void InitializePlayer(int i)
        {
            base.InitializePlayer(i);
            // If the content is already loaded, a player who joins late gets their sprite loaded
            // right away, since LoadContent has already run.
            spriteList[i] = new HungSprite(i, pDisplay);
            if (content != null)
                spriteList[i].LoadContent(content);
        }
        /// <summary>
        /// public void LoadContent
        /// </summary>
        public override void LoadContent()
        {
            //Load resources from base class (like the map/background, and the default set of players)
            base.LoadContent();

            foreach (int i in activePlayers)
            {
                spriteList[i].LoadContent(content);
            }

            turnIndicator = content.Load<Texture2D>("indicator");

        }

        /// <summary>
        /// public void HandleInput
        /// </summary>
        /// <param name="input"></param>
        public override void HandleInput(InputState input)
        {
            //Base method handles some error checking for the input state, so call it
            base.HandleInput(input);

            if (input == null)
                throw new ArgumentNullException("input");

            //Handle input related to pausing the game
            if (input.IsPauseGame((PlayerIndex)activePlayers[apIndex]))
            {
                // The game is supposed to be paused, so add the pause menu screen and pass it the index 
                //of the player who initiated the pause request.
                ScreenManager.AddScreen(new PauseMenuScreen((PlayerIndex)activePlayers[apIndex]));
            }

            if (input.IsMenuRight((PlayerIndex)activePlayers[apIndex]))
                letterMenu.MoveRight();

            if (input.IsMenuLeft((PlayerIndex)activePlayers[apIndex]))
                letterMenu.MoveLeft();

            if (input.IsMenuUp((PlayerIndex)activePlayers[apIndex]))
                letterMenu.MoveUp();

            if (input.IsMenuDown((PlayerIndex)activePlayers[apIndex]))
                letterMenu.MoveDown();
            if (input.IsMenuSelect((PlayerIndex)activePlayers[apIndex]))
            {
                chooseLetter(letterMenu.Select());
            }

        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                #region Initialize
                //If this screen hasn't run, then initialize everything
                if (!isInitialized)
                {
                    // Word loading is put off until the first active Update rather than done in
                    // the constructor.
                    details = new GameCompleteEventArgs(subCat.Category, subCat.Title);
                    loadWord();
                    isInitialized = true;
                }
                #endregion


                timer.Update(gameTime);
               
                letterMenu.Update(gameTime);

                // When time runs out, coop ends the round as a loss for everyone, while the other
                // modes only pass the turn to the next player.
                if (isTimed && timer.TimeRemaining <= 0)
                {
                    if (Options.coop)
                    {
                        secretWord.Show();                        
                        totalTimeElapsed += timer.timeElapsed;
                        Game1.soundBank.PlayCue("buzuki");
                        foreach (int i in activePlayers)
                        {
                            pData[i].WrongAnswer(secretWord.word);
                        }
                        
                            HangmanResults h = new HangmanResults(pDisplay, activePlayers);
                            h.ReturnToGame += ReturnToGame;
                            ScreenManager.AddScreen(h);

                    }
                    else
                    {
                        Game1.soundBank.PlayCue("guiro");
                        nextPlayer();
                    }
                }

                //Animation of indicator is pretty simple, just trying to follow target position
                turnIndicatorPos += (turnIndicatorTargetPos - turnIndicatorPos) * 0.05f;

                //Updating sprites
                foreach (int i in activePlayers)
                {                   
                    spriteList[i].Update(gameTime);
                }

            }

            // This runs whether or not the screen is active.
            if (timer.TimeRemaining == 3 && isTimed)
            {
                timer.GiveWarning();
            }

        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            if (isInitialized)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

                spriteBatch.Begin();

                spriteBatch.Draw(turnIndicator, turnIndicatorPos, Color.White);

                letterMenu.Draw(spriteBatch, ScreenManager.FontBig, gameTime);

                //Show what is missing in the word.
                secretWord.Draw(spriteBatch, ScreenManager.FontBig, gameTime);

                //Draw Sprites
                foreach (int i in activePlayers)
                {
                    spriteList[i].Draw(spriteBatch, gameTime, positions[i]);
                }

                spriteBatch.End();

            }

            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);

        }

        #region Utilities
        /// <summary>
        /// Load or reload a word
        /// </summary>
        private void loadWord()
        {
            //Make sure list is clean before adding new words into it
            List<WordEntry> knownList = new List<WordEntry>();

            //This list will hold word indices that get removed
            //from our temporary list
            List<int> removeList = new List<int>();

            int indexer = 0;
            bool firstLoop = true;
            // The first active player's list fills knownList, and each later player's list is
            // then used to filter it.
            foreach (int i in activePlayers)
            {
                if (firstLoop)
                {
                    foreach (WordData p in pData[i].GetWordDataList(subCat.Category, subCat.Title))
                    {
                        if (p.isKnown)
                            knownList.Add(p.word);
                    }
                    firstLoop = false;
                }
                else
                {                   
                    for (indexer = 0; indexer < knownList.Count; indexer++)
                    {
                        //Check and see if what the player has marked
                        if (!pData[i].GetWordData(subCat.Category, subCat.Title, knownList[indexer]).isKnown)
                        {
                            //Word is not known - Add to list item for removal
                            removeList.Add(indexer);
                        }
                    }

                    //Actually remove the items, the highest index first so the others stay in place
                    removeList.Reverse();
                    foreach (int j in removeList)
                    {
                        knownList.RemoveAt(j);
                    }
                    removeList.Clear();


                }
            }

            // If no words were gathered, one comes from ManagerOfList instead.
            if (knownList.Count == 0)
                secretWord = new SecretWord(ManagerOfList.GetWord());
            else                
            secretWord = new SecretWord(knownList[random.Next(knownList.Count)]);

            details.WordList.Add(secretWord.word);

            //Start off with a random player
            apIndex = random.Next(activePlayers.Count);
            nextPlayer();


        }

        private void chooseLetter(char c)
        {

            //Freeze the timer
            if (!(Options.coop))
                timer.Stop();

            //Check the letter with the secret word
            int result = secretWord.Guess(c);

            //Update the Round Score (+1 for each occurance)
            pDisplay[activePlayers[apIndex]].UpdateRoundScore(result);

            if (result <= 0)
            {
                Game1.soundBank.PlayCue("guitar33");
                spriteList[activePlayers[apIndex]].Wrong();
                nextPlayer();

            }
            else //nice, we guessed right
            {
                Game1.soundBank.PlayCue("ding");
                
                //Reset the timer if we got a hit!
                if (!(Options.coop))
                {
                    totalTimeElapsed += timer.timeElapsed;
                    timer.Reset(timeLimit);
                }

                // A finished word is credited only to the player who guessed the last letter.
                if (secretWord.lettersLeft == 0)
                {
                    if (Options.coop)
                        totalTimeElapsed += timer.timeElapsed;

                    Game1.soundBank.PlayCue("trumpet");

                    pData[activePlayers[apIndex]].RightAnswer(secretWord.word);
                    HangmanResults h = new HangmanResults(pDisplay, activePlayers);
                    h.ReturnToGame += new EventHandler<ReturnToGameArgs>(ReturnToGame);
                    ScreenManager.AddScreen(h);
                }

            }


        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void ReturnToGame(object sender, ReturnToGameArgs args)
        {
            gameOver(totalTimeElapsed);
            gameIsOver = true;
        }

        protected override void nextPlayer()
        {
            int counter = 0;


            do
            {
                // After every player has been checked and all were dead, the round ends as a loss
                // for everyone, and leavingGame stops the loop.
                if (counter >= activePlayers.Count)
                {
                    leavingGame = true;

                    foreach (int i in activePlayers)
                    {
                        pData[i].WrongAnswer(secretWord.word);
                    }
                    secretWord.Show();

                    if (Options.coop)
                        totalTimeElapsed += timer.timeElapsed;

                    Game1.soundBank.PlayCue("buzuki");
                    HangmanResults h = new HangmanResults(pDisplay, activePlayers);
                    h.ReturnToGame += new EventHandler<ReturnToGameArgs>(ReturnToGame);
                    ScreenManager.AddScreen(h);
                    break;
                }

                // The turn moves round the active players, skipping those whose sprite IsDead.
                apIndex = (apIndex + 1) % activePlayers.Count;
                counter++;
            } while (spriteList[activePlayers[apIndex]].IsDead && !leavingGame);


            //Make sure the menu is in the right color
            LetterMenu.HighlightColor = pDisplay[activePlayers[apIndex]].GetColor(activePlayers[apIndex]);


            //Make the turn indicator bounce to the right place
            turnIndicatorTargetPos = pDisplay[activePlayers[apIndex]].pos + turnIndicatorOffset;

            //Reset the timer
            if (!(Options.coop))
            {
                // Outside coop, the time used so far is added to the total before the timer is
                // reset for the next turn.
                totalTimeElapsed += timer.timeElapsed;
                timer.Reset(timeLimit);
            }
        }
   }
    #endregion

}
