/*
 * Carries the state a player left and the state it entered when its state changes.
 */
namespace JTool.Media.Players
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(PlayerState last, PlayerState state)
        {
            LastState = last;
            State = state;
        }
        public PlayerState LastState { get; protected set; }
        public PlayerState State { get; protected set; }
    }
}
