/*
 * Stores a single showDate text value in the appUpdate table; Upg0To1 creates the table and
 * inserts today's date as dd/MM/yyyy.
 */
namespace Chogadia.Models
{
    public class AppUpdateModel
    {
        public class AppUpdate
        {
            public string ShowDate { get; set; }
        }
        public static int Insert(AppUpdate appUpdate)
        {
            // VALUES is positional, so the one argument fills the table's only column.
            string sqlCmd = $"INSERT INTO appUpdate VALUES(@ShowDate);";
            return Global.SQLiteConnection.Execute(sqlCmd, appUpdate.ShowDate);
        }

        public static int Update(AppUpdate appUpdate)
        {
            // Without a WHERE clause, this rewrites showDate on every row.
            string sqlCmd = $"UPDATE appUpdate SET showDate=@ShowDate";
            return Global.SQLiteConnection.Execute(sqlCmd, appUpdate.ShowDate);
        }

        public static AppUpdate Get()
        {
            string sqlCmd = $"SELECT * FROM appUpdate";
            return Global.SQLiteConnection.FindWithQuery<AppUpdate>(sqlCmd);
        }
    }
}
