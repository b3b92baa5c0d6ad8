/*
 * Results popup that fades in over one second, starts a five-second timer, and stores the player
 * displays and active-player list in fields it inherits.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Spanish
{
    class BalloonResults : ResultsScreen
    {
        public BalloonResults (PlayerDisplay[] pDisplay, List<int> activePlayers)
	    {
            IsPopup = true;
            timer.Initialize(5);
            timer.Start();
            TransitionOnTime = TimeSpan.FromSeconds(1);
            this.activePlayers = activePlayers;
            this.pDisplay = pDisplay;
	    }

    }
}
