using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Spanish
{
    /// <summary>
    /// The game: a 1280x720 window whose screens ScreenManager runs, starting on the main menu.
    /// </summary>
    public class Game1 : Game
    {
        #region Fields

        public static SoundBank soundBank;
        public static StorageDevice device;

        GraphicsDeviceManager graphics;
        AudioEngine audioEngine;
        WaveBank waveBank;
        ScreenManager screenManager;

        #endregion

        #region Initialization

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";

            // The word list must be loaded before any screen asks for words.
            ManagerOfList.LoadFromFile();

            audioEngine = new AudioEngine("Content/Audio/GameSounds.xgs");
            waveBank = new WaveBank(audioEngine, "Content/Audio/WaveBank.xwb");
            soundBank = new SoundBank(audioEngine, "Content/Audio/SoundBank.xsb");

            Components.Add(new GamerServicesComponent(this));
            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            screenManager.AddScreen(new BackgroundScreen());
            screenManager.AddScreen(new MainMenuScreen());
        }

        /// <summary>
        /// Picks the storage device at start, so saved stats can be read before a game is played.
        /// </summary>
        protected override void Initialize()
        {
            Guide.BeginShowStorageDeviceSelector(result => device = Guide.EndShowStorageDeviceSelector(result), null);
            base.Initialize();
        }

        #endregion

        #region Update and Draw

        protected override void Update(GameTime gameTime)
        {
            audioEngine.Update();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            graphics.GraphicsDevice.Clear(Color.Black);
            base.Draw(gameTime);
        }

        #endregion
    }
}
