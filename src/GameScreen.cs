using System;
using Microsoft.Xna.Framework;

namespace Spanish
{
    /// <summary>
    /// A layer of the screen stack that ScreenManager updates and draws. It slides on over
    /// TransitionOnTime and off over TransitionOffTime, and is removed once it has gone off.
    /// </summary>
    public abstract class GameScreen
    {
        #region Fields and Properties

        bool otherScreenHasFocus;

        public ScreenManager ScreenManager { get; set; }

        public bool IsPopup { get; protected set; }

        public bool IsExiting { get; set; }

        public ScreenState ScreenState { get; protected set; } = ScreenState.TransitionOn;

        public TimeSpan TransitionOnTime { get; protected set; } = TimeSpan.Zero;

        public TimeSpan TransitionOffTime { get; protected set; } = TimeSpan.Zero;

        /// <summary>
        /// 1 when fully off, 0 when fully on.
        /// </summary>
        public float TransitionPosition { get; protected set; } = 1;

        /// <summary>
        /// 255 when fully on, 0 when fully off.
        /// </summary>
        public byte TransitionAlpha
        {
            get { return (byte)(255 - TransitionPosition * 255); }
        }

        /// <summary>
        /// True while no other screen has focus and this one is coming on or on.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return !otherScreenHasFocus &&
                       (ScreenState == ScreenState.TransitionOn || ScreenState == ScreenState.Active);
            }
        }

        #endregion

        #region Initialization

        public virtual void LoadContent() { }

        public virtual void UnloadContent() { }

        #endregion

        #region Update and Draw

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (IsExiting)
            {
                ScreenState = ScreenState.TransitionOff;

                if (!updateTransition(gameTime, TransitionOffTime, 1))
                    ScreenManager.RemoveScreen(this);
            }
            else if (coveredByOtherScreen)
            {
                ScreenState = updateTransition(gameTime, TransitionOffTime, 1) ? ScreenState.TransitionOff : ScreenState.Hidden;
            }
            else
            {
                ScreenState = updateTransition(gameTime, TransitionOnTime, -1) ? ScreenState.TransitionOn : ScreenState.Active;
            }
        }

        /// <summary>
        /// Moves TransitionPosition towards 0 (direction -1) or 1 (direction 1); false once it
        /// has arrived.
        /// </summary>
        bool updateTransition(GameTime gameTime, TimeSpan time, int direction)
        {
            float delta = 1;
            if (time > TimeSpan.Zero)
                delta = (float)(gameTime.ElapsedGameTime.TotalMilliseconds / time.TotalMilliseconds);

            TransitionPosition += delta * direction;

            if (TransitionPosition <= 0 || TransitionPosition >= 1)
            {
                TransitionPosition = MathHelper.Clamp(TransitionPosition, 0, 1);
                return false;
            }

            return true;
        }

        public virtual void HandleInput(InputState input) { }

        public virtual void Draw(GameTime gameTime) { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Removes the screen at once when it has no off transition, else lets it go off first.
        /// </summary>
        public void ExitScreen()
        {
            if (TransitionOffTime == TimeSpan.Zero)
                ScreenManager.RemoveScreen(this);
            else
                IsExiting = true;
        }

        #endregion
    }
}
