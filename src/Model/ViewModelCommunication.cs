/*
 * Gathers one shared Messenger and the string keys that senders and listeners agree on. Each key
 * is a const built with nameof, so its value is exactly its own field name: a listener registered
 * under ViewModelCommunication.OnConnected also hears a notify sent with the literal
 * "OnConnected".
 */
namespace DCS_100.Model
{
    /// <summary>
    /// The program-wide messenger and the keys of its messages.
    /// </summary>
    public static class ViewModelCommunication
    {
        /// <summary>
        /// Static and readonly, so it is one instance for the whole process, and a registration
        /// made anywhere reaches a notify sent from anywhere.
        /// </summary>
        public static readonly Messenger MyMessager = new Messenger();

        public const string OnConnected = nameof(OnConnected);
        public const string StartScanDevice = nameof(StartScanDevice);
        public const string StopScanDevice = nameof(StopScanDevice);
        public const string ReceiveNewACK = nameof(ReceiveNewACK);
        public const string UpdateSignIn = nameof(UpdateSignIn);
        public const string EndSignIn = nameof(EndSignIn);
        public const string NewMembersState = nameof(NewMembersState);
        public const string PriorityChanged = nameof(PriorityChanged);
        public const string VoteEndDataReceive = nameof(VoteEndDataReceive);
        public const string CameraPreset = nameof(CameraPreset);
        public const string NewMinorVolume = nameof(NewMinorVolume);
        public const string ReceiveNewPEQValue = nameof(ReceiveNewPEQValue);
        public const string ShowMembers = nameof(ShowMembers);
        public const string SignInPreview = nameof(SignInPreview);
        public const string StartSignIn = nameof(StartSignIn);
        public const string VotePreview = nameof(VotePreview);
        public const string StartVote = nameof(StartVote);
        public const string UpdateVote = nameof(UpdateVote);
        public const string PlayPPT = nameof(PlayPPT);
    }
}
