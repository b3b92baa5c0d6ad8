using System;
using System.Collections.Generic;

namespace Spanish
{
    /// <summary>
    /// Round results after the plane game, shown for five seconds.
    /// </summary>
    class PlaneResults : ResultsScreen
    {
        public PlaneResults(PlayerDisplay[] pDisplay, List<int> activePlayers)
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
