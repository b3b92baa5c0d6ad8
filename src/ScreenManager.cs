/*
 * Runs a stack of GameScreens, with the last one added on top, and loads the fonts and button
 * textures that screens share through its properties. Update walks the stack from the top down.
 * The first screen that is transitioning on or active receives the input, and every screen below a
 * non-popup one is told it is covered. Draw goes from the bottom up, so upper screens paint over
 * lower ones. A screen added before initialization gets its content loaded with the rest in
 * LoadContent; one added afterwards is loaded at once.
 */
#region Using Statements
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Spanish
{
    public class ScreenManager : DrawableGameComponent
    {
        /// <summary>
        /// Captured once in Initialize from the graphics device.
        /// </summary>
        static Viewport Viewport;

        private StorageDevice device;

        private SpriteBatch spriteBatch;
        private SpriteFont font;
        private SpriteFont fontSmall;
        private SpriteFont font2;
        private SpriteFont fontBig;
        private SpriteFont fontTitle;
        private SpriteFont fontPescBig;

        public Texture2D blankTexture;
        public Texture2D buttonXsmall;
        public Texture2D buttonYsmall;
        public Texture2D buttonAsmall;
        public Texture2D buttonBsmall;
        public Texture2D leftThumbstick;
        public Texture2D dPad;
        public Texture2D crown;

        /// <summary>
        /// Ordered bottom to top; the last entry is the topmost screen.
        /// </summary>
        List<GameScreen> screens = new List<GameScreen>();
        /// <summary>
        /// Update works through this copy, so screens can add or remove screens while being
        /// updated. RemoveScreen also drops a removed screen from here, so it is not updated later
        /// in the same frame.
        /// </summary>
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        InputState input = new InputState();
        /// <summary>
        /// When on, every Update writes the stack's type names to the trace output.
        /// </summary>
        bool traceEnabled = true;
        bool isInitialized;

        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        public SpriteFont FontPescBig
        {
            get { return fontPescBig; }
        }

        public SpriteFont Font
        {
            get { return font; }
        }

        public SpriteFont FontSmall
        {
            get { return fontSmall; }
        }

        public SpriteFont Font2
        {
            get { return font2; }
        }

        public SpriteFont FontBig
        {
            get { return fontBig; }
        }

        public SpriteFont FontTitle
        {
            get { return fontTitle; }
        }

        public bool TraceEnabled
        {
            get { return traceEnabled; }
            set { traceEnabled = value; }
        }

        public ScreenManager(Game1 game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            // The base Initialize triggers LoadContent, which loads screens already on the stack.
            // Setting isInitialized afterwards makes later AddScreen calls load content
            // themselves.
            base.Initialize();

            isInitialized = true;
            Viewport = GraphicsDevice.Viewport;
        }

        protected override void LoadContent()
        {
            ContentManager content = Game.Content;
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = content.Load<SpriteFont>("menufont");
            fontSmall = content.Load<SpriteFont>("veraSmall");
            font2 = content.Load<SpriteFont>("vera");
            fontBig = content.Load<SpriteFont>("veraBig");
            fontTitle = content.Load<SpriteFont>("veraTitle");
            fontPescBig = content.Load<SpriteFont>("fontPescBig");

            blankTexture = content.Load<Texture2D>("blank");
            buttonXsmall = content.Load<Texture2D>("buttonXsmall");
            buttonYsmall = content.Load<Texture2D>("buttonYsmall");
            buttonAsmall = content.Load<Texture2D>("buttonAsmall");
            buttonBsmall = content.Load<Texture2D>("buttonBsmall");
            leftThumbstick = content.Load<Texture2D>("leftThumbstick");
            dPad = content.Load<Texture2D>("dPad");
            crown = content.Load<Texture2D>("crown");

            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }

        public override void Update(GameTime gameTime)
        {
            // While the system guide is showing, no input is read and no screen updates.
            if (!Guide.IsVisible)
            {
                // Read the keyboard and gamepad.
                input.Update();

                screensToUpdate.Clear();

                foreach (GameScreen screen in screens)
                    screensToUpdate.Add(screen);

                // If the game window is not active, no screen is handed input this frame.
                bool otherScreenHasFocus = !Game.IsActive;
                bool coveredByOtherScreen = false;
                while (screensToUpdate.Count > 0)
                {
                    // Taking from the end visits the topmost remaining screen first.
                    GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];

                    screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                    screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                    if (screen.ScreenState == ScreenState.TransitionOn ||
                        screen.ScreenState == ScreenState.Active)
                    {
                        // Example stack [Background, Gameplay, Pause popup]. Pause gets the input
                        // and claims focus. Gameplay updates with focus elsewhere but not covered,
                        // since Pause is a popup. Background is then covered, because Gameplay is
                        // not a popup.
                        if (!otherScreenHasFocus)
                        {
                            screen.HandleInput(input);

                            otherScreenHasFocus = true;
                        }

                        if (!screen.IsPopup)
                            coveredByOtherScreen = true;
                    }
                }

                if (traceEnabled)
                    TraceScreens();
            }
        }

        private void TraceScreens()
        {
            List<string> screenNames = new List<string>();

            foreach (GameScreen screen in screens)
                screenNames.Add(screen.GetType().Name);

            // Names are listed bottom to top, comma-separated.
            System.Diagnostics.Trace.WriteLine(string.Join(", ", screenNames.ToArray()));
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (GameScreen screen in screens)
            {
                // Hidden screens are skipped; the rest draw bottom to top.
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }

        public void AddScreen(GameScreen screen)
        {
            screen.ScreenManager = this;
            // The flag is cleared so a screen re-added after exiting starts fresh.
            screen.IsExiting = false;

            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);
        }

        public void RemoveScreen(GameScreen screen)
        {
            // Before initialization the screen never loaded content, so there is nothing to
            // unload.
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        public GameScreen[] GetScreens()
        {
            // Returns a copy, so callers can iterate while screens are added or removed.
            return screens.ToArray();
        }

        /// <summary>
        /// Covers the whole viewport in black at the given alpha, from 0 to 255, cast to a byte. It
        /// calls Begin and End itself, so it must not run inside another Begin/End on this
        /// SpriteBatch.
        /// </summary>
        public void FadeBackBufferToBlack(int alpha)
        {
            Viewport viewport = GraphicsDevice.Viewport;

            spriteBatch.Begin();

            spriteBatch.Draw(blankTexture,
                             new Rectangle(0, 0, viewport.Width, viewport.Height),
                             new Color((byte)0, (byte)0, (byte)0, (byte)alpha));

            spriteBatch.End();
        }

        public void DestroyPopups()
        {

        }
    }
}
