/*
 * Runs the game session: it opens the category screen, turns the chosen category or subcategory
 * into a playlist, and then plays one subcategory at a time through a series of minigame screens.
 * Each pushed screen raises an event (ChoiceMade, Accepted, GameComplete, MatchComplete), and the
 * handler for that event picks the next screen, so control moves as a chain of callbacks rather
 * than a loop. The shared state is the playlist, which is used from its end, the per-type play
 * counts in games, the working word list, and per-player arrays indexed by PlayerIndex. Player
 * data is loaded on sign-in and saved to the selected storage device after each minigame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Spanish
{
	/// <summary>
	/// All means a shuffled match that runs the adaptive sequence in roundStart; any other value
	/// means practice of that single game type.
	/// </summary>
	public enum GameType
	{
		All,
		Matching,
		MultiChoice,
		Hangman,
		Plane,
		Slap,
		Balloon
	}

    //This is a game screen. The main game component of the game. I can override any of these functions, and they will get called when they are supposed to.
    public class GameEngine : GameScreen
    {
        /// <summary>
        /// Menu music started in the constructor and stopped as soon as a category is chosen.
        /// </summary>
        Cue samba;

        #region Fields

        /// <summary>
        /// Words handed to the next Matching, MultiChoice or Hangman screen; playGame replaces it
        /// with the list it is given, or empties it when given null.
        /// </summary>
        private List<WordEntry> workingList = new List<WordEntry>();

        /// <summary>
        /// Per-player flag read in GameComplete; dropOut clears it, and InstructionsConfirmed sets
        /// all four back to true before each minigame.
        /// </summary>
        private bool[] wantsToSave = new bool[] { true, true, true, true };

        /// <summary>
        /// These arrays always have four slots, indexed by PlayerIndex, whether or not that player
        /// is signed in.
        /// </summary>
        private PlayerDisplay[] pDisplays = new PlayerDisplay[4];
        private PlayerData[] dataList = new PlayerData[4];
        /// <summary>
        /// PlayerIndex values of signed-in players, kept in ascending order by dropIn.
        /// </summary>
        private List<int> activeGamers = new List<int>();

        private GameType desiredGameType = GameType.All;
        private GameType currentGameType;
        /// <summary>
        /// Starts as Matching, so the first Matching game skips its instructions screen.
        /// </summary>
        private GameType prevGameType = GameType.Matching;
        /// <summary>
        /// How many times each game type has run in the current match; roundStart zeroes it when a
        /// match starts and checks it to pick the next game.
        /// </summary>
        private Dictionary<GameType, int> games = new Dictionary<GameType, int>();
        private int minigameCount = 0;
        /// <summary>
        /// Subcategories queued for play; the current one is always the last element, and matchEnd
        /// removes it when its match ends.
        /// </summary>
        private List<SubCat> playlist = new List<SubCat>();
        private Random random = new Random();

        private Texture2D bg;
        private ContentManager content;

        private bool isInitialized = false;
        private bool haveShownDeviceSelector = false;

        #endregion

        //This function is called when this screen loads
        public GameEngine()
        {
            // Opens the storage device picker asynchronously; Game1.device is filled in later by
            // finishShowDeviceSelector, so saving and loading before then fall back to no device.
            if (!haveShownDeviceSelector)
                beginDeviceSelect();
            TransitionOnTime = TimeSpan.FromSeconds(1.0); // the animation that transitions to your screen, has that length in seconds
            TransitionOffTime = TimeSpan.FromSeconds(0.5); // the animation that transitions to the new screen, has that length in seconds

            
            // All four displays are created up front so that dropIn can activate any slot later.
            for (int i = 0; i < 4; ++i)
                pDisplays[i] = new PlayerDisplay((PlayerIndex)i);

            foreach (int i in activeGamers)
                pDisplays[i].Activate();

            Game1.soundBank.PlayCue("hola_long");

            samba = Game1.soundBank.GetCue("tune_samba");
            samba.Play();
        }


        #region Load Content

        public override void LoadContent()
        {
            // The content manager is created only once, so a second LoadContent call reuses it.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            for(int i = 0; i < 4; ++i)
                pDisplays[i].LoadContent(content);

            bg = content.Load<Texture2D>("bg_blue");
        }

        public override void UnloadContent()
        {
            // Unsubscribes the same static sign-in handlers that Update registered, so this screen
            // no longer receives those events after it unloads.
            SignedInGamer.SignedOut -= new EventHandler<SignedOutEventArgs>(dropOut);
            SignedInGamer.SignedIn -= new EventHandler<SignedInEventArgs>(dropIn);
            content.Unload();
        }

        #endregion

        #region Input

        public override void HandleInput(InputState input)
        {
        }

        #endregion


        #region Update

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            
            // Runs once, on the first Update, where ScreenManager is available for AddScreen; the
            // isInitialized flag stops a second subscription to the static events.
            if (!isInitialized)
            {
                isInitialized = true;
                SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(dropOut);
                SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(dropIn);

                // Category choice screen is where the game begins
                matchStart();
            }
        }

        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(Color.Black);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();
            // Stretches the background over a fixed 1280x720 area regardless of its own size.
            spriteBatch.Draw(bg, new Rectangle(0, 0, 1280, 720), Color.White);

            for (int i = 0; i < 4; ++i)
                pDisplays[i].Draw(spriteBatch, gameTime, ScreenManager.Font2);

            spriteBatch.End();

            // If you are transition from this screen to the next one, the screen will appear black briefly, while the background is fading away, so that this game screen appears under the next one
            if (TransitionPosition > 0)
                ScreenManager.FadeBackBufferToBlack(255 - TransitionAlpha);
        }

        #endregion



        #region Series of Game Screens

        // This series of game screens is at the heart of the entire game. Each GameScreen is called in procession, and they pass information between them

        // Every round begins by calling the CategoryScreen
        private void matchStart()
        {
            // The category screen reports back through ChoiceMade, which builds the playlist and
            // starts the first round.
            ChooseCategory catScreen = new ChooseCategory(activeGamers);
            catScreen.ChoiceMade += new EventHandler<ChoiceMadeArgs>(ChoiceMade);
            ScreenManager.AddScreen(catScreen);
        }

        // The match results are the end of a regular shuffled match
        private void matchEnd()
        {
            // A shuffled match consumes one subcategory and shows results; single-game practice
            // drops what it queued and skips the results.
            if (desiredGameType == GameType.All)
            {
                // Drops the subcategory that was just played; MatchComplete then checks whether
                // any remain.
                playlist.RemoveAt(playlist.Count - 1);
                MatchResults results = new MatchResults(activeGamers, pDisplays);
                results.MatchComplete += new EventHandler<MatchCompleteArgs>(MatchComplete);
                ScreenManager.AddScreen(results);
            }
            else
            {
                // If a player has chosen to play just one game type, there is no match session constraints. Practice makes perfect!
                playlist.Clear();
                // Calls the handler directly with null arguments; MatchComplete does not read
                // them, and because the type is not All it returns to the category screen.
                MatchComplete(null, null);
            }
        }

        // The next round, each with its own instructions and minigames
        private void roundStart(bool isNewMatch)
        {
            // Practice mode plays the chosen game once per new match, and any later round ends the
            // match.
            if (desiredGameType != GameType.All)
            {
                if (isNewMatch)
                {
                    // Each type is set explicitly, so every key exists before the ++games[type] in
                    // playGame.
                    games[GameType.Matching] = 0;
                    games[GameType.Hangman] = 0;
                    games[GameType.MultiChoice] = 0;
                    games[GameType.Slap] = 0;
                    games[GameType.Plane] = 0;
                    games[GameType.Balloon] = 0;
                    minigameCount = 0;

                    playGame(desiredGameType, workingList);
                }
                else
                    matchEnd();
            }
            else
            {
                if (isNewMatch)
                {
                    games[GameType.Matching] = 0;
                    games[GameType.Hangman] = 0;
                    games[GameType.MultiChoice] = 0;
                    games[GameType.Slap] = 0;
                    games[GameType.Plane] = 0;
                    games[GameType.Balloon] = 0;
                    minigameCount = 0;

                    // A shuffled match always opens with Matching on the current working list.
                    playGame(GameType.Matching, workingList);
                    ManagerOfList.UsedWords.Clear();
                }

                else
                {
                    // For later rounds, each word of the current subcategory is sorted by what the
                    // active players' saved data says about it.
                    List<WordEntry> unknownList = new List<WordEntry>();	// words unknown to all players
                    List<WordEntry> allKnownList = new List<WordEntry>();	// words known by all players
                    List<WordEntry> somePlayersList = new List<WordEntry>();// words only known by some players

                    SubCat subCat = playlist[playlist.Count - 1];

                    List<WordEntry> complete = subCat.List;


                    // Copies are made so that entries removed from unknownList do not touch the
                    // subcategory's own list.
                    foreach (WordEntry wordEntry in complete)
                        unknownList.Add(new WordEntry(wordEntry));

                    List<WordEntry> allPlayersUnsureList = new List<WordEntry>();

                    foreach (int i in activeGamers)
                    {
                        PlayerData data_i = dataList[i];

                        // A null result means this player has no data for the subcategory, so
                        // nothing is added for them.
                        List<WordData> list_i = data_i.GetWordDataList(subCat.Category, subCat.Title);

                        // Sorts the words for one player between known and unknown
                        if (list_i != null)
                        {
                            // addToList dedupes by English text, so a word known by two players
                            // appears once; the same word can still appear in both lists if one
                            // player knows it and another does not.
                            foreach (WordData wordData_i in list_i)
                                if (wordData_i.isKnown)
                                    addToList(allKnownList, new WordEntry(wordData_i.word));
                                else
                                    addToList(somePlayersList, new WordEntry(wordData_i.word));

                            // Collects the very entry objects from unknownList, so the later
                            // Remove calls find them.
                            foreach (WordEntry wordEntry in unknownList)
                            {
                                foreach (WordData wordData_i in list_i)
                                {
                                    if (wordData_i.word.English != wordEntry.English)
                                        continue;

                                    addToList(allPlayersUnsureList, wordEntry);
                                    break;
                                }
                            }
                        }
                    }

                    // Words that any player has already seen are removed from the matching game
                    foreach (WordEntry wordEntry in allPlayersUnsureList)
                        unknownList.Remove(wordEntry);

                    // While any subcategory word is unseen by every player, Matching repeats on
                    // just those words; with 10 words of which 6 appear in some player's data, the
                    // next Matching game uses the other 4.
                    if (unknownList.Count > 0)
                    {
                        playGame(GameType.Matching, unknownList);
                    }

                    else if (allKnownList.Count > somePlayersList.Count && games[GameType.Hangman] < 1)
                    {
                        playGame(GameType.Hangman, allKnownList);
                    }

                    else if (games[GameType.MultiChoice] < 1)
                    {
                        playGame(GameType.MultiChoice, somePlayersList);
                    }

                    else if (games[GameType.Hangman] < 1)
                    {
                        // The later fallbacks pass null, which empties workingList, so each of
                        // these games gets no word list from here.
                        playGame(GameType.Hangman, null);
                    }

                    else if (games[GameType.MultiChoice] < 1)
                    {
                        playGame(GameType.MultiChoice, null);
                    }

                    else if (games[GameType.Plane] < 1)
                    {
                        playGame(GameType.Plane, null);
                    }

                    else if (games[GameType.Slap] < 1)
                    {
                        playGame(GameType.Slap, null);
                    }

                    else if (games[GameType.Balloon] < 1)
                    {
                        playGame(GameType.Balloon, null);
                    }

                    else
                        matchEnd();
                }
            }
        }

        /// <summary>
        /// Adds word unless an entry with the same English text is already present; on an empty
        /// list the word is always added.
        /// </summary>
        private void addToList(List<WordEntry> list, WordEntry word)
        {
            bool found = false;

            if (list.Count == 0)
                list.Add(word);
            else
            {
                foreach (WordEntry wordEntry in list)
                {
                    if (word.English != wordEntry.English)
                        continue;

                    found = true;
                    break;
                }

                if (!found)
                    list.Add(word);
            }
        }

        /// <summary>
        /// Records the chosen type and words, counts the play, and then shows instructions only
        /// when the type differs from the last game played.
        /// </summary>
        private void playGame(GameType type, List<WordEntry> list)
        {
            currentGameType = type;

            // With a non-null list, workingList becomes that same list object, not a copy.
            if (list == null)
                workingList.Clear();
            else
                workingList = list;

            ++games[type];
            ++minigameCount;

            if (currentGameType == prevGameType)
                InstructionsConfirmed(this, null);
            else
            {
                Instructions instructions = new Instructions(type, activeGamers);
                instructions.Accepted += new EventHandler<EventArgs>(InstructionsConfirmed);
                ScreenManager.AddScreen(instructions);
            }
        }


        private void InstructionsConfirmed(Object sender, EventArgs args)
        {
            // Every slot is reset, so a player who dropped out during an earlier game is saved
            // again after this one if still active.
            for (int i = 0; i < 4; ++i)
                wantsToSave[i] = true;



            switch (currentGameType)
            {
                case GameType.Matching:
                    // Each game gets the current subcategory, the last playlist entry; only
                    // Matching, MultiChoice and Hangman also receive workingList.
                    MatchingGame matching = new MatchingGame(activeGamers, pDisplays, playlist[playlist.Count - 1], dataList, workingList);
                    matching.GameComplete += new EventHandler<WordGames.GameCompleteEventArgs>(GameComplete);
                    // prevGameType is set here, when the game actually starts, and playGame
                    // compares it to decide whether to skip instructions.
                    prevGameType = GameType.Matching;
                    ScreenManager.AddScreen(matching);
                    break;

                case GameType.MultiChoice:
                    MultiChoiceGame multi = new MultiChoiceGame(activeGamers, pDisplays, playlist[playlist.Count - 1], dataList, workingList);
                    multi.GameComplete += new EventHandler<WordGames.GameCompleteEventArgs>(GameComplete);
                    prevGameType = GameType.MultiChoice;
                    ScreenManager.AddScreen(multi);
                    break;

                case GameType.Hangman:
                    HangmanGame hang = new HangmanGame(activeGamers, pDisplays, playlist[playlist.Count - 1], dataList, workingList);
                    hang.GameComplete += new EventHandler<WordGames.GameCompleteEventArgs>(GameComplete);
                    prevGameType = GameType.Hangman;
                    ScreenManager.AddScreen(hang);
                    break;

                case GameType.Slap:
                    SlapGame slap = new SlapGame(activeGamers, pDisplays, playlist[playlist.Count - 1], dataList);
                    slap.GameComplete += new EventHandler<WordGames.GameCompleteEventArgs>(GameComplete);
                    prevGameType = GameType.Slap;
                    ScreenManager.AddScreen(slap);
                    break;

                case GameType.Balloon:
                    BalloonGame balloon = new BalloonGame(activeGamers, pDisplays, playlist[playlist.Count - 1], dataList);
                    balloon.GameComplete += new EventHandler<WordGames.GameCompleteEventArgs>(GameComplete);
                    prevGameType = GameType.Balloon;
                    ScreenManager.AddScreen(balloon);
                    break;

                case GameType.Plane:
                    PlaneGame plane = new PlaneGame(activeGamers, pDisplays, playlist[playlist.Count - 1], dataList);
                    plane.GameComplete += new EventHandler<WordGames.GameCompleteEventArgs>(GameComplete);
                    prevGameType = GameType.Plane;
                    ScreenManager.AddScreen(plane);
                    break;
            }
        }

        private void GameComplete(object sender, WordGames.GameCompleteEventArgs args)
        {
            foreach (int i in activeGamers)
            {
                // Results are folded into each active player's data before saving, then
                // roundStart(false) picks the next game or ends the match.
                dataList[i].GameEnd(args);

                if (wantsToSave[i])
                    savePlayerData(Gamer.SignedInGamers[(PlayerIndex)i]);
            }

            roundStart(false);
        }

        // This is where they carefully choose one game category, eg. "The Coffee Shop"
        private void ChoiceMade(object sender, ChoiceMadeArgs args)
        {
            // Trial mode ignores the player's choice and always queues the Colors subcategory as a
            // shuffled match.
            if (Guide.IsTrialMode)
            {
                desiredGameType = GameType.All;
                playlist.Add(ManagerOfList.GetSubCat("The Basics", "Colors"));
            }

            else
            {
                // Ready to play!
                desiredGameType = args.GetGameType();

                // Picks a single subcategory to play matches with:
                List<Cat> catList = args.GetCatList();
                List<SubCat> subCatList = args.GetSubCatList();

                // When the choice lists more whole categories than subcategories, one random
                // category is picked and all its subcategories are queued; otherwise a single
                // random subcategory is queued.
                if (catList.Count > subCatList.Count)
                {
                    int index = random.Next(catList.Count);

                    foreach (SubCat subCat in catList[index].List)
                        playlist.Add(subCat);
                }

                else
                {
                    int index = random.Next(subCatList.Count);

                    playlist.Add(subCatList[index]);
                }
            }


            // Stopping the music here means it does not play during the minigames.
            samba.Stop(AudioStopOptions.Immediate);

            roundStart(true);
        }

        // This screen calls the category screen to restart the cycle of gameplay
        private void MatchComplete(object sender, MatchCompleteArgs args)
        {
            foreach (int i in activeGamers)
                pDisplays[i].ResetMatchScore();

            // A new category is chosen when the playlist is empty or in practice mode; otherwise
            // the next queued subcategory starts a new match.
            if (playlist.Count == 0 || desiredGameType != GameType.All)
            {
                ChooseCategory catScreen = new ChooseCategory(activeGamers);
                catScreen.ChoiceMade += new EventHandler<ChoiceMadeArgs>(ChoiceMade);
                ScreenManager.AddScreen(catScreen);
            }

            else
                roundStart(true);
        }

        #endregion

        #region Saving and Loading

        private void savePlayerData(SignedInGamer gamer)
        {
            // Saving is skipped silently when no storage device was chosen or it has been removed.
            if (Game1.device != null)
            {
                if (Game1.device.IsConnected)
                {
                    StorageContainer container = Game1.device.OpenContainer("Arriba");
                    string fileName = Path.Combine(container.Path, gamer.Gamertag + "arriba");

                    // Deleting first matters because OpenOrCreate does not truncate, so a shorter
                    // new file would otherwise keep trailing bytes from the old one.
                    if (File.Exists(fileName))
                        File.Delete(fileName);

                    FileStream stream = File.Open(fileName, FileMode.OpenOrCreate);
                    XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
                    // The saved record is chosen by the gamer's PlayerIndex, the same index used
                    // throughout dataList.
                    serializer.Serialize(stream, dataList[(int)gamer.PlayerIndex]);
                    stream.Close();
                    container.Dispose();
                }
            }
        }

        private PlayerData loadPlayerData(SignedInGamer gamer)
        {
            // With no device, or no save file for this gamer, a fresh PlayerData is returned, so
            // the caller always gets an object.
            if (Game1.device == null)
                return new PlayerData();

            StorageContainer container = Game1.device.OpenContainer("Arriba");
            string fileName = Path.Combine(container.Path, gamer.Gamertag + "arriba");

            if (!File.Exists(fileName))
            {
                container.Dispose();
                return new PlayerData();
            }

            FileStream stream = File.Open(fileName, FileMode.OpenOrCreate, FileAccess.Read);
            XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
            PlayerData data = (PlayerData)serializer.Deserialize(stream);
            stream.Close();
            container.Dispose();
            return data;
        }

        #endregion


        #region Signin
        private void dropOut(object sender, SignedOutEventArgs e)
        {
            int index = (int)e.Gamer.PlayerIndex;

            // Stops GameComplete from saving this player's data for the game in progress.
            wantsToSave[index] = false;

            activeGamers.Remove(index);

            pDisplays[index].Deactivate();

            // When the last player signs out, the session is abandoned and the main menu is
            // loaded.
            if (activeGamers.Count == 0)
                LoadingScreen.Load(ScreenManager, true, new GameScreen[]
                    { new BackgroundScreen(), new MainMenuScreen() });
        }

        private void dropIn(object sender, SignedInEventArgs e)
        {
            int index = (int)e.Gamer.PlayerIndex;
                    
            pDisplays[index].Activate();
            // Content is loaded again here because the slot was only activated now, after
            // LoadContent first ran.
            pDisplays[index].LoadContent(content);

            dataList[index] = loadPlayerData(e.Gamer);

            activeGamers.Add(index);
            // Sorting keeps activeGamers ascending, so later loops visit players in PlayerIndex
            // order.
            activeGamers.Sort();
        }
        #endregion

        private void beginDeviceSelect()
        {
            // Storage device selector
            if (!Guide.IsVisible)
            {
                // The picker is skipped if the Guide is already open, yet the flag below is still
                // set, so no retry happens from here.
                Guide.BeginShowStorageDeviceSelector(finishShowDeviceSelector, null);
            }
            haveShownDeviceSelector = true;
        }

        private void finishShowDeviceSelector(IAsyncResult result)
        {
            // Stores the chosen device globally; a cancelled or failed choice can leave
            // Game1.device null, which the save and load methods check for.
            Game1.device = Guide.EndShowStorageDeviceSelector(result);
            haveShownDeviceSelector = true;
        }
    }
}
