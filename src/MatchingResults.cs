/*
 * Results popup that fades in over one second with a five-second timer.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Spanish
{
    class MatchingResults : ResultsScreen
    {
        public MatchingResults(PlayerDisplay[] pDisplay, List<int> activePlayers)
        {
            IsPopup = true;
            TransitionOnTime = TimeSpan.FromSeconds(1);
            this.timer.Initialize(5);
            this.timer.Start();
            this.activePlayers = activePlayers;
            this.pDisplay = pDisplay;
        }

        /// <summary>
        /// In co-op mode the base initialization is skipped entirely.
        /// </summary>
        public override void Initialize()
        {
            if (!Options.coop)
                base.Initialize();
        }
    }
}
