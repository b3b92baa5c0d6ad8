/*
 * Checks the game's rules directly on its objects rather than through a running engine: how
 * PlayerData tallies answers and rounds, how ManagerOfList parses the vocabulary resource, how
 * SecretWord reveals letters, how InputState detects presses and stick moves, how the results
 * screens rank panels, how BalloonManager scores a shot and how Timer counts. Most tests build the
 * object, drive it through its public methods, then read its private state by field name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Spanish.Tests
{
    /// <summary>
    /// The rules the game rests on: word data, the word list, the secret word, input, ranking,
    /// balloon hits and the timer.
    /// </summary>
    public class RuleTests : GameTest
    {
        public RuleTests(GameFixture fixture) : base(fixture) { }

        /// <summary>
        /// A Colors entry built by hand, so these tests do not depend on the order of the
        /// vocabulary file.
        /// </summary>
        static readonly WordEntry rojo = new WordEntry("rojo", "red", "The Basics", "Colors");

        [Fact]
        public void WordIsKnownFromSeventyPercentRight()
        {
            PlayerData data = new PlayerData();
            WordData word = data.GetWordData("The Basics", "Colors", rojo);

            // Right, wrong, right, right give ratios 1/1, 1/2, 2/3 and 3/4; 2/3 is about 67
            // percent, below 70, so the word is known only after the first and last answers.
            data.RightAnswer(rojo);
            Assert.True(word.isKnown);
            data.WrongAnswer(rojo);
            Assert.False(word.isKnown);
            data.RightAnswer(rojo);
            Assert.False(word.isKnown);
            data.RightAnswer(rojo);
            Assert.True(word.isKnown);
            // The same answers also tally at subcategory and category level, giving three right
            // and one wrong.
            Assert.Equal(3, data.GetSubCatData("The Basics", "Colors").correct);
            Assert.Equal(1, data.GetCatData("The Basics").wrong);
        }

        [Fact]
        public void GameEndAddsTimeAndRoundsAndWordListsAreOnlyRead()
        {
            PlayerData data = new PlayerData();
            // Asking a fresh PlayerData for a word list returns an empty one without adding
            // anything to its list.
            Assert.Empty(data.GetWordDataList("The Basics", "Colors"));
            Assert.Empty(data.list);

            // Two 30-second games add up to 60 seconds and count two rounds at player, category
            // and subcategory level.
            WordGames.GameCompleteEventArgs details = new WordGames.GameCompleteEventArgs("The Basics", "Colors") { TimePlayed = 30 };
            details.WordList.Add(rojo);
            data.GameEnd(details);
            data.GameEnd(details);

            Assert.Equal(60, data.totalTimePlayed);
            Assert.Equal(2, data.currentRound);
            Assert.Equal(2, data.GetCatData("The Basics").roundsPlayed);
            Assert.Equal(60, data.GetSubCatData("The Basics", "Colors").timePlayed);
            // The played word is registered after GameEnd but carries no answers, so ending a game
            // does not count any.
            WordData word = data.GetWordDataList("The Basics", "Colors").Single();
            Assert.Equal(0, word.correct + word.wrong);
        }

        [Fact]
        public void WordListParsesCategoriesSubcategoriesAndPairs()
        {
            // The resource has one "+" line per category, one "-" line per subcategory and one
            // comma-separated pair per word, so counting those lines must match the parsed totals.
            string[] lines = Encoding.UTF8.GetString(Resource.SpanishVocab).Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
            List<Cat> cats = ManagerOfList.GetList();
            Assert.Equal(lines.Count(l => l == "+"), cats.Count);
            Assert.Equal(lines.Count(l => l == "-"), cats.Sum(c => c.List.Count));
            Assert.Equal(lines.Count(l => l.Contains(',')), cats.Sum(c => c.List.Sum(s => s.List.Count)));

            // A lookup by subcategory name alone finds the same object as one with its category; a
            // real subcategory under the wrong category, or an unknown name, gives null.
            SubCat months = ManagerOfList.GetSubCat("Months");
            Assert.Same(months, ManagerOfList.GetSubCat("Time", "Months"));
            Assert.Equal("Time", months.Category);
            Assert.Same(months.List, ManagerOfList.GetWordList("Time", "Months"));
            Assert.Null(ManagerOfList.GetSubCat("Numbers", "Months"));
            Assert.Null(ManagerOfList.GetSubCat("Nothing"));
        }

        [Fact]
        public void SecretWordCountsLettersNotSpacesAndRevealsEveryOccurrence()
        {
            // In "buenos días" the space sits at index 6 and is visible from the start, leaving
            // ten hidden letters; the s at indices 5 and 10 is revealed by one guess, leaving 8.
            SecretWord secret = new SecretWord(new WordEntry("buenos días", "good morning", null, null));
            Dictionary<int, SecretLetter> letters = (Dictionary<int, SecretLetter>)Field(secret, "letters");
            System.Func<int, bool> shown = i => (bool)Field(letters[i], "isVisible");

            Assert.Equal(10, secret.lettersLeft);
            Assert.True(shown(6));
            Assert.Equal(2, secret.Guess('s'));
            Assert.Equal(8, secret.lettersLeft);
            Assert.True(shown(5) && shown(10));
            Assert.False(shown(0));
            // A letter not in the word reveals nothing and returns 0, and Show then makes every
            // letter visible.
            Assert.Equal(0, secret.Guess('x'));

            secret.Show();
            Assert.All(letters.Keys, i => Assert.True(shown(i)));
        }

        /// <summary>
        /// Builds a pad state with only the left stick deflected, for testing stick crossings.
        /// </summary>
        static GamePadState Stick(float x, float y)
        {
            return new GamePadState(new GamePadThumbSticks(new Vector2(x, y), Vector2.Zero), new GamePadTriggers(), new GamePadButtons(), new GamePadDPad());
        }

        [Fact]
        public void InputCountsAPressOnItsFirstFrameAndStickCrossings()
        {
            InputState input = Press(Keys.Enter);
            Assert.True(input.IsMenuSelect(PlayerIndex.One));
            // Copying the current keyboard state into the last one turns Enter into a held key,
            // which no longer selects.
            input.LastKeyboardStates[0] = input.CurrentKeyboardStates[0];
            Assert.False(input.IsMenuSelect(PlayerIndex.One));

            // Start on pad Two is not a select for seat Two, yet the any-player MenuSelect reports
            // true.
            InputState start = PadPress(PlayerIndex.Two, Buttons.Start);
            Assert.False(start.IsMenuSelect(PlayerIndex.Two));
            Assert.True(start.MenuSelect);

            InputState stick = new InputState();
            // Pad three moves from near centre to (0.5, -0.5) in one frame, crossing right and
            // down; negative Y is down, so Up stays false, and the same position in both frames
            // counts as no move.
            stick.LastGamePadStates[2] = Stick(0.1f, 0.1f);
            stick.CurrentGamePadStates[2] = Stick(0.5f, -0.5f);
            Assert.True(stick.IsMenuRight(PlayerIndex.Three));
            Assert.True(stick.IsMenuDown(PlayerIndex.Three));
            Assert.False(stick.IsMenuUp(PlayerIndex.Three));
            stick.LastGamePadStates[2] = stick.CurrentGamePadStates[2];
            Assert.False(stick.IsMenuRight(PlayerIndex.Three));
        }

        /// <summary>
        /// Gives each of the four seats a panel with its round score, so scores must hold at least
        /// four values.
        /// </summary>
        static PlayerDisplay[] Panels(params int[] scores)
        {
            PlayerDisplay[] panels = new PlayerDisplay[4];
            for (int i = 0; i < 4; i++)
            {
                panels[i] = new PlayerDisplay((PlayerIndex)i);
                panels[i].UpdateRoundScore(scores[i]);
            }
            return panels;
        }

        [Fact]
        public void ResultsRankHighestFirstAndKeepSeatOrderOnTies()
        {
            // Scores 10, 30, 10, 20 rank seats 1, 3, 0, 2, with the tie at 10 keeping seat 0 ahead
            // of seat 2.
            PlayerDisplay[] panels = Panels(10, 30, 10, 20);
            HangmanResults round = new HangmanResults(panels, new List<int> { 0, 1, 2, 3 });
            round.orderPlayers();
            Assert.Equal(new[] { panels[1], panels[3], panels[0], panels[2] }, (List<PlayerDisplay>)Field(round, "rankOrder"));

            // Seats Two and Four only: the match ranks those seats' panels.
            panels = Panels(50, 10, 0, 10);
            MatchResults match = new MatchResults(new List<int> { 1, 3 }, panels);
            // Raising seat Four by 5 and then resetting the round score still ranks Four ahead of
            // Two, so the match ranks by a score that the reset leaves in place.
            panels[3].UpdateRoundScore(5);
            panels[3].ResetRoundScore();
            match.orderPlayers();
            Assert.Equal(new[] { panels[3], panels[1] }, (List<PlayerDisplay>)Field(match, "rankOrder"));
        }

        [Fact]
        public void OneShotPopsEveryBalloonUnderTheAim()
        {
            // Three balloons share (100, 100), two of them targets, while a fourth target sits at
            // (600, 100) away from the aim.
            BalloonManager balloons = new BalloonManager(0);
            balloons.LoadContent(game.Content);
            List<Balloon> list = (List<Balloon>)Field(balloons, "balloonList");
            foreach (bool target in new[] { true, true, false })
            {
                Balloon balloon = new Balloon(rojo, target, new Vector2(100, 100));
                balloon.LoadContent(game.Content);
                list.Add(balloon);
            }
            Balloon away = new Balloon(rojo, true, new Vector2(600, 100));
            away.LoadContent(game.Content);
            list.Add(away);

            // A shot at (200, 200) returns 2 for the targets there; a second shot finds nothing
            // left, and a shot one balloon width right of the cluster still misses the far
            // balloon.
            Assert.Equal(2, balloons.CheckForHit(new Vector2(200, 200)));
            Assert.False(away.IsPopped);
            Assert.Equal(0, balloons.CheckForHit(new Vector2(200, 200)));
            Assert.Equal(0, balloons.CheckForHit(new Vector2(100 + away.balloonTop.Width, 200)));
        }

        [Fact]
        public void TimerCountsWholeSecondsByUpdatesAndWarnsOncePerReset()
        {
            Timer timer = new Timer();
            // With the fixture's frame, fifty updates after Reset(10) still show 10 and the
            // fifty-first ticks the count to 9.
            timer.Reset(10);
            for (int i = 0; i < 50; i++)
                timer.Update(frame);
            Assert.Equal(10, timer.TimeRemaining);
            timer.Update(frame);
            Assert.Equal(9, timer.TimeRemaining);

            // The warning flag survives Initialize and is cleared by Reset.
            timer.GiveWarning();
            Assert.True((bool)Field(timer, "warningGiven"));
            timer.Initialize(10);
            Assert.True((bool)Field(timer, "warningGiven"));
            timer.Reset(10);
            Assert.False((bool)Field(timer, "warningGiven"));

            // A stopped timer ignores updates, so sixty frames leave the 10 set by the last Reset.
            timer.Stop();
            for (int i = 0; i < 60; i++)
                timer.Update(frame);
            Assert.Equal(10, timer.TimeRemaining);
        }
    }
}
