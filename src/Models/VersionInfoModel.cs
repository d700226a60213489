/*
 * Reads and writes the integer in the version table that records the database schema level.
 * GetDatabaseVersion calls GetVersionInfo and treats a null result as 0, and Upg0To1 calls
 * InsertVersionInfo with 1.
 */
using System;

namespace Chogadia.Models
{
    public class VersionInfoModel
    {
        public class VersionInfo
        {
            public int Version { get; set; }
        }

        public static int InsertVersionInfo(VersionInfo versionInfo)
        {
            string sqlCmd = $"INSERT INTO version VALUES(@Version);";
            return Global.SQLiteConnection.Execute(sqlCmd, versionInfo.Version);
        }

        public static int UpdateVersionInfo(VersionInfo versionInfo)
        {
            string sqlCmd = $"UPDATE version SET version=@Version";

            return Global.SQLiteConnection.Execute(sqlCmd, versionInfo.Version);
        }

        public static VersionInfo GetVersionInfo()
        {
            string sqlCmd = $"SELECT * FROM version";
            // Throws SQLiteException if the version table does not exist; GetDatabaseVersion
            // catches that.
            return Global.SQLiteConnection.FindWithQuery<VersionInfo>(sqlCmd);
        }

    }
}
