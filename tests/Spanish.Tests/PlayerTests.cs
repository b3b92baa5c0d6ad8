/*
 * Drives the running game through the shared fixture to check joining, dropping out, saved
 * progress and the stats screen, reading the screens' internal fields by name to check state they
 * keep to themselves. Saved progress is one XML-serialized PlayerData file per gamertag in the
 * storage container. The Save and Load helpers write and read that same file, so a test can seed
 * progress before a sign-in or inspect it after a minigame ends. Each test starts the engine or a
 * screen, steps it frame by frame with input, then checks panels, turn lists and files.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Spanish.Tests
{
    /// <summary>
    /// Joining, dropping out, saved progress and the stats screen.
    /// </summary>
    public class PlayerTests : GameTest
    {
        public PlayerTests(GameFixture fixture) : base(fixture) { }

        /// <summary>
        /// Joins the container's folder with the gamertag followed by "arriba", so "Player1" maps
        /// to the file "Player1arriba"; tests use it both to seed data and to check whether a file
        /// was written.
        /// </summary>
        static string SaveFile(string gamertag)
        {
            return Path.Combine(Game1.device.OpenContainer("Arriba").Path, gamertag + "arriba");
        }

        /// <summary>
        /// File.Create truncates any existing file, so a seeded save replaces whatever an earlier
        /// test left for the same gamertag.
        /// </summary>
        static void Save(string gamertag, PlayerData data)
        {
            using (FileStream stream = File.Create(SaveFile(gamertag)))
                new XmlSerializer(typeof(PlayerData)).Serialize(stream, data);
        }

        /// <summary>
        /// File.OpenRead throws if no file exists for the gamertag, so a Load used in an assertion
        /// also proves the save happened.
        /// </summary>
        static PlayerData Load(string gamertag)
        {
            using (FileStream stream = File.OpenRead(SaveFile(gamertag)))
                return (PlayerData)new XmlSerializer(typeof(PlayerData)).Deserialize(stream);
        }

        [Fact]
        public void JoiningSignsInShowsThePanelAndLoadsSavedData()
        {
            // Progress is seeded before the engine starts, so Player Two's sign-in has a file with
            // totalCorrect 7 to load.
            Save("Player2", new PlayerData { totalCorrect = 7 });
            GameEngine engine = StartEngine();
            ChooseCategory categories = WaitFor<ChooseCategory>();

            // The press on pad Two opens the guide, and answering it with A on the same pad
            // completes the sign-in.
            Step(PadPress(PlayerIndex.Two, Buttons.A));
            Assert.True(Guide.IsVisible);
            PadOnGuide(PlayerIndex.Two, Buttons.A);

            // Seat Two is index 1 in every per-seat array, so the panel, the loaded data and the
            // category screen's lists all use 1.
            PlayerDisplay panel = ((PlayerDisplay[])Field(engine, "pDisplays"))[1];
            Assert.Equal("Player2", panel.GamerTag);
            Assert.Same(Gamer.SignedInGamers[PlayerIndex.Two].GetProfile().GamerPicture, panel.Picture);
            Assert.Equal(7, ((PlayerData[])Field(engine, "dataList"))[1].totalCorrect);
            Assert.Equal(new[] { 1 }, (List<int>)Field(categories, "activePlayers"));
            Assert.DoesNotContain(1, (List<int>)Field(categories, "inactivePlayers"));
        }

        [Fact]
        public void ProgressIsSavedAfterEachMinigameAndLoadedAtTheNextSignIn()
        {
            GameEngine engine = StartEngine(PlayerIndex.One);
            ChooseAndStart();
            MatchingGame matching = Play<MatchingGame>();
            // One right answer for the first word lets the save be checked for it, and gameOver
            // with 42 becomes the time played.
            List<WordEntry> words = (List<WordEntry>)Field(matching, "commonListEng");
            ((PlayerData[])Field(engine, "dataList"))[0].RightAnswer(words[0]);
            Call(matching, "gameOver", 42);

            // Ending the minigame wrote the file, so loading it shows the 42 seconds, one round of
            // Colors, the six words played and the first word marked known.
            PlayerData saved = Load("Player1");
            SubCatData colors = saved.GetSubCatData("The Basics", "Colors");
            Assert.Equal(42, saved.totalTimePlayed);
            Assert.Equal(1, colors.roundsPlayed);
            Assert.Equal(6, colors.wordList.Count);
            Assert.True(colors.wordList.Single(w => w.word.English == words[0].English).isKnown);

            // A fresh engine after sign-out can only show currentRound 1 if the next sign-in read
            // the saved round back.
            SignOut(PlayerIndex.One);
            GameEngine next = StartEngine(PlayerIndex.One);
            Assert.Equal(1, ((PlayerData[])Field(next, "dataList"))[0].currentRound);
        }

        [Fact]
        public void DroppedOutPlayerLeavesTheTurnsAndIsNotSavedAndTheLastOneOutEndsTheGame()
        {
            GameEngine engine = StartEngine(PlayerIndex.One, PlayerIndex.Two);
            ChooseAndStart();
            MatchingGame matching = Play<MatchingGame>();

            // With seats One and Two playing, signing Two out drops index 1 from the engine's
            // active gamers and leaves the turn on seat One at apIndex 0.
            SignOut(PlayerIndex.Two);
            Assert.Equal(new[] { 0 }, (List<int>)Field(engine, "activeGamers"));
            Assert.Equal(0, Field(matching, "apIndex"));
            // Ending the game afterwards writes a file only for the player still in it.
            Call(matching, "gameOver", 10);
            Assert.True(File.Exists(SaveFile("Player1")));
            Assert.False(File.Exists(SaveFile("Player2")));

            // Signing out the last player leaves only the background and main menu screens.
            SignOut(PlayerIndex.One);
            manager.Draw(frame);
            WaitFor<MainMenuScreen>();
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, manager.GetScreens().Select(s => s.GetType()));
            // The game's screens are gone and no longer hear sign-ins.
            Assert.Equal(0, SignInListeners());
        }

        [Fact]
        public void SignInsAndSignOutsMidRoundKeepWhoseTurnItIs()
        {
            // Player Two is signed in but does not join the game.
            SignIn(PlayerIndex.Two);
            // Seats One and Four play, so the turn list starts as indices 0 and 3.
            StartEngine(PlayerIndex.One, PlayerIndex.Four);
            ChooseAndStart();
            MatchingGame matching = Play<MatchingGame>();
            List<int> turns = (List<int>)Field(matching, "activePlayers");
            // The first turn may fall on either seat, so advancing once when it sits at index 0
            // makes it seat Four's turn before the checks.
            if ((int)Field(matching, "apIndex") == 0)
                Call(matching, "nextPlayer");
            Assert.Equal(3, turns[(int)Field(matching, "apIndex")]);

            // Seat Three joining mid-round inserts index 2 in seat order, so apIndex must move
            // from 1 to 2 to keep pointing at index 3.
            SignIn(PlayerIndex.Three);
            Assert.Equal(new[] { 0, 2, 3 }, turns);
            Assert.Equal(3, turns[(int)Field(matching, "apIndex")]);

            // Player Two never joined, so signing out leaves both the list and the turn unchanged.
            SignOut(PlayerIndex.Two);
            Assert.Equal(new[] { 0, 2, 3 }, turns);
            Assert.Equal(3, turns[(int)Field(matching, "apIndex")]);
        }

        [Fact]
        public void StatsDrillDownFromCategoryToWord()
        {
            // One right answer in Colors and one wrong in Months give two categories to scroll
            // between, and 120 seconds of play shows as 2 minutes.
            PlayerData data = new PlayerData();
            WordEntry rojo = ManagerOfList.GetSubCat("The Basics", "Colors").List[0];
            data.RightAnswer(rojo);
            data.WrongAnswer(ManagerOfList.GetSubCat("Time", "Months").List[0]);
            data.GameEnd(new WordGames.GameCompleteEventArgs("The Basics", "Colors") { TimePlayed = 120 });
            Save("Player1", data);
            SignIn(PlayerIndex.One);

            StatsMenuScreen stats = new StatsMenuScreen(PlayerIndex.One);
            Add(stats);
            Steps(10);
            Assert.Equal("Time Played: 2 minutes", ((string[])Field(stats, "overallText"))[1]);
            Assert.Equal("The Basics", ((string[])Field(stats, "catText"))[0]);

            // Each press is followed by an empty step so the next press counts on its own first
            // frame; two Downs go from The Basics to Time and back.
            Step(Press(Keys.Down));
            Step();
            Assert.Equal("Time", ((string[])Field(stats, "catText"))[0]);
            Step(Press(Keys.Down));
            Step();
            Assert.Equal("The Basics", ((string[])Field(stats, "catText"))[0]);

            // Enter drills into Colors, then into its first word, which shows rojo with one
            // correct and no wrong answers.
            Step(Press(Keys.Enter));
            Step();
            Assert.Equal("Colors", ((string[])Field(stats, "subCatText"))[0]);
            Step(Press(Keys.Enter));
            Step();
            Assert.Equal(new[] { "rojo", "Correct Answers: 1", "Incorrect Answers: 0" }, (string[])Field(stats, "wordText"));
            Assert.True(((List<WordData>)Field(stats, "currentWordList"))[0].isKnown);
            manager.Draw(frame);

            // Three Escapes back out of the word, subcategory and category views and close the
            // screen, which must leave no sign-in listener behind.
            Step(Press(Keys.Escape));
            Step(Press(Keys.Escape));
            Step(Press(Keys.Escape));
            Steps(10);
            Assert.Null(Top<StatsMenuScreen>());
            Assert.Equal(0, SignInListeners());
        }

        [Fact]
        public void StatsSayNoStatsForAPlayerWithoutSavedData()
        {
            // With no saved data for seat Three the screen sets noStats, and A on that pad closes
            // it.
            SignIn(PlayerIndex.Three);
            StatsMenuScreen stats = new StatsMenuScreen(PlayerIndex.Three);
            Add(stats);
            Steps(10);
            Assert.True((bool)Field(stats, "noStats"));
            manager.Draw(frame);
            Step(PadPress(PlayerIndex.Three, Buttons.A));
            Steps(10);
            Assert.Null(Top<StatsMenuScreen>());
        }
    }
}
