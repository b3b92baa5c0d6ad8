using System;
using System.Collections.Generic;

namespace Spanish
{
    /// <summary>
    /// Per-player statistics, nested as category, then subcategory, then word.
    /// </summary>
    [Serializable()]
    public class PlayerData
    {
        #region constants

        /// <summary>
        /// The ratio is compared with &gt;= to become known and &lt; to stop being known. For
        /// example, 7 of 10 correct (0.7) counts as known, while 6 of 9 (0.667) does not.
        /// </summary>
        private const float KNOWN_THRESHOLD = 0.7f;

        #endregion

        #region fields

        public int currentRound = 0;
        public int totalTimePlayed;
        public int totalCorrect;
        public int totalWrong;
        public int totalPerfectRounds;

        private List<WordEntry> knownWords = new List<WordEntry>();

        //During beta this is a counter for how many games a player needs to play before getting rid of the tutorial help
        public int tutorialsLeft = 8;

        //The data is broken down into lazily loaded members.  You should only reference the cat/subcat/word data through get
        //methods to ensure they get initialized if they haven't already
        public List<CatData> list = new List<CatData>();

        #endregion

        #region methods

        /// <summary>
        /// Creates any missing category, subcategory or word record before counting.
        /// </summary>
        public void WrongAnswer(WordEntry word)
        {
            totalWrong++;
            CatData cat = GetCatData(word.category);
            cat.wrong++;
            SubCatData subcat = GetSubCatData(word.category, word.subCategory);
            subcat.wrong++;
            WordData data = GetWordData(word.category, word.subCategory, word);
            data.wrong++;

            //If the rating for this word was above 70%, set it to false because apparently
            //they can't get it right anymore.  Good catch.
            if (data.isKnown)
            {
                // wrong was just incremented, so the denominator is at least 1. For example, 7
                // right and 2 wrong stays known after one more wrong (7/10), but drops at the next
                // (7/11).
                float percent = (float)data.correct / (data.correct + data.wrong);
                if (percent < KNOWN_THRESHOLD)
                {
                    data.isKnown = false;
                }
            }
        }

        public void RightAnswer(WordEntry word)
        {
            totalCorrect++;
            CatData cat = GetCatData(word.category);
            cat.correct++;
            SubCatData subcat = GetSubCatData(word.category, word.subCategory);
            subcat.correct++;
            WordData data = GetWordData(word.category, word.subCategory, word);
            data.correct++;

            //If the percentage of right answers for this particular word is more than 70%, call it known.
            //Depending on the algorithms for how words are picked, they can lazily avoid words that
            //they know however.  That may or may not work out.
            if (!data.isKnown)
            {
                // correct was just incremented, so this cannot divide by zero. A brand-new word
                // answered right once gives 1/1 and becomes known immediately.
                float percent = (float)data.correct / (data.correct + data.wrong);
                if (percent >= KNOWN_THRESHOLD)
                {
                    data.isKnown = true;
                }
            }
        }

        /// <summary>
        /// Adds time and rounds to the category and subcategory only. Word counters are untouched.
        /// </summary>
        public void GameEnd(WordGames.GameCompleteEventArgs details)
        {
            totalTimePlayed += details.TimePlayed;
            CatData cat = GetCatData(details.Category);
            ++cat.roundsPlayed;
            cat.timePlayed += details.TimePlayed;
            SubCatData subcat = GetSubCatData(details.Category, details.SubCategory);
            ++subcat.roundsPlayed;
            subcat.timePlayed += details.TimePlayed;
            // Only makes sure each word of the round has a WordData entry.
            foreach (WordEntry word in details.WordList)
            {
                WordData data = GetWordData(details.Category, details.SubCategory, word);
            }
            ++currentRound;
        }

        /// <summary>
        /// Finds the data structure with the corresponding title.  If it isn't found, add a new one.
        /// </summary>
        /// <param name="cat">Category</param>
        /// <returns>CatData structure with the corresponding title</returns>
        public CatData GetCatData(string cat)
        {
            foreach (CatData data in list)
                if (data.title == cat)
                    return data;
            CatData c = new CatData(cat);
            list.Add(c);
            return c;
        }

        /// <summary>
        /// Finds the data structure with the corresponding title.  If it isn't found, add a new one.
        /// </summary>
        /// <param name="cat">Category</param>
        /// <param name="subCat">SubCategory</param>
        /// <returns>SubCatData structure with the corresponding title</returns>
        public SubCatData GetSubCatData(string cat, string subCat)
        {
            CatData category = GetCatData(cat);
            foreach (SubCatData data in category.subCatList)
                if (data.title == subCat)
                    return data;
            SubCatData s = new SubCatData(cat, subCat);
            category.subCatList.Add(s);
            return s;
        }

        /// <summary>
        /// Finds the data structure with the corresponding title.  If it isn't found, add a new one.
        /// </summary>
        /// <param name="cat">Category</param>
        /// <param name="subCat">SubCategory</param>
        /// <param name="word">Word</param>
        /// <returns>WordData structure with the corresponding title</returns>
        public WordData GetWordData(string cat, string subCat, WordEntry word)
        {
            SubCatData category = GetSubCatData(cat, subCat);
            foreach (WordData data in category.wordList)
                if (data.word.English == word.English)
                    return data;
            WordData w = new WordData(word);
            category.wordList.Add(w);
            return w;
        }

        /// <summary>
        /// Unlike the Get methods, this never creates records. The empty list returned on a miss is
        /// not stored, but a found list is the live one.
        /// </summary>
        public List<WordData> GetWordDataList(string cat, string subCat)
        {
            foreach (CatData data in list)
            {
                if (data.title == cat)
                {
                    foreach (SubCatData subCell in data.subCatList)
                    {
                        if (subCell.title == subCat)
                        {
                            return subCell.wordList;
                        }
                    }
                }
            }
            return new List<WordData>();
        }

        #endregion
    }

    [Serializable()]
    public class CatData
    {
        #region fields

        public int perfectRounds;
        public bool wasShown;
        public int lastAppearance;
        public string title;
        public int roundsPlayed;
        public int timePlayed;
        public int correct;
        public int wrong;
        public bool isKnown;
        public List<SubCatData> subCatList = new List<SubCatData>();

        #endregion

        #region constructors

        public CatData(string title)
        {
            this.title = title;
        }

        /// <summary>
        /// Leaves title null.
        /// </summary>
        public CatData() { }

        #endregion
    }

    [Serializable()]
    public class SubCatData
    {
        #region fields

        public int lastAppearance;
        public int perfectRounds;
        public bool wasShown;
        //This is basically the same thing as the category, but it is for the sub category.
        public string category;
        public string title;
        public int roundsPlayed;
        public int timePlayed;
        public int correct;
        public int wrong;
        public bool isKnown;
        public List<WordData> wordList = new List<WordData>();

        #endregion

        #region constructors

        public SubCatData(string cat, string subCat)
        {
            category = cat;
            title = subCat;
        }

        public SubCatData() { }

        #endregion
    }

    [Serializable()]
    public class WordData
    {
        #region fields

        public int lastAppearance;
        //In theory this kind of information can be calculated from right and wrong, but I know wasn't a good
        //programmer when I first made the game, so I'll leave it the way it is.
        public int roundsPlayed;

        public WordEntry word;
        public int correct;
        public int wrong;
        public bool isKnown;

        #endregion

        #region constructors

        public WordData() { }
        public WordData(WordEntry word)
        {
            this.word = word;
        }

        #endregion
    }
}
