namespace Spanish
{
    /// <summary>
    /// The credits, over the options menu; select or back closes it.
    /// </summary>
    class CreditsScreen : MessageBoxScreen
    {
        const string credits = "Credits\n\n" +
                               "A party game for learning Spanish words,\n" +
                               "made by its development team with MonoGame.\n\n" +
                               "¡Gracias por jugar! Thanks for playing!";

        public CreditsScreen()
            : base(credits, false)
        {
        }
    }
}
