/*
 * Keeps the whole vocabulary as a static tree of categories, subcategories and word pairs, built
 * by parsing an embedded text resource. The lookup helpers find a subcategory by titles or pick
 * one at random. masterList starts empty and only LoadFromFile fills it, so it must run before any
 * getter. The random getters throw on an empty list at any level, because random.Next(0) returns 0
 * and index 0 does not exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Spanish
{
    public static class ManagerOfList
    {
        public static List<WordEntry> UsedWords = new List<WordEntry>();
        static List<Cat> masterList = new List<Cat>();

        /// <summary>
        /// Parser cursor for LoadFromFile. Word lines attach to the most recent subcategory, so
        /// words before the first "-" marker go into this default subcategory, which is not in
        /// masterList.
        /// </summary>
        static Cat currentCat        = new Cat("default");
        static SubCat currentSubCat  = new SubCat("default", "default");
        static Random random         = new Random();

        /// <summary>
        /// Maps tutorial numbers 1 to 8 to fixed titles; any other number throws. A pair of titles
        /// missing from the loaded data gives null instead.
        /// </summary>
        public static SubCat GetTutorial(int tutLeft)
        {
            switch (tutLeft)
            {
                case 1:
                    return GetSubCat("Time", "Other");

                case 2:
                    return GetSubCat("Time", "Adding up the Years");

                case 3:
                    return GetSubCat("Time", "Day to Day");
                    
                case 4:
                    return GetSubCat("Time", "Dusk 'til Dawn");

                case 5:
                    return GetSubCat("Time", "Months");

                case 6:
                    return GetSubCat("Time", "Days of the Week");

                case 7:
                    return GetSubCat("Numbers", "Small Numbers");

                case 8:
                    return GetSubCat("Shapes and Colors", "Common Colors");

                    
                default:
                    throw new NullReferenceException("cannot find the requested tutorial");
            }
        }

        /// <summary>
        /// Returns the first subcategory matching both titles, or null if there is none.
        /// </summary>
        public static SubCat GetSubCat(string catTitle, string subCatTitle)
        {
            foreach (Cat cat in masterList)
            {
                if (cat.Title == catTitle)
                {
                    foreach (SubCat subCat in cat.List)
                    {
                        if (subCat.Title == subCatTitle)
                            return subCat;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Matches the subcategory title alone, so when two categories share a title, the one that
        /// comes first in load order wins.
        /// </summary>
        public static SubCat GetSubCat(string title)
        {
            foreach (Cat cat in masterList)
            {
                foreach (SubCat subCat in cat.List)
                {
                    if (subCat.Title == title)
                        return subCat;
                }
            }

            return null;
        }

        /// <summary>
        /// Picks a category uniformly, then one of its subcategories. With categories holding 1 and
        /// 4 subcategories, the lone one comes up half the time and each of the four an eighth.
        /// </summary>
        public static SubCat GetSubCat()
        {
            List<SubCat> subCats = masterList[random.Next(masterList.Count)].List;
            return subCats[random.Next(subCats.Count)];
        }

        public static List<WordEntry> GetWordList(string catTitle, string subCatTitle)
        {
            // Throws a NullReferenceException when the titles are not found, since GetSubCat
            // returns null.
            return GetSubCat(catTitle, subCatTitle).List;
        }

        public static List<WordEntry> GetWordList()
        {
            List<SubCat> subCats = masterList[random.Next(masterList.Count)].List;
            return subCats[random.Next(subCats.Count)].List;
        }

        public static WordEntry GetWord()
        {
            List<SubCat> subCats = masterList[random.Next(masterList.Count)].List;
            List<WordEntry> words = subCats[random.Next(subCats.Count)].List;
            return words[random.Next(words.Count)];
        }

        /// <summary>
        /// Reads the resource line by line. A "+" line means the next line is a category title, and
        /// a "-" line means the next line is a subcategory title under the current category. Every
        /// other line is split on commas: the first field is the Spanish word and the second, with
        /// tabs removed, is the English word. A line with no comma throws, and fields after the
        /// second are ignored.
        /// </summary>
        public static void LoadFromFile()
        {
            String readLine;

            var stream = new MemoryStream(Resource.SpanishVocab);
            StreamReader sReader = new StreamReader(stream,Encoding.UTF8);

            while(!sReader.EndOfStream)
            {
                readLine = sReader.ReadLine();

                if (readLine == "+")
                {
                    currentCat = new Cat(sReader.ReadLine());
                    masterList.Add(currentCat);
                    continue;
                }
                else if (readLine == "-")
                {
                    currentSubCat = new SubCat(sReader.ReadLine(), currentCat.Title);
                    currentCat.Add(currentSubCat);
                    continue;
                }

                string[] pairs = readLine.Split(',');
                WordEntry wordEntry = new WordEntry(pairs[0], pairs[1].Replace("\t", ""), currentCat.Title, currentSubCat.Title);

                currentSubCat.Add(wordEntry);
            }

            sReader.Close();
            sReader.Dispose();
        }

        public static List<Cat> GetList()
        {
            return masterList;
        }
    }

    /// <summary>
    /// Named node holding its subcategories in load order.
    /// </summary>
    public class Cat
    {
        private enum Tag
        {
	        Tutorial = 1,
	        Known = 2
        }

        private string title;
        public string Title { get { return title; } }

        private List<SubCat> subCatList = new List<SubCat>();
        public List<SubCat> List { get { return subCatList; } }

        public Cat(string title)
        {
            this.title = title;
        }

        public void Add(SubCat subCat)
        {
            subCatList.Add(subCat);
        }
    }

    /// <summary>
    /// Named node holding its words together with its parent category's title. The parameterless
    /// constructor leaves both strings null.
    /// </summary>
    public class SubCat
    {
        private enum Tag
        {
	        Tutorial = 1,
	        Known = 2
        }

        private string title;
        private string category;

        public string Title      { get { return title; } }
        public string Category   { get { return category; } }

        private List<WordEntry> wordList = new List<WordEntry>();
        public List<WordEntry> List { get { return wordList; } }

        public SubCat(string title, string cat)
        {
            this.title = title;
            this.category = cat;
        }

        public SubCat()
        {

        }

        public void Add(WordEntry word)
        {
            wordList.Add(word);
        }
    }
}
