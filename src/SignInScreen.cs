/*
 * Sign-in popup. On its first active update it opens the sign-in guide with four panes, without
 * requiring online profiles. On the next active update it raises ProfileSignedIn if any gamer is
 * signed in, and exits the screen either way.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System;

namespace Spanish
{
    class SignInScreen : GameScreen
    {
        bool haveShownGuide = false;

        #region events

        public event EventHandler<EventArgs> ProfileSignedIn;

        #endregion

        public SignInScreen()
        {
            IsPopup = true;
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            if (IsActive)
            {
                if (!haveShownGuide)
                {
                    Guide.ShowSignIn(4, false);
                    haveShownGuide = true;
                }
                else
                {
                    if (Gamer.SignedInGamers.Count > 0)
                    {
                        if (ProfileSignedIn != null)
                            ProfileSignedIn(this, EventArgs.Empty);
                    }
                    ExitScreen();
                }
            }
        }
    }
}
