/*
 * Holds one MySQL connection, shared by all windows and built from the connection string read from
 * conn.txt.
 */
using MySql.Data.MySqlClient;
using System.IO;

namespace timetable
{
    public static class DB
    {
        public static MySqlConnection conn = new MySqlConnection(File.ReadAllText(@"conn.txt"));
    }
}
