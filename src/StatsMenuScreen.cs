/*
 * Shows one signed-in player's saved statistics as a three-level drill-down: categories, then the
 * subcategories of the chosen category, then the words of the chosen subcategory. The constructor
 * loads the player's PlayerData from XML storage keyed by gamertag and builds the text panels.
 * Input moves an index with wrap-around inside the current level, descends one level on select,
 * and climbs back or exits on cancel. The fields entry, the three indices and the three current
 * lists are shared by all methods. Update rebuilds the detail text for the current level every
 * frame, and Draw renders the level list on the left and the stats panel on the right.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;

namespace Spanish
{
    /// <summary>
    /// Passes the gamertag to the base constructor as the menu title, so the base Draw shows it as
    /// the heading together with the back prompt.
    /// </summary>
    public class StatsMenuScreen : MenuScreen
    {
        /// <summary>
        /// Which level of the drill-down has focus; it decides what the input, Update and Draw
        /// methods act on.
        /// </summary>
        enum Entry { Cat, SubCat, Word }

        Texture2D crown;
        /// <summary>
        /// Starts at the category level, and goBack at this level leaves the screen.
        /// </summary>
        Entry entry = Entry.Cat;
        PlayerData pData;
        Color highlight = Color.DarkOrange;

        /// <summary>
        /// These lists hold the level now on screen; selectEntry replaces the lower two with the
        /// children of the chosen item.
        /// </summary>
        List<CatData> currentCatList = new List<CatData>();
        List<SubCatData> currentSubCatList = new List<SubCatData>();
        List<WordData> currentWordList = new List<WordData>();

        /// <summary>
        /// Each array is a header line followed by stat lines, drawn one per row in the right-hand
        /// panel.
        /// </summary>
        string[] overallText;
        string[] catText;
        string[] subCatText;
        string[] wordText;

        /// <summary>
        /// Positions inside the current lists. switchEntries resets the lower indices when a higher
        /// one changes, so they start at 0 for the new parent.
        /// </summary>
        int catIndex = 0;
        int subCatIndex = 0;
        int wordIndex = 0;

        /// <summary>
        /// Set when the player has no categories, or the first category has no subcategories; most
        /// drawing and selection is then skipped.
        /// </summary>
        bool noStats = false;

        /// <summary>
        /// X positions for the level labels, the item list and the stats panel.
        /// </summary>
        float[] column = {50f, 300f, 810f };
        float row = 150f;
        /// <summary>
        /// Row spacing: 45 for categories and subcategories, 30 for words and stat lines.
        /// </summary>
        float[] rowHeight = {45f,45f,30f };
        float crownOffset = 55f;
        float indent = 15f;

        /// <summary>
        /// Margin added around the stats panel background.
        /// </summary>
        int pad = 7;

        /// <summary>
        /// Constructor.
        /// </summary>
        public StatsMenuScreen(PlayerIndex playerIndex)
            : base(Gamer.SignedInGamers[playerIndex].Gamertag, playerIndex)
        {
            // Lets the screen close itself when its player signs out; this handler is removed
            // again in UnloadContent.
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(dropOut);

            // The gamertag names both the menu title and the save file.
            pData = loadPlayerData(Gamer.SignedInGamers[playerIndex].Gamertag);
            currentCatList = pData.list;
            // A player with no categories gets the empty placeholder text. Otherwise the first
            // category's subcategories are shown first.
            if (pData.list.Count == 0)
                noStats = true;
            else
            currentSubCatList = currentCatList[0].subCatList;
            // currentWordList is still the empty list from its field initializer here, so this
            // branch leaves it empty; words are loaded in selectEntry once a subcategory is
            // chosen.
            if (currentSubCatList.Count == 0)
                noStats = true;
            else
            if (currentWordList.Count == 0)
                currentWordList = new List<WordData>();
            else
            currentWordList = currentSubCatList[0].wordList;

                // The arrays are built only when stats exist, because Draw reads them only in that
                // case.
                if (!noStats)
                {
                    // Player-wide totals, shown above the level panel for the whole session. The
                    // time fields are divided by 60 for the minutes label.
                    overallText = new[] {
                    "Overall",
                    "Time Played: " + pData.totalTimePlayed/60 + " minutes",
                    "Rounds Played: " + pData.currentRound,
                    "Correct Answers: " + pData.totalCorrect,
                    "Incorrect Answers: " + pData.totalWrong
                          };
                    catText = new[] {
                            currentCatList[catIndex].title,
                    "Time Played: " + currentCatList[catIndex].timePlayed/60 + " minutes", 
                    "Rounds Played: " + currentCatList[catIndex].roundsPlayed, 
                    "Correct Answers: " + currentCatList[catIndex].correct, 
                    "Incorrect Answers: " + currentCatList[catIndex].wrong 
                        };
                    subCatText = new[] {
                            currentSubCatList[subCatIndex].title,
                    "Time Played: " + currentSubCatList[subCatIndex].timePlayed/60 + " minutes",  
                    "Rounds Played: " + currentSubCatList[subCatIndex].roundsPlayed,  
                    "Correct Answers: " + currentSubCatList[subCatIndex].correct,  
                    "Incorrect Answers: " + currentSubCatList[subCatIndex].wrong  
                        };
                    // Placeholder labels; Update replaces them with the chosen word's numbers once
                    // the word level has entries.
                    wordText = new[] { 
                    "Word", 
                    "Correct Answers: ", 
                    "Incorrect Answers: "};
                }
            
        }
        public override void UnloadContent()
        {
            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in the constructor.
            SignedInGamer.SignedOut -= new EventHandler<SignedOutEventArgs>(dropOut);
        }
        void dropOut(object sender, SignedOutEventArgs e)
        {
            // Another player signing out leaves this screen open.
            if (e.Gamer.PlayerIndex == playerIndex)
                ExitScreen();
        }
        /// <summary>
        /// Replaces the base handling entirely: only this screen's player is read, and isWaiting
        /// and selectedEntry play no part.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            // The four checks are independent, so select and cancel in the same frame both run,
            // select first.
            if (input.IsMenuUp(playerIndex))
                switchEntries(-1);
            if (input.IsMenuDown(playerIndex))
                switchEntries(1);
            if (input.IsMenuSelect(playerIndex))
                selectEntry();
            if (input.IsMenuCancel(playerIndex))
                goBack();
        }
        /// <summary>
        /// Rebuilds only the array for the current level, so the right panel follows the
        /// highlighted item as the indices change.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Update each nested MenuEntry object.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // With no stats, nothing is indexed, which avoids reading empty lists.
            if (noStats)
            { }
            else
            {
                if (entry == Entry.Cat)
                {
                    catText = new[] {
                            currentCatList[catIndex].title,
                    "Time Played: " + currentCatList[catIndex].timePlayed/60 + " minutes", 
                    "Rounds Played: " + currentCatList[catIndex].roundsPlayed, 
                    "Correct Answers: " + currentCatList[catIndex].correct, 
                    "Incorrect Answers: " + currentCatList[catIndex].wrong 
                        };
                }
                else if (entry == Entry.SubCat)
                {
                    subCatText = new[] {
                            currentSubCatList[subCatIndex].title,
                    "Time Played: " + currentSubCatList[subCatIndex].timePlayed/60 + " minutes", 
                    "Rounds Played: " + currentSubCatList[subCatIndex].roundsPlayed, 
                    "Correct Answers: " + currentSubCatList[subCatIndex].correct, 
                    "Incorrect Answers: " + currentSubCatList[subCatIndex].wrong 
                        };
                }
                else if (entry == Entry.Word && currentWordList.Count > 0)
                {
                    wordText = new[] { 
                        currentWordList[wordIndex].word.Spanish, 
                        "Correct Answers: " + currentWordList[wordIndex].correct, 
                        "Incorrect Answers: " + currentWordList[wordIndex].wrong};
                }
            }
        }
        /// <summary>
        /// Moves the index of the current level by i and wraps it at both ends: with 3 categories,
        /// index 2 plus 1 becomes 0, and index 0 minus 1 becomes 2.
        /// </summary>
        void switchEntries(int i)
        {
            // The click plays even when the index does not change, for example with one entry.
            Game1.soundBank.PlayCue("click2");
                if (entry == Entry.Cat)
                {
                    // Changing the category resets the lower indices so they are valid for the
                    // newly chosen category's lists.
                    catIndex += i;
                    subCatIndex = 0;
                    wordIndex = 0;
                    if (catIndex >= currentCatList.Count)
                        catIndex = 0;
                    else if (catIndex < 0)
                        catIndex = currentCatList.Count - 1;
                }
                else if (entry == Entry.SubCat)
                {
                    subCatIndex += i;
                    wordIndex = 0;
                    if (subCatIndex >= currentSubCatList.Count)
                        subCatIndex = 0;
                    else if (subCatIndex < 0)
                        subCatIndex = currentSubCatList.Count - 1;
                }
                else if (entry == Entry.Word)
                {
                    wordIndex += i;
                    if (wordIndex >= currentWordList.Count)
                        wordIndex = 0;
                    else if (wordIndex < 0)
                        wordIndex = currentWordList.Count - 1;
                }
        }
        /// <summary>
        /// Descends one level. At the word level nothing happens, and with no stats, select leaves
        /// the screen like cancel.
        /// </summary>
        void selectEntry()
        {
            if (noStats)
                OnCancel();
            else
            {
                if (entry == Entry.Cat)
                {
                    Game1.soundBank.PlayCue("click3");
                    entry = Entry.SubCat;
                    // This checks the index against the list being replaced, before the new
                    // children are loaded; switchEntries has already set it to 0 after any
                    // category change.
                    if (subCatIndex >= currentSubCatList.Count)
                        subCatIndex = 0;
                    // Loads the subcategories of the highlighted category, which the SubCat
                    // branches of Update and Draw then index.
                    currentSubCatList = currentCatList[catIndex].subCatList;
                }
                else if (entry == Entry.SubCat)
                {
                    Game1.soundBank.PlayCue("click3");
                    entry = Entry.Word;
                    if (wordIndex >= currentWordList.Count)
                        wordIndex = 0;
                    // Loads the words of the highlighted subcategory. It may be empty, and the
                    // word branches guard on Count for that case.
                    currentWordList = currentSubCatList[subCatIndex].wordList;
                }
                else if (entry == Entry.Word)
                {
                }
            }
        }
        /// <summary>
        /// Climbs one level. Only at the category level does cancel close the screen, through the
        /// base OnCancel with its sound.
        /// </summary>
        void goBack()
        {
                if (entry == Entry.Cat)
                {
                    OnCancel();
                }
                else if (entry == Entry.SubCat)
                {
                    // The current lists are kept as they are. They are reloaded on the next
                    // select, so the highlighted item's children are shown then.
                    entry = Entry.Cat;
                }
                else if (entry == Entry.Word)
                {
                    entry = Entry.SubCat;
                }
        }
        public override void Draw(GameTime gameTime)
        {
            // The base draws the gamertag title and back prompt in its own Begin/End pair, so this
            // method opens a second batch.
            base.Draw(gameTime);
            crown = ScreenManager.crown;
            SpriteFont font = ScreenManager.FontBig; 
            SpriteFont otherFont = ScreenManager.Font2;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // Without stats only a message is drawn, so the unbuilt text arrays are never read.
            if (noStats)
            {
                spriteBatch.Begin();
                spriteBatch.DrawString(otherFont, "No stats for " + Gamer.SignedInGamers[playerIndex].Gamertag + ".\nCome back after playing a few games.", new Vector2(200,200), Color.White);
                spriteBatch.End();
            }
            else
            {
                spriteBatch.Begin();
                // draw a semitransparent bg behind our texts
                spriteBatch.Draw(ScreenManager.blankTexture, new Rectangle(800 - pad, 150 - pad, 400, (360) + pad), new Color(0, 0, 0, 100));

                // Level labels run down the left edge, one per reached level. Earlier levels are
                // drawn in Chocolate and the current one in white.
                if (entry == Entry.Cat)
                {
                    spriteBatch.DrawString(otherFont, "Category:", new Vector2(column[0], rowHeight[0] * 0 + row), Color.White);
                }
                else if (entry == Entry.SubCat)
                {
                    spriteBatch.DrawString(otherFont, "Category:", new Vector2(column[0], rowHeight[0] * 0 + row), Color.Chocolate);
                    spriteBatch.DrawString(otherFont, "Subcategory:", new Vector2(column[0], rowHeight[0] * 1 + row), Color.White);
                }
                else if (entry == Entry.Word)
                {
                    spriteBatch.DrawString(otherFont, "Category:", new Vector2(column[0], rowHeight[0] * 0 + row), Color.Chocolate);
                    spriteBatch.DrawString(otherFont, "Subcategory:", new Vector2(column[0], rowHeight[0] * 1 + row), Color.Chocolate);
                    spriteBatch.DrawString(otherFont, "Word:", new Vector2(column[0], rowHeight[0] * 2 + row), Color.White);
                }

                if (entry == Entry.Cat)
                {
                    // Categories are listed from y 150 in 45-pixel rows, so category 2 sits at y
                    // 240. The highlighted one is drawn in DarkOrange.
                    for (int i = 0; i < currentCatList.Count; i++)
                    {
                        // Items marked isKnown get a crown at 0.6 scale, 55 pixels right of the
                        // item's x and 6 down.
                        if (currentCatList[i].isKnown)
                            spriteBatch.Draw(crown,
                                             new Vector2(column[1] + crownOffset, rowHeight[1] * i + row + 6),
                                             new Rectangle(0, 0, crown.Width, crown.Height),
                                             Color.White,
                                             0,
                                             Vector2.Zero,
                                             .6f,
                                             SpriteEffects.None,
                                             0);
                        spriteBatch.DrawString(otherFont, currentCatList[i].title,
                                               new Vector2(column[1], rowHeight[1] * i + row),
                                               catIndex == i ? highlight : Color.White);
                    }
                }
                else if (entry == Entry.SubCat)
                {
                    // Subcategories start one row below the parent category's title and are
                    // indented 15 pixels, so item 0 is at 315,195.
                    for (int i = 0; i < currentSubCatList.Count; i++)
                    {
                        if (currentSubCatList[i].isKnown)
                            spriteBatch.Draw(crown,
                                             new Vector2(column[1] + (indent) + crownOffset, rowHeight[1] * (i + 1) + row + 6),
                                             new Rectangle(0, 0, crown.Width, crown.Height),
                                             Color.White,
                                             0,
                                             Vector2.Zero,
                                             .6f,
                                             SpriteEffects.None,
                                             0);
                        spriteBatch.DrawString(otherFont, currentSubCatList[i].title,
                                               new Vector2(column[1] + (indent), rowHeight[1] * (i + 1) + row),
                                               subCatIndex == i ? highlight : Color.White);
                    }
                    spriteBatch.DrawString(otherFont, currentCatList[catIndex].title,
                                           new Vector2(column[1], row),
                                           Color.Chocolate);
                }
                else if (entry == Entry.Word)
                {
                    // Words use 30-pixel rows starting at y 240. The first 14 go in a column at x
                    // 330, and from index 14 on they start again at y 240 in a column at x 580;
                    // word 15 lands at 580,270.
                    for (int i = 0; i < currentWordList.Count; i++)
                    {
                        if (i < 14)
                        {
                            // At this level the crown sits 55 pixels left of the word rather than
                            // to its right.
                            if (currentWordList[i].isKnown)
                                spriteBatch.Draw(crown,
                                                 new Vector2(column[1] + (indent * 2) - crownOffset, rowHeight[2] * (i + 2) + row + 30 + 6),
                                                 new Rectangle(0, 0, crown.Width, crown.Height),
                                                 Color.White,
                                                 0,
                                                 Vector2.Zero,
                                                 .6f,
                                                 SpriteEffects.None,
                                                 0);
                            spriteBatch.DrawString(otherFont, currentWordList[i].word.Spanish,
                                                   new Vector2(column[1] + (indent * 2), rowHeight[2] * (i + 2) + row + 30),
                                                   wordIndex == i ? highlight : Color.White);
                        }
                        else
                        {
                            if (currentWordList[i].isKnown)
                                spriteBatch.Draw(crown,
                                                 new Vector2((550) + (indent * 2) - crownOffset, rowHeight[2] * (i + 2 - 14) + row + 30 + 6),
                                                 new Rectangle(0, 0, crown.Width, crown.Height),
                                                 Color.White,
                                                 0,
                                                 Vector2.Zero,
                                                 .6f,
                                                 SpriteEffects.None,
                                                 0);
                            spriteBatch.DrawString(otherFont, currentWordList[i].word.Spanish,
                                                   new Vector2((550) + (indent * 2), rowHeight[2] * (i + 2 - 14) + row + 30),
                                                   wordIndex == i ? highlight : Color.White);
                        }
                    }
                    // The chosen category and subcategory titles stay visible in Chocolate above
                    // the word columns.
                    spriteBatch.DrawString(otherFont, currentCatList[catIndex].title,
                                           new Vector2(column[1], row),
                                           Color.Chocolate);
                    spriteBatch.DrawString(otherFont, currentSubCatList[subCatIndex].title,
                                           new Vector2(column[1] + (indent), row + rowHeight[1]),
                                           Color.Chocolate);
                }

                // Overall stats occupy rows y 150 to 270 at x 810. The first line is a header in
                // DarkOrange.
                for (int i = 0; i < overallText.Length; i++)
                    spriteBatch.DrawString(otherFont, 
                                           overallText[i], 
                                           new Vector2(column[2] , rowHeight[2] * i + row),
                                              i == 0 ? Color.DarkOrange : Color.White);
                // The current level's stats follow 200 pixels lower, starting at y 350. Only one
                // level's block is shown at a time.
                if (entry == Entry.Cat && currentCatList.Count > 0)
                {
                    for (int i = 0; i < catText.Length; i++)
                        spriteBatch.DrawString(otherFont,
                                               catText[i],
                                               new Vector2(column[2], rowHeight[2] * i + row + 200),
                                                  i == 0 ? Color.DarkOrange : Color.White);
                }
                else if (entry == Entry.SubCat && currentSubCatList.Count > 0)
                {
                    for (int i = 0; i < subCatText.Length; i++)
                        spriteBatch.DrawString(otherFont,
                                               subCatText[i],
                                               new Vector2(column[2], rowHeight[2] * i + row + 200),
                                                  i == 0 ? Color.DarkOrange : Color.White);
                }
                else if (entry == Entry.Word && currentWordList.Count > 0)
                {
                    for (int i = 0; i < wordText.Length; i++)
                    {
                        spriteBatch.DrawString(otherFont,
                                           wordText[i],
                                           new Vector2(column[2], rowHeight[2] * i + row + 200),
                                              i == 0 ? Color.DarkOrange : Color.White);
                    }
                }

                spriteBatch.End();
            }
        }
        /// <summary>
        /// Loads player data from XML.
        /// </summary>
        private PlayerData loadPlayerData(String gamertag)
        {
            // Without a storage device, an empty PlayerData is returned instead of reading a file.
            if (Game1.device == null)
            {
                return new PlayerData();
            }

            StorageContainer container;
            container = Game1.device.OpenContainer("Arriba");
            // The save file sits in the "Arriba" container, named by the gamertag with "arriba"
            // appended.
            string filePath = Path.Combine(container.Path, gamertag + "arriba");
            // A player with no save file gets an empty PlayerData, and the container is disposed
            // before returning.
            if (!File.Exists(filePath))
            {
                container.Dispose();
                return new PlayerData();
            }

            FileStream stream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read);
            XmlSerializer xmlSer = new XmlSerializer(typeof(PlayerData));
            // The whole PlayerData object graph is rebuilt from the XML by XmlSerializer.
            PlayerData data = (PlayerData)xmlSer.Deserialize(stream);

            // The stream is closed before the container is disposed, so the file is released while
            // the container is still open.
            stream.Close();
            container.Dispose();
            return data;
        }

    }
}
