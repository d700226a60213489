/*
 * Wraps the applike table, which holds a like count and a never-show flag; Upg0To1 creates the
 * table and seeds it with 0 and false.
 */
namespace Chogadia.Models
{
    public class ApplikeModel
    {
        public class Applike
        {
            public int LikeCount {get; set;}
            public bool IsNeverShow { get; set; }
        }
        public static int Insert(Applike applike)
        {
            // VALUES is positional, so LikeCount and IsNeverShow must stay in the same order as
            // the table's likeCount and isNeverShow columns.
            string sqlCmd = $"INSERT INTO applike VALUES(@LikeCount, @IsNeverShow);";
            return Global.SQLiteConnection.Execute(sqlCmd, applike.LikeCount, applike.IsNeverShow);
        }

        public static int Update(Applike applike)
        {
            string sqlCmd = $"UPDATE applike SET likeCount=@LikeCount, isNeverShow=@IsNeverShow";
            return Global.SQLiteConnection.Execute(sqlCmd, applike.LikeCount, applike.IsNeverShow);
        }

        public static Applike Get()
        {
            string sqlCmd = $"SELECT * FROM applike";
            return Global.SQLiteConnection.FindWithQuery<Applike>(sqlCmd);
        }

    }
}
