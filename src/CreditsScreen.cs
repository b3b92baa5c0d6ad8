namespace Spanish
{
    /// <summary>
    /// The credits, over the options menu; select or back closes it. The last line labels the
    /// A and B icons that MessageBoxScreen draws beneath the text.
    /// </summary>
    class CreditsScreen : MessageBoxScreen
    {
        const string credits = "Credits: a party game for learning Spanish words,\n" +
                               "made by its development team with MonoGame.\n\n" +
                               "         OK                                   back";

        public CreditsScreen()
            : base(credits, false)
        {
        }
    }
}
