namespace DCS_100.BasicClass
{
    public enum PageType
    {
        CameraSetting,
        VotingEditor,
        VotingPage
    }

    /// <summary>
    /// A page that can be left forwards or backwards.
    /// </summary>
    public interface ICanMove
    {
        bool CanMoveForward { get; }
        bool CanMoveBackward { get; }
        int ForwardIndex { get; }
        int BackwardIndex { get; }
        PageType PageType { get; }
    }
}
