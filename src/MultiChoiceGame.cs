/*
 * Runs a round of four multiple-choice questions for the active players, each showing one word
 * with four answers on the X, Y, A and B buttons. The first active Update creates the result
 * details and loads a question. Each press goes through chooseAnswer, and when everyone has
 * answered or time runs out, questionResults scores the players and opens a popup. Closing it
 * calls ReturnToRound, which loads the next question or, after the fourth, opens the final
 * results; returning from those calls gameOver with the summed time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO.Compression;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Audio;

namespace Spanish
{
    class MultiChoiceGame : WordGames
    {
        List<WordEntry> workingList = new List<WordEntry>();
        bool askInEnglish = true;
        WordEntry question;
        int questionsPerGame = 4;
        int questionsAsked = 0;
        int totalTimeElapsed = 0;
        /// <summary>
        /// Indexed by player number: true while that player has not yet answered the current
        /// question, so only a first press counts toward numberOfAnswers.
        /// </summary>
        bool [] canAnswer = new bool [4];
        /// <summary>
        /// Words shown on the four buttons, in the same order as buttonList.
        /// </summary>
        WordEntry [] answers = new WordEntry[4];
        /// <summary>
        /// Every word already asked this round; a new question must not be one of these.
        /// </summary>
        List<WordEntry> prevAnswers = new List<WordEntry>();
        /// <summary>
        /// Last button each player pressed, or null if they have not answered yet.
        /// </summary>
        Button [] playerAnswers = new Button [4];
        int numberOfAnswers = 0;
        List<Button> buttonList = new List<Button>();
        Button X = new Button(new Vector2(5, 210), 0);
        enum Buttons { X, Y, A, B };
        Button Y = new Button(new Vector2(500, 5), 1);
        Button A = new Button(new Vector2(500, 460), 2);
        Button B = new Button(new Vector2(980, 210), 3);
        public override void InitializePlayer(int i)
        {
            base.InitializePlayer(i);
        }
        public MultiChoiceGame(List<int> activePlayers, PlayerDisplay[] pDisplay, SubCat subCat, PlayerData[] pData, List<WordEntry> workingList)
            : base(activePlayers, pDisplay, subCat, pData)
        {
            // Seconds each question allows, applied when loadQuestion resets the timer.
            timeLimit = 15;

            // Questions are timed only with more than one player, except in coop mode, where the
            // time-limit option decides instead.
            isTimed = (activePlayers.Count > 1);
            if (Options.coop)
            {
                isTimed = Options.timeLimit;
                
            }

            hasTitle = false;
            // Buttons go in X, Y, A, B order, so an index into buttonList matches the same slot in
            // answers.
            buttonList.Add(X);
            buttonList.Add(Y);
            buttonList.Add(A);
            buttonList.Add(B);

            this.workingList = workingList;

            foreach (int i in activePlayers)
                InitializePlayer(i);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            foreach (Button b in buttonList)
            {
                b.LoadContent(content);
            }

        }
        
        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);
            if (input == null)
                throw new ArgumentNullException("input");

            // Look up inputs for the active player profile.
            foreach (int i in activePlayers)
            {
                // Each active player's controller is read separately; if a player presses several
                // face buttons in one update, the last one checked stands, B being last.
                if (input.IsPauseGame((PlayerIndex)i))
                    ScreenManager.AddScreen(new PauseMenuScreen((PlayerIndex)i));
                if (input.IsX((PlayerIndex)i))
                    chooseAnswer(i, X);
                if (input.IsY((PlayerIndex)i))
                    chooseAnswer(i, Y);
                if (input.IsA((PlayerIndex)i))
                    chooseAnswer(i, A);
                if (input.IsB((PlayerIndex)i))
                    chooseAnswer(i, B);
            }

        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                // Setup waits for the first active update, so the first question loads only once
                // the screen is active.
                if (!isInitialized)
                {
                    details = new GameCompleteEventArgs(subCat.Category, subCat.Title);
                    loadQuestion(subCat, pData);
                    isInitialized = true;
                }
                if (!coveredByOtherScreen)
                {
                    // The timer only advances while no other screen covers this one.
                    timer.Update(gameTime);
                    // The isRunning check stops a timeout from firing twice, because
                    // questionResults stops the timer.
                    if (isTimed && timer.TimeRemaining <= 0 && timer.isRunning)
                    {
                        questionResults();
                    }

                    foreach (Button b in buttonList)
                        b.Update(gameTime);
                }
                
            }
            // With three seconds left the warning cue plays; this check stays true for many
            // updates, but GiveWarning ignores repeats until the next Reset.
            if (timer.TimeRemaining == 3 && isTimed)
                timer.GiveWarning();
        }
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // Nothing is drawn until the first question exists.
            if (isInitialized)
            {
                SpriteBatch batch = ScreenManager.SpriteBatch;

                batch.Begin();

                foreach (Button b in buttonList)
                    b.Draw(batch, wordGameFont, IsActive, askInEnglish);
                if (askInEnglish)
                {
                    // Subtracting half the measured size centres the question text on
                    // screenCenter.
                    Vector2 origin1 = wordGameFont.MeasureString(question.English) / 2;
                    batch.DrawString(wordGameFont, question.English,
                                    screenCenter - origin1, Color.White);
                }
                else
                {
                    Vector2 origin1 = wordGameFont.MeasureString(question.Spanish) / 2;
                    batch.DrawString(wordGameFont, question.Spanish,
                                    screenCenter - origin1, Color.White);
                }
                batch.End();
                // While the screen transitions, the back buffer fades toward black.
                if (TransitionPosition > 0)
                    ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
            }
        }



        private void loadQuestion(SubCat subCat, PlayerData [] pData)
        {
            
            // Adds the time spent on the previous question before the timer is reset below.
            totalTimeElapsed += timer.timeElapsed;
            foreach (Button b in buttonList)
                b.isCorrect = false;

            List<WordEntry> unknownList = new List<WordEntry>();
            List<WordEntry> knownList = new List<WordEntry>();

            // The full word list for this sub-category, used once the players' word data runs out.
            SubCat subCatInDB = ManagerOfList.GetSubCat(subCat.Category, subCat.Title);

            foreach (int i in activePlayers)
            {
                // Word data is pooled from every active player, so one word can appear twice; the
                // IsIn checks below skip such repeats.
                List<WordData> tempList = pData[i].GetWordDataList(subCat.Category, subCat.Title);

                if (tempList == null)
                    continue;
                foreach (WordData w in tempList)
                {
                    
                    // unknownList holds words that are not yet known. Questions and wrong answers
                    // come from it first so players practise those words. Known words fill in as
                    // distractors after that.
                    if (!w.isKnown)
                        unknownList.Add(new WordEntry(w.word.Spanish, w.word.English, w.word.category, w.word.subCategory));
                    else
                        knownList.Add(new WordEntry(w.word.Spanish, w.word.English, w.word.category, w.word.subCategory));
                }
            }

            // Once as many words have been asked as the sub-category holds, the round ends instead
            // of loading another question.
            if (prevAnswers.Count == subCatInDB.List.Count)
                ReturnToGame(this, new ReturnToGameArgs());
            else
            {
                
                // Unknown words are drawn first, each removed once drawn; when none is left, words
                // come at random from the database. The draw repeats until it finds a word not
                // asked before.
                do
                {
                    if (unknownList.Count != 0)
                    {
                        int r = random.Next(unknownList.Count);
                        question = new WordEntry(unknownList[r].Spanish, unknownList[r].English, unknownList[r].category, unknownList[r].subCategory);
                        unknownList.RemoveAt(r);
                    }
                    else
                    {
                        int r = random.Next(subCatInDB.List.Count);
                        question = new WordEntry(subCatInDB.List[r]);
                    }
                } while (question.IsIn(prevAnswers));
            

                // The correct answer goes in a random slot from 0 to 3.
                int rightAnswer = random.Next(4);

                answers[rightAnswer] = question;
                prevAnswers.Add(new WordEntry(question));
                details.WordList.Add(question);

                bool flag = true;
                List<WordEntry> usedList = new List<WordEntry>();
                usedList.Add(question);

                // Fills the other three slots in turn, wrapping past 3: with rightAnswer 2 the
                // loop fills slots 3, 0 and 1 and stops on reaching 2 again.
                for (int i = (rightAnswer + 1) % 4; i != rightAnswer; i = (i + 1) % 4)
                {

                    flag = true;
                    // Wrong answers come first from unknown words, then from known words, then
                    // from the whole database, and none may repeat a word already on a button.
                    if (unknownList.Count != 0)
                    {
                        do
                        {
                            // If unknownList runs dry mid-draw, i-- makes the same slot try
                            // again; because unknownList is now empty, it falls through to
                            // knownList or the database.
                            if (unknownList.Count == 0)
                            {
                                flag = false;
                                break;
                            }
                            int r = random.Next(unknownList.Count);
                            answers[i] = new WordEntry(unknownList[r]);
                            unknownList.RemoveAt(r);
                        } while (answers[i].IsIn(usedList));
                        if (flag)
                            usedList.Add(new WordEntry(answers[i]));
                        else
                            i--;
                    }
                    else
                    {
                        // Same draw as above, using known words once no unknown ones are left.
                        if (knownList.Count != 0)
                        {
                            
                            do
                            {
                                if (knownList.Count == 0)
                                {
                                    flag = false;
                                    break;
                                }
                                int r = random.Next(knownList.Count);
                                answers[i] = new WordEntry(knownList[r]);
                                knownList.RemoveAt(r);
                            } while (answers[i].IsIn(usedList));

                            if (flag)
                                usedList.Add(new WordEntry(answers[i]));
                            else
                                i--;

                        }
                        else
                        {
                            // Last resort: random database words until one is not yet on a button,
                            // so the loop only ends if the sub-category holds such a word.
                            do
                            {
                                int r = random.Next(subCatInDB.List.Count);
                                answers[i] = new WordEntry(subCatInDB.List[r]);
                            } while (answers[i].IsIn(usedList));
                            usedList.Add(new WordEntry(answers[i]));
                        }
                    }
                    
                }

                // Marks the button in the question's slot; questionResults checks each player's
                // press against it.
                buttonList[rightAnswer].isCorrect = true;
                // Restarts the countdown and clears the warning for the new question.
                timer.Reset(timeLimit);

                for (int i = 0; i < 4; i++)
                {
                    buttonList[i].Word = answers[i];
                    // Every player may answer the new question.
                    canAnswer[i] = true;
                }
            }
        }
        private void chooseAnswer(int playerIndex, Button button)
        {
            // The cue plays on every press, repeated ones included.
            Game1.soundBank.PlayCue("ding");
            if (canAnswer[playerIndex])
                numberOfAnswers++;
            // A player may change their answer until everyone has answered; only the first press
            // adds to numberOfAnswers, and the last press stands.
            canAnswer[playerIndex] = false;
            playerAnswers[playerIndex] = button;
            
            // Once every active player has answered, results show without waiting for the timer.
            if (numberOfAnswers == activePlayers.Count)
            {
                questionResults();
            }
        }
        private void questionResults()
        {
            // Stopping the timer keeps Update from calling this method again on timeout.
            timer.Stop();

            

            // Later presses no longer add to numberOfAnswers.
            for (int i = 0; i < 4; i++)
                canAnswer[i] = false;

            foreach (int i in activePlayers)
            {
            // A player who gave no answer is marked wrong on the question's word, and the round is
            // no longer perfect.
            if (playerAnswers[i] == null)
            {
                pData[i].WrongAnswer(question);
                details.Perfect = false;
                  continue;
            }
            Button b = playerAnswers[i];
            if (b.isCorrect)
                pData[i].RightAnswer(b.Word);
            else
            {
                // A wrong choice counts against both the chosen word and the word that was asked.
                pData[i].WrongAnswer(b.Word);
                pData[i].WrongAnswer(question);
                details.Perfect = false;
            }
            }

            // The popup shows each player's choice; closing it returns through ReturnToRound.
            MultiChoiceQuestionResults results = new MultiChoiceQuestionResults(buttonList, playerAnswers, pDisplay, activePlayers, askInEnglish);
            results.ReturnToRound += ReturnToRound;
            ScreenManager.AddScreen(results);
        }

        private void ReturnToRound(object sender, ReturnToRoundArgs args)
        {
            // Clears every player's choice so none carries into the next question.
            for (int i = 0; i < 4; i++)
                playerAnswers[i] = null;


            questionsAsked++;
            // After questionsPerGame questions the final results screen opens, and its
            // ReturnToGame ends the game.
            if (questionsAsked >= questionsPerGame)
            {
                // The last question's time, which no later loadQuestion adds.
                totalTimeElapsed += timer.timeElapsed;
                MultiChoiceResults results = new MultiChoiceResults(pDisplay, activePlayers);
                results.ReturnToGame += ReturnToGame;
                ScreenManager.AddScreen(results);
            }
            else
            {
                playerAnswers.Initialize();
                // The answer count and slots are cleared before loadQuestion fills them again.
                numberOfAnswers = 0;
                for (int i = 0; i < 4; i++)
                    answers[i] = null;
                loadQuestion(subCat, pData);
            }

        }
        private void ReturnToGame(object sender, ReturnToGameArgs args)
        {
            // Reports the summed time of all questions, then marks the game as over.
            gameOver(totalTimeElapsed);
            gameIsOver = true;
        }
    }
}
