/*
 * Plain data record for one conference member with no logic: identity and personal details, seat,
 * unit, attendance and vote fields, all settable properties that start unset.
 */
namespace DCS_100.MyInformations
{
    /// <summary>
    /// One member of a conference, as DatabaseOperator.InsertNewMemberRecord stores it.
    /// </summary>
    public class MemberInformation
    {
        public int No { get; set; }

        public string Name { get; set; }

        public int Gender { get; set; }

        public int MemberType { get; set; }

        public string EthnicGroup { get; set; }

        public string Department { get; set; }

        public string Position { get; set; }

        public string Contact { get; set; }

        public string PicturePath { get; set; }

        public string SeatNumber { get; set; }

        public string UnitID { get; set; }

        public string Attendance { get; set; }

        public string VoteID { get; set; }
    }
}
