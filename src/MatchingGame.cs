/*
 * Runs a turn-based matching round. Each word of the round appears twice: once in an English
 * column in draw order and once in a Spanish column in shuffled order. The current player picks
 * one entry from each column to declare a pair. Setup waits for the first active Update, which
 * builds both columns, starts the timer and picks a random first player. Input, timeouts and
 * scoring all act on the seat at activePlayers[apIndex], and every declared pair or expired turn
 * passes the turn through nextPlayer. When the English column empties, or a co-op timer runs out,
 * a results popup opens and its ReturnToGame event ends the game.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Spanish
{
    public class MatchingGame : WordGames
    {
        /// <summary>
        /// Besides the base reset, gives the seat an empty list that collects the pairs it matches;
        /// Draw reads this list for every active seat.
        /// </summary>
        public override void InitializePlayer(int i)
        {
            base.InitializePlayer(i);

            playerWordLists[i] = new List<WordEntry>();
        }

        public MatchingGame(List<int> activePlayers, PlayerDisplay[] pDisplay, SubCat subCat, PlayerData[] pData, List<WordEntry> workingList)
            : base(activePlayers, pDisplay, subCat, pData)
        {
            // Competitive rounds use a limit of 15 and run the timer only when more than one
            // player is active. Co-op uses 60, timed only if Options.timeLimit is set; since
            // nextPlayer resets the timer only outside co-op, that limit covers the whole round.
            timeLimit = 15;
            isTimed = (activePlayers.Count > 1);

            if (Options.coop)
            {
                timeLimit = 60;
                isTimed = Options.timeLimit;
            }

            this.workingList = workingList;

            foreach (int i in activePlayers)
                InitializePlayer(i);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The blank texture serves as the cursor; Draw scales it by 4 and tints it with the
            // current player's colour.
            cursor = content.Load<Texture2D>("blank");
            turnIndicator = content.Load<Texture2D>("indicator");
        }

        //Lists all gameplay for handling user input
        public override void HandleInput(InputState input)
        {
            // Every control below is read only from the seat whose turn it is; other seats get
            // only the base handling for seats outside the round.
            base.HandleInput(input);

            if (input == null)
                throw new ArgumentNullException("input");

            if (input.IsPauseGame((PlayerIndex)activePlayers[apIndex]))
                ScreenManager.AddScreen(new PauseMenuScreen((PlayerIndex)activePlayers[apIndex]));

            // Left and right choose the column and keep highlightedEntry, which stays valid
            // because both columns always hold the same number of entries.
            if (input.IsMenuRight((PlayerIndex)activePlayers[apIndex]))
                highlightedList = commonListSpa;

            if (input.IsMenuLeft((PlayerIndex)activePlayers[apIndex]))
                highlightedList = commonListEng;

            // Up and down wrap: with four entries, up from 0 goes to 3 and down from 3 goes to 0.
            if (input.IsMenuUp((PlayerIndex)activePlayers[apIndex]))
            {
                highlightedEntry--;

                if (highlightedEntry < 0)
                    highlightedEntry = highlightedList.Count - 1;
            }

            if (input.IsMenuDown((PlayerIndex)activePlayers[apIndex]))
            {
                highlightedEntry++;

                if (highlightedEntry >= highlightedList.Count)
                    highlightedEntry = 0;
            }

            if (input.IsMenuSelect((PlayerIndex)activePlayers[apIndex]))
            {
                // A pick either completes a pair with the pick already held from the other column,
                // or replaces this column's pick, tints it in the player's colour and moves the
                // highlight to the other column.
                WordEntry selected = highlightedList[highlightedEntry];

                if (highlightedList == commonListEng)
                {
                    if (selectedSpa != null)
                        declarePair(selected, selectedSpa);
                    else
                    {
                        if (selectedEng != null)
                            selectedEng.Deselect();

                        selected.Select(pDisplay[activePlayers[apIndex]].GetColor(activePlayers[apIndex]));
                        selectedEng = selected;
                        highlightedList = commonListSpa;
                    }
                }
                else
                {
                    if (selectedEng != null)
                        declarePair(selectedEng, selected);
                    else
                    {
                        if (selectedSpa != null)
                            selectedSpa.Deselect();

                        selected.Select(pDisplay[activePlayers[apIndex]].GetColor(activePlayers[apIndex]));
                        selectedSpa = selected;
                        highlightedList = commonListEng;
                    }
                }
            }
            else if (input.IsMenuCancel((PlayerIndex)activePlayers[apIndex]))
            {
                // Cancel drops the English pick first; a Spanish pick is dropped only when no
                // English pick is held.
                if (selectedEng != null)
                {
                    selectedEng.Deselect();
                    selectedEng = null;
                }
                else if (selectedSpa != null)
                {
                    selectedSpa.Deselect();
                    selectedSpa = null;
                }
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                // details must exist before loadCommonList runs, because it records each chosen
                // word in details.WordList.
                if (!isInitialized)
                {
                    details = new GameCompleteEventArgs(subCat.Category, subCat.Title);

                    loadCommonList(subCat, pData);

                    isInitialized = true;

                    highlightedList = commonListEng;
                }

                // The turn indicator closes 5% of its remaining gap each frame: from x 640 toward
                // a target of 100 it moves to 613, then about 586.
                turnIndicatorPos += (turnIndicatorTargetPos - turnIndicatorPos) * 0.05f;

                timer.Update(gameTime);

                // In co-op, expiry ends the round with the results popup; otherwise only the
                // current turn is lost: both picks are cleared and nextPlayer hands the turn on
                // and restarts the timer.
                if (isTimed && timer.TimeRemaining <= 0)
                {
                    if (Options.coop)
                    {
                        Game1.soundBank.PlayCue("buzuki");

                        MatchingResults mr = new MatchingResults(pDisplay, activePlayers);
                        mr.ReturnToGame += new EventHandler<ReturnToGameArgs>(ReturnToGame);
                        ScreenManager.AddScreen(mr);
                    }
                    else
                    {
                        Game1.soundBank.PlayCue("guiro");

                        if (selectedEng != null)
                        {
                            selectedEng.Deselect();
                            selectedEng = null;
                        }

                        if (selectedSpa != null)
                        {
                            selectedSpa.Deselect();
                            selectedSpa = null;
                        }

                        nextPlayer();
                    }
                }

                // Every entry is first updated as not highlighted, then the highlighted one is
                // updated again as highlighted.
                foreach (WordEntry we in commonListEng)
                    we.Update(false, gameTime);

                foreach (WordEntry we in commonListSpa)
                    we.Update(false, gameTime);

                highlightedList[highlightedEntry].Update(true, gameTime);

                // The cursor sits left of the highlighted row and 5 pixels above it; English entry
                // 2 with engPos (340, 200) and rowHeight 30 puts it at (318, 255).
                if (highlightedList == commonListEng)
                    cursorPos = engPos + new Vector2(-22f, rowHeight * highlightedEntry - 5);
                else if (highlightedList == commonListSpa)
                    cursorPos = spaPos + new Vector2(-20f, rowHeight * highlightedEntry - 5);
            }

            // This check runs outside the IsActive block and fires on the exact value 3.
            if (timer.TimeRemaining == 3 && isTimed)
                timer.GiveWarning();
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            spriteBatch.Draw(turnIndicator, turnIndicatorPos, Color.White);

            int i;
            bool isHighlit;

            if(IsActive)
            {
                // Row i is placed i * rowHeight below its column origin.
                for (i = 0; i < commonListEng.Count; i++)
                {
                    isHighlit = (IsActive && i == highlightedEntry) && (highlightedList == commonListEng);
                    commonListEng[i].Draw(true, this, engPos + new Vector2(0, i * rowHeight), isHighlit, gameTime);
                }

                for (i = 0; i < commonListSpa.Count; i++)
                {
                    isHighlit = (IsActive && i == highlightedEntry) && (highlightedList == commonListSpa);
                    commonListSpa[i].Draw(false, this, spaPos + new Vector2(0, i * rowHeight), isHighlit, gameTime);
                }
            }

            // The cursor is the blank texture drawn four times larger in the current player's
            // colour. Once the last player has dropped out there is no current player to show.
            if (activePlayers.Count > 0)
                spriteBatch.Draw(cursor, cursorPos, new Rectangle(0, 0, cursor.Width, cursor.Height), pDisplay[activePlayers[apIndex]].GetColor(activePlayers[apIndex]), 0f, Vector2.Zero, 4f, SpriteEffects.None, 0f);

            // Each active seat's matched pairs are listed 20 pixels right of and 150 pixels below
            // positions[seat], recoloured each frame with that seat's colour.
            foreach (int i2 in activePlayers)
            {
                for (i = 0; i < playerWordLists[i2].Count; i++)
                {
                    playerWordLists[i2][i].Color = pDisplay[i2].GetColor(i2);
                    playerWordLists[i2][i].Draw(true, this, positions[i2] + new Vector2(20, i * rowHeight + 150), false, gameTime);
                }
            }

            spriteBatch.End();

            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        private List<WordEntry> workingList = new List<WordEntry>();

        private void loadCommonList(SubCat subCat, PlayerData[] pData)
        {
            List<WordEntry> unshuffledSpa = new List<WordEntry>();
            List<int> indexes = new List<int>();
            int wordIndex;

            int i = 0;

            // Words are drawn first from workingList, up to entriesPerQuestion indexes or all of
            // its entries, whichever is fewer.
            if (workingList.Count > 0)
            {
                for (i = 0; i < entriesPerQuestion; i++)
                {
                    if (indexes.Count == workingList.Count)
                        break;

                    do
                    {
                        wordIndex = random.Next(workingList.Count);
                    }
                    while (indexes.Contains(wordIndex));

                    // Each pick is copied three times: into the English column, into the Spanish
                    // column before shuffling, and into the round record. Selecting or removing an
                    // entry in one place therefore leaves the other copies untouched.
                    WordEntry tempEng = new WordEntry(workingList[wordIndex]);
                    WordEntry tempSpa = new WordEntry(workingList[wordIndex]);

                    commonListEng.Add(tempEng);
                    unshuffledSpa.Add(tempSpa);

                    details.WordList.Add(new WordEntry(workingList[wordIndex]));
                    indexes.Add(wordIndex);
                }
            }

            // subCat.List fills the remaining slots; with a four-word working list, two more are
            // drawn here. The loop stops once indexes holds as many values as subCat.List has
            // entries, and the do-while skips any index already in indexes.
            for (i = indexes.Count; i < entriesPerQuestion; i++)
            {
                if (indexes.Count >= subCat.List.Count)
                    break;

                do
                {
                    wordIndex = random.Next(subCat.List.Count);
                }
                while (indexes.Contains(wordIndex));

                WordEntry tempEng = new WordEntry(subCat.List[wordIndex]);
                WordEntry tempSpa = new WordEntry(subCat.List[wordIndex]);

                commonListEng.Add(tempEng);
                unshuffledSpa.Add(tempSpa);

                details.WordList.Add(new WordEntry(subCat.List[wordIndex]));
                indexes.Add(wordIndex);
            }

            // Drawing randomly from unshuffledSpa and removing each pick shuffles the Spanish
            // column.
            while (unshuffledSpa.Count > 0)
            {
                wordIndex = random.Next(unshuffledSpa.Count);
                commonListSpa.Add(unshuffledSpa[wordIndex]);
                unshuffledSpa.RemoveAt(wordIndex);
            }

            // The timer restarts at timeLimit and the first turn goes to a random active player.
            timer.Reset(timeLimit);

            apIndex = random.Next(activePlayers.Count);
            turnIndicatorTargetPos = pDisplay[activePlayers[apIndex]].pos + turnIndicatorOffset;
        }

        private void declarePair(WordEntry english, WordEntry spanish)
        {
            // The English pick is tinted and both picks are cleared before judging, so the next
            // selection starts fresh whether the pair is a hit or a miss.
            english.Select(pDisplay[activePlayers[apIndex]].GetColor(activePlayers[apIndex]));
            colorIndex++;
            selectedEng = null;
            selectedSpa = null;

            // Both columns hold copies of the same source entries, so equal English text
            // identifies a correct pair.
            if (english.English == spanish.English)
            {
                Game1.soundBank.PlayCue("ding");

                pDisplay[activePlayers[apIndex]].UpdateRoundScore(pointsPerHit);
                pData[activePlayers[apIndex]].RightAnswer(english);

                commonListEng.Remove(english);
                commonListSpa.Remove(spanish);

                // The matched word goes into the current player's list shown in Draw.
                WordEntry temp = new WordEntry(english.Spanish, english.English, english.category, english.subCategory);
                playerWordLists[activePlayers[apIndex]].Add(temp);

                // Both columns shrank by one, so the highlight is pulled back inside the column:
                // with the highlight on entry 2 and two entries left, it moves to 1.
                while (highlightedEntry >= highlightedList.Count)
                    highlightedEntry--;

                // An empty English column means every pair has been found; the results popup's
                // ReturnToGame event then ends the game. The trumpet cue plays only in co-op.
                if (commonListEng.Count == 0)
                {
                    if (Options.coop)
                        Game1.soundBank.PlayCue("trumpet");

                    MatchingResults mr = new MatchingResults(pDisplay, activePlayers);
                    mr.ReturnToGame += new EventHandler<ReturnToGameArgs>(ReturnToGame);
                    ScreenManager.AddScreen(mr);
                }
            }
            else
            {
                // A miss costs pointsPerMiss, counts as a wrong answer for both words, releases
                // both picks and marks the round as not perfect.
                Game1.soundBank.PlayCue("guitar33");

                pDisplay[activePlayers[apIndex]].UpdateRoundScore(pointsPerMiss);
                pData[activePlayers[apIndex]].WrongAnswer(english);
                pData[activePlayers[apIndex]].WrongAnswer(spanish);

                english.Deselect();
                spanish.Deselect();
                colorIndex--;
                details.Perfect = false;
            }

            // Hit or miss, each declared pair ends the turn.
            nextPlayer();
        }

        private void ReturnToGame(object sender, ReturnToGameArgs args)
        {
            // gameOver does nothing once gameIsOver is set, so setting it after this call makes
            // any later call a no-op.
            gameOver(timer.timeElapsed);
            gameIsOver = true;
        }

        protected override void nextPlayer()
        {
            // Turns rotate through activePlayers in order: with three players, index 2 wraps to 0.
            // Outside co-op each turn gets a fresh timeLimit; in co-op the timer keeps running
            // across turns.
            apIndex = (apIndex + 1) % activePlayers.Count;
            turnIndicatorTargetPos = pDisplay[activePlayers[apIndex]].pos + turnIndicatorOffset;

            if (!Options.coop)
                timer.Reset(timeLimit);
        }

        private int pointsPerHit = 10;
        private int pointsPerMiss = -10;

        /// <summary>
        /// Number of pairs dealt per round when the word pools hold that many.
        /// </summary>
        private int entriesPerQuestion = 6;

        private Vector2 turnIndicatorPos = new Vector2(640f, 360f);
        private Vector2 turnIndicatorTargetPos = new Vector2(640f, 360f);
        private Vector2 turnIndicatorOffset = new Vector2(-10f, -10f);
        private Texture2D turnIndicator;

        private int colorIndex = 0;

        private Vector2 cursorPos = Vector2.Zero;
        private Texture2D cursor;

        private WordEntry selectedEng = null;
        private WordEntry selectedSpa = null;
        private int highlightedEntry = 0;
        private List<WordEntry> highlightedList = new List<WordEntry>();

        private List<WordEntry> commonListEng = new List<WordEntry>();
        private List<WordEntry> commonListSpa = new List<WordEntry>();

        private Vector2 engPos = new Vector2(340, 200);
        private Vector2 spaPos = new Vector2(690, 200);

        /// <summary>
        /// Indexed by seat number rather than by position in activePlayers; only seats passed to
        /// InitializePlayer get a list.
        /// </summary>
        private List<WordEntry>[] playerWordLists = new List<WordEntry>[4];

        /// <summary>
        /// Word-list anchors per seat: seats 0 and 2 are on the left, seats 1 and 3 on the right.
        /// </summary>
        private Vector2[] positions = 
            { 
                new Vector2(50, 100),
                new Vector2(984, 100),
                new Vector2(50, 225),
                new Vector2(984, 225) 
            };

        private int rowHeight = 30;
    }
}
