using System.Collections.Generic;

namespace Spanish
{
    /// <summary>
    /// Round results after the plane game: the same five-second results as the balloon game.
    /// </summary>
    class PlaneResults : BalloonResults
    {
        public PlaneResults(PlayerDisplay[] pDisplay, List<int> activePlayers)
            : base(pDisplay, activePlayers)
        {
        }
    }
}
