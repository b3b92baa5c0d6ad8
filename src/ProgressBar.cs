/*
 * Holds helpers and a popup for showing the results of a multiple-choice round. ProgressBar slides
 * a marker along a fixed horizontal span as a Timer's elapsed share grows. PlayerAnswers stacks
 * player pictures and gamertags below a position. MultiChoiceQuestionResults scores each player's
 * chosen Button when it is built and sorts players into groups by the chosen button's index. It
 * then draws the correct buttons with those groups on top. When results end it raises
 * ReturnToRound with an empty ReturnToRoundArgs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Spanish
{
    class ProgressBar
    {
        private Texture2D bar;

        private Texture2D marker;

        private Vector2 startPos = new Vector2(300, 650);

        private Vector2 endPos = new Vector2(500, 650);

        private Vector2 markerPos;

        private float delta = 0;

        public ProgressBar()
        {
            markerPos = startPos;       
        }

        public void LoadContent(ContentManager content)
        {
            bar = content.Load<Texture2D>("miniMap");
            marker = content.Load<Texture2D>("plane");
        }

        public void Update(Timer timer)
        {
            // The elapsed fraction is capped at 1 so the marker never passes endPos. For example,
            // 3 elapsed of an initialTime of 6 gives 0.5, and markerPos.X becomes 0.5 * 200 + 300
            // = 400.
            delta = Math.Min((float)timer.timeElapsed / timer.initialTime, 1.0f);
            // delta moves the marker along the span from startPos.X to endPos.X, so at delta 1 it
            // sits at endPos.X.
            markerPos.X = delta * (endPos.X - startPos.X) + startPos.X;
        }

        public void Draw(SpriteBatch batch)
        {
           // The bar sits 20 right of and 50 above startPos and does not move with the marker.
           batch.Draw(bar, startPos + new Vector2(20,-50), Color.White);
           // The whole marker texture is drawn at 0.4 scale with its origin at the top-left.
           batch.Draw(marker, markerPos, new Rectangle(0, 0, marker.Width, marker.Height), Color.White, 0.0f, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
        }
    }

    class PlayerAnswers
    {
        PlayerDisplay[] pDisplays;
        Vector2 pos;
        List<int> players = new List<int>();

        public PlayerAnswers(Vector2 pos, PlayerDisplay[] pDisplays)
        {
            this.pos = pos;
            this.pDisplays = pDisplays;
        }

        public void Add(int pIndex)
        {
            players.Add(pIndex);
        }

        public void Draw(SpriteBatch batch)
        {
            for (int i = 0; i < players.Count; i++)
            {
                batch.Draw(pDisplays[players[i]].Picture, pos + new Vector2(0, i * 60), Color.White);
                // The name goes 105 pixels right of the picture, and rows are 60 pixels apart. Of
                // the four positions built in MultiChoiceQuestionResults, only (500,150) is above
                // 160, so only that group gets black text.
                batch.DrawString(pDisplays[players[i]].Font, pDisplays[players[i]].gamerInfo.Gamertag, pos + new Vector2(105, 0 + i * 60), ((pos.Y < 160) ? Color.Black : Color.White));
            }
        }
    }

    class MultiChoiceQuestionResults : ResultsScreen
    {
        bool askInEnglish = true;

        int points = 0;

        /// <summary>
        /// Points awarded for correct answer
        /// </summary>
        int pointsPerHit = 10;

        /// <summary>
        /// Points removed for wrong answer
        /// </summary>
        int pointsPerMiss = -10;

        List<Button> buttonList = new List<Button>();

        Button[] playerAnswers = new Button[4];

        public event EventHandler<ReturnToRoundArgs> ReturnToRound;

        private PlayerAnswers[] pAnswers;

        public MultiChoiceQuestionResults(List<Button> buttonList, Button[] playerAnswers, PlayerDisplay[] pDisplay, List<int> activePlayers, bool askInEnglish)
        {
            sumGroupScore = false;
           
            this.askInEnglish = askInEnglish;         
            IsPopup = true;
                     
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
          

            //Initialize members
            this.buttonList = buttonList;       
            this.playerAnswers = playerAnswers;
            this.pDisplay = pDisplay;
            this.activePlayers = activePlayers;
            // The popup runs on a 5-second timer that starts right away.
            timer.Initialize(5);

            //Start the Timer
            timer.Start();
          




            // There is one answer group per button index, so a chosen Button's index must be 0 to
            // 3 or Add at 903 indexes past the array.
            pAnswers = new PlayerAnswers[4]{new PlayerAnswers(new Vector2(250,200), pDisplay), new PlayerAnswers(new Vector2(500,150), pDisplay), new PlayerAnswers(new Vector2(500,400), pDisplay), new PlayerAnswers(new Vector2(800, 200), pDisplay)};

            //Award or remove points
            //Add character indicating who choose what answer

            for (int i = 0; i < 4; i++)
            {
                // A null entry means that player gave no answer, so their score is left alone and
                // they join no group.
                if (playerAnswers[i] == null)
                {
                    //don't do anything here
                    continue;
                }
                if (playerAnswers[i].isCorrect)
                    points = pointsPerHit;
                else
                    points = pointsPerMiss;

                // The loop index is both the playerAnswers slot and the pDisplay slot, so both
                // arrays are ordered by player slot.
                pDisplay[i].UpdateRoundScore(points);

                pAnswers[playerAnswers[i].index].Add(i);
             }

        }

        public override void Initialize()
        {
            Game1.soundBank.PlayCue("congas");
        }

        public override void LoadContent()
        {
            base.LoadContent();
         }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="otherScreenHasFocus"></param>
        /// <param name="coveredByOtherScreen"></param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            //Update the base item
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);


            switch (timer.TimeRemaining)
            {
                case 4:
                    break;
                case 3:
                    break;
                case 2:
                    break;
                case 1:
                    break;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn beneath the popup.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 3 / 4);

            //Get spriteBatch
            SpriteBatch batch = ScreenManager.SpriteBatch;
            batch.Begin();

            foreach (Button b in buttonList)
            {
                // Only the correct buttons are drawn, which shows the right answer.
                if (b.isCorrect)
                b.Draw(batch, ScreenManager.Font2, true, askInEnglish);
            }

            // The groups are drawn after the buttons so they layer on top.
            foreach (PlayerAnswers p in pAnswers)
            {
                p.Draw(batch);
            }

            batch.End();          

        }

        public override void resultsOver()
        {
            returningToGame = true;
            // The null check lets results end even when no handler is subscribed.
            if (ReturnToRound != null)
                ReturnToRound(this, new ReturnToRoundArgs());
            ExitScreen();
        }
    }

    public class ReturnToRoundArgs : EventArgs
    {
        public ReturnToRoundArgs()
        {

        }
    }
}
