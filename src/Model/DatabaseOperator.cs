/*
 * Manages one SQLite database file for a conference system: it creates the file, opens one shared
 * connection and builds the fixed tables, then serves inserts, queries, updates, renames and
 * deletes. GetInstance must come first, because it runs file creation, connection, table setup and
 * seeding of an administrator user in that order before returning the single instance. Each method
 * builds a SQLiteCommand on the shared _MySQLiteConnection from an SQL template filled by
 * string.Format, and some also bind values as @0, @1, ... through AddValues. Each conference has a
 * row in the conferences table plus four tables named after it with fixed suffixes, which the
 * create, drop and rename methods keep in step. The FR tables are working copies that the Prepare
 * methods empty and refill from a chosen source.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DCS_100.MyInformations;
using System.IO;
using System.Data.SQLite;
using DCS_100.Model;

namespace DCS_100.Model
{
    /// <summary>
    /// Singleton data-access class; every public method runs on the one connection opened in
    /// GetInstance, so callers share a single open database handle.
    /// </summary>
    public class DatabaseOperator
    {
        #region -- 成员变量 --
        /// <summary>
        /// Shared connection used by every command in the class; it is set only when
        /// ConnectDatabase finds the file can be opened exclusively, and is otherwise left
        /// unassigned.
        /// </summary>
        public SQLiteConnection _MySQLiteConnection { get; set; }
        /// <summary>
        /// Relative file name, so File.Exists, CreateFile and the connection string all resolve it
        /// against the process's current working directory.
        /// </summary>
        private string _MyDatabaseName = @"DCSConference.db3";

        #endregion

        #region -- 单例模式 --
        /// <summary>
        /// The single instance, created lazily on the first GetInstance call and kept for the life
        /// of the process.
        /// </summary>
        private static DatabaseOperator _DatabaseOperator = null;
        /// <summary>
        /// Lock object that serialises first-time construction so two threads cannot both see null
        /// and build two instances.
        /// </summary>
        private static object _LockObject = new object();

        /// <summary>
        /// Private so the only way to get an instance is GetInstance, which also runs the setup
        /// steps the other methods depend on.
        /// </summary>
        private DatabaseOperator()
        {
        }

        /// <summary>
        /// Returns the shared instance, building and initialising it on the first call only; later
        /// calls just take the lock and return the existing object.
        /// </summary>
        public static DatabaseOperator GetInstance()
        {
            // The whole check-and-create runs under the lock, so setup finishes before any other
            // thread can receive the instance.
            lock (_LockObject)
            {
                if (_DatabaseOperator == null)
                {
                    _DatabaseOperator = new DatabaseOperator();

                    // The order matters: the file must exist before ConnectDatabase opens it, the
                    // connection must be open before InitialTables queries sqlite_master, and the
                    // users table must exist before ConfirmRecord and InsertNewUser touch it.
                    _DatabaseOperator.CreateDatabase();
                    _DatabaseOperator.ConnectDatabase();
                    _DatabaseOperator.InitialTables();

                    // Seeds an administrator account with permission level "1" only when no user
                    // with that exact name exists, so restarting the program does not add
                    // duplicates.
                    if (!_DatabaseOperator.ConfirmRecord("Name", "Adminstrator", SQL.Table_Users))
                        _DatabaseOperator.InsertNewUser("Adminstrator", "password", "1");

                }

                return _DatabaseOperator;
            }
        }

        #endregion

        #region -- 数据库操作 --
        /// <summary>
        /// 判断数据库是否存在，如果不存在则创建数据库
        /// </summary>
        private void CreateDatabase()
        {

            // An existing file that cannot be opened exclusively ends the whole process with exit
            // code -1 before any connection is attempted; a missing file is created empty instead.
            if (File.Exists(_MyDatabaseName))
            {
                if (!MyFileOperator.CanOpenExclusively(_MyDatabaseName))
                    System.Environment.Exit(-1);
            }
            else
            {
                // CreateFile writes a zero-length file; the tables are added later by
                // InitialTables through the connection.
                SQLiteConnection.CreateFile(_MyDatabaseName);
            }
        }

        /// <summary>
        /// 连接数据库
        /// </summary>
        private void ConnectDatabase()
        {

            // Checks exclusive access again just before opening; if the check fails, no connection
            // object is assigned.
            if (MyFileOperator.CanOpenExclusively(_MyDatabaseName))
            {
                // The connection string comes from the SQL.ConnectionCommand template with the
                // database file name inserted at {0}.
                _MySQLiteConnection = new SQLiteConnection(string.Format(SQL.ConnectionCommand, _MyDatabaseName));
                _MySQLiteConnection.Open();
            }

        }

        /// <summary>
        /// Binds the values to @0, @1, ... in order. Null is bound as an empty text.
        /// </summary>
        private static void AddValues(SQLiteCommand command, params object[] values)
        {
            // Parameter names are positional: for values ("A", null, 3) this binds @0="A", @1=""
            // and @2=3, so callers must pass values in the same order as the @n placeholders in
            // the SQL template they use.
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@" + i, values[i] ?? "");
        }

        #endregion

        #region -- 初始化数据库 --
        /// <summary>
        /// 创建默认的数据库和表格
        /// </summary>
        private void InitialTables()
        {
            // Each fixed table is created only if sqlite_master does not list it yet, so running
            // this on an existing database leaves its tables and data untouched.
            if (!ConfirmTableExistence(SQL.Table_Conferences))
            {
                SQLiteCommand command = new SQLiteCommand(string.Format(SQL.CreateTable, SQL.Table_Conferences, SQL.TableInfo_Conferences), _MySQLiteConnection);
                command.ExecuteNonQuery();
            }

            if (!ConfirmTableExistence(SQL.Table_Members))
            {
                SQLiteCommand command = new SQLiteCommand(string.Format(SQL.CreateTable, SQL.Table_Members, SQL.TableInfo_Members), _MySQLiteConnection);
                command.ExecuteNonQuery();
            }
            // The FR members table reuses the members schema, which keeps its columns in line with
            // the source for the SELECT * copy in PrepareFRMembersTable.
            if (!ConfirmTableExistence(SQL.Table_FRMembers))
            {
                SQLiteCommand command = new SQLiteCommand(string.Format(SQL.CreateTable, SQL.Table_FRMembers, SQL.TableInfo_Members), _MySQLiteConnection);
                command.ExecuteNonQuery();
            }

            if (!ConfirmTableExistence(SQL.Table_Users))
            {
                SQLiteCommand command = new SQLiteCommand(string.Format(SQL.CreateTable, SQL.Table_Users, SQL.TableInfo_Users), _MySQLiteConnection);
                command.ExecuteNonQuery();
            }

            // The FR conference table reuses the conferences schema, so PrepareFRConferenceTable
            // can copy a conference row straight into it.
            if (!ConfirmTableExistence(SQL.Table_FRConference))
            {
                SQLiteCommand command = new SQLiteCommand(string.Format(SQL.CreateTable, SQL.Table_FRConference, SQL.TableInfo_Conferences), _MySQLiteConnection);
                command.ExecuteNonQuery();
            }

            // The remaining FR tables reuse the per-conference member, result, attendance and file
            // schemas, matching the tables their Prepare methods copy from.
            if (!ConfirmTableExistence(SQL.Table_FRConferenceMember))
            {
                SQLiteCommand command = new SQLiteCommand(string.Format(SQL.CreateTable, SQL.Table_FRConferenceMember, SQL.TableInfo_NewConferenceMember), _MySQLiteConnection);
                command.ExecuteNonQuery();
            }

            if (!ConfirmTableExistence(SQL.Table_FRConferenceResult))
            {
                SQLiteCommand command = new SQLiteCommand(string.Format(SQL.CreateTable, SQL.Table_FRConferenceResult, SQL.TableInfo_ConferenceResult), _MySQLiteConnection);
                command.ExecuteNonQuery();
            }

            if (!ConfirmTableExistence(SQL.Table_FRConferenceAttendance))
            {
                SQLiteCommand command = new SQLiteCommand(string.Format(SQL.CreateTable, SQL.Table_FRConferenceAttendance, SQL.TableInfo_ConferenceAttendance), _MySQLiteConnection);
                command.ExecuteNonQuery();
            }

            if (!ConfirmTableExistence(SQL.Table_FRConferenceFiles))
            {
                SQLiteCommand command = new SQLiteCommand(string.Format(SQL.CreateTable, SQL.Table_FRConferenceFiles, SQL.TableInfo_ConferenceFiles), _MySQLiteConnection);
                command.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// 判断指定表格是否存在
        /// </summary>
        /// <param name="tableName">表格名</param>
        private bool ConfirmTableExistence(string tableName)
        {
            //获取sqlite所有表名
            SQLiteCommand confirmTableExistCommand = new SQLiteCommand(string.Format("SELECT COUNT(*) FROM sqlite_master where type='table' and name='{0}'", tableName), _MySQLiteConnection);
            // COUNT(*) over sqlite_master rows of type 'table' with this exact name is 0 or 1, so
            // any nonzero count means the table exists.
            if (Convert.ToInt32(confirmTableExistCommand.ExecuteScalar()) == 0) //表不存在
            {
                return false;
            }
            return true;
        }
        #endregion

        #region -- 新建表格 --
        /// <summary>
        /// 新建某一个会议
        /// </summary>
        /// <param name="tableName">会议名</param>
        /// <param name="date">会议日期</param>
        /// <param name="password">会议密码</param>
        /// <param name="order">会议顺序</param>
        /// <returns>返回是否成功建立表格</returns>
        public bool CreateConferenceMemberTable(string tableName, string date, string password, string order)
        {
            //判断会议是否存在
            if (ConfirmRecord("Name", tableName, SQL.Table_Conferences))
                return false;


            // Each conference gets four tables whose names are the conference name plus a fixed
            // suffix; DropConference and AlterConference rebuild the same names from the same
            // suffixes, so the suffixes must stay consistent across all three.
            string conferenceMemberName = tableName + SQL.Table_ConferenceMemberSuffix;
            string conferenceResultName = tableName + SQL.Table_ConferenceResultSuffix;
            string conferenceAttendanceName = tableName + SQL.Table_ConferenceAttendanceSuffix;
            string conferenceFilesName = tableName + SQL.Table_ConferenceFilesSuffix;

            // The conference row is written before the four tables are created, and it records all
            // four table names so readers can find them from the conferences table.
            this.InsertNewConferenceRecord(tableName, date, password, order, conferenceMemberName, conferenceResultName, conferenceAttendanceName, conferenceFilesName);

            // All four tables are created unconditionally; the duplicate-name check above is the
            // only guard against a name that is already taken.
            SQLiteCommand CreateConferenceMemberCommand = new SQLiteCommand(string.Format(SQL.CreateTable, conferenceMemberName, SQL.TableInfo_NewConferenceMember), _MySQLiteConnection);
            CreateConferenceMemberCommand.ExecuteNonQuery();

            SQLiteCommand CreateConferenceResultCommand = new SQLiteCommand(string.Format(SQL.CreateTable, conferenceResultName, SQL.TableInfo_ConferenceResult), _MySQLiteConnection);
            CreateConferenceResultCommand.ExecuteNonQuery();

            SQLiteCommand CreateConferenceAttendanceCommand = new SQLiteCommand(string.Format(SQL.CreateTable, conferenceAttendanceName, SQL.TableInfo_ConferenceAttendance), _MySQLiteConnection);
            CreateConferenceAttendanceCommand.ExecuteNonQuery();

            SQLiteCommand createConferenceFilesCommand = new SQLiteCommand(string.Format(SQL.CreateTable, conferenceFilesName, SQL.TableInfo_ConferenceFiles), _MySQLiteConnection);
            createConferenceFilesCommand.ExecuteNonQuery();

            // Returns true once the row and all four tables are created; returns false early,
            // changing nothing, when a conference with this name already exists.
            return true;
        }

        #endregion
        
        #region -- 插入记录 --

        #region -- 插入会议记录 --
        private void InsertNewConferenceRecord(string tableName, string date, string password, string order,
            string conferenceMemberName, string conferenceResultName, string conferenceAttendanceName, string conferenceFilesName)
        {

            SQLiteCommand InsertConferenceRecordCommand = new SQLiteCommand(string.Format(SQL.InsertRecord, SQL.Table_Conferences, SQL.InsertConferenceInfo), _MySQLiteConnection);
            AddValues(InsertConferenceRecordCommand, tableName, password, date, order, conferenceMemberName, conferenceResultName, conferenceAttendanceName, conferenceFilesName);
            InsertConferenceRecordCommand.ExecuteNonQuery();
        }

        #endregion

        #region -- 插入会议成员记录 --

        /// <summary>
        /// Inserts into the fixed members table; optional text fields default to the literal text
        /// "null", not an SQL NULL, and gender and member type default to 0.
        /// </summary>
        public void InsertNewMemberRecord(string name, string birthDate, string address = "null", string homePhone = "null", string notes = "null", int gender = 0,
            string picturePath = "null", int memberType = 0)
        {
            SQLiteCommand InsertMemberRecordCommand = new SQLiteCommand(string.Format(SQL.InsertRecord, SQL.Table_Members, SQL.InsertMemberInfo), _MySQLiteConnection);
            // The bind order (name, birth date, gender, address, phone, notes, picture path,
            // member type) has to match the placeholders in SQL.InsertMemberInfo, not the
            // parameter order of this signature.
            AddValues(InsertMemberRecordCommand, name, birthDate, gender, address, homePhone, notes, picturePath, memberType);
            InsertMemberRecordCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Unpacks a MemberInformation into the positional overload below, which writes the row
        /// into the given table instead of the fixed members table.
        /// </summary>
        public void InsertNewMemberRecord(MemberInformation memberInfo, string tableName)
        {
            InsertNewMemberRecord(memberInfo.No, memberInfo.Name, memberInfo.Gender, memberInfo.MemberType,
                memberInfo.EthnicGroup, memberInfo.Department, memberInfo.Position, memberInfo.Contact, memberInfo.PicturePath,
                memberInfo.SeatNumber, memberInfo.UnitID, memberInfo.Attendance, memberInfo.VoteID, tableName);
        }

        /// <summary>
        /// Inserts one member row into any member-shaped table named by tableName; optional text
        /// fields default to empty strings.
        /// </summary>
        public void InsertNewMemberRecord(int no,  string name, int gender, int memberType,string ethnicGroup = "", string department = "", string position = "",
            string contact = "", string picturePath = "", string seatNumber = "", string UnitID = "", string Attendance = "", string VoteID = "",string tableName = "")
        {
            SQLiteCommand InsertMemberRecordCommand = new SQLiteCommand(string.Format(SQL.InsertRecord, tableName, SQL.InsertNewMemberInfo), _MySQLiteConnection);
            // Thirteen values are bound as @0..@12 with memberType last, although it is the fourth
            // parameter of the signature; SQL.InsertNewMemberInfo depends on this order.
            AddValues(InsertMemberRecordCommand, no, name, gender, ethnicGroup, department, position,
                contact, picturePath, seatNumber, UnitID, Attendance, VoteID, memberType);
            InsertMemberRecordCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// 加入会议的成员
        /// </summary>
        /// <param name="tableName">会议表</param>
        /// <param name="memberID">成员ID</param>
        public void InsertNewMemberToConference(string tableName, int memberID)
        {
            // The member ID is written into the SQL text itself rather than bound, and that
            // fragment is then put into the InsertRecord template for the target table.
            string insertCommand = string.Format(SQL.InsertConferenceMember, memberID);

            SQLiteCommand InsertMemberRecordCommand = new SQLiteCommand(string.Format(SQL.InsertRecord, tableName, insertCommand), _MySQLiteConnection);
            InsertMemberRecordCommand.ExecuteNonQuery();
        }

        #endregion

        #region -- 新建用户记录 --
        /// <summary>
        /// 新建用户，以用户名为判断依据
        /// </summary>
        /// <param name="userName">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="permissionLevel">权限等级</param>
        /// <returns>成功则为真，否则为假</returns>
        public bool InsertNewUser(string userName, string password, string permissionLevel)
        {
            // User names are treated as unique: the insert runs only when no Users row has this
            // Name, and the method returns false for a duplicate without changing anything.
            if (!this.ConfirmRecord("Name", userName, SQL.Table_Users))
            {
                SQLiteCommand InsertUserInfoCommand = new SQLiteCommand(string.Format(SQL.InsertRecord, SQL.Table_Users, SQL.InsertUserInfo), _MySQLiteConnection);
                // Binds user name, password and permission level as @0, @1, @2 for
                // SQL.InsertUserInfo; the permission level is stored as the text passed in.
                AddValues(InsertUserInfoCommand, userName, password, permissionLevel);
                InsertUserInfoCommand.ExecuteNonQuery();
                return true;
            }
            return false;
        }// InsertNewUser()

        #endregion

        #region -- 新建结果记录 --
        /// <summary>
        /// 插入新的结果记录
        /// </summary>
        /// <param name="tableName">会议名</param>
        /// <param name="resultName">结果名</param>
        /// <param name="voteTime">投票时间</param>
        /// <param name="voteIndex">投票序号</param>
        /// <param name="preparationSlogan">等待标语</param>
        /// <param name="startSlogan">开始标语</param>
        /// <param name="stopSlogan">停止标语</param>
        /// <param name="type">会场大屏上执行的操作</param>
        /// <returns>成功则为真，否则为假</returns>
        public bool InsertNewResultOfVote(string tableName, string resultName, int voteTime = 0, int voteIndex = 0,
            string preparationSlogan = null, string startSlogan = null, string stopSlogan = null, int type = 0)
        {

            // ResultName serves as the key: a second result with the same name in the same table
            // is refused and false is returned.
            if (!ConfirmRecord("ResultName", resultName, tableName))
            {
                SQLiteCommand InsertResultInfoCommand = new SQLiteCommand(string.Format(SQL.InsertRecord, tableName, SQL.InsertResultInfo), _MySQLiteConnection);
                // The bind order differs from the signature (type comes second, vote time and
                // index last); null slogans become empty text through AddValues.
                AddValues(InsertResultInfoCommand, resultName, type, preparationSlogan, startSlogan,
                    stopSlogan, voteTime, voteIndex);
                InsertResultInfoCommand.ExecuteNonQuery();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 插入新的签到记录
        /// </summary>
        /// <param name="tableName">会议名</param>
        /// <param name="result">签到名</param>
        /// <param name="type">会场大屏上执行的操作</param>
        /// <param name="signInTime">签到时间</param>
        /// <param name="total">应到人数</param>
        /// <param name="attendance">实到人数</param>
        /// <param name="preparationSlogan">等待标语</param>
        /// <param name="startSlogan">开始标语</param>
        /// <param name="stopSlogan">停止标语</param>
        public void InsertNewAttendance(string tableName, int result, int type = 0, int signInTime = 0,
            int total = 0, int attendance = 0, string preparationSlogan = null, string startSlogan = null, string stopSlogan = null)
        {

            // Empties the target table before inserting, so after this call it holds exactly the
            // one attendance row written below.
            SQLiteCommand removeCommand = new SQLiteCommand(string.Format("DELETE FROM [{0}]", tableName), _MySQLiteConnection);
            removeCommand.ExecuteNonQuery();

            SQLiteCommand InsertAttendanceCommand = new SQLiteCommand(string.Format(SQL.InsertRecord, tableName, SQL.InsertAttendanceInfo), _MySQLiteConnection);
            // Values go in as type, result, three slogans, sign-in time, total and attendance to
            // fill @0..@7 of SQL.InsertAttendanceInfo; null slogans are stored as empty text.
            AddValues(InsertAttendanceCommand, type, result, preparationSlogan, startSlogan, stopSlogan, signInTime, total, attendance);
            InsertAttendanceCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// 插入新的文件记录
        /// </summary>
        /// <param name="tableName">会议名</param>
        /// <param name="fileName">文件名</param>
        /// <param name="type">文件类型</param>
        /// <param name="filePath">文件路径</param>
        /// <returns>真或假</returns>
        public bool InsertNewFile(string tableName, string fileName, int type = 0, string filePath = null)
        {

            // FileName acts as the key within this table; a repeated name returns false, and a
            // null file path is stored as empty text.
            if (!ConfirmRecord("FileName", fileName, tableName))
            {
                SQLiteCommand InsertFileCommand = new SQLiteCommand(string.Format(SQL.InsertRecord, tableName, SQL.InsertFileInfo), _MySQLiteConnection);
                AddValues(InsertFileCommand, fileName, type, filePath);
                InsertFileCommand.ExecuteNonQuery();
                return true;
            }
            else
                return false;
        }


        #endregion

        #endregion
        
        #region -- 查询 --

        /// <summary>
        /// Looks up rows in the given table whose No column equals the given text; it returns null
        /// rather than an empty table when either argument is null, empty or whitespace.
        /// </summary>
        public DataTable SelectNewMember(string tableName , string No){
            //参数不正确 返回空
            if (string.IsNullOrWhiteSpace(tableName) || string.IsNullOrWhiteSpace(No))
                return null;

            // The 0 passed to the Equation_Text template is the index of the parameter bound right
            // after, so the No value goes in as @0 rather than as SQL text.
            string whereCommand = string.Format(SQL.Equation_Text, "No", 0);

            SQLiteCommand selectCommand = new SQLiteCommand(string.Format(SQL.SelectAppointedRecord, tableName, whereCommand), _MySQLiteConnection);
            AddValues(selectCommand, No);
            SQLiteDataReader reader = selectCommand.ExecuteReader();

            //–数据存入DataTable
            DataTable table = new DataTable();
            // DataTable.Load reads the reader to its end; the result has one row per match and no
            // rows when nothing matches.
            table.Load(reader);

            return table;
        }


        /// <summary>
        /// 通过表名，查询的字段的、搜索的内容，在数据库中查找结果
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="selectType">查询字段</param>
        /// <param name="selectValue">搜索内容</param>
        /// <returns>DataTable类型</returns>
        public DataTable Select(string tableName, string selectType, string selectValue)
        {
            // The text overload compares the column with bound parameter @0, while the int
            // overload below writes the number into the SQL text through Equation_Number.
            string whereCommand = string.Format(SQL.Equation_Text, selectType, 0);

            SQLiteCommand selectCommand = new SQLiteCommand(string.Format(SQL.SelectAppointedRecord, tableName, whereCommand), _MySQLiteConnection);
            AddValues(selectCommand, selectValue);
            SQLiteDataReader reader = selectCommand.ExecuteReader();

            //–数据存入DataTable
            DataTable table = new DataTable();
            table.Load(reader);

            return table;
        }

        /// <summary>
        /// 通过表名，查询的字段的、搜索的内容，在数据库中查找结果
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="selectType">查询字段</param>
        /// <param name="selectValue">搜索内容</param>
        /// <returns>DataTable类型</returns>
        public DataTable Select(string tableName, string selectType, int selectValue)
        {
            // No parameters are bound here; selectValue becomes part of the WHERE clause as a
            // formatted number.
            string whereCommand = string.Format(SQL.Equation_Number, selectType, selectValue);

            SQLiteCommand selectCommand = new SQLiteCommand(string.Format(SQL.SelectAppointedRecord, tableName, whereCommand), _MySQLiteConnection);
            SQLiteDataReader reader = selectCommand.ExecuteReader();

            //–数据存入DataTable
            DataTable table = new DataTable();
            table.Load(reader);

            return table;
        }

        /// <summary>
        /// 查询指定表格的所有数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>DataTable类型</returns>
        public DataTable SelectAllRecord(string tableName)
        {
            // A null, empty or whitespace name returns null before any SQL runs; otherwise every
            // row of the table is returned.
            if (tableName == null) return null;

            if (string.IsNullOrWhiteSpace(tableName)) return null;

            SQLiteCommand selectCommand = new SQLiteCommand(string.Format(SQL.SelectAllRecord, tableName), _MySQLiteConnection);

            SQLiteDataReader reader = selectCommand.ExecuteReader();

            //–数据存入DataTable
            DataTable table = new DataTable();
            table.Load(reader);

            return table;
        }

        /// <summary>
        /// 通过表名，查询全部的记录条数
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>int类型</returns>
        public int TableAllRecordCount(string tableName)
        {
            // Gets the count by loading every row into a DataTable and taking Rows.Count, so a
            // table with 500 rows means 500 rows read; a blank or null name gives 0 with no query.
            if (tableName == null) return 0;

            if (string.IsNullOrWhiteSpace(tableName)) return 0;

            SQLiteCommand selectCommand = new SQLiteCommand(string.Format(SQL.SelectAllRecord, tableName), _MySQLiteConnection);
            SQLiteDataReader reader = selectCommand.ExecuteReader();

            //–数据存入DataTable
            DataTable table = new DataTable();
            table.Load(reader);

            return table.Rows.Count;
        }

        /// <summary>
        /// 查询会议参与成员
        /// </summary>
        /// <param name="tableName">会议表名</param>
        /// <returns>DataTable类型</returns>
        public DataTable SelectConferenceMembers(string tableName)
        {
            // SQL.SelectConferenceMember is filled with the conference member table name, and its
            // result is loaded into a DataTable.
            SQLiteCommand selectMembersCommand = new SQLiteCommand(string.Format(SQL.SelectConferenceMember, tableName), _MySQLiteConnection);

            SQLiteDataReader reader = selectMembersCommand.ExecuteReader();

            //–数据存入DataTable
            DataTable table = new DataTable();
            table.Load(reader);

            DataColumn column = null;
            // Looks for a column named exactly "ID:1" and removes only the first one found, so the
            // caller gets a single ID column; when no such column exists the table is returned as
            // loaded.
            foreach (DataColumn tableColumn in table.Columns)
            {
                if (tableColumn.ColumnName.Equals("ID:1"))
                {
                    column = tableColumn;
                    break;
                }

            }

            if (column != null)
                table.Columns.Remove(column);

            return table;
        }

        /// <summary>
        /// 得到成员详细信息
        /// </summary>
        /// <param name="memberID">成员ID</param>
        /// <returns>DataTable类型</returns>
        public DataTable SelectMember(int memberID)
        {

            // Looks up a member in the fixed members table by numeric ID written into the SQL
            // text; the result has no rows when no member has that ID.
            string whereCommand = string.Format(SQL.Equation_Number, "ID", memberID);

            SQLiteCommand selectCommand = new SQLiteCommand(string.Format(SQL.SelectAppointedRecord, SQL.Table_Members, whereCommand), _MySQLiteConnection);
            SQLiteDataReader reader = selectCommand.ExecuteReader();

            //–数据存入DataTable
            DataTable table = new DataTable();
            table.Load(reader);
            return table;
        }

        /// <summary>
        /// 查询所有会议目录及其密码
        /// </summary>
        /// <returns>DataTable类型</returns>
        public DataTable SelectAllConferencePassword()
        {
            // Only the Name and Password columns of every conference row are read, one row per
            // conference.
            string columnNames = "[Name],[Password]";

            SQLiteCommand selectCommand = new SQLiteCommand(string.Format(SQL.SelectColumnRecord, columnNames, SQL.Table_Conferences), _MySQLiteConnection);
            SQLiteDataReader reader = selectCommand.ExecuteReader();

            //–数据存入DataTable
            DataTable table = new DataTable();
            table.Load(reader);
            return table;

        }

        /// <summary>
        /// 返回所需的参数
        /// [ConferenceID], [Name], [Date], [TotalMember], [Attendances]
        /// </summary>
        /// <returns>DataTable类型</returns>
        public DataTable SelectAllConferenceBasicInformation()
        {

            // Reads five listed columns from every conference row; callers index the result by
            // these names, so they must match the conferences schema.
            string columnNames = "[ConferenceID], [Name], [Date], [TotalMember], [Attendances]";

            SQLiteCommand selectCommand = new SQLiteCommand(string.Format(SQL.SelectColumnRecord, columnNames, SQL.Table_Conferences), _MySQLiteConnection);
            SQLiteDataReader reader = selectCommand.ExecuteReader();

            //–数据存入DataTable
            DataTable table = new DataTable();
            table.Load(reader);
            return table;
        }

        /// <summary>
        /// 获取全部的数据表
        /// </summary>
        /// <returns>表名数组</returns>
        public string[] GetAllTableName()
        {
            // sqlite_master lists every table, so the result includes the fixed tables, the FR
            // copies and each conference's four tables, sorted by name.
            SQLiteCommand selectCommand = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type='table' ORDER BY name", _MySQLiteConnection);
            SQLiteDataReader reader = selectCommand.ExecuteReader();

            //–数据存入DataTable
            DataTable table = new DataTable();
            table.Load(reader);

            List<string> names = new List<string>();
            foreach (DataRow row in table.Rows)
            {
                // Each row has a single column, the table name, taken here as the first item of
                // the row.
                names.Add(row.ItemArray.First().ToString());
            }

          return names.ToArray();
        }
        #endregion

        #region -- 检查是否有指定的记录 --
        /// <summary>
        /// 根据指定条件在指定表格中查询记录
        /// </summary>
        /// <param name="recordType">指定条件字段名</param>
        /// <param name="recordValue">指定条件值</param>
        /// <param name="tableName">表格名</param>
        /// <returns>存在记录则为真，否则为假</returns>
        public bool ConfirmRecord(string recordType, int recordValue, string tableName)
        {
            // The int overload writes the value into the SQL text, while the string overload below
            // binds it as @recordValue; both load every matching row only to test for at least
            // one.
            SQLiteCommand selectCommand = new SQLiteCommand(string.Format("SELECT * FROM [{0}] WHERE {1}={2}", tableName, recordType, recordValue), _MySQLiteConnection);
            SQLiteDataReader reader = selectCommand.ExecuteReader();

            //–数据存入DataTable
            DataTable table = new DataTable();
            table.Load(reader);

            // Returns true when at least one row matches, so duplicates still count as found.
            if (table.Rows.Count == 0) return false;

            return true;

        }

        public bool ConfirmRecord(string recordType, string recordValue, string tableName)
        {
            // The value is bound as @recordValue, so text with quotes is compared as stored; the
            // column name and table name are still inserted into the SQL text.
            SQLiteCommand selectCommand = new SQLiteCommand(string.Format("SELECT * FROM [{0}] WHERE {1}=@recordValue", tableName, recordType), _MySQLiteConnection);
            selectCommand.Parameters.AddWithValue("@recordValue", recordValue);
            SQLiteDataReader reader = selectCommand.ExecuteReader();

            //–数据存入DataTable
            DataTable table = new DataTable();
            table.Load(reader);

            if (table.Rows.Count == 0) return false;

            return true;
        }

        #endregion

        #region -- 删除表格与会议 --
        /// <summary>
        /// 删除指定的数据表 
        /// </summary>
        /// <param name="tableName">表名</param>
        public void DropTable(string tableName)
        {
            // The table name is put into the SQL.DropTable template and run directly.
            SQLiteCommand dropCommand = new SQLiteCommand(string.Format(SQL.DropTable, tableName), _MySQLiteConnection);
            dropCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// 删除会议内的所有数据表
        /// </summary>
        /// <param name="conferenceName">会议名</param>
        public void DropConference(string conferenceName)
        {

            // Drops the four tables named from the conference name and the shared suffixes, then
            // removes the conference's row, which DeleteRow skips when no row has that name.
            this.DropTable(conferenceName + SQL.Table_ConferenceResultSuffix);
            this.DropTable(conferenceName + SQL.Table_ConferenceMemberSuffix);
            this.DropTable(conferenceName + SQL.Table_ConferenceFilesSuffix);
            this.DropTable(conferenceName + SQL.Table_ConferenceAttendanceSuffix);

            DeleteRow(SQL.Table_Conferences, "Name", conferenceName);
        }
        #endregion

        #region -- 修改表格与会议 --
        /// <summary>
        /// 修改指定的会议所有表格名字，即修改这个会议
        /// </summary>
        /// <param name="conferenceOldName">原会议名</param>
        /// <param name="conferenceNewName">新会议名</param>
        public void AlterConference(string conferenceOldName, string conferenceNewName)
        {
            // Renames the four per-conference tables first, then points the conference row at the
            // new table names.
            this.AlterTableName(conferenceOldName + SQL.Table_ConferenceResultSuffix, conferenceNewName + SQL.Table_ConferenceResultSuffix);
            this.AlterTableName(conferenceOldName + SQL.Table_ConferenceMemberSuffix, conferenceNewName + SQL.Table_ConferenceMemberSuffix);
            this.AlterTableName(conferenceOldName + SQL.Table_ConferenceFilesSuffix, conferenceNewName + SQL.Table_ConferenceFilesSuffix);
            this.AlterTableName(conferenceOldName + SQL.Table_ConferenceAttendanceSuffix, conferenceNewName + SQL.Table_ConferenceAttendanceSuffix);

            // Each of these updates finds the row by the old name, so the Name column itself must
            // change last; renaming it first would make the later lookups match nothing.
            this.UpdateRecord(SQL.Table_Conferences, "Name", conferenceOldName, "ConferenceMember", conferenceNewName + SQL.Table_ConferenceMemberSuffix);
            this.UpdateRecord(SQL.Table_Conferences, "Name", conferenceOldName, "ConferenceResult", conferenceNewName + SQL.Table_ConferenceResultSuffix);
            this.UpdateRecord(SQL.Table_Conferences, "Name", conferenceOldName, "ConferenceAttendance", conferenceNewName + SQL.Table_ConferenceAttendanceSuffix);
            this.UpdateRecord(SQL.Table_Conferences, "Name", conferenceOldName, "ConferenceFiles", conferenceNewName + SQL.Table_ConferenceFilesSuffix);
            this.UpdateRecord(SQL.Table_Conferences, "Name", conferenceOldName, "Name", conferenceNewName);

        }

        /// <summary>
        /// 修改表格名
        /// </summary>
        /// <param name="oldTableName">旧表名</param>
        /// <param name="newTableName">新表名</param>
        public void AlterTableName(string oldTableName, string newTableName)
        {
            SQLiteCommand alterTableNameCommand = new SQLiteCommand(string.Format(SQL.AlterTableName, oldTableName, newTableName), _MySQLiteConnection);
            alterTableNameCommand.ExecuteNonQuery();
        }

        #endregion

        #region -- 更新记录 --
        /// <summary>
        /// 修改指定记录的指定字段的值
        /// </summary>
        /// <param name="tableName">目标表格名</param>
        /// <param name="recordType">目标条件的字段名</param>
        /// <param name="recordValue">目标条件的字段值</param>
        /// <param name="updateType">目标被修改的字段名</param>
        /// <param name="updateValue">目标被修改的字段值</param>
        public void UpdateRecord(string tableName, string recordType, int recordValue, string updateType, string updateValue)
        {
            // Mixed form: the WHERE part holds the number as text in the SQL, and the SET part
            // uses placeholder @0 for updateValue, which is the only value bound.
            string whereCommand = string.Format(SQL.Equation_Number, recordType, recordValue);

            string updateCommand = string.Format(SQL.Equation_Text, updateType, 0);

            SQLiteCommand updateRecordCommand = new SQLiteCommand(string.Format(SQL.UpdateRow, tableName, updateCommand, whereCommand), _MySQLiteConnection);
            AddValues(updateRecordCommand, updateValue);
            updateRecordCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// 修改指定记录的指定字段的值
        /// </summary>
        /// <param name="tableName">目标表格名</param>
        /// <param name="recordType">目标条件的字段名</param>
        /// <param name="recordValue">目标条件的字段值</param>
        /// <param name="updateType">目标被修改的字段名</param>
        /// <param name="updateValue">目标被修改的字段值</param>
        public void UpdateRecord(string tableName, string recordType, string recordValue, string updateType, string updateValue)
        {
            // Both sides are parameters: Equation_Text gets index 0 for the WHERE column and 1 for
            // the SET column, so AddValues must receive recordValue before updateValue to fill @0
            // and @1 correctly.
            string whereCommand = string.Format(SQL.Equation_Text, recordType, 0);

            string updateCommand = string.Format(SQL.Equation_Text, updateType, 1);

            SQLiteCommand updateRecordCommand = new SQLiteCommand(string.Format(SQL.UpdateRow, tableName, updateCommand, whereCommand), _MySQLiteConnection);
            AddValues(updateRecordCommand, recordValue, updateValue);
            updateRecordCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// 修改指定记录的指定字段的值
        /// </summary>
        /// <param name="tableName">目标表格名</param>
        /// <param name="recordType">目标条件的字段名</param>
        /// <param name="recordValue">目标条件的字段值</param>
        /// <param name="updateType">目标被修改的字段名</param>
        /// <param name="updateValue">目标被修改的字段值</param>
        public void UpdateRecord(string tableName, string recordType, int recordValue, string updateType, int updateValue)
        {
            // Both the condition and the new value are integers written directly into the SQL, so
            // no parameters are bound.
            string whereCommand = string.Format(SQL.Equation_Number, recordType, recordValue);

            string updateCommand = string.Format(SQL.Equation_Number, updateType, updateValue);

            SQLiteCommand updateRecordCommand = new SQLiteCommand(string.Format(SQL.UpdateRow, tableName, updateCommand, whereCommand), _MySQLiteConnection);
            updateRecordCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// 修改指定记录的指定字段的值
        /// </summary>
        /// <param name="tableName">目标表格名</param>
        /// <param name="recordType">目标条件的字段名</param>
        /// <param name="recordValue">目标条件的字段值</param>
        /// <param name="updateType">目标被修改的字段名</param>
        /// <param name="updateValue">目标被修改的字段值</param>
        public void UpdateRecord(string tableName, string recordType, string recordValue, string updateType, int updateValue)
        {
            // The WHERE text is bound as @0 and the integer update value is written into the SQL,
            // so exactly one value is bound.
            string whereCommand = string.Format(SQL.Equation_Text, recordType, 0);

            string updateCommand = string.Format(SQL.Equation_Number, updateType, updateValue);

            SQLiteCommand updateRecordCommand = new SQLiteCommand(string.Format(SQL.UpdateRow, tableName, updateCommand, whereCommand), _MySQLiteConnection);
            AddValues(updateRecordCommand, recordValue);
            updateRecordCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// 更新指定投票序号的投票结果
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="index">投票序号</param>
        /// <param name="total">应投人数</param>
        /// <param name="agree">赞成人数</param>
        /// <param name="disagree">反对人数</param>
        /// <param name="abandon">弃权人数</param>
        /// <param name="result">投票结果</param>
        public void UpdateConferenceResult(string tableName, int index, int total, int agree, int disagree, int abandon, int result)
        {
            // The five columns change only when a row with this VoteIndex exists; each is a
            // separate UPDATE, and every row sharing that VoteIndex is updated.
            if (ConfirmRecord("VoteIndex", index, tableName))
            {
                UpdateRecord(tableName, "VoteIndex", index, "Total", total);
                UpdateRecord(tableName, "VoteIndex", index, "Agree", agree);
                UpdateRecord(tableName, "VoteIndex", index, "Disagree", disagree);
                UpdateRecord(tableName, "VoteIndex", index, "Abandon", abandon);
                UpdateRecord(tableName, "VoteIndex", index, "Result", result);
            }

        }

        /// <summary>
        /// 修改图片地址
        /// </summary>
        /// <param name="memberID">成员号</param>
        /// <param name="picturePath">图片地址</param>
        public void UpdateMemberPictureRecord(int memberID, string picturePath)
        {
            // Uses the int-key, text-value overload, so the path is bound as a parameter and the
            // ID is written into the SQL.
            UpdateRecord(SQL.Table_Members, "ID", memberID, "PicturePath", picturePath);
        }

        /// <summary>
        /// 修改用户信息
        /// </summary>
        /// <param name="userID">用户ID</param>
        /// <param name="name">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="permissionlevel">允许权限等级</param>
        public void UpdateUserInfo(int userID, string name, string password, int permissionlevel)
        {
            SQLiteCommand updateCommand = new SQLiteCommand(SQL.UpdateUserInfo, _MySQLiteConnection);
            // Binds name, password, permission level and then the user ID as @0..@3, the order
            // SQL.UpdateUserInfo expects, with the ID that selects the row last.
            AddValues(updateCommand, name, password, permissionlevel, userID);
            updateCommand.ExecuteNonQuery();
        }
        #endregion

        #region -- 删除记录 --

        /// <summary>
        /// 删除有相应值的字段所在的行记录
        /// </summary>
        /// <param name="tableName">指定的表名</param>
        /// <param name="columnName">关键字字段名</param>
        /// <param name="rowValue">关键字字段对应的值</param>
        public void DeleteRow(string tableName, string columnName, string rowValue)
        {
            // Deletes only after ConfirmRecord finds a match, so an absent value is a silent
            // no-op; the match value is bound as @0 in both the check and the delete.
            if (this.ConfirmRecord(columnName, rowValue, tableName))
            {
                string whereCommand = string.Format(SQL.Equation_Text, columnName, 0);
                SQLiteCommand deleteCommand = new SQLiteCommand(string.Format(SQL.DeleteRow, tableName,whereCommand), _MySQLiteConnection);
                AddValues(deleteCommand, rowValue);
                deleteCommand.ExecuteNonQuery();
            }
        }

        public void DeleteRow(string tableName, string columnName, int rowValue)
        {
            // Integer form of the same check-then-delete; the number is written into the SQL of
            // both queries.
            if (this.ConfirmRecord(columnName, rowValue, tableName))
            {
                string whereCommand = string.Format(SQL.Equation_Number, columnName, rowValue);
                SQLiteCommand deleteCommand = new SQLiteCommand(string.Format(SQL.DeleteRow, tableName, whereCommand), _MySQLiteConnection);
                deleteCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 成员表格里删除指定ID
        /// </summary>
        /// <param name="memberID">成员ID</param>
        public void DeleteRowFromAllMemberTable(int memberID)
        {
            // Member rows are keyed by the column ID in the fixed members table.
            this.DeleteRow(SQL.Table_Members, "ID", memberID);
        }

        /// <summary>
        /// 用户表格里删除指定ID
        /// </summary>
        /// <param name="userID">用户ID</param>
        public void DeleteRowFromAllUserTable(int userID)
        {
            // User rows are keyed by the column UserID rather than ID.
            this.DeleteRow(SQL.Table_Users, "UserID", userID);
        }

        /// <summary>
        /// 清空指定表格内的所有数据
        /// </summary>
        /// <param name="tableName">指定表格</param>
        public void DeleteAllRecord(string tableName)
        {
            // Removes every row but keeps the table and its schema.
            SQLiteCommand deleteCommand = new SQLiteCommand(string.Format("DELETE FROM [{0}]", tableName), _MySQLiteConnection);
            deleteCommand.ExecuteNonQuery();

        }

        #endregion


        #region -- 投票成员操作 --
        /// <summary>
        /// 准备出席投票情况的投票表
        /// </summary>
        /// <param name="tableName">源表名</param>
        public void PrepareFRConferenceAttendanceTable(string tableName) {

            // Each Prepare method empties its FR table first, so the copy below replaces the
            // previous contents instead of adding to them.
            SQLiteCommand removeCommand = new SQLiteCommand(string.Format("DELETE FROM [{0}]", SQL.Table_FRConferenceAttendance), _MySQLiteConnection);
            removeCommand.ExecuteNonQuery();

                
            // SQL.InsertFRWithoutSelected is filled with the FR table as the target and the given
            // table as the source, so the source must share the FR table's column layout.
            SQLiteCommand insertCommand = new SQLiteCommand(string.Format(SQL.InsertFRWithoutSelected, SQL.Table_FRConferenceAttendance, tableName), _MySQLiteConnection);
            insertCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// 准备文档材料的投票表
        /// </summary>
        /// <param name="tableName">源表名</param>
        public void PrepareFRConferenceFilesTable(string tableName)
        {
            SQLiteCommand removeCommand = new SQLiteCommand(string.Format("DELETE FROM [{0}]", SQL.Table_FRConferenceFiles), _MySQLiteConnection);
            removeCommand.ExecuteNonQuery();


            // Same clear-then-copy step for the file table, with the given conference file table
            // as the source.
            SQLiteCommand insertCommand = new SQLiteCommand(string.Format(SQL.InsertFRWithoutSelected, SQL.Table_FRConferenceFiles, tableName), _MySQLiteConnection);
            insertCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// 准备会议成员的投票表
        /// </summary>
        /// <param name="tableName">源表名</param>
        public void PrepareFRConferenceMemberTable(string tableName)
        {
            SQLiteCommand removeCommand = new SQLiteCommand(string.Format("DELETE FROM [{0}]", SQL.Table_FRConferenceMember), _MySQLiteConnection);
            removeCommand.ExecuteNonQuery();


            // Same clear-then-copy step for the member table; the source is the conference member
            // table named by the caller.
            SQLiteCommand insertCommand = new SQLiteCommand(string.Format(SQL.InsertFRWithoutSelected, SQL.Table_FRConferenceMember, tableName), _MySQLiteConnection);
            insertCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// 准备投票内容的投票表
        /// </summary>
        /// <param name="tableName">源表名</param>
        public void PrepareFRConferenceResultTable(string tableName)
        {
            SQLiteCommand removeCommand = new SQLiteCommand(string.Format("DELETE FROM [{0}]", SQL.Table_FRConferenceResult), _MySQLiteConnection);
            removeCommand.ExecuteNonQuery();

            // Same clear-then-copy step for the result table, with the given conference result
            // table as the source.
            SQLiteCommand insertCommand = new SQLiteCommand(string.Format(SQL.InsertFRWithoutSelected, SQL.Table_FRConferenceResult, tableName), _MySQLiteConnection);
            insertCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// 准备投票会议目录
        /// </summary>
        /// <param name="tableName">会议名</param>
        public void PrepareFRConferenceTable(string tableName)
        {
            SQLiteCommand removeCommand = new SQLiteCommand(string.Format("DELETE FROM [{0}]", SQL.Table_FRConference), _MySQLiteConnection);
            removeCommand.ExecuteNonQuery();

            // Unlike the other Prepare methods, the source here is the conferences table, and the
            // conference name is bound as @0 for SQL.InsertFRWithSelected to pick the row to copy.
            SQLiteCommand insertCommand = new SQLiteCommand(string.Format(SQL.InsertFRWithSelected, SQL.Table_FRConference, SQL.Table_Conferences), _MySQLiteConnection);
            AddValues(insertCommand, tableName);
            insertCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// 准备可选成员表
        /// </summary>
        /// <param name="memberType">成员类型</param>
        public void PrepareFRMembersTable(int memberType) {

            // Empties the FR members table before filling it again.
            SQLiteCommand removeCommand = new SQLiteCommand(string.Format("DELETE FROM [{0}]", SQL.Table_FRMembers), _MySQLiteConnection);
            removeCommand.ExecuteNonQuery();

            // Copies every AllMembers row whose MemberType equals the given number, with the
            // number written into the SQL; SELECT * requires both tables to have the same columns
            // in the same order.
            SQLiteCommand insertMemberCommand = new SQLiteCommand(string.Format("INSERT INTO FRMembers SELECT * FROM AllMembers WHERE AllMembers.MemberType={0}",memberType), _MySQLiteConnection);
            insertMemberCommand.ExecuteNonQuery();

        }

        #endregion

    }
}
