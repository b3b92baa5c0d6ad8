/*
 * Popup that shows a clue and its word over a dimmed screen after a slap question, with a
 * five-second timer started on creation.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Spanish
{
    class SlapQuestionResults : ResultsScreen
    {
       SpriteFont font;
       string clue;
       string word;
        public SlapQuestionResults(PlayerDisplay[] pDisplay, List<int> activePlayers, Hand[] hands, SpriteFont font, string clue, string word)
        {
            // This screen does not add scores into a group total.
            sumGroupScore = false;
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            this.pDisplay = pDisplay;
            this.activePlayers = activePlayers;
            timer.Initialize(5);
            timer.Start();
            this.font = font;
            this.clue = clue;
            this.word = word;

        }
        

        public override void Initialize()
        {
            Game1.soundBank.PlayCue("congas");
        }
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch batch = ScreenManager.SpriteBatch;

            batch.Begin();
            // Translucent black over the whole 1280 by 720 screen dims what lies behind the popup.
            batch.Draw(dimmer, new Rectangle(0, 0, 1280, 720), new Color(0, 0, 0, 120));
            Vector2 origin1 = font.MeasureString(clue) / 2;
            // Both strings are centred horizontally, the clue 200 pixels above the screen centre
            // and the word 150 pixels above it.
            batch.DrawString(font, clue, new Vector2(640, 360) - origin1 + new Vector2(0, -200), Color.White);
            Vector2 origin2 = font.MeasureString(word) / 2;
            batch.DrawString(font, word, new Vector2(640, 360) - origin2 + new Vector2(0, -150), Color.DarkOrange);
            batch.End();

        }

        

        
    }
}
