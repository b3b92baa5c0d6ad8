/*
 * Popup screen where the active players pick categories through one ChooseCategoryMenu, which
 * writes the choices into a shared ChoiceMadeArgs. HandleInput forwards each active pad's
 * direction and A presses to that menu and sets a finished flag once the menu reports a selection.
 * The next Update then plays a cue, raises ChoiceMade with the collected args and exits. Pads in
 * the inactive list can open sign-in with A. Sign-in and sign-out handlers, hooked on the first
 * Update and unhooked in UnloadContent, keep that list current.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Spanish
{
    class ChooseCategory : GameScreen
    {
        #region Fields and Properties

        private ContentManager content;

        /// <summary>
        /// This is a public field, not an event. It is raised from Update with the shared args, so
        /// handlers must be attached before the menu reports a selection.
        /// </summary>
        public EventHandler<ChoiceMadeArgs> ChoiceMade;
        private ChoiceMadeArgs args;
        /// <summary>
        /// Room is made for four menus, but only slot 0 is created and used here.
        /// </summary>
        private ChooseCategoryMenu[] menu;

        private List<int> activePlayers;
        private List<int> inactivePlayers;
        private Vector2[] positions;
        bool isFinished = false;
        bool isInitialized = false;
        #endregion

        public ChooseCategory(List<int> activePlayers)
        {
            menu = new ChooseCategoryMenu[4];
            // Starts with players One and Two, less those already playing; sign-out adds a
            // player's index here and sign-in removes it, and A from one of these pads opens sign-in.
            inactivePlayers = new List<int>(new int[] { (int)PlayerIndex.One, (int)PlayerIndex.Two});
            // Drops any index already in activePlayers. For example, actives {0} leave inactive
            // {1}.
            inactivePlayers.RemoveAll(activePlayers.Contains);
            // Draw hands positions[4] to the menu as its drawing position.
            positions = new Vector2[]{ new Vector2(80,220), new Vector2(740,220), new Vector2(100,385), new Vector2(740,385), new Vector2(640,200) };
            IsPopup = true;
            args = new ChoiceMadeArgs();
            this.activePlayers = activePlayers;
            menu[0] = new ChooseCategoryMenu();
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
                // This line runs on every call, not only when content was null, because the if
                // covers only the assignment above.
                menu[0].LoadContent(content);
        }

        public override void UnloadContent()
        {
            // Removing with a new delegate matches by target and method, so this detaches the
            // handlers attached in Update.
            SignedInGamer.SignedOut -= new EventHandler<SignedOutEventArgs>(dropOut);
            SignedInGamer.SignedIn -= new EventHandler<SignedInEventArgs>(dropIn);
            content.Unload();
        }

        public override void HandleInput(InputState input)
        {
            if (input == null)
                throw new ArgumentNullException("input");
            // Every active pad steers the same shared menu. If two pads press in one frame, the
            // change is applied twice.
            foreach(int i in activePlayers)    
            {
                if (input.IsPauseGame((PlayerIndex)i))
                    ScreenManager.AddScreen(new PauseMenuScreen((PlayerIndex)i));
                if (input.IsMenuLeft((PlayerIndex)i))
                    menu[0].ChangeMenuValue(-1);
                if (input.IsMenuRight((PlayerIndex)i))
                    menu[0].ChangeMenuValue(1);
                if (input.IsMenuUp((PlayerIndex)i))
                    menu[0].ChangeMenuSelection(-1);
                if (input.IsMenuDown((PlayerIndex)i))
                    menu[0].ChangeMenuSelection(1);
                if (input.IsA((PlayerIndex)i))
                {
                    // SelectEntry records into args. The finish is acted on in the next Update,
                    // not here.
                    menu[0].SelectEntry(args);
                    if (menu[0].SelectionMade)
                        isFinished = true;
                }
            }
            foreach(int i in inactivePlayers)
            {
                if (input.IsA((PlayerIndex)i))
                {
                    join();
                }
            }
        }

        
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // The sign-in handlers are attached once, on the first Update. UnloadContent removes
            // them.
            if (!isInitialized)
            {
                isInitialized = true;
                SignedInGamer.SignedOut += new EventHandler<SignedOutEventArgs>(dropOut);
                SignedInGamer.SignedIn += new EventHandler<SignedInEventArgs>(dropIn);
            }
            // Raises ChoiceMade with the args the menu has filled in, then starts the exit
            // transition.
            if(isFinished)
            {
                Game1.soundBank.PlayCue("congas");
                if (ChoiceMade != null)
                    ChoiceMade(this,args);
                ExitScreen();
            }  
        }

        public override void Draw(GameTime gameTime)
        {
            // Squaring eases the motion. At transition position 0.5 the offset is 0.25, which
            // lifts the title 25 pixels above y=100.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            SpriteBatch b = ScreenManager.SpriteBatch;
            b.Begin();
            Vector2 ChoicesPos = new Vector2(640, 100);
            // Half the measured size is subtracted from (640,100) so the title is centred on that
            // point.
            Vector2 longText = ScreenManager.FontTitle.MeasureString("Choose a Category") / 2;
            Color tempColor = new Color(255, 69, 0, (int)TransitionAlpha);
            ChoicesPos.Y -= transitionOffset * 100;
            b.DrawString(ScreenManager.FontTitle, "Choose a Category",
                        ChoicesPos - longText,
                        tempColor);
            // The menu is drawn only while at least one player is active.
            if (activePlayers.Count > 0)
                menu[0].Draw(b, ScreenManager.Font2, ScreenManager.FontSmall, positions[4], gameTime);
            b.End();
        }

        private void join()
        {
            // Opens the sign-in guide with four panes and allows local profiles as well as online
            // ones.
            Guide.ShowSignIn(4, false);
        }

        
        private void dropOut(object sender, SignedOutEventArgs e)
        {
            // A pad whose gamer signs out is added back, so A on that pad can open sign-in again.
            int i = (int)e.Gamer.PlayerIndex;
            inactivePlayers.Add(i);
        }

        private void dropIn(object sender, SignedInEventArgs e)
        {
            int i = (int)e.Gamer.PlayerIndex;
            // Removing an index that is not in the list leaves the list unchanged.
            inactivePlayers.Remove(i);
        }
    }
}
