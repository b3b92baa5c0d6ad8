/*
 * Plays each minigame, by key presses or by setting its fields directly, and checks scoring, how
 * the round ends and the way back to the category screen. Most tests open a minigame with
 * Practice, read scores with RoundScore and close each results screen with SeeResults. The helpers
 * here step frames until a condition holds, move the word match highlight and walk the hangman
 * letter grid to a given letter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Spanish.Tests
{
    /// <summary>
    /// Each minigame played from the category screen to its results and back, with its scoring.
    /// </summary>
    public class MinigameTests : GameTest
    {
        public MinigameTests(GameFixture fixture) : base(fixture) { }

        void StepUntil(Func<bool> condition, int maxSteps = 5000)
        {
            // Runs at most maxSteps frames and stops as soon as the condition holds; a condition
            // that is already true costs no frames, and one still false at the end fails the test.
            for (int i = 0; i < maxSteps && !condition(); i++)
                Step();
            Assert.True(condition());
        }

        void MoveTo(MatchingGame matching, int row)
        {
            // Presses Down one frame at a time until the highlighted row equals row.
            while ((int)Field(matching, "highlightedEntry") != row)
                Step(Press(Keys.Down));
        }

        void Pair(MatchingGame matching, int english, int spanish)
        {
            // Left comes first, then Enter on the English row and Enter on the Spanish row, in
            // that order, to make one pair.
            Step(Press(Keys.Left));
            MoveTo(matching, english);
            Step(Press(Keys.Enter));
            MoveTo(matching, spanish);
            Step(Press(Keys.Enter));
        }

        [Fact]
        public void WordMatchScoresPairsIntoThePlayersList()
        {
            MatchingGame matching = Practice<MatchingGame>(GameType.Matching, PlayerIndex.One);
            List<WordEntry> english = (List<WordEntry>)Field(matching, "commonListEng");
            List<WordEntry> spanish = (List<WordEntry>)Field(matching, "commonListSpa");

            // A wrong pair costs 10 and removes nothing, so all six English words remain.
            Pair(matching, 0, spanish.FindIndex(w => w.English != english[0].English));
            Assert.Equal(-10, RoundScore(matching, 0));
            Assert.Equal(6, english.Count);

            // Each pass pairs the top English word with its Spanish match, which removes it. Six
            // right pairs at 10 each after the earlier -10 give 50.
            while (english.Count > 0)
                Pair(matching, 0, spanish.FindIndex(w => w.English == english[0].English));
            Assert.Equal(50, RoundScore(matching, 0));
            // All six matched words are recorded in player One's list.
            Assert.Equal(6, ((List<WordEntry>[])Field(matching, "playerWordLists"))[0].Count);

            SeeResults<MatchingResults>();
            Assert.NotNull(Top<ChooseCategory>());
        }

        [Fact]
        public void WordMatchTakesAWorkingListLongerThanItsSubcategory()
        {
            GameEngine engine = StartEngine(PlayerIndex.One);
            List<WordEntry> colors = ManagerOfList.GetSubCat("The Basics", "Colors").List;
            SubCat fourColors = new SubCat("Colors", "The Basics");
            fourColors.List.AddRange(colors.Take(4));
            // The working list, Colors from index 3 on, has five words against the subcategory's
            // four.
            MatchingGame matching = new MatchingGame((List<int>)Field(engine, "activeGamers"), (PlayerDisplay[])Field(engine, "pDisplays"), fourColors, (PlayerData[])Field(engine, "dataList"), colors.Skip(3).ToList());
            Add(matching);

            // Update runs on a task with a five-second limit, so a hang fails the test instead of
            // blocking it; word match then uses all five working words.
            Assert.True(Task.Run(() => matching.Update(frame, false, false)).Wait(5000));
            Assert.Equal(5, ((List<WordEntry>)Field(matching, "commonListEng")).Count);
        }

        [Fact]
        public void WordMatchInVersusPassesTheTurnWhenTheTurnTimerRunsOut()
        {
            MatchingGame matching = Practice<MatchingGame>(GameType.Matching, PlayerIndex.One, PlayerIndex.Two);
            Timer timer = (Timer)Field(matching, "timer");
            int turn = (int)Field(matching, "apIndex");
            Assert.True((bool)Field(matching, "isTimed"));

            // Marking 15 seconds as elapsed ends the turn: 1 - turn hands it to the other of the
            // two players, and the timer restarts with 15 seconds.
            timer.timeElapsed = 15;
            Step();
            Assert.Equal(1 - turn, Field(matching, "apIndex"));
            Assert.Equal(15, timer.TimeRemaining);
        }

        [Fact]
        public void MultipleChoiceScoresEachOfFourQuestions()
        {
            MultiChoiceGame multi = Practice<MultiChoiceGame>(GameType.MultiChoice, PlayerIndex.One);
            List<Button> buttons = (List<Button>)Field(multi, "buttonList");
            Keys[] keys = { Keys.X, Keys.Y, Keys.A, Keys.B };

            for (int question = 0; question < 4; question++)
            {
                // Question 1 is answered with the next button along, which is wrong; the other
                // three are answered right, for a total of 20.
                int right = buttons.FindIndex(b => b.isCorrect);
                Step(Press(question == 1 ? keys[(right + 1) % 4] : keys[right]));
                SeeResults<MultiChoiceQuestionResults>();
            }

            Assert.Equal(20, RoundScore(multi, 0));
            SeeResults<MultiChoiceResults>();
            Assert.NotNull(Top<ChooseCategory>());
        }

        [Fact]
        public void MultipleChoiceInVersusShowsFourWordsAndCountsTimeAndSilence()
        {
            GameEngine engine = StartEngine(PlayerIndex.One, PlayerIndex.Two);
            PlayerData[] data = (PlayerData[])Field(engine, "dataList");
            List<WordEntry> colors = ManagerOfList.GetSubCat("The Basics", "Colors").List;
            // Both players know the same two words and have seen no others.
            foreach (int player in new[] { 0, 1 })
            {
                data[player].RightAnswer(colors[0]);
                data[player].RightAnswer(colors[1]);
            }
            Guide.SimulateTrialMode = false;
            ChooseAndStart(GameType.MultiChoice);
            MultiChoiceGame multi = Play<MultiChoiceGame>();
            WordGames.GameCompleteEventArgs report = null;
            multi.GameComplete += (sender, args) => report = args;
            List<Button> buttons = (List<Button>)Field(multi, "buttonList");
            Timer timer = (Timer)Field(multi, "timer");
            Keys[] keys = { Keys.X, Keys.Y, Keys.A, Keys.B };

            for (int question = 0; question < 4; question++)
            {
                // Four distinct words are shown on every question, although the players have seen
                // only two.
                Assert.Equal(4, buttons.Select(b => b.Word.English).Distinct().Count());
                // Player One answers right; player Two lets the 15 seconds run out.
                Step(Press(keys[buttons.FindIndex(b => b.isCorrect)]));
                timer.timeElapsed = 15;
                SeeResults<MultiChoiceQuestionResults>();
            }
            SeeResults<MultiChoiceResults>();

            Assert.False(report.Perfect);
            // Player Two missed, so the game is not perfect; four questions that run out their 15
            // seconds put the time played at 60 seconds, with up to four seconds of slack.
            Assert.InRange(report.TimePlayed, 60, 64);
        }

        /// <summary>
        /// Guess assumes the letter grid's selected index follows this order, including ñ and the
        /// accented vowels.
        /// </summary>
        const string letters = "abcdefghijklmnñopqrstuvwxyzáéíóúü";

        void Guess(HangmanGame hangman, char letter)
        {
            LetterMenu menu = (LetterMenu)Field(hangman, "letterMenu");
            // Presses Right eleven times, then Down, and repeats until the selected index points
            // at the letter; more than 200 presses fails the test.
            for (int i = 0; letters[(int)Field(menu, "selected")] != letter; i++)
            {
                Assert.True(i < 200);
                Step(Press(i % 12 == 11 ? Keys.Down : Keys.Right));
            }
            Step(Press(Keys.Enter));
        }

        [Fact]
        public void HangmanRevealsHitsGrowsTheFigureOnMissesAndEndsWhenSolved()
        {
            HangmanGame hangman = Practice<HangmanGame>(GameType.Hangman, PlayerIndex.One);
            SecretWord secret = (SecretWord)Field(hangman, "secretWord");
            string word = secret.word.Spanish;

            // A letter not in the word is a miss and adds one to player One's figure.
            Guess(hangman, letters.First(c => !word.Contains(c)));
            Assert.Equal(1, Field(((HungSprite[])Field(hangman, "spriteList"))[0], "misses"));

            // Each distinct letter is guessed once. The score counts every non-space letter,
            // repeats included, so rojo would score 4.
            foreach (char letter in word.Where(c => c != ' ').Distinct())
                Guess(hangman, letter);
            Assert.Equal(word.Count(c => c != ' '), RoundScore(hangman, 0));
            Assert.Equal(0, secret.lettersLeft);

            SeeResults<HangmanResults>();
            Assert.NotNull(Top<ChooseCategory>());
        }

        [Fact]
        public void HangmanEndsWhenEveryoneIsHung()
        {
            HangmanGame hangman = Practice<HangmanGame>(GameType.Hangman, PlayerIndex.One);
            string word = ((SecretWord)Field(hangman, "secretWord")).word.Spanish;

            // Seven letters missing from the word hang the only player, which ends the round.
            foreach (char letter in letters.Where(c => !word.Contains(c)).Take(7))
                Guess(hangman, letter);

            Assert.True(((HungSprite[])Field(hangman, "spriteList"))[0].IsDead);
            SeeResults<HangmanResults>();
            Assert.NotNull(Top<ChooseCategory>());
        }

        [Fact]
        public void HangmanPicksAWordThatEveryPlayerKnows()
        {
            GameEngine engine = StartEngine(PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three);
            PlayerData[] data = (PlayerData[])Field(engine, "dataList");
            List<WordEntry> colors = ManagerOfList.GetSubCat("The Basics", "Colors").List;
            // Player One knows words 0 to 4, Two knows 1 to 3 and Three knows only 2, so word 2 is
            // the only one all three share, and every reload must pick it.
            foreach (WordEntry known in colors.Take(5))
                data[0].RightAnswer(known);
            foreach (WordEntry known in colors.Skip(1).Take(3))
                data[1].RightAnswer(known);
            data[2].RightAnswer(colors[2]);
            Guide.SimulateTrialMode = false;
            ChooseAndStart(GameType.Hangman);
            HangmanGame hangman = Play<HangmanGame>();

            for (int pick = 0; pick < 5; pick++)
            {
                Assert.Equal(colors[2].English, ((SecretWord)Field(hangman, "secretWord")).word.English);
                Call(hangman, "loadWord");
            }
        }

        /// <summary>
        /// A fixed word for the enemies and balloons the tests add by hand; the bool passed with it
        /// tells a target from a decoy.
        /// </summary>
        static readonly WordEntry word = new WordEntry("rojo", "red", "The Basics", "Colors");

        [Fact]
        public void PlanesScoreShotsAndFinishing()
        {
            PlaneGame planes = Practice<PlaneGame>(GameType.Plane, PlayerIndex.One);
            Plane plane = ((Plane[])Field(planes, "planes"))[0];
            List<Enemy> enemies = ((EnemyManager)Field(planes, "eManager")).enemyList;

            // The target is placed ahead of the plane so that the shot fired with A reaches it
            // within 60 frames; a hit scores 2.
            Enemy target = new Enemy(word, true, plane.Pos + new Vector2(450, 55));
            enemies.Add(target);
            Step(Press(Keys.A));
            StepUntil(() => !target.isAlive, 60);
            Assert.Equal(2, RoundScore(planes, 0));

            // Hitting a decoy takes the 2 back again, so the score returns to 0.
            Enemy decoy = new Enemy(word, false, plane.Pos + new Vector2(450, 55));
            enemies.Add(decoy);
            Step(Press(Keys.A));
            StepUntil(() => !decoy.isAlive, 60);
            Assert.Equal(0, RoundScore(planes, 0));

            ((Timer)Field(planes, "timer")).timeElapsed = 59;
            enemies.Clear();
            WaitFor<PlaneResults>(100);
            Assert.Equal(500f, ((Vector2)Field(Field(planes, "progressBar"), "markerPos")).X);
            Assert.True(plane.isAlive);
            Assert.Equal(10, RoundScore(planes, 0));
            SeeResults<PlaneResults>();
            Assert.NotNull(Top<ChooseCategory>());
        }

        [Fact]
        public void TargetWordsBringPlanesDownAndEndTheRoundWhenAllAreDown()
        {
            PlaneGame planes = Practice<PlaneGame>(GameType.Plane, PlayerIndex.One);
            Plane plane = ((Plane[])Field(planes, "planes"))[0];
            List<Enemy> enemies = ((EnemyManager)Field(planes, "eManager")).enemyList;

            // A decoy at the plane leaves it flying, while a target word at the same spot brings
            // it down, and with the only plane down the round ends at 0.
            enemies.Add(new Enemy(word, false, plane.Pos + new Vector2(100, 40)));
            Step();
            Assert.True(plane.isAlive);

            enemies.Add(new Enemy(word, true, plane.Pos + new Vector2(100, 40)));
            Step();
            Assert.False(plane.isAlive);
            SeeResults<PlaneResults>();
            Assert.Equal(0, RoundScore(planes, 0));
        }

        [Fact]
        public void SlapScoresTheMatchAndLosesOnOtherWords()
        {
            SlapGame slap = Practice<SlapGame>(GameType.Slap, PlayerIndex.One);
            bool[] canSlap = (bool[])Field(slap, "canSlap");
            Func<bool> match = () => ((WordEntry)Field(slap, "word")).English == ((WordEntry)Field(slap, "clue")).English;

            // Slapping while the shown word differs from the clue costs 5.
            StepUntil(() => canSlap[0] && !match());
            Step(Press(Keys.A));
            Assert.Equal(-5, RoundScore(slap, 0));
            SeeResults<SlapQuestionResults>();

            // Slapping on the match adds 5, bringing the score back to 0.
            StepUntil(() => canSlap[0] && match());
            Step(Press(Keys.A));
            Assert.Equal(0, RoundScore(slap, 0));
            SeeResults<SlapQuestionResults>();

            // Two more wrong slaps give 0 - 5 - 5 = -10.
            for (int clue = 0; clue < 2; clue++)
            {
                StepUntil(() => canSlap[0] && !match());
                Step(Press(Keys.A));
                SeeResults<SlapQuestionResults>();
            }
            Assert.Equal(-10, RoundScore(slap, 0));
            SeeResults<SlapResults>();
            Assert.NotNull(Top<ChooseCategory>());
        }

        [Fact]
        public void SlapIsOffWhileTheNextClueShows()
        {
            SlapGame slap = Practice<SlapGame>(GameType.Slap, PlayerIndex.One);
            // Nobody slaps, so the clue ends once its match has shown too often.
            SeeResults<SlapQuestionResults>(10000);

            // After a clue ends, the next one shows on its own, and A is ignored then, so the
            // score stays at 0.
            Assert.True((bool)Field(slap, "showClueOnly"));
            Step(Press(Keys.A));
            Assert.Equal(0, RoundScore(slap, 0));
        }

        [Fact]
        public void BalloonsScoreShotsUntilTheMinuteIsUp()
        {
            BalloonGame balloons = Practice<BalloonGame>(GameType.Balloon, PlayerIndex.One);
            List<Balloon> list = (List<Balloon>)Field(Field(balloons, "bManager"), "balloonList");
            Crosshair crosshair = ((Crosshair[])Field(balloons, "playerCrosshair"))[0];
            // The aim point is the crosshair's center: its corner plus half the texture's size.
            Vector2 aim = crosshair.Pos + new Vector2(crosshair.texture.Width / 2, crosshair.texture.Height / 2);

            // The balloon is placed 50 pixels up and to the left of the aim point, so A pops it at
            // once; a popped target scores 2.
            Balloon target = new Balloon(word, true, aim - new Vector2(50, 50));
            target.LoadContent(game.Content);
            list.Add(target);
            Step(Press(Keys.A));
            Assert.True(target.IsPopped);
            Assert.Equal(2, RoundScore(balloons, 0));

            // Up to 4000 frames are allowed for the minute to run out and the results screen to
            // appear.
            SeeResults<BalloonResults>(4000);
            Assert.NotNull(Top<ChooseCategory>());
        }
    }
}
