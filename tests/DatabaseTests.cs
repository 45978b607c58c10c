/*
 * Exercises DatabaseOperator on one database file created in a fresh temporary folder: the tables
 * and administrator a first open makes, user rows, the four tables of a conference through insert,
 * update, rename and drop, and members joined to conferences and copied into the FR tables. The
 * three tests share the static Db and so one database, so each uses its own user and conference
 * names and checks table lists with Superset, which allows tables other tests leave behind. Values
 * are read back as stored, which is why integer columns are compared as long or through Int.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using DCS_100.Model;
using DCS_100.MyDatas;
using DCS_100.MyInformations;
using Xunit;

namespace Program.Tests
{
    // DatabaseOperator is a process-wide singleton that opens DCSConference.db3 in the current
    // directory, so the folder is set once, before the first open, and restored afterwards.
    [Collection("Device")]
    public class DatabaseTests
    {
        /// <summary>
        /// A new GUID-named folder, so the first open finds no database there and has to create the
        /// file the first test looks for.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "dbtests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Static initializers run in textual order, so Folder is set before Open uses it; placing
        /// Db above Folder would hand null to Directory.CreateDirectory, which throws.
        /// </summary>
        private static readonly DatabaseOperator Db = Open();

        private static DatabaseOperator Open()
        {
            Directory.CreateDirectory(Folder);
            string old = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Folder;
            try
            {
                return DatabaseData.SystemDatabase;
            }
            finally
            {
                // Restored even if the open throws, so the working directory for the rest of the
                // run is unchanged.
                Environment.CurrentDirectory = old;
            }
        }

        /// <summary>
        /// Assert.Single fails on zero or several rows and returns the one row, so every lookup
        /// through it also asserts that the key matched exactly one row.
        /// </summary>
        private static DataRow Single(DataTable table)
        {
            return Assert.Single(table.Rows.Cast<DataRow>());
        }

        // A conference row's four own table names, in suffix order.
        private static object[] OwnTables(DataRow conference)
        {
            return new[] { "ConferenceMember", "ConferenceResult", "ConferenceAttendance", "ConferenceFiles" }.Select(c => conference[c]).ToArray();
        }

        /// <summary>
        /// Integer columns come back as long (see the 2L and 1L in the row arrays below), so they
        /// are converted first; Assert.Equal(5, row[column]) would compare an int with a boxed long
        /// and fail.
        /// </summary>
        private static int Int(DataRow row, string column)
        {
            return Convert.ToInt32(row[column]);
        }

        [Fact]
        public void FirstOpenMakesTablesAndAdministrator_UsersAreKeptByName()
        {
            Assert.True(File.Exists(Path.Combine(Folder, "DCSConference.db3")));
            // Superset rather than equality, since the file may also hold the tables of
            // conferences other tests create.
            Assert.Superset(new[] { "Users", "Conferences", "AllMembers", "FRMembers", "FRConference", "FRConferenceMember",
                "FRConferenceResult", "FRConferenceAttendance", "FRConferenceFiles" }.ToHashSet(), Db.GetAllTableName().ToHashSet());

            DataRow admin = Single(Db.Select(SQL.Table_Users, "UserID", 1));
            Assert.Equal("Adminstrator", admin["Name"]);
            Assert.Equal("password", admin["Password"]);
            Assert.Equal(1, Int(admin, "PermissionLevel"));

            // A name already present is refused whatever the password, as the second O'Hara insert
            // shows too.
            Assert.False(Db.InsertNewUser("Adminstrator", "other", "2"));
            // Quotes in names and passwords are kept as typed.
            Assert.True(Db.InsertNewUser("O'Hara", "it's", "3"));
            Assert.False(Db.InsertNewUser("O'Hara", "pw2", "3"));
            // InsertNewUser reports only success or failure, so the new UserID is looked up by
            // name.
            int id = Int(Single(Db.Select(SQL.Table_Users, "Name", "O'Hara")), "UserID");
            Assert.Equal("it's", Single(Db.Select(SQL.Table_Users, "UserID", id))["Password"]);

            Db.UpdateUserInfo(id, "O'Hara2", "don't tell", 5);
            DataRow user = Single(Db.Select(SQL.Table_Users, "UserID", id));
            Assert.Equal("O'Hara2", user["Name"]);
            Assert.Equal("don't tell", user["Password"]);
            Assert.Equal(5, Int(user, "PermissionLevel"));

            Db.DeleteRowFromAllUserTable(id);
            Assert.Empty(Db.Select(SQL.Table_Users, "UserID", id).Rows);
            // The administrator row is still there and single, so the delete removed only the
            // given ID.
            Single(Db.Select(SQL.Table_Users, "Name", "Adminstrator"));
        }

        [Fact]
        public void ConferenceKeepsItsRecords_RenamedAndDropped()
        {
            const string name = "Bob's Meet";
            string[] suffixes = { "_Members", "_Result", "_Attendance", "_Files" };
            Assert.True(Db.CreateConferenceMemberTable(name, "2024-05-01", "p'w", "2"));
            // A second create under the same name fails even with other values, and the first
            // row's date, password and order stay, as checked next.
            Assert.False(Db.CreateConferenceMemberTable(name, "2025-01-01", "other", "3"));
            Assert.Superset(suffixes.Select(s => name + s).ToHashSet(), Db.GetAllTableName().ToHashSet());

            DataRow conference = Single(Db.Select(SQL.Table_Conferences, "Name", name));
            Assert.Equal("p'w", conference["Password"]);
            Assert.Equal("2024-05-01", conference["Date"]);
            Assert.Equal(2, Int(conference, "Order"));
            Assert.Equal(suffixes.Select(s => name + s).ToArray(), OwnTables(conference));
            Assert.Contains(Db.SelectAllConferencePassword().Rows.Cast<DataRow>(), r => (string)r["Name"] == name && (string)r["Password"] == "p'w");

            // UpdateRecord takes the table, the key column and key value, then the column to set
            // and its value; both counts then show in the basic-information query.
            Db.UpdateRecord(SQL.Table_Conferences, "Name", name, "TotalMember", 12);
            Db.UpdateRecord(SQL.Table_Conferences, "Name", name, "Attendances", 9);
            DataRow basic = Db.SelectAllConferenceBasicInformation().Rows.Cast<DataRow>().Single(r => (string)r["Name"] == name);
            Assert.Equal(12, Int(basic, "TotalMember"));
            Assert.Equal(9, Int(basic, "Attendances"));
            Assert.Equal("2024-05-01", basic["Date"]);

            Db.InsertNewAttendance(name + "_Attendance", 0, 0, 5, 12, 5, "p", "s", "e");
            Db.InsertNewAttendance(name + "_Attendance", 1, 2, 10, 12, 9, "p2", "It's time", "e2");
            // Only the second insert's row remains, so it replaced the first. Its arguments 1, 2,
            // 10, 12, 9, "p2", "It's time", "e2" come back as 2, 1, the three strings, then 10,
            // 12, 9: the columns are not in parameter order.
            DataRow attendance = Single(Db.SelectAllRecord(name + "_Attendance"));
            Assert.Equal(new object[] { 2L, 1L, "p2", "It's time", "e2", 10L, 12L, 9L }, attendance.ItemArray);

            Assert.True(Db.InsertNewFile(name + "_Files", "agenda.pptx", 1, "/Bob's/agenda.pptx"));
            // A file name already in the table is refused, and the first row's order and path
            // stay.
            Assert.False(Db.InsertNewFile(name + "_Files", "agenda.pptx", 2, "/y/agenda.pptx"));
            Assert.Equal(new object[] { "agenda.pptx", 1L, "/Bob's/agenda.pptx" }, Single(Db.SelectAllRecord(name + "_Files")).ItemArray);

            Assert.True(Db.InsertNewResultOfVote(name + "_Result", "Budget", 60, 3, "prep", "start", "stop", 1));
            // A result name already present is refused, so nothing holding the value 4 is stored.
            Assert.False(Db.InsertNewResultOfVote(name + "_Result", "Budget", 30, 4));
            Db.UpdateConferenceResult(name + "_Result", 3, 12, 7, 3, 2, 1);
            // No row holds 4, so this call changes nothing; the call before matched the row
            // holding 3 and set its last five columns to 12, 7, 3, 2, 1, as the row array shows.
            Db.UpdateConferenceResult(name + "_Result", 4, 1, 1, 1, 1, 0);
            Assert.Equal(new object[] { "Budget", 1L, "prep", "start", "stop", 60L, 3L, 12L, 7L, 3L, 2L, 1L },
                Single(Db.SelectAllRecord(name + "_Result")).ItemArray);

            // Renaming moves all four tables to the new prefix and rewrites the Conferences row
            // with their new names, keeping its counts and the rows inside the tables.
            Db.AlterConference(name, "Meet2");
            string[] tables = Db.GetAllTableName();
            Assert.DoesNotContain(tables, t => t.StartsWith(name + "_"));
            Assert.Superset(suffixes.Select(s => "Meet2" + s).ToHashSet(), tables.ToHashSet());
            Assert.Empty(Db.Select(SQL.Table_Conferences, "Name", name).Rows);
            conference = Single(Db.Select(SQL.Table_Conferences, "Name", "Meet2"));
            Assert.Equal(suffixes.Select(s => "Meet2" + s).ToArray(), OwnTables(conference));
            Assert.Equal(12, Int(conference, "TotalMember"));
            Assert.Equal(1, Db.TableAllRecordCount("Meet2_Files"));

            Db.DropConference("Meet2");
            Assert.DoesNotContain(Db.GetAllTableName(), t => t.StartsWith("Meet2"));
            Assert.Empty(Db.Select(SQL.Table_Conferences, "Name", "Meet2").Rows);
        }

        [Fact]
        public void MembersJoinConferences_FRTablesArePreparedFromThem()
        {
            const string name = "Ann's Assembly";
            string members = name + SQL.Table_ConferenceMemberSuffix;
            Assert.True(Db.CreateConferenceMemberTable(name, "2024-06-01", "", "1"));
            Assert.True(Db.CreateConferenceMemberTable("Spare", "2024-06-02", "", "2"));

            Db.InsertNewMemberRecord("Ann", "1970-01-02", "Road 1", "555", "chair", 1, "ann.png", 2);
            Db.InsertNewMemberRecord("Bob", "1980-03-04", memberType: 1);
            DataRow ann = Single(Db.Select(SQL.Table_Members, "Name", "Ann"));
            Assert.Equal(new object[] { "1970-01-02", 1L, "Road 1", "555", "chair", "ann.png", 2L },
                new[] { "BirthDate", "Gender", "Address", "HomePhone", "Notes", "PicturePath", "MemberType" }.Select(c => ann[c]).ToArray());
            int annId = Int(ann, "ID");

            Db.UpdateMemberPictureRecord(annId, "Ann's new.png");
            Assert.Equal("Ann's new.png", Single(Db.SelectMember(annId))["PicturePath"]);

            Db.InsertNewMemberToConference(members, annId);
            Db.InsertNewMemberToConference(members, annId);
            // Ann was added twice, yet one row comes back. Name and picture come from the member
            // list, so the picture set above shows here.
            DataRow joined = Single(Db.SelectConferenceMembers(members));
            Assert.Equal("Ann", joined["Name"]);
            Assert.Equal("Ann's new.png", joined["PicturePath"]);

            MemberInformation info = new MemberInformation
            {
                No = 7, Name = "Cid O'Neil", Gender = 1, MemberType = 3, EthnicGroup = "E", Department = "D", Position = "P",
                Contact = "C", PicturePath = "c.png", SeatNumber = "A3", UnitID = "U9", Attendance = "1", VoteID = "V2"
            };
            // This overload writes the MemberInformation fields straight into the conference
            // table, not into the member list; SelectNewMember then finds the row by its No, 7.
            Db.InsertNewMemberRecord(info, members);
            DataRow cid = Single(Db.SelectNewMember(members, "7"));
            // Skip(1) leaves out the first column, which the info does not set; MemberType comes
            // last and Attendance stays the string "1".
            Assert.Equal(new object[] { 7L, "Cid O'Neil", 1L, "E", "D", "P", "C", "c.png", "A3", "U9", "1", "V2", 3L }, cid.ItemArray.Skip(1).ToArray());
            Assert.Equal("Cid O'Neil", Single(Db.Select(members, "SeatNumber", "A3"))["Name"]);

            // Ann has MemberType 2 and Bob 1; a single Bob row after the second call shows that it
            // replaced what the first call wrote instead of adding to it.
            Db.PrepareFRMembersTable(2);
            Db.PrepareFRMembersTable(1);
            Assert.Equal("Bob", Single(Db.SelectAllRecord(SQL.Table_FRMembers))["Name"]);

            Assert.True(Db.InsertNewResultOfVote(name + "_Result", "R1", 30, 1));
            Db.InsertNewAttendance(name + "_Attendance", 1, 0, 5, 2, 1);
            Assert.True(Db.InsertNewFile(name + "_Files", "f.pdf", 0, "/f.pdf"));
            // Called twice while a second conference exists, yet FRConference ends with one row:
            // each call leaves only the named conference there.
            Db.PrepareFRConferenceTable(name);
            Db.PrepareFRConferenceTable(name);
            Db.PrepareFRConferenceMemberTable(members);
            Db.PrepareFRConferenceResultTable(name + "_Result");
            Db.PrepareFRConferenceAttendanceTable(name + "_Attendance");
            Db.PrepareFRConferenceFilesTable(name + "_Files");
            Assert.Equal(members, Single(Db.SelectAllRecord(SQL.Table_FRConference))["ConferenceMember"]);
            // Two rows are copied: Cid's, and Ann's added by ID, which has no Name of its own in
            // this table and reads as an empty string; the join supplied her name earlier.
            Assert.Equal(new[] { "Cid O'Neil", "" }, Db.SelectAllRecord(SQL.Table_FRConferenceMember).Rows.Cast<DataRow>()
                .Select(r => r["Name"] as string ?? "").OrderByDescending(n => n).ToArray());
            Assert.Equal("R1", Single(Db.SelectAllRecord(SQL.Table_FRConferenceResult))["ResultName"]);
            // Total is the fourth number passed to InsertNewAttendance above, 2.
            Assert.Equal(2, Int(Single(Db.SelectAllRecord(SQL.Table_FRConferenceAttendance)), "Total"));
            Assert.Equal("/f.pdf", Single(Db.SelectAllRecord(SQL.Table_FRConferenceFiles))["FilePath"]);

            // One row is matched by Name and the other by ID, leaving the conference table empty.
            Db.DeleteRow(members, "Name", "Cid O'Neil");
            Db.DeleteRow(members, "ID", annId);
            Assert.Equal(0, Db.TableAllRecordCount(members));
            // This removes Ann from the member list; DeleteAllRecord then clears what is left
            // there, Bob's row.
            Db.DeleteRowFromAllMemberTable(annId);
            Assert.Empty(Db.SelectMember(annId).Rows);
            Db.DeleteAllRecord(SQL.Table_Members);
            Assert.Equal(0, Db.TableAllRecordCount(SQL.Table_Members));
            // Both conferences are dropped, so none of this test's conference tables stay in the
            // shared file.
            Db.DropConference(name);
            Db.DropConference("Spare");
        }
    }
}
