/*
 * Reads and updates the appStart table through the shared Global.SQLiteConnection.
 */
namespace Chogadia.Models
{
    public class AppStartModel
    {
        public class AppStart
        {
            public int AppStartCount { get; set; }
        }
        public static int Update(AppStart appStart)
        {
            // There is no WHERE clause, so every row gets the new count.
            string sqlCmd = $"UPDATE appStart SET appStartCount=@AppStartCount";
            return Global.SQLiteConnection.Execute(sqlCmd, appStart.AppStartCount);
        }

        public static AppStart Get()
        {
            string sqlCmd = $"SELECT * FROM appStart";
            // FindWithQuery returns the first row, or null when the table is empty.
            return Global.SQLiteConnection.FindWithQuery<AppStart>(sqlCmd);
        }
    }
}
