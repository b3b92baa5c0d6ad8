/*
 * Shared base for the word game screens, plus an animated hand sprite for a slap game. A Hand
 * flies in from an off-screen corner to its seat and eases toward a target that shifts with input.
 * On a slap it moves toward the screen centre while shrinking, and a wrong slap then throws it off
 * the bottom edge, spinning. WordGames holds the seats, a timer, the title and the GameComplete
 * event, and tracks which seats are in the round. It also reacts to gamers signing in or out
 * mid-round by adjusting apIndex. Subclasses call InitializePlayer for each active seat and
 * override nextPlayer to move the turn.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;

namespace Spanish
{
    internal class Hand
    {
        private int index;

        private Texture2D tex;
        private Vector2 pos;
        private Vector2 targetPos;

        private Color color;

        /// <summary>
        /// Resting spot per seat, one near each corner of a 1280 by 720 screen. Each hand enters
        /// from the off-screen corner in positions, and every slap heads for the single centre
        /// point in endPos.
        /// </summary>
        private Vector2[] startPos =
        {
            new Vector2(100, 100),
            new Vector2(1280 - 400 - 80, 100),
            new Vector2(100, 720 - 320),
            new Vector2(1280 - 400 - 80, 720 - 320)
        };

        private Vector2[] endPos =
        {
            new Vector2(1280 / 2 - 40, 400 - 100),
            new Vector2(1280 / 2 - 40, 400 - 100),
            new Vector2(1280 / 2 - 40, 400 - 100),
            new Vector2(1280 / 2 - 40, 400 - 100)
        };

        private Vector2[] positions =
        {
            new Vector2( - 100, - 100),
            new Vector2( 1280, - 0),
            new Vector2( - 100, 720),
            new Vector2( 1280, 720)
        };

        private float[] layers = { 0.5f, 0.51f, 0.52f, 0.53f };

        private bool isSlapping = false;
        private bool isCorrect = false;
        private bool throwingAway = false;

        private Vector2 randomPos = Vector2.Zero;
        private Random random = new Random();

        /// <summary>
        /// Slap interpolation factor; a slap multiplies it and a throw decays it.
        /// </summary>
        private float progress = 0.01f;
        private float rotation = 0f;
        private float scale = 1f;

        public Hand(int playerIndex, PlayerDisplay[] pDisplay)
        {
            index = playerIndex;
            pos = positions[index];
            targetPos = startPos[index];
            color = pDisplay[index].GetColor(index);
        }

        public void LoadContent(ContentManager content)
        {
            tex = content.Load<Texture2D>("hand");
        }

        public void Update(GameTime gameTime)
        {
            // Progress triples each update: from 0.01 it goes 0.03, 0.09, 0.27, 0.81, then passes
            // 1, is clamped, and the slap ends on the fifth update. Only a wrong slap starts a
            // throw, aimed at a random x from 0 to 999 and y 900, below the screen.
            if (isSlapping)
            {
                progress *= 3f;

                if (progress > 1f)
                {
                    progress = 1f;
                    isSlapping = false;

                    if (!isCorrect)
                    {
                        throwingAway = true;
                        randomPos = new Vector2(random.Next(0, 1000), 900f);
                    }
                }

                // Position and scale both interpolate by progress; at 0.27 the scale is 0.865, and
                // it ends at half size.
                pos = startPos[index] * (1f - progress) + endPos[index] * progress;
                scale = 1f * (1f - progress) + 0.5f * progress;
            }

            if (throwingAway)
            {
                // Progress falls 5% per update, so the hand drifts from the centre toward
                // randomPos while turning 0.1 radians per update.
                progress *= 0.95f;
                pos = endPos[index] * progress + randomPos * (1 - progress);
                rotation += 0.1f;
            }

            // At rest the hand eases 5% of the way toward targetPos each update.
            if (!throwingAway && !isSlapping)
                pos += (targetPos - pos) * 0.05f;
        }

        public void Draw(SpriteBatch batch, GameTime gameTime)
        {
            batch.Draw(tex, pos, new Rectangle(0, 0, tex.Width, tex.Height), color, rotation, Vector2.Zero, scale, SpriteEffects.None, 0f);
        }

        /// <summary>
        /// A correct hand settles at the centre point after the slap instead of being thrown.
        /// </summary>
        public void Slap(bool correct)
        {
            isCorrect = correct;

            isSlapping = true;

            // Every endPos entry is the same point, so index 0 serves all seats.
            if (correct)
                targetPos = endPos[0];

            Game1.soundBank.PlayCue("slap");
        }

        public void ThrowAway()
        {
        }

        /// <summary>
        /// Clears the slap and throw and sends the target back to the seat's resting spot. pos is
        /// left as it is, so the hand glides back from wherever it stopped.
        /// </summary>
        public void Reset()
        {
            throwingAway = false;
            isSlapping = false;
            isCorrect = false;

            targetPos = startPos[index];

            rotation = 0;
            scale = 1;
        }

        /// <summary>
        /// Jiggles move the target 20 pixels sideways or 30 vertically from the resting spot, and
        /// are ignored during a slap or throw.
        /// </summary>
        public void JiggleLeft()
        {
            if (!isSlapping && !throwingAway)
                targetPos = startPos[index] + new Vector2(-20, 0);
        }

        public void JiggleRight()
        {
            if (!isSlapping && !throwingAway)
                targetPos = startPos[index] + new Vector2(20, 0);
        }

        public void JiggleUp()
        {
            if (!isSlapping && !throwingAway)
                targetPos = startPos[index] + new Vector2(0, -30);
        }

        public void JiggleDown()
        {
            if (!isSlapping && !throwingAway)
                targetPos = startPos[index] + new Vector2(0, 30);
        }
    }

    public class WordGames : GameScreen
    {
        /// <summary>
        /// Result of a finished round; Perfect starts true and a subclass clears it on a miss.
        /// </summary>
        public class GameCompleteEventArgs : EventArgs
        {
            public string Category;
            public string SubCategory;
            public int TimePlayed;
            public List<WordEntry> WordList;
            public bool Perfect;

            public GameCompleteEventArgs(string cat, string subCat)
            {
                Category = cat;
                SubCategory = subCat;
                WordList = new List<WordEntry>();
                Perfect = true;
            }
        }

        public event EventHandler<GameCompleteEventArgs> GameComplete;

        protected GameCompleteEventArgs details;

        protected SubCat subCat;
        protected PlayerData[] pData;
        protected List<int> activePlayers;
        protected List<int> inactivePlayers = new List<int>();
        /// <summary>
        /// Position of the current turn within activePlayers, not a seat number.
        /// </summary>
        protected int apIndex;

        protected PlayerDisplay[] pDisplay = new PlayerDisplay[4];

        private float titleHeight = 75f;

        protected bool isInitialized = false;

        protected bool hasTitle = true;

        protected Timer timer = new Timer();
        protected bool isTimed = true;
        protected bool showTimer = true;

        protected Timer preGameTimer = new Timer();

        protected ContentManager content;

        protected Vector2 screenCenter = new Vector2(640f, 360f);

        protected SpriteFont wordGameFont;

        protected StorageDevice device;

        protected Random random = new Random();

        protected bool gameIsOver = false;

        protected int timeLimit;

        public virtual void InitializePlayer(int i)
        {
            inactivePlayers.Remove(i);
            pDisplay[i].ResetRoundScore();
            pDisplay[i].ShowRoundScore();
        }

        public WordGames(List<int> activePlayers, PlayerDisplay[] pDisplay, SubCat subCat, PlayerData[] pData)
        {
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            this.activePlayers = activePlayers;
            this.subCat = subCat;
            this.pData = pData;
            this.pDisplay = pDisplay;

            // Every seat starts inactive, and each InitializePlayer call removes its own seat.
            inactivePlayers = new List<int> { 0, 1, 2, 3 };

            // These static handlers are added per screen and removed in UnloadContent.
            SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(dropOut);
            SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(dropIn);
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            wordGameFont = content.Load<SpriteFont>("vera");

            timer.LoadContent(content);
        }

        public override void UnloadContent()
        {
            // Removing with new delegates works because C# delegates with the same target and
            // method compare equal.
            SignedInGamer.SignedOut -= new EventHandler<SignedOutEventArgs>(dropOut);
            SignedInGamer.SignedIn -= new EventHandler<SignedInEventArgs>(dropIn);
            content.Unload();
        }

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            // A seat outside the round that presses A opens the sign-in guide.
            foreach (int i in inactivePlayers)
            {
                if (input.IsA((PlayerIndex)i))
                    Guide.ShowSignIn(4, false);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            spriteBatch.Begin();

            if (isTimed && showTimer)
                timer.Draw(spriteBatch);

            if (hasTitle)
            {
                // Subtracting half the measured title size centres the title on screenCenter.X at
                // height 75.
                Vector2 stringCenter = ScreenManager.FontPescBig.MeasureString(subCat.Title) / 2;
                spriteBatch.DrawString(ScreenManager.FontPescBig, subCat.Title, new Vector2(screenCenter.X, titleHeight) - stringCenter, Color.OrangeRed);
            }

            spriteBatch.End();
        }

        protected void gameOver(int timeElapsed)
        {
            // Does nothing once gameIsOver is set; the caller sets it after this call.
            if (!gameIsOver)
            {
                details.TimePlayed = timeElapsed;

                if (GameComplete != null)
                    GameComplete(this, details);
                ExitScreen();
            }
        }

        protected virtual void nextPlayer()
        {
        }

        private PlayerData loadPlayerData(SignedInGamer gamer)
        {
            // Without a storage device, or with no saved file for this gamertag, a new PlayerData
            // is returned. Otherwise the file named by the gamertag plus "arriba" is read as XML,
            // and the container is disposed on both paths.
            if (device == null)
                return new PlayerData();

            StorageContainer container = device.OpenContainer("Arriba");
            string path = Path.Combine(container.Path, gamer.Gamertag + "arriba");
            if (!File.Exists(path))
            {
                container.Dispose();
                return new PlayerData();
            }

            FileStream stream = File.Open(path, FileMode.OpenOrCreate, FileAccess.Read);
            
            XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
            PlayerData pData = (PlayerData)serializer.Deserialize(stream);
            stream.Close();

            container.Dispose();
            return pData;
        }

        private void dropOut(object sender, SignedOutEventArgs e)
        {
            int i = (int)e.Gamer.PlayerIndex;

            // A signed-in gamer who is not in the round holds no turn.
            if (inactivePlayers.Contains(i))
                return;
            
            activePlayers.Add(i);
            activePlayers.Sort();

                // If the leaving seat's index equals apIndex, nextPlayer moves the turn on; if it
                // is lower, apIndex steps back by one, floored at 0.
                if (activePlayers.IndexOf(i) == apIndex)
                {
                    nextPlayer();
                }
                else if (activePlayers.IndexOf(i) < apIndex)
                {
                    apIndex--;
                    if (apIndex < 0)
                        apIndex = 0;
                }

            activePlayers.Remove(i);

            inactivePlayers.Add(i);
        }

        private void dropIn(object sender, SignedInEventArgs e)
        {
            int i = (int)e.Gamer.PlayerIndex;

            inactivePlayers.Remove(i);

            // A seat joining at or before the current turn position moves apIndex forward by one,
            // wrapping at the list count.
            if (activePlayers.IndexOf(i) <= apIndex && activePlayers.Count > 1)
            {
                apIndex = (apIndex + 1) % activePlayers.Count;
            }

            // Resets the joining seat's round score and, in subclasses such as the matching game,
            // its per-seat state.
            InitializePlayer(i);
        }
    }
}
