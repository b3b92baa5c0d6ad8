/*
 * Checks the category menu's row and value changes, and how GameEngine chains minigames into a
 * shuffled match, a single practice round or co-op rounds. Each test starts an engine for the
 * chosen players, makes a choice through ChooseAndStart and advances frames with Step until the
 * screens it expects are on top. Members are read or called by name through Field and Call, and
 * Finish ends a minigame early so the engine moves on.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Spanish.Tests
{
    /// <summary>
    /// The category screen and the way GameEngine chains rounds and matches.
    /// </summary>
    public class MatchTests : GameTest
    {
        public MatchTests(GameFixture fixture) : base(fixture) { }

        /// <summary>
        /// Ends the top minigame as its results screen would.
        /// </summary>
        GameScreen Finish()
        {
            // Takes the last minigame that is not exiting, so one that has finished but is still
            // fading out is skipped; the ten frames give the engine time to push whatever comes
            // next, which is returned as the top screen.
            WordGames minigame = manager.GetScreens().OfType<WordGames>().Last(g => !g.IsExiting);
            Call(minigame, "gameOver", 30);
            Steps(10);
            return manager.GetScreens().Last();
        }

        [Fact]
        public void CategoryMenuWrapsChangesAndClampsItsRows()
        {
            ChooseCategoryMenu menu = new ChooseCategoryMenu();
            List<Cat> cats = ManagerOfList.GetList();

            // Moving up from the first row wraps to the last one, row 3.
            menu.ChangeMenuSelection(-1);
            Assert.Equal(3, Field(menu, "selectedEntry"));
            menu.ChangeMenuValue(-1);
            Assert.Equal(GameType.All, Field(menu, "gameType"));
            // Eight steps up run past the last type, so the value stops at Balloon, and one step
            // back gives Slap.
            for (int i = 0; i < 8; i++)
                menu.ChangeMenuValue(1);
            Assert.Equal(GameType.Balloon, Field(menu, "gameType"));
            menu.ChangeMenuValue(-1);
            Assert.Equal(GameType.Slap, Field(menu, "gameType"));

            // On row 1, a step back wraps to the last category and resets the subcategory to its
            // first entry; on row 2, a step back wraps to that category's last subcategory.
            menu.ChangeMenuSelection(-2);
            menu.ChangeMenuValue(-1);
            Assert.Same(cats.Last().List[0], Field(menu, "subCat"));
            menu.ChangeMenuSelection(1);
            menu.ChangeMenuValue(-1);
            Assert.Same(cats.Last().List.Last(), Field(menu, "subCat"));

            ChoiceMadeArgs args = new ChoiceMadeArgs();
            // Select on the subcategory row does nothing. Two rows further on, it records the type
            // and the one chosen subcategory in args.
            menu.SelectEntry(args);
            Assert.False(menu.SelectionMade);
            menu.ChangeMenuSelection(2);
            menu.SelectEntry(args);
            Assert.True(menu.SelectionMade);
            Assert.Equal(GameType.Slap, args.GetGameType());
            Assert.Same(cats.Last().List.Last(), args.GetSubCatList().Single());
        }

        [Fact]
        public void TrialModePlaysColorsInAShuffledMatch()
        {
            StartEngine(PlayerIndex.One);
            // Trial mode is still on here, so the choice of Hangman is not honoured, and play
            // opens with word match on Colors.
            ChooseAndStart(GameType.Hangman, 2);
            MatchingGame matching = Play<MatchingGame>();
            Assert.Equal("Colors", ((SubCat)Field(matching, "subCat")).Title);
        }

        [Fact]
        public void ShuffledMatchChainsEveryMinigameThenResults()
        {
            StartEngine(PlayerIndex.One);
            ChooseAndStart();
            Play<MatchingGame>();

            // Colors has eight words and word match shows six, so the two unseen words get a
            // second word match; then each other minigame once.
            List<string> rounds = new List<string>();
            for (int round = 0; round < 7; round++)
            {
                GameScreen next = Finish();
                // An Instructions screen comes up when the minigame changes; Enter dismisses it,
                // so the recorded name is that of the minigame itself.
                if (next is Instructions)
                {
                    Step(Press(Keys.Enter));
                    Steps(5);
                    next = manager.GetScreens().Last();
                }
                rounds.Add(next.GetType().Name);
                Steps(5);
            }

            Assert.Equal(new[] { "MatchingGame", "MultiChoiceGame", "HangmanGame", "PlaneGame", "SlapGame", "BalloonGame", "MatchResults" }, rounds);
            SeeResults<MatchResults>();
            // After the match results, the engine returns to the category screen for the next
            // choice.
            Assert.NotNull(Top<ChooseCategory>());
        }

        [Fact]
        public void KnownWordsBringHangmanBeforeMultipleChoice()
        {
            GameEngine engine = StartEngine(PlayerIndex.One);
            PlayerData data = ((PlayerData[])Field(engine, "dataList"))[0];
            // With every Colors word already answered right by player One, the game after word
            // match is Hangman, not the multiple choice seen with fresh data.
            foreach (WordEntry word in ManagerOfList.GetSubCat("The Basics", "Colors").List)
                data.RightAnswer(word);

            ChooseAndStart();
            Play<MatchingGame>();
            Assert.IsType<Instructions>(Finish());
            Assert.Equal("Hangman", Field(Top<Instructions>(), "gameName"));
        }

        [Fact]
        public void PracticePlaysOneMinigameOnTheChosenSubcategory()
        {
            GameEngine engine = StartEngine(PlayerIndex.One);
            // Trial mode is switched off so that the chosen type and subcategory are honoured.
            Guide.SimulateTrialMode = false;
            ChooseAndStart(GameType.Slap, 1);
            SlapGame slap = Play<SlapGame>();
            Assert.Equal("Greetings", ((SubCat)Field(slap, "subCat")).Title);

            Finish();
            Assert.Null(Top<MatchResults>());
            Assert.NotNull(Top<ChooseCategory>());
            // Nothing of the practice stays queued for a later match.
            Assert.Empty((List<SubCat>)Field(engine, "playlist"));
        }

        [Fact]
        public void InstructionsShowOnlyWhenTheMinigameChanges()
        {
            StartEngine(PlayerIndex.One);
            Guide.SimulateTrialMode = false;
            ChooseAndStart(GameType.Matching);
            Assert.Null(Top<Instructions>());
            Play<MatchingGame>();
            Finish();

            ChooseAndStart(GameType.Hangman);
            Instructions instructions = WaitFor<Instructions>();
            Assert.Equal("Hangman", Field(instructions, "gameName"));
            Assert.Equal("move\n\nselect", Field(instructions, "controls"));
            Steps(5);
            Step(Press(Keys.Enter));
            Steps(5);
            Assert.NotNull(Top<HangmanGame>());
            Finish();

            ChooseAndStart(GameType.Hangman);
            Assert.Null(Top<Instructions>());
            Assert.NotNull(Top<HangmanGame>());
        }

        [Fact]
        public void CoopUsesCoopTimersAndAddsRoundsToTheGroupScore()
        {
            // A group total left over from an earlier game.
            Options.GroupScore = 60;
            // With the co-op time limit off, the round is untimed, even though its limit field
            // still reads 60.
            Options.timeLimit = false;
            MainMenuScreen menu = new MainMenuScreen();
            Add(menu);
            Steps(10);
            // Row 1 is Co-op, which must also clear the group total of 60 left over from before.
            menu.selectedEntry = 1;
            Step(Press(Keys.Enter));
            WaitFor<GameEngine>();
            Steps(3);
            SignIn(PlayerIndex.One);
            SignIn(PlayerIndex.Two);
            Assert.True(Options.coop);
            Assert.Equal(0, Options.GroupScore);

            Guide.SimulateTrialMode = false;
            ChooseAndStart(GameType.Matching);
            MatchingGame matching = Play<MatchingGame>();
            Assert.False((bool)Field(matching, "isTimed"));
            Assert.Equal(60, Field(matching, "timeLimit"));

            PlayerDisplay[] panels = (PlayerDisplay[])Field(matching, "pDisplay");
            panels[0].UpdateRoundScore(10);
            panels[1].UpdateRoundScore(20);
            // The results screen adds the round scores of players 0 and 1 to the group total: 0 +
            // 10 + 20 = 30.
            Add(new MatchingResults(panels, new List<int> { 0, 1 }));
            Step();
            Assert.Equal(30, Options.GroupScore);
        }
    }
}
