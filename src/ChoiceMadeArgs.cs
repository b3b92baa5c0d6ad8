/*
 * Collects a player's category and subcategory picks plus a game type as event arguments. Callers
 * add and remove entries and read the lists back, and Empty clears both lists but keeps the game
 * type.
 */
using System;
using System.Collections.Generic;

namespace Spanish
{
    class ChoiceMadeArgs : EventArgs
    {
        private List<Cat> catList;
        private List<SubCat> subCatList;
        private GameType gameType;
        
        public ChoiceMadeArgs()
        {
            catList = new List<Cat>();
            subCatList = new List<SubCat>();
            // Starts as GameType.All until the GameType method sets another value. The enum is
            // qualified with its namespace because a method in this class is also named GameType.
            gameType = Spanish.GameType.All;
        }

        public void Add(SubCat subCat)
        {
            subCatList.Add(subCat);
        }

        public void Add(Cat cat)
        {
            catList.Add(cat);
        }

        public void Remove(SubCat subCat)
        {
            subCatList.Remove(subCat);
        }

        public void Remove(Cat cat)
        {
            catList.Remove(cat);
        }

        /// <summary>
        /// Returns the list itself rather than a copy, so a caller's changes reach this object.
        /// </summary>
        public List<Cat> GetCatList()
        {
            return catList;
        }

        public List<SubCat> GetSubCatList()
        {
            return subCatList;
        }

        public void Empty()
        {
            subCatList.Clear();
            catList.Clear();
        }

        public void GameType(GameType gameType)
        {
            this.gameType = gameType;
        }

        public GameType GetGameType()
        {
            return gameType;
        }
    }
}
