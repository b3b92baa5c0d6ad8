/*
 * Counts down whole seconds for a question and draws the time remaining. Reset, or Initialize
 * followed by Start, sets it going, and Update must be called each frame to advance it.
 * GiveWarning plays its cue once per Reset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace Spanish
{
    public class Timer
    {


        SpriteFont timefont;
        public int initialTime;
        public int timeElapsed;
        /// <summary>
        /// Derived from initialTime and timeElapsed; setting it rewrites timeElapsed, so setting 3
        /// on a 15-second timer gives 12 seconds elapsed.
        /// </summary>
        public int TimeRemaining
        {
            get
            {
                return initialTime - timeElapsed;
            }
            set
            {
                timeElapsed = initialTime - value;
            }
        }
        bool warningGiven = false;
        int ticks = 0;

        public bool isRunning = false;
        public Timer()
        {
        }
        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            timefont = content.Load<SpriteFont>("veraBig");
        }
        public void Update(GameTime gameTime)
        {
            if (isRunning)
            {
                ticks++;
                // One second is counted every 51 calls to Update, since ticks must pass 50 and
                // then restarts from 0.
                if (ticks > 50)
                {
                    timeElapsed++;
                    ticks = 0;
                }
            }
        }
        public void Draw(SpriteBatch batch)
        {
            // Subtracting half the text size centres the number at x 640, y 135.
            Vector2 origin = timefont.MeasureString(TimeRemaining.ToString()) / 2;
            batch.DrawString(timefont, TimeRemaining.ToString(),
                new Vector2(1280 / 2, 135) - origin, Color.White);
        }
        public void Initialize(int time)
        {
            initialTime = time;
            timeElapsed = 0;
        }
        public void Start()
        {
            isRunning = true;
        }
        public void Stop()
        {
            isRunning = false;
        }
        public void Reset(int time)
        {
            Initialize(time);
            Start();
            // Lets the next question sound its warning again.
            warningGiven = false;


        }
        public void GiveWarning()
        {
            if (!warningGiven)
            {
                Game1.soundBank.PlayCue("cowbell");
                warningGiven = true;
            }
        }

    }
}
