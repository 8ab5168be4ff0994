/*
 * Loads every row of the named table, through SELECT * on the shared DB connection, into a new
 * DataTable that callers bind to their grids.
 */
using MySql.Data.MySqlClient;
using System;
using System.Data;

namespace timetable
{
    class Print
    {
        public static DataTable PrintTable(String select)
        {
            var query = new MySqlCommand(@"SELECT * FROM " + select, DB.conn);
            MySqlDataReader reader = query.ExecuteReader();
            DataTable rows = new DataTable();
            rows.Load(reader);
            reader.Close();
            return rows;
        }
    }
}
