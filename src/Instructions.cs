/*
 * Popup that explains a minigame before it starts. The constructor picks a title, a rule text and
 * a column of control labels from the GameType. Draw shows these over a darkened screen, with
 * button and stick icons placed beside the labels. Pressing the menu-select input raises Accepted
 * and then exits, so a subscriber acts before the screen closes. A type matched by no branch keeps
 * empty strings and shows only the continue prompt and any icons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Spanish
{
    class Instructions : GameScreen
    {
        #region Fields and Properties

        
        private Texture2D gradientTexture;
        private string gameName = string.Empty;
        private string controls = string.Empty;
        private string message = string.Empty;
        private GameType gameType;

        private List<int> activePlayers = new List<int>();
        /// <summary>
        /// Event raised when the user accepts the message box.
        /// </summary>
        public event EventHandler<EventArgs> Accepted;

        #endregion

        public Instructions(GameType type, List<int> activePlayers)
        {
            this.activePlayers = activePlayers;
            IsPopup = true;
            gameType = type;
            // Fading in and out takes 0.2 seconds each way. TransitionAlpha drives the background
            // dimming in Draw.
            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);

            if (type == GameType.MultiChoice)
            {
                gameName = "Multiple Choice";
                message = "Guess the correct translation for the word in the middle.";
                // The leading spaces push the label along the row, past the X, Y, A and B icons
                // that Draw places at x 200, 270, 340 and 410 on y=300.
                controls = "                        select an answer";
            }
            else if (type == GameType.Matching)
            {
                gameName = "Word Match";
                message = "Match the Spanish words from one list with the English words\non the other.";
                // The blank lines space the labels down the column where Draw stacks the stick and
                // d-pad, then the A and B icons, 70 pixels apart.
                controls = "move\n\nselect\n\ncancel";
   
            }
            else if (type == GameType.Hangman)
            {
                gameName = "Hangman";
                message = "Figure out the secret word by guessing one letter at a time";
                // Two labels, matching the stick/d-pad pair and the A icon drawn beside them.
                controls = "move\n\nselect";
            }
            else if (type == GameType.Slap)
            {
                gameName = "Slap!";
                message = "Slap the correct translation";
                // A single label, matching the lone A icon drawn at (200,300).
                controls = "slap";
            }
            else if (type == GameType.Plane)
            {
                gameName = "Plain Planes";
                message = "Shoot or avoid words from this category. Other words won't hurt\nyou, so don't hurt them!";
                controls = "move\n\nshoot";

            }
            else if (type == GameType.Balloon)
            {
                gameName = "Balloon Pop";
                message = "Shoot the words from this category. Don't shoot the rest.";
                controls = "aim\n\nshoot";

            }

        }


        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;
            gradientTexture = content.Load<Texture2D>("gradient");
        }

        public override void HandleInput(InputState input)
        {
            // Only MenuSelect is handled. There is no cancel path, so this screen closes only when
            // the player accepts.
            if (input.MenuSelect)
            {
                // Raise the accepted event, then exit the message box.
                if (Accepted != null)
                    Accepted(this, EventArgs.Empty);

                ExitScreen();
            }
                
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch b = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font2;
            // Dims the screens behind to two thirds of the transition alpha. Fully on, 255 becomes
            // 170.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            // The run of spaces leaves a gap where the small A icon is drawn at (300,580), 100
            // pixels into this text.
            String select = "press          to continue";

            b.Begin();
            b.DrawString(font, select, new Vector2(200,600), Color.White);
            b.Draw(ScreenManager.buttonAsmall, new Vector2(300, 580), Color.White);
            b.DrawString(ScreenManager.FontBig, gameName, new Vector2(200, 100), Color.OrangeRed);
            b.DrawString(font, message, new Vector2(200, 200), Color.White);
            b.DrawString(font, controls, new Vector2(280, 310), Color.White);
            // baseShift spaces the icons 70 pixels apart: across the row for multiple choice, down
            // the column for the other types. jumpShift raises the d-pad 10 pixels relative to the
            // stick.
            float baseShift = 70;
            float jumpShift = 10;
            // Each type's icons are drawn only when its branch matches, so exactly one group
            // appears for the six known types.
            if (gameType == GameType.MultiChoice)
            {
                b.Draw(ScreenManager.buttonXsmall, new Vector2(200, 300), Color.White);
                b.Draw(ScreenManager.buttonYsmall, new Vector2(200 + baseShift, 300), Color.White);
                b.Draw(ScreenManager.buttonAsmall, new Vector2(200 + baseShift*2, 300), Color.White);
                b.Draw(ScreenManager.buttonBsmall, new Vector2(200 + baseShift*3, 300), Color.White);
            }
            if (gameType == GameType.Matching)
            {
                // The stick at (200,300) and the d-pad 70 pixels to its left and 10 above both
                // mark "move". A and B follow 70 and 140 pixels lower for "select" and "cancel".
                b.Draw(ScreenManager.leftThumbstick, new Vector2(200,300), Color.White);
                b.Draw(ScreenManager.dPad, new Vector2(200-baseShift, 300 - jumpShift), Color.White);
                b.Draw(ScreenManager.buttonAsmall, new Vector2(200, 300 + baseShift), Color.White);
                b.Draw(ScreenManager.buttonBsmall, new Vector2(200, 300 + baseShift*2), Color.White);
            }
            if (gameType == GameType.Plane)
            {
                // Planes, balloons and hangman draw the same stick, d-pad and A layout.
                b.Draw(ScreenManager.leftThumbstick, new Vector2(200, 300), Color.White);
                b.Draw(ScreenManager.dPad, new Vector2(200 - baseShift, 300 - jumpShift), Color.White);
                b.Draw(ScreenManager.buttonAsmall, new Vector2(200, 300 + baseShift), Color.White);
            }
            if (gameType == GameType.Balloon)
            {
                b.Draw(ScreenManager.leftThumbstick, new Vector2(200, 300), Color.White);
                b.Draw(ScreenManager.dPad, new Vector2(200 - baseShift, 300 - jumpShift), Color.White);
                b.Draw(ScreenManager.buttonAsmall, new Vector2(200, 300 + baseShift), Color.White);
            }
            if (gameType == GameType.Hangman)
            {
                b.Draw(ScreenManager.leftThumbstick, new Vector2(200,300), Color.White);
                b.Draw(ScreenManager.dPad, new Vector2(200 - baseShift, 300 - jumpShift), Color.White);
                b.Draw(ScreenManager.buttonAsmall, new Vector2(200, 300 + baseShift), Color.White);
            }
            if (gameType == GameType.Slap)
            {
                // Slap shows a single A icon beside its one label.
                b.Draw(ScreenManager.buttonAsmall, new Vector2(200, 300), Color.White);
            }
            b.End();
        }
    }
}
