/*
 * Lists the lifecycle phases of a screen, from fading in to hidden.
 */
namespace Spanish
{
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden
    }
}
