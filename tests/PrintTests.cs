/*
 * Inserts one row into tabletime_change_day through DB.conn, reads it back through
 * Print.PrintTable filtered by its new id, checks each column, then deletes that row and closes
 * the connection.
 */
using System;
using MySql.Data.MySqlClient;
using Xunit;

namespace timetable.Tests
{
    public class PrintTests
    {
        [Fact]
        public void PrintTable_ReadsBackARowWrittenThroughDBConn()
        {
            DB.conn.Open();
            var insert = new MySqlCommand("INSERT INTO tabletime_change_day(date_table, day, type) VALUES (@date, @day, @type)", DB.conn);
            insert.Parameters.AddWithValue("@date", "2026-12-18");
            insert.Parameters.AddWithValue("@day", "Пятница");
            insert.Parameters.AddWithValue("@type", "Числитель");
            insert.ExecuteNonQuery();

            // LastInsertedId is the id the server gave this insert, so the filter matches only
            // this row; [0] throws if PrintTable did not return it.
            var row = Print.PrintTable("tabletime_change_day").Select("id = " + insert.LastInsertedId)[0];

            // The windows read the id as the first column and unbox it with (int).
            Assert.Equal(insert.LastInsertedId, (int)row[0]);
            // The date is inserted as a string but must come back as a DateTime at midnight.
            Assert.Equal(new DateTime(2026, 12, 18), row["date_table"]);
            Assert.Equal("Пятница", row["day"]);
            Assert.Equal("Числитель", row["type"]);

            // Deleting by the same id removes only the row this test added.
            var delete = new MySqlCommand("DELETE FROM tabletime_change_day WHERE id = @id", DB.conn);
            delete.Parameters.AddWithValue("@id", insert.LastInsertedId);
            delete.ExecuteNonQuery();
            DB.conn.Close();
        }
    }
}
