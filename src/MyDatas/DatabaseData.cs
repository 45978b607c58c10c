using DCS_100.Model;

namespace DCS_100.MyDatas
{
    public static class DatabaseData
    {
        // Opening it creates the database file, its tables and the Adminstrator user when missing.
        public static DatabaseOperator SystemDatabase = DatabaseOperator.GetInstance();
    }
}
