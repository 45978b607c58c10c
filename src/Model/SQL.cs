/*
 * Holds as constants the SQLite text that the database layer is built from: the connection string,
 * fixed table names, per-conference suffixes, column definitions, and templates whose {n} slots
 * take identifiers or fragments. Templates nest: CreateTable takes a TableInfo_ list, InsertRecord
 * takes an Insert*Info fragment, and UpdateRow, DeleteRow and SelectAppointedRecord take a
 * condition built from Equation_Number or Equation_Text.
 */
namespace DCS_100.Model
{
    /// <summary>
    /// Table names, column lists and the statement templates that DatabaseOperator fills with string.Format.
    /// Text values are never formatted in: @0, @1, ... are parameters that DatabaseOperator binds in order.
    /// </summary>
    public static class SQL
    {
        /// <summary>
        /// {0} takes the data source; for example, a database file path "conf.db" gives "Data
        /// Source=conf.db".
        /// </summary>
        public const string ConnectionCommand = "Data Source={0}";

        public const string Table_Users = "Users";
        public const string Table_Conferences = "Conferences";
        public const string Table_Members = "AllMembers";
        public const string Table_FRMembers = "FRMembers";
        public const string Table_FRConference = "FRConference";
        public const string Table_FRConferenceMember = "FRConferenceMember";
        public const string Table_FRConferenceResult = "FRConferenceResult";
        public const string Table_FRConferenceAttendance = "FRConferenceAttendance";
        public const string Table_FRConferenceFiles = "FRConferenceFiles";

        // A conference's own tables are its name plus these.
        public const string Table_ConferenceMemberSuffix = "_Members";
        /// <summary>
        /// For a conference named Board these give Board_Members, Board_Result, Board_Attendance
        /// and Board_Files; the brackets in the templates let such names contain spaces.
        /// </summary>
        public const string Table_ConferenceResultSuffix = "_Result";
        public const string Table_ConferenceAttendanceSuffix = "_Attendance";
        public const string Table_ConferenceFilesSuffix = "_Files";

        public const string TableInfo_Users = "[UserID] INTEGER PRIMARY KEY AUTOINCREMENT, [Name] TEXT NOT NULL, [Password] TEXT, [PermissionLevel] INTEGER";
        public const string TableInfo_Conferences = "[ConferenceID] INTEGER PRIMARY KEY AUTOINCREMENT, [Name] TEXT NOT NULL, [Password] TEXT, [Date] TEXT, [Order] INTEGER, "
            + "[ConferenceMember] TEXT, [ConferenceResult] TEXT, [ConferenceAttendance] TEXT, [ConferenceFiles] TEXT, [TotalMember] INTEGER DEFAULT 0, [Attendances] INTEGER DEFAULT 0";
        public const string TableInfo_Members = "[ID] INTEGER PRIMARY KEY AUTOINCREMENT, [Name] TEXT, [BirthDate] TEXT, [Gender] INTEGER, [Address] TEXT, [HomePhone] TEXT, "
            + "[Notes] TEXT, [PicturePath] TEXT, [MemberType] INTEGER";
        // ID is an AllMembers ID when added by InsertNewMemberToConference; adding one twice is ignored.
        public const string TableInfo_NewConferenceMember = "[ID] INTEGER PRIMARY KEY ON CONFLICT IGNORE, [No] INTEGER, [Name] TEXT, [Gender] INTEGER, [EthnicGroup] TEXT, "
            + "[Department] TEXT, [Position] TEXT, [Contact] TEXT, [PicturePath] TEXT, [SeatNumber] TEXT, [UnitID] TEXT, [Attendance] TEXT, [VoteID] TEXT, [MemberType] INTEGER";
        /// <summary>
        /// Total to Result are not in InsertResultInfo, so a new result row starts with all counts
        /// at 0.
        /// </summary>
        public const string TableInfo_ConferenceResult = "[ResultName] TEXT, [Type] INTEGER, [PreparationSlogan] TEXT, [StartSlogan] TEXT, [StopSlogan] TEXT, [VoteTime] INTEGER, "
            + "[VoteIndex] INTEGER, [Total] INTEGER DEFAULT 0, [Agree] INTEGER DEFAULT 0, [Disagree] INTEGER DEFAULT 0, [Abandon] INTEGER DEFAULT 0, [Result] INTEGER DEFAULT 0";
        /// <summary>
        /// There are no defaults here: InsertAttendanceInfo supplies all eight columns.
        /// </summary>
        public const string TableInfo_ConferenceAttendance = "[Type] INTEGER, [Result] INTEGER, [PreparationSlogan] TEXT, [StartSlogan] TEXT, [StopSlogan] TEXT, "
            + "[SignInTime] INTEGER, [Total] INTEGER, [Attendance] INTEGER";
        public const string TableInfo_ConferenceFiles = "[FileName] TEXT, [Type] INTEGER, [FilePath] TEXT";

