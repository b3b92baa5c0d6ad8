using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Spanish
{
    /// Helper for reading input from keyboard and Xbox 360 controller.
    /// Tracks the current and previous state of both input devices,
    /// and implements query properties for high level input actions
    /// such as "move up through the menu" or "pause the game".
    public class InputState
    {
        /// <summary>
        /// Each array holds one slot per PlayerIndex value, so every loop below runs from 0 to
        /// MaxInputs - 1 and casts the counter straight to PlayerIndex.
        /// </summary>
        public const int MaxInputs = 4;

        public readonly KeyboardState[] CurrentKeyboardStates;
        public readonly GamePadState[] CurrentGamePadStates;

        public readonly KeyboardState[] LastKeyboardStates;
        public readonly GamePadState[] LastGamePadStates;
        /// <summary>
        /// Thumbstick deflection a stick must pass before IsMenuLeft/Right/Up/Down treat it as a
        /// press, for example 0.2 means more than a fifth of full travel.
        /// </summary>
        private float sensitivity = 0.2f;

        /// Constructs a new input state.
        public InputState()
        {
            CurrentKeyboardStates = new KeyboardState[MaxInputs];
            CurrentGamePadStates = new GamePadState[MaxInputs];

            LastKeyboardStates = new KeyboardState[MaxInputs];
            LastGamePadStates = new GamePadState[MaxInputs];
        }

        /// <summary>
        /// The properties from here on accept a new press from any of the four players, unlike the
        /// Is... methods that take a PlayerIndex.
        /// </summary>
        public bool XButton
        {
            get
            {
                return IsNewKeyPress(Keys.X) || IsNewButtonPress(Buttons.X);
            }
        }

        public bool RTrigger
        {
            get
            {
                return IsNewKeyPress(Keys.P) || IsNewButtonPress(Buttons.RightTrigger);
            }
        }

        public bool MenuRight
        {
            get
            {
                return IsNewKeyPress(Keys.Right) ||
                       IsNewButtonPress(Buttons.DPadRight) ||
                       IsNewButtonPress(Buttons.LeftThumbstickRight);
            }
        }

        public bool MenuLeft
        {
            get
            {
                return IsNewKeyPress(Keys.Left) ||
                       IsNewButtonPress(Buttons.DPadLeft) ||
                       IsNewButtonPress(Buttons.LeftThumbstickLeft);
            }
        }

        public bool MenuUp
        {
            get
            {
                return IsNewKeyPress(Keys.Up) ||
                       IsNewButtonPress(Buttons.DPadUp) ||
                       IsNewButtonPress(Buttons.LeftThumbstickUp);
            }
        }

        public bool MenuDown
        {
            get
            {
                return IsNewKeyPress(Keys.Down) ||
                       IsNewButtonPress(Buttons.DPadDown) ||
                       IsNewButtonPress(Buttons.LeftThumbstickDown);
            }
        }

        public bool MenuSelect
        {
            get
            {
                return IsNewKeyPress(Keys.Space) ||
                    IsNewKeyPress(Keys.Enter) ||
                    IsNewButtonPress(Buttons.A) ||
                    IsNewButtonPress(Buttons.Start);
            }
        }

        public bool MenuCancel
        {
            get
            {
                return IsNewKeyPress(Keys.Escape) ||
                       IsNewKeyPress(Keys.B) ||
                       IsNewButtonPress(Buttons.B) ||
                       IsNewButtonPress(Buttons.Back);
            }
        }

        public bool PauseGame
        {
            get
            {
                return IsNewKeyPress(Keys.Escape) ||
                       IsNewButtonPress(Buttons.Back) ||
                       IsNewButtonPress(Buttons.Start);
            }
        }

        //Check to see if a button has been pressed or released
        public void Update()
        {
            // Current must be copied into Last before the fresh read, otherwise both arrays would
            // hold the same frame and no press would ever count as new.
            for (int i = 0; i < MaxInputs; ++i)
            {
                LastKeyboardStates[i] = CurrentKeyboardStates[i];
                LastGamePadStates[i] = CurrentGamePadStates[i];

                // The keyboard plays as player One's chatpad; players Two to Four have none.
                CurrentKeyboardStates[i] = (i == 0) ? Keyboard.GetState() : new KeyboardState();
                CurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        //Helper method to determine if a key has just been pressed
        public bool IsNewKeyPress(Keys key)
        {
            // Returns true as soon as any one player has a new press of the key.
            for (int i = 0; i < MaxInputs; ++i)
            {
                if (IsNewKeyPress(key, (PlayerIndex)i))
                    return true;
            }

            return false;
        }

        //Determine if a specific player has pressed a key
        public bool IsNewKeyPress(Keys key, PlayerIndex playerIndex)
        {
            // A press is new only on the first frame the key is down after being up; holding it
            // down gives true for one frame only.
            return (CurrentKeyboardStates[(int)playerIndex].IsKeyDown(key) &&
                    LastKeyboardStates[(int)playerIndex].IsKeyUp(key));
        }

        //Helper method to determine if a button has just been pressed
        public bool IsNewButtonPress(Buttons button)
        {
            for (int i = 0; i < MaxInputs; ++i)
            {
                if (IsNewButtonPress(button, (PlayerIndex)i))
                    return true;
            }

            return false;

        }

        //Determine if a specific player has pressed a button
        public bool IsNewButtonPress(Buttons button, PlayerIndex playerIndex)
        {
            // Same edge rule as for keys: down now and up in the previous frame.
            return (CurrentGamePadStates[(int)playerIndex].IsButtonDown(button) &&
                    LastGamePadStates[(int)playerIndex].IsButtonUp(button));
        }

        //Helper method to determine if the MenuSelect buttons has just been pressed
        public bool IsMenuSelect(PlayerIndex playerIndex)
        {
            // Unlike the MenuSelect property, the Start button does not count here.
            return (IsNewKeyPress(Keys.Space, playerIndex) ||
                    IsNewKeyPress(Keys.Enter, playerIndex) ||
                    IsNewButtonPress(Buttons.A, playerIndex));
        }

        //Helper method to determine if the MenuCancel buttons has just been pressed
        public bool IsMenuCancel(PlayerIndex playerIndex)
        {
            return (IsNewKeyPress(Keys.Escape, playerIndex) ||
                    IsNewButtonPress(Buttons.B, playerIndex) ||
                    IsNewButtonPress(Buttons.Back, playerIndex));
        }

        //Has the left button just been pressed?
        public bool IsMenuLeft(PlayerIndex playerIndex)
        {
            // The stick half counts only on the frame the X value crosses past -sensitivity, so
            // holding the stick left moves once rather than every frame.
            return (IsNewKeyPress(Keys.Left, playerIndex) ||
                    IsNewButtonPress(Buttons.DPadLeft, playerIndex) ||
                    (CurrentGamePadStates[(int)playerIndex].ThumbSticks.Left.X < -sensitivity &&
                    LastGamePadStates[(int)playerIndex].ThumbSticks.Left.X > -sensitivity));
        }

        //Has the right button just been pressed?
        public bool IsMenuRight(PlayerIndex playerIndex)
        {
            // Mirror of IsMenuLeft: fires when X rises past +sensitivity, for example from 0.1 to
            // 0.5.
            return (IsNewKeyPress(Keys.Right, playerIndex) ||
                    IsNewButtonPress(Buttons.DPadRight, playerIndex) ||
                    (CurrentGamePadStates[(int)playerIndex].ThumbSticks.Left.X > sensitivity && 
                    LastGamePadStates[(int)playerIndex].ThumbSticks.Left.X < sensitivity));
        }

        //Has the up button just been pressed?
        public bool IsMenuUp(PlayerIndex playerIndex)
        {
            // Stick Y is positive when pushed up, so up uses the positive threshold.
            return (IsNewKeyPress(Keys.Up, playerIndex) ||
                    IsNewButtonPress(Buttons.DPadUp, playerIndex) ||
                    (CurrentGamePadStates[(int)playerIndex].ThumbSticks.Left.Y > sensitivity && 
                    LastGamePadStates[(int)playerIndex].ThumbSticks.Left.Y < sensitivity));
        }

        //Has the down button just been pressed?
        public bool IsMenuDown(PlayerIndex playerIndex)
        {
            // Down is negative Y, so the crossing is checked against -sensitivity.
            return (IsNewKeyPress(Keys.Down, playerIndex) ||
                    IsNewButtonPress(Buttons.DPadDown, playerIndex) ||
                    (CurrentGamePadStates[(int)playerIndex].ThumbSticks.Left.Y < -sensitivity &&
                    LastGamePadStates[(int)playerIndex].ThumbSticks.Left.Y > -sensitivity));
        }

        //Helper method to determine if the x button has just been pressed
        public bool IsX(PlayerIndex playerIndex)
        {
            return (IsNewKeyPress(Keys.X, playerIndex) ||
                    IsNewButtonPress(Buttons.X, playerIndex));
        }

        //Helper method to determine if the y button has just been pressed
        public bool IsY(PlayerIndex playerIndex)
        {
            return (IsNewKeyPress(Keys.Y, playerIndex) ||
                    IsNewButtonPress(Buttons.Y, playerIndex));
        }

        //Helper method to determine if the a button has just been pressed
        public bool IsA(PlayerIndex playerIndex)
        {
            return (IsNewKeyPress(Keys.A, playerIndex) ||
                    IsNewButtonPress(Buttons.A, playerIndex));
        }

        //Helper method to determine if the b button has just been pressed
        public bool IsB(PlayerIndex playerIndex)
        {
            return (IsNewKeyPress(Keys.B, playerIndex) ||
                    IsNewButtonPress(Buttons.B, playerIndex));
        }

        //Helper method to determine if the right shoulder button has just been pressed
        public bool isRTrigger(PlayerIndex playerIndex)
        {
            // The keyboard part is limited to the given player, but the gamepad part checks
            // RightShoulder on any player.
            return (IsNewKeyPress(Keys.P, playerIndex) ||
                    IsNewButtonPress(Buttons.RightShoulder)) ;
        }

        //Determine if a specific player attempted to pause the game
        public bool IsPauseGame(PlayerIndex playerIndex)
        {
            return (IsNewKeyPress(Keys.Escape, playerIndex) ||
                    IsNewButtonPress(Buttons.Back, playerIndex) ||
                    IsNewButtonPress(Buttons.Start, playerIndex));
        }
    }
}
