/*
 * Timed results popups shown at the end of a round. On its first Update the screen ranks the four
 * player displays by round score and, when sumGroupScore is set, adds the active players' round
 * scores to Options.GroupScore. After that, the countdown runs only while the screen is active;
 * when it reaches zero, the screen raises ReturnToGame once and exits. Subclasses set up the
 * timer, the popup flag and the player data in their constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Spanish
{
    abstract class ResultsScreen : GameScreen
    {
        /// <summary>
        /// When true, the first Update adds each active player's round score into the shared group
        /// total.
        /// </summary>
        protected bool sumGroupScore = true;

        protected List<int> activePlayers;
        protected List<PlayerDisplay> rankOrder = new List<PlayerDisplay>();

        protected bool isInitialized = false;

        protected Timer timer = new Timer();

        protected bool returningToGame = false;

        protected Texture2D dimmer;
        protected ContentManager content;

        public event EventHandler<ReturnToGameArgs> ReturnToGame;

        /// <summary>
        /// Indexes 0 to 3 are the rows for ranked players, 4 is the heading and 5 the co-op group
        /// total.
        /// </summary>
        protected Vector2[] positions =
        { 
            new Vector2(520, 250), 
            new Vector2(520, 320), 
            new Vector2(520, 390), 
            new Vector2(520, 460), 
            new Vector2(520, 160),
            new Vector2(520, 190)
        };

        protected PlayerDisplay[] pDisplay;

        public virtual void Initialize()
        {
            Game1.soundBank.PlayCue("tune_samba");
        }

        public override void HandleInput(InputState input)
        {
            // Any active seat may pause the results screen.
            foreach (int i in activePlayers)
            {
                if (input.IsPauseGame((PlayerIndex)i))
                    ScreenManager.AddScreen(new PauseMenuScreen((PlayerIndex)i));
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (!isInitialized)
            {
                Initialize();
                isInitialized = true;

                orderPlayers();

                if (sumGroupScore)
                {
                    foreach (int i in activePlayers)
                        Options.GroupScore += pDisplay[i].GetRoundScore();
                }
            }
            else if (IsActive)
            {
                timer.Update(gameTime);

                // returningToGame keeps resultsOver from running again on later frames while
                // TimeRemaining stays at 0.
                if (timer.TimeRemaining == 0 && !returningToGame)
                {
                    resultsOver();
                    returningToGame = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // The backdrop darkens to two thirds of the transition alpha, and the same alpha fades
            // the text in.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            byte alpha = TransitionAlpha;

            spriteBatch.Begin();

            int posIndex = 0;

            // Displays with an empty GamerTag are skipped without using a row, so the drawn rows
            // close up over the remaining players.
            foreach (PlayerDisplay player in rankOrder)
            {
                if (player.GamerTag != "")
                {
                    spriteBatch.Draw(player.Picture, positions[posIndex], new Color(255, 255, 255, (int)alpha));
                    spriteBatch.DrawString(ScreenManager.FontPescBig, "Round Results", positions[4], new Color(255, 255, 255, (int)alpha));
                    spriteBatch.DrawString(ScreenManager.Font, player.GetRoundScore().ToString(), positions[posIndex] + new Vector2(120, 30), new Color(255, 255, 255, (int)alpha));
                    spriteBatch.DrawString(ScreenManager.Font, player.GamerTag, positions[posIndex] + new Vector2(120, 0), new Color(255, 255, 255, (int)alpha));

                    if (Options.coop)
                        spriteBatch.DrawString(ScreenManager.FontPescBig, "Group Total: " + Options.GroupScore, positions[5], new Color(255, 140, 0, (int)alpha));

                    posIndex++;
                }
            }

            spriteBatch.End();
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            dimmer = content.Load<Texture2D>("blank");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        public virtual void resultsOver()
        {
            // The event is raised before ExitScreen, so the game screen can end itself from its
            // handler.
            if (ReturnToGame != null)
                ReturnToGame(this, new ReturnToGameArgs());

            ExitScreen();
        }

        public virtual void orderPlayers()
        {
            // Inserts all four displays, active or not, into rankOrder in descending round-score
            // order. Each display goes before the first entry with a lower score, so ties keep
            // seat order: scores 10, 30, 20, 30 for seats 0 to 3 give seats 1, 3, 2, 0.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (rankOrder.Count <= j)
                    {
                        rankOrder.Insert(j, pDisplay[i]);
                        break;
                    }

                    if (pDisplay[i].GetRoundScore() > rankOrder[j].GetRoundScore())
                    {
                        rankOrder.Insert(j, pDisplay[i]);
                        break;
                    }
                }
            }
        }
    }

    class HangmanResults : ResultsScreen
    {
        public HangmanResults(PlayerDisplay[] pDisplay, List<int> activePlayers)
        {
            IsPopup = true;
            timer.Initialize(5);
            timer.Start();
            TransitionOnTime = TimeSpan.FromSeconds(1.0);

            this.activePlayers = activePlayers;
            this.pDisplay = pDisplay;
        }

        /// <summary>
        /// Left empty, so this popup skips the samba cue that the base Initialize plays.
        /// </summary>
        public override void Initialize() 
        {
        }
    }

    class SlapResults : ResultsScreen
    {
        public SlapResults(PlayerDisplay[] pDisplay, List<int> activePlayers)
        {
            IsPopup = true;
            timer.Initialize(5);
            timer.Start();

            this.activePlayers = activePlayers;
            this.pDisplay = pDisplay;
        }
    }
}
