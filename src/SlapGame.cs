/*
 * Runs a slap quiz round. A clue is shown alone for a short phase, then candidate words replace
 * one another on a timer. A player presses A to slap when the candidate matches the clue: a hit
 * scores and ends the question, and a miss costs points. The question also ends once every player
 * has slapped, or after the matching word has been shown too many times. Each question's results
 * screen calls ReturnToRound, which starts the next clue or, once totalQuestions goes negative,
 * shows the final SlapResults. Closing that ends the game with the summed time. canSlap and the
 * per-clue counters are reset in generateClue and consumed by slap and generateWord.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Spanish
{
    public class SlapGame : WordGames
    {
        /// <summary>
        /// The question ends once the matching word has appeared more than this many times without
        /// a hit. With 2, the third appearance is the last; the next tick opens results.
        /// </summary>
        int chancesToSlap = 2;
        /// <summary>
        /// After more than this many random words, random draws stop and each tick has a
        /// one-in-three chance to show the clue word.
        /// </summary>
        int chancesBeforeHelp = 7;

        /// <summary>
        /// When false, the clue is in English and the candidates are in Spanish; when true, the
        /// languages swap.
        /// </summary>
        bool askInEnglish;
        /// <summary>
        /// True during the clue-only phase; it keeps the word timer from producing candidates.
        /// </summary>
        bool showClueOnly = true;

        Timer showClueTimer = new Timer();

        bool showingWord = true;
        /// <summary>
        /// A hit adds 5 to the slapper's round score and a miss subtracts 5.
        /// </summary>
        int pointsPerHit = 5;
        int pointsPerMiss = -5;

        /// <summary>
        /// Indexed by player index 0 to 3; only entries for active players are filled.
        /// </summary>
        Hand[] hands = new Hand[4];
        WordEntry clue = new WordEntry();
        Vector2 cluePosOffset = new Vector2(0, -200);
        WordEntry word = new WordEntry();
        bool[] canSlap = new bool[4];
        int slapCount = 0;
        /// <summary>
        /// Summed from both timers and passed to gameOver at the end.
        /// </summary>
        int totalTimeElapsed = 0;

        /// <summary>
        /// Decremented in every generateClue, the first included, and checked for going negative in
        /// ReturnToRound. So 3 yields four clues: 2, 1, 0, then -1.
        /// </summary>
        int totalQuestions = 3;
        int wordCounter = 0;
        int correctWordCounter = 0;
        /// <summary>
        /// The pool of candidates, with copies of every word in the subcategory. Draws do not
        /// remove entries, so a word can repeat.
        /// </summary>
        List<WordEntry> tempList = new List<WordEntry>();
        /// <summary>
        /// Keeps any clue from being used twice in one game.
        /// </summary>
        List<WordEntry> cluesUsed = new List<WordEntry>();

        SpriteFont font;

        public SlapGame(List<int> activePlayers, PlayerDisplay[] pDisplay, SubCat subCat, PlayerData[] pData)
            : base(activePlayers, pDisplay, subCat, pData)
        {
            // Co-op allows fewer matching appearances but more random words before help starts.
            if (Options.coop)
            {
                chancesToSlap = 1;
                chancesBeforeHelp = 9;
            }
            timeLimit = 2;
            isTimed = true;
            // The base class may time this screen, but its countdown is not shown.
            showTimer = false;

            foreach (int i in activePlayers)
            {
                InitializePlayer(i);
            }
        }

        public override void InitializePlayer(int i)
        {
            base.InitializePlayer(i);
            hands[i] = new Hand(i, pDisplay);
            // Hands created before LoadContent are loaded there. A player who joins later is
            // loaded immediately.
            if (content != null)
                hands[i].LoadContent(content);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // Falls back to a ContentManager of its own if the base class left none.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            foreach (int i in activePlayers)
            {
                hands[i].LoadContent(content);
            }
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            if (input == null)
                throw new ArgumentNullException("input");

            foreach (int i in activePlayers)
            {
                if (input.IsPauseGame((PlayerIndex)i))
                    ScreenManager.AddScreen(new PauseMenuScreen((PlayerIndex)i));

                if (input.IsA((PlayerIndex)i))
                {
                    // canSlap is false during the clue phase and after a player's slap, giving
                    // each player at most one slap per question.
                    if (canSlap[i])
                        slap(i);
                }

                // Directional input only jiggles the player's hand; it never affects scoring.
                if (input.IsMenuLeft((PlayerIndex)i))
                {
                    hands[i].JiggleLeft();
                }

                if (input.IsMenuRight((PlayerIndex)i))
                {
                    hands[i].JiggleRight();
                }

                if (input.IsMenuUp((PlayerIndex)i))
                {
                    hands[i].JiggleUp();
                }

                if (input.IsMenuDown((PlayerIndex)i))
                {
                    hands[i].JiggleDown();
                }

            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                // On the first active frame the results details are created and the first clue
                // picked. isInitialized also gates Draw.
                if (!isInitialized)
                {
                    details = new GameCompleteEventArgs(subCat.Category, subCat.Title);
                    generateClue();
                    isInitialized = true;
                }

                timer.Update(gameTime);

                // New candidates appear every timeLimit, and only after the clue phase.
                if (isTimed && (timer.TimeRemaining <= 0) && !showClueOnly)
                {
                    generateWord();
                }

                showClueTimer.Update(gameTime);
                // When the clue phase ends, the clue timer is set to 3 and stopped until
                // generateClue resets it. The first candidate then appears and every active player
                // may slap.
                if (showClueTimer.TimeRemaining <= 0)
                {
                    showClueTimer.Initialize(3);
                    showClueTimer.Stop();
                    showClueOnly = false;
                    generateWord();
                    foreach (int i in activePlayers)
                    {
                        canSlap[i] = true;
                    }
                }
            }

            // Hands update even while covered or unfocused, outside the IsActive check.
            foreach (int i in activePlayers)
            {
                hands[i].Update(gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            if (isInitialized)
            {
                SpriteBatch sb = ScreenManager.SpriteBatch;
                sb.Begin();


                font = ScreenManager.FontBig;

                // Cleared once the final results appear, so no words show beneath that screen.
                if (showingWord)
                {
                    if (!askInEnglish)
                    {
                        // Subtracting half the measured size centres the text; the clue sits 200
                        // pixels above centre.
                        Vector2 temp = font.MeasureString(clue.English) / 2;
                        sb.DrawString(font, clue.English, screenCenter - temp + cluePosOffset, Color.White);
                        if (!showClueOnly)
                        {
                            Vector2 temp2 = font.MeasureString(word.Spanish) / 2;
                            sb.DrawString(font, word.Spanish, screenCenter - temp2, Color.DarkOrange);
                        }
                    }
                    else
                    {
                        Vector2 temp = font.MeasureString(clue.Spanish) / 2;
                        sb.DrawString(font, clue.Spanish, screenCenter - temp + cluePosOffset, Color.DarkOrange);
                        if (!showClueOnly)
                        {
                            Vector2 temp2 = font.MeasureString(word.English) / 2;
                            sb.DrawString(font, word.English, screenCenter - temp2, Color.White);
                        }
                    }
                }

                foreach (int i in activePlayers)
                {
                    hands[i].Draw(sb, gameTime);
                }

                sb.End();
            }
        }

        void generateWord()
        {
            // Too many unslapped appearances of the matching word: the question's results open
            // without a winner.
            if (correctWordCounter > chancesToSlap)
            {
                SlapQuestionResults results = new SlapQuestionResults(pDisplay, activePlayers, hands, font, clue.English, clue.Spanish);
                results.ReturnToGame += new EventHandler<ReturnToGameArgs>(ReturnToRound);
                ScreenManager.AddScreen(results);
            }
            else
            {
                if (wordCounter > chancesBeforeHelp)
                {
                    // Help phase: one tick in three shows the clue word; otherwise the current
                    // word stays on screen.
                    if (random.Next(3) == 0)
                    {
                        word = new WordEntry(clue);
                        correctWordCounter++;
                    }
                }
                else
                {
                    // The timer is stopped before its elapsed time is added, and reset below.
                    timer.Stop();
                    totalTimeElapsed += timer.timeElapsed;
                    // Any word may be drawn, the clue word included; drawing it counts as a
                    // matching appearance.
                    WordEntry temp = tempList[random.Next(tempList.Count)];
                    word = new WordEntry(temp);
                    wordCounter++;
                    if (word.English == clue.English)
                        correctWordCounter++;
                }
            }
            // Runs on every branch, including right after a results screen is pushed.
            timer.Reset(timeLimit);
        }

        void generateClue()
        {
            tempList.Clear();
            totalQuestions--;
            // When every word has served as a clue, each pass decrements totalQuestions and calls
            // back here through ReturnToRound until it goes negative and the final results open.
            if (cluesUsed.Count == subCat.List.Count)
            {
                ReturnToRound(this, new ReturnToGameArgs());
                return;
            }
            int temp;
            // Draws again until the pick is not in cluesUsed.
            do
            {
                temp = random.Next(subCat.List.Count);
                clue = new WordEntry(subCat.List[temp]);
            } while (clue.IsIn(cluesUsed));

            foreach (WordEntry we in subCat.List)
            {
                tempList.Add(new WordEntry(we));
            }
            // Per-clue counters restart for the new question.
            slapCount = 0;
            correctWordCounter = 0;
            wordCounter = 0;
            cluesUsed.Add(new WordEntry(clue));
            // Adds the previous clue phase's time before the timer restarts for 3.
            totalTimeElapsed += showClueTimer.timeElapsed;
            showClueOnly = true;
            showClueTimer.Reset(3);
            foreach (int i in activePlayers)
            {
                hands[i].Reset();
                // Slapping stays off during the clue-only phase; Update turns it back on when that
                // phase ends.
                canSlap[i] = false;
            }
        }

        void slap(int pIndex)
        {
            canSlap[pIndex] = false;
            slapCount++;
            // On a hit every player is locked out, so no second slap can score before the results
            // screen.
            if (word.English == clue.English)
            {
                hands[pIndex].Slap(true);
                foreach (int i in activePlayers)
                {
                    canSlap[i] = false;
                }
                pDisplay[pIndex].UpdateRoundScore(pointsPerHit);
                pData[pIndex].RightAnswer(clue);
                SlapQuestionResults results = new SlapQuestionResults(pDisplay, activePlayers, hands, font, clue.English, clue.Spanish);
                results.ReturnToGame += new EventHandler<ReturnToGameArgs>(ReturnToRound);
                ScreenManager.AddScreen(results);
            }
            else
            {
                hands[pIndex].Slap(false);
                pDisplay[pIndex].UpdateRoundScore(pointsPerMiss);
                pData[pIndex].WrongAnswer(word);
                // Example: with three players who all slap wrongly, slapCount reaches 3 ≥ 3 and
                // the results open.
                if (slapCount >= activePlayers.Count)
                {
                    SlapQuestionResults results = new SlapQuestionResults(pDisplay, activePlayers, hands, font, clue.English, clue.Spanish);
                    results.ReturnToGame += new EventHandler<ReturnToGameArgs>(ReturnToRound);
                    ScreenManager.AddScreen(results);
                }
            }
        }

        void ReturnToRound(object sender, ReturnToGameArgs args)
        {
            // Negative only after the last allowed clue; otherwise the next clue starts.
            if (totalQuestions < 0)
            {
                showingWord = false;
                SlapResults results = new SlapResults(pDisplay, activePlayers);
                results.ReturnToGame += new EventHandler<ReturnToGameArgs>(ReturnToGame);
                ScreenManager.AddScreen(results);
            }
            else
                generateClue();
        }

        void ReturnToGame(object sender, ReturnToGameArgs args)
        {
            // Reports the summed clue and word time and flags the game as finished.
            gameOver(totalTimeElapsed);
            gameIsOver = true;
        }

    }
}
