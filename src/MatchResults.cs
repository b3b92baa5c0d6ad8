/*
 * Shows a popup match-results screen. The constructor stores the active player indices and
 * displays, starts a 10-unit timer, sets the transitions and resets each active player's round
 * score. orderPlayers fills rankOrder from highest to lowest match score. Draw lists each ranked
 * player's picture, tag and score in the position slots. Once resultsOver sets canExit, the
 * continue prompt appears, and MenuSelect calls resultsReallyOver, which raises MatchComplete and
 * closes the screen.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Spanish
{
    class MatchResults : ResultsScreen
    {
        /// <summary>
        /// The gap in the text leaves room for the A-button icon drawn over it at (300, 580).
        /// </summary>
        string instr = "press          to continue";
        bool canExit = false;

        public MatchResults(List<int> activePlayers, PlayerDisplay[] pDisplay)
        {
            IsPopup = true;


            this.activePlayers = activePlayers;
            this.pDisplay = pDisplay;
            // Sets the starting time directly, then starts the timer.
            timer.initialTime = 10;
            timer.Start();

            TransitionOnTime = TimeSpan.FromSeconds(1);
            TransitionOffTime = TimeSpan.FromSeconds(.5);

            foreach (int b in activePlayers)
            {
                pDisplay[b].ResetRoundScore();
            }
        }

        public override void Initialize()
        {
            Game1.soundBank.PlayCue("tune_salsa");
        }

        public override void HandleInput(InputState input)
        {
            if (canExit)
            {
                if (input.MenuSelect)
                {
                    resultsReallyOver();

                }

            }
        }





        public override void Draw(GameTime gameTime)
        {
            // Darken down any other screens that were drawn before this one.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);
            // Every color uses the transition alpha, so the whole screen fades in and out
            // together.
            byte fadeAlpha = TransitionAlpha;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            int i = 0;
            foreach (PlayerDisplay p in rankOrder)
            {
                // Entries with an empty tag are skipped and do not use up a position slot, because
                // i only advances for players that are drawn.
                if (p.GamerTag != "")//don't try to draw un used area 
                {
                    //draw picture for the right player
                    spriteBatch.Draw(p.Picture, positions[i], new Color((byte)255, (byte)255, (byte)255, fadeAlpha));
                    // Slots 0 to 3 hold players, slot 4 holds the title and slot 5 holds the group
                    // total.
                    spriteBatch.DrawString(ScreenManager.FontPescBig, "Match Results", positions[4], new Color((byte)255, (byte)255, (byte)255, fadeAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, p.GetMatchScore().ToString(), positions[i] + new Vector2(120, 30), new Color((byte)255, (byte)255, (byte)255, fadeAlpha));
                    spriteBatch.DrawString(ScreenManager.Font, p.GamerTag, positions[i] + new Vector2(120, 0), new Color((byte)255, (byte)255, (byte)255, fadeAlpha));
                    if (Options.coop)
                        spriteBatch.DrawString(ScreenManager.FontPescBig, "Group Total: " + Options.GroupScore, positions[5], new Color((byte)255, (byte)140, (byte)0, fadeAlpha));

                    

                    i++;
                }
            }
            if (canExit)
            {
                spriteBatch.DrawString(ScreenManager.Font2, instr, new Vector2(200, 600), new Color((byte)255, (byte)255, (byte)255, fadeAlpha));
                spriteBatch.Draw(ScreenManager.buttonAsmall, new Vector2(300, 580), new Color((byte)255, (byte)255, (byte)255, fadeAlpha));
            }

            //end sprite batch
            spriteBatch.End();


        }

        public override void resultsOver()
        {
            canExit = true;
        }

        public void resultsReallyOver()
        {
            returningToGame = true;
            // The event is raised only if there are subscribers.
            if (MatchComplete != null)
                MatchComplete(this, new MatchCompleteArgs());
            ExitScreen();
        }

        /// <summary>
        /// Each active player is inserted before the first ranked player with a lower score, or at
        /// the end. Equal scores keep their earlier order. For scores 5, 9, 7: 5 gives [5], 9 gives
        /// [9, 5], then 7 gives [9, 7, 5]. Because j stops at 4, a player who beats none of the
        /// first four when four are already ranked is not added.
        /// </summary>
        public override void orderPlayers()
        {
            //populate rankOrder
            for (int i = 0; i < activePlayers.Count; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (j >= rankOrder.Count)
                    {
                        rankOrder.Insert(j, pDisplay[activePlayers[i]]);
                        break;
                    }
                    else if (pDisplay[activePlayers[i]].GetMatchScore() > rankOrder[j].GetMatchScore())
                    {
                        rankOrder.Insert(j, pDisplay[activePlayers[i]]);
                        break;
                    }
                }
            }
        }


        public event EventHandler<MatchCompleteArgs> MatchComplete;


    }

    public class MatchCompleteArgs : EventArgs
    {
    }

}
