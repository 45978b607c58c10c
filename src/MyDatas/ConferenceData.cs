/*
 * Holds, as static properties shared by the whole process, the running conference's name and shown
 * slide, member and attendance counts, sign-in texts and length, and the vote flags and tallies.
 * The slogans and SignInTime start with the defaults given; every other value starts at its type's
 * default.
 */
namespace DCS_100.MyDatas
{
    /// <summary>
    /// State of the present conference's sign-in and vote.
    /// </summary>
    public static class ConferenceData
    {
        public static string PresentConferenceName { get; set; }

        public static string PresentDisplayingSlide { get; set; }

        public static int ConferenceAllMemberCount { get; set; }

        public static int ConferenceAttendanceCount { get; set; }

        public static string SignInPreparationSlogan { get; set; } = "Sign-in is about to start";

        public static string SignInStartSlogan { get; set; } = "Please sign in";

        public static string SignInStopSlogan { get; set; } = "Sign-in has ended";

        /// <summary>Length of a sign-in in minutes.</summary>
        public static int SignInTime { get; set; } = 5;

        public static bool DuringVoting { get; set; }

        public static bool VoteError { get; set; }

        public static int AgreeCount { get; set; }

        public static int DisagreeCount { get; set; }

        public static int AbandonCount { get; set; }

        public static int VoteSumCount { get; set; }
    }
}
