/*
 * Drives a four-row setup menu: Start Game, Category, Subcategory and Minigame. The highlighted
 * row is whichever slot of the color array holds DarkOrange, and Draw uses that same test to
 * decide where the arrows go. ChangeMenuSelection moves the highlight between rows, and
 * ChangeMenuValue cycles the value of the current row. SelectEntry on the Start Game row pushes
 * the chosen subcategory and game type into a ChoiceMadeArgs, and DeselectEntry undoes the choice
 * for the current row. The category tree is taken from ManagerOfList when the menu is built, so it
 * must already be loaded by then.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace Spanish
{
    class ChooseCategoryMenu
    {
        #region Fields
        /// <summary>
        /// The length of time for which the selected
        /// menu item shoud continue to pulsate.
        /// </summary>
        float selectionFade;

        /// <summary>
        /// The same texture serves both arrows: it is drawn as-is on the left and flipped
        /// horizontally on the right.
        /// </summary>
        Texture2D arrow;
        Texture2D cursor;

        Color cursorColor = Color.DarkOrange;

        /// <summary>
        /// One color per row. Slot 0 starts orange to match selectedEntry starting at 0, and the
        /// change methods keep exactly one slot orange.
        /// </summary>
        Color[] color = { Color.DarkOrange, Color.White, Color.White, Color.White };

        /// <summary>
        /// Sets the vertical spacing of the layout. Labels sit at multiples 1, 3 and 5, their
        /// values at 2, 4 and 6, and the help text at 8.
        /// </summary>
        float rowHeight = 40f;

        /// <summary>
        /// Holds the same list object that ManagerOfList returns, not a copy.
        /// </summary>
        List<Cat> catList = new List<Cat>();
        int catIndex = 0;

        /// <summary>
        /// Replaced in the constructor by the first subcategory of the first category.
        /// </summary>
        SubCat subCat = new SubCat();
        int subCatIndex = 0;

        GameType gameType = GameType.All;

        /// <summary>
        /// Row index from 0 to 3 into color.
        /// </summary>
        int selectedEntry = 0;

        /// <summary>
        /// Set by SelectEntry on the Start Game row and cleared by DeselectEntry.
        /// </summary>
        public bool SelectionMade = false;

        #endregion

        #region Initialization

        public ChooseCategoryMenu()
        {
            // Needs at least one category with at least one subcategory, or the indexing here
            // throws.
            catList = ManagerOfList.GetList();
            subCat = catList[catIndex].List[subCatIndex];
        }

        /// <summary>
        /// Loads graphics content for this menu.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            arrow  = content.Load<Texture2D>("triangle");
            cursor = content.Load<Texture2D>("buttonAsmall");
        }

        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the menu.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            float fadeSpeed = (float)gameTime.ElapsedGameTime.TotalSeconds * 4;

            for (int i = 0; i > 3; i++)
            {
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);

            }
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public void Draw(SpriteBatch batch, SpriteFont font, SpriteFont font2, Vector2 pos, GameTime gameTime)
        {
            #region 0.Start Game Section
            // Draw each menu entry in turn.
            batch.DrawString(font,
                                "Start Game",
                                pos - font.MeasureString("Start Game")/2 + new Vector2(0, -20),
                                color[0],
                                0,
                                Vector2.Zero,
                                1,
                                SpriteEffects.None,
                                0);
            #endregion

            #region 1.Category Section
            // Draw the arrows around the selected entry.
            if (color[1] == Color.DarkOrange)
            {
                // The left arrow goes 30 px left of the centred label's left edge, on the label's
                // row.
                batch.Draw(arrow,
                            pos - font.MeasureString("Category") / 2 + new Vector2(-30, rowHeight * 1),
                            Color.DarkOrange);

                // The right arrow goes 10 px past the label's right edge. With pos (640,200) and a
                // 120x30 label, that is x = 640+60+10 = 710 and y = 200-15+40 = 225.
                batch.Draw(arrow,
                            pos + new Vector2(font.MeasureString("Category").X, -font.MeasureString("Category").Y)/2 + new Vector2(10, rowHeight * 1),
                           new Rectangle(0, 0, arrow.Width, arrow.Height),
                           Color.DarkOrange,
                           0f,
                           Vector2.Zero,
                           1f,
                           SpriteEffects.FlipHorizontally,
                           0);
            }

            // Centred by subtracting half the measured text size from pos.
            batch.DrawString(font,
                             "Category",
                             pos - font.MeasureString("Category")/2 + new Vector2(0, rowHeight * 1),
                             color[1],
                             0,
                             Vector2.Zero,
                             1,
                             SpriteEffects.None,
                             0);

            // Shows the current category title in the smaller font on the row below its label.
            batch.DrawString(font2,
                             catList[catIndex].Title,
                             pos - font2.MeasureString(catList[catIndex].Title)/2 + new Vector2(0, rowHeight * 2),
                             Color.White,
                             0,
                             Vector2.Zero,
                             1,
                             SpriteEffects.None,
                             0);
            #endregion

            #region 2.SubCategory Section
            // Draw the arrows around the selected entry.
            if (color[2] == Color.DarkOrange)
            {
                batch.Draw(arrow,
                            pos - font.MeasureString("Subcategory") /2 + new Vector2(-30, rowHeight * 3),
                            Color.DarkOrange);

                batch.Draw(arrow,
                            pos + new Vector2(font.MeasureString("Subcategory").X, -font.MeasureString("Subcategory").Y) / 2 + new Vector2(10, rowHeight * 3),
                           new Rectangle(0, 0, arrow.Width, arrow.Height),
                           Color.DarkOrange,
                           0f,
                           Vector2.Zero,
                           1f,
                           SpriteEffects.FlipHorizontally,
                           0);
            }
                          
            batch.DrawString(font, 
                             "Subcategory",
                             pos - font.MeasureString("Subcategory")/2 + new Vector2(0, rowHeight * 3),
                             color[2], 
                             0,
                             Vector2.Zero, 
                             1, 
                             SpriteEffects.None, 
                             0);

            // Shows the selected subcategory title on the row below its label.
            batch.DrawString(font2,
                             subCat.Title,
                             pos - font2.MeasureString(subCat.Title)/2 + new Vector2(0, rowHeight * 4), 
                             Color.White,
                             0,
                             Vector2.Zero,
                             1,
                             SpriteEffects.None,
                             0);
            #endregion

            #region 3.Game Section
            // Draw the arrows around the selected entry.
            if (color[3] == Color.DarkOrange)
            {
                batch.Draw(arrow,
                            pos - font.MeasureString("Minigames") /2 + new Vector2(-30, rowHeight * 5),
                            Color.DarkOrange);

                batch.Draw(arrow,
                            pos + new Vector2(font.MeasureString("Minigames").X, -font.MeasureString("Minigames").Y) / 2 + new Vector2(10, rowHeight * 5),
                           new Rectangle(0, 0, arrow.Width, arrow.Height),
                           Color.DarkOrange,
                           0f,
                           Vector2.Zero,
                           1f,
                           SpriteEffects.FlipHorizontally,
                           0);
            }
            
            batch.DrawString(font,
                             "Minigame",
                             pos - font.MeasureString("Minigame")/2 + new Vector2(0, rowHeight * 5),
                             color[3], 
                             0,
                             Vector2.Zero, 
                             1, 
                             SpriteEffects.None, 
                             0);

            // Shows the enum name of the chosen game type.
            batch.DrawString(font2,
                             gameType.ToString(),
                             pos - font2.MeasureString(gameType.ToString()) / 2 + new Vector2(0, rowHeight * 6),
                             Color.White,
                             0,
                             Vector2.Zero,
                             1,
                             SpriteEffects.None,
                             0);
            #endregion

            #region help text section

            // The run of spaces leaves room in the line for the cursor texture drawn on the help
            // row.
            string helpText = "press        to begin, press down to change settings";

            if (color[0] == Color.DarkOrange)
            {
                helpText = "press        to begin, press down to change settings";
                // Draws the cursor texture at 0.6 scale, 225 px left of pos, on the help row.
                batch.Draw(cursor, pos + new Vector2(-225, -20 + rowHeight * 8), new Rectangle(0, 0, cursor.Width, cursor.Height), Color.White, 0f, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
            }
            else
                helpText = (Guide.IsTrialMode) ? "In trial mode, your setting changes won't be taken into account" : "";

            // Centred like the labels, so an empty string is drawn at pos plus the row offset.
            Vector2 helpPos = pos - font2.MeasureString(helpText) / 2 + new Vector2(0, rowHeight * 8);

            batch.DrawString(font2, 
                             helpText, 
                             helpPos, 
                             Color.DarkOrange);
            #endregion
        }
        #endregion

        #region Rotate Methods

        /// <summary>
        /// Wraps in both directions; with three categories, index 2 plus 1 becomes 0. The
        /// subcategory resets to the first of the new category, because the old index may not exist
        /// there.
        /// </summary>
        private void changeCategory(int i)
        {

            Game1.soundBank.PlayCue("click4");
            catIndex += i;

            if (catIndex >= catList.Count) catIndex = 0;
            else if (catIndex < 0) catIndex = catList.Count - 1;

            subCatIndex = 0;
            subCat = catList[catIndex].List[subCatIndex];
        }

        /// <summary>
        /// Wraps within the current category's subcategories; with four of them, index 0 minus 1
        /// becomes 3.
        /// </summary>
        private void changeSubCategory(int i)
        {
            Game1.soundBank.PlayCue("click4");
            subCatIndex += i;

            if (subCatIndex >= catList[catIndex].List.Count) subCatIndex = 0;
            if (subCatIndex < 0) subCatIndex = catList[catIndex].List.Count - 1;

            subCat = catList[catIndex].List[subCatIndex];
        }

        private void changeMinigame(int i)
        {
            Game1.soundBank.PlayCue("click4");
            // Clamps rather than wraps between All and Balloon, the lowest and highest GameType
            // values; the values in between are contiguous.
            gameType = (GameType)((int)gameType + i);
            if (gameType > GameType.Balloon) gameType = GameType.Balloon;
            if (gameType < GameType.All) gameType = GameType.All;
        }

        /// <summary>
        /// Clears the old highlight before moving, which keeps exactly one row orange. The move
        /// wraps over the four rows, so row 0 minus 1 becomes row 3.
        /// </summary>
        public void ChangeMenuSelection(int i)
        {
            Game1.soundBank.PlayCue("click2");
            color[selectedEntry] = Color.White;
                    

            selectedEntry += i;

            if (selectedEntry >= color.Length)
                selectedEntry = 0;
            
            if (selectedEntry < 0)
                selectedEntry = color.Length-1;

            color[selectedEntry] = Color.DarkOrange;
        }

        /// <summary>
        /// The Start Game row has no value to change, so it is ignored.
        /// </summary>
        public void ChangeMenuValue(int i)
        {
            if (selectedEntry == 1)         changeCategory(i);

            else if (selectedEntry == 2)    changeSubCategory(i);

            else if (selectedEntry == 3)    changeMinigame(i);
        }
        #endregion

        #region Control Methods
        /// <summary>
        /// Acts only on the Start Game row, handing the current subcategory and game type to the
        /// caller's args.
        /// </summary>
        public void SelectEntry(ChoiceMadeArgs args)
        {
            if (selectedEntry == 0)
            {
                SelectionMade = true;
                args.Add(subCat);
                args.GameType(gameType);
                Game1.soundBank.PlayCue("click3");
            }
        }

        /// <summary>
        /// Always clears SelectionMade, then undoes the choice for the current row. Row 0 empties
        /// the args, row 1 removes the category, row 2 removes the subcategory, and row 3 removes
        /// nothing. The current row is then highlighted again.
        /// </summary>
        public void DeselectEntry(ChoiceMadeArgs args)
        {
            SelectionMade = false;

            if (selectedEntry == 0) args.Empty();
            if (selectedEntry == 1) args.Remove(catList[catIndex]);
            if (selectedEntry == 2) args.Remove(subCat);

            color[selectedEntry] = Color.DarkOrange;
            Game1.soundBank.PlayCue("cabasa");
        }
        #endregion
    }
}
