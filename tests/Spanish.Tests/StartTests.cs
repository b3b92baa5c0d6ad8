/*
 * Checks what the fixture leaves after starting the game: the first two screens, a 1280 by 720
 * back buffer, the loaded sound bank and storage device, and the vocabulary the trial and tutorial
 * read.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace Spanish.Tests
{
    public class StartTests : GameTest
    {
        /// <summary>
        /// Kept so the test can read StartScreens from the fixture itself.
        /// </summary>
        readonly GameFixture fixture;

        public StartTests(GameFixture fixture) : base(fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void GameStartsOnTheMainMenuWithWordsAndSounds()
        {
            Assert.Equal(new[] { typeof(BackgroundScreen), typeof(MainMenuScreen) }, fixture.StartScreens.Select(s => s.GetType()));
            Assert.Equal(1280, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
            Assert.Equal(720, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
            Assert.NotNull(Game1.soundBank);
            Assert.NotNull(Game1.device);
        }

        [Fact]
        public void VocabularyHoldsTrialAndTutorialSubcategories()
        {
            SubCat colors = ManagerOfList.GetSubCat("The Basics", "Colors");
            Assert.Contains(colors.List, w => w.Spanish == "rojo" && w.English == "red" && w.category == "The Basics" && w.subCategory == "Colors");
            // Each of the eight tutorial steps must offer at least six words.
            for (int step = 1; step <= 8; step++)
                Assert.True(ManagerOfList.GetTutorial(step).List.Count >= 6);
        }
    }
}
