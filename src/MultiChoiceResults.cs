/*
 * Shows a popup results screen after multiple-choice rounds. It stores the players and displays
 * for the inherited results logic and starts a 5-unit timer.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Spanish
{
    class MultiChoiceResults : ResultsScreen
    {

        public MultiChoiceResults(PlayerDisplay[] pDisplay, List<int> activePlayers) 
        {
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(1);

            timer.Initialize(5);
            timer.Start();

            this.activePlayers = activePlayers;
            this.pDisplay = pDisplay;
        }
    }
}