        /// <summary>
        /// For example, CreateTable with "Board_Files" and TableInfo_ConferenceFiles gives CREATE
        /// TABLE [Board_Files] ([FileName] TEXT, [Type] INTEGER, [FilePath] TEXT).
        /// </summary>
        public const string CreateTable = "CREATE TABLE [{0}] ({1})";
        /// <summary>
        /// IF EXISTS makes dropping an absent table a no-op instead of an error.
        /// </summary>
        public const string DropTable = "DROP TABLE IF EXISTS [{0}]";
        public const string AlterTableName = "ALTER TABLE [{0}] RENAME TO [{1}]";

        public const string InsertRecord = "INSERT INTO [{0}] {1}";
        public const string InsertConferenceInfo = "([Name], [Password], [Date], [Order], [ConferenceMember], [ConferenceResult], [ConferenceAttendance], [ConferenceFiles]) "
            + "VALUES (@0, @1, @2, @3, @4, @5, @6, @7)";
        public const string InsertMemberInfo = "([Name], [BirthDate], [Gender], [Address], [HomePhone], [Notes], [PicturePath], [MemberType]) "
            + "VALUES (@0, @1, @2, @3, @4, @5, @6, @7)";
        public const string InsertNewMemberInfo = "([No], [Name], [Gender], [EthnicGroup], [Department], [Position], [Contact], [PicturePath], [SeatNumber], [UnitID], "
            + "[Attendance], [VoteID], [MemberType]) VALUES (@0, @1, @2, @3, @4, @5, @6, @7, @8, @9, @10, @11, @12)";
        /// <summary>
        /// The ID is formatted into the text as {0}, not bound as a parameter, so it has to be a
        /// number.
        /// </summary>
        public const string InsertConferenceMember = "([ID]) VALUES ({0})";
        public const string InsertUserInfo = "([Name], [Password], [PermissionLevel]) VALUES (@0, @1, @2)";
        public const string InsertResultInfo = "([ResultName], [Type], [PreparationSlogan], [StartSlogan], [StopSlogan], [VoteTime], [VoteIndex]) "
            + "VALUES (@0, @1, @2, @3, @4, @5, @6)";
        public const string InsertAttendanceInfo = "([Type], [Result], [PreparationSlogan], [StartSlogan], [StopSlogan], [SignInTime], [Total], [Attendance]) "
            + "VALUES (@0, @1, @2, @3, @4, @5, @6, @7)";
        public const string InsertFileInfo = "([FileName], [Type], [FilePath]) VALUES (@0, @1, @2)";
        /// <summary>
        /// SELECT * copies columns by position, so both tables need the same columns in the same
        /// order.
        /// </summary>
        public const string InsertFRWithoutSelected = "INSERT INTO [{0}] SELECT * FROM [{1}]";
        public const string InsertFRWithSelected = "INSERT INTO [{0}] SELECT * FROM [{1}] WHERE [Name] = @0";

        public const string Equation_Number = "[{0}] = {1}";
        public const string Equation_Text = "[{0}] = @{1}";
        public const string UpdateRow = "UPDATE [{0}] SET {1} WHERE {2}";
        /// <summary>
        /// Bind the values in the order Name, Password, PermissionLevel, then the UserID of the row
        /// to change.
        /// </summary>
        public const string UpdateUserInfo = "UPDATE [" + Table_Users + "] SET [Name] = @0, [Password] = @1, [PermissionLevel] = @2 WHERE [UserID] = @3";
        public const string DeleteRow = "DELETE FROM [{0}] WHERE {1}";

        public const string SelectAllRecord = "SELECT * FROM [{0}]";
        public const string SelectAppointedRecord = "SELECT * FROM [{0}] WHERE {1}";
        /// <summary>
        /// Unlike the other templates, here {0} is the column list and {1} the table.
        /// </summary>
        public const string SelectColumnRecord = "SELECT {0} FROM [{1}]";
        // The AllMembers rows whose IDs a conference's member table holds.
        public const string SelectConferenceMember = "SELECT * FROM [" + Table_Members + "] WHERE [ID] IN (SELECT [ID] FROM [{0}])";
    }
}
