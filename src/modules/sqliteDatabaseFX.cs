using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SWATPlusToolbox.modules
{
    /// <summary>
    /// Reads and writes tables of a SQLite database file (the GIS project database). Each call
    /// opens its own connection and closes it again; pooling is off so the file is not held open
    /// afterwards and can be copied or replaced. Table and column names are quoted as identifiers;
    /// all values are passed as parameters.
    /// </summary>
    public static class sqliteDatabaseFX
    {
        private static SqliteConnection openConnection(string databasePath, SqliteOpenMode mode)
        {
            var builder = new SqliteConnectionStringBuilder
            {
                DataSource = databasePath,
                Mode = mode,
                Pooling = false,
            };
            var connection = new SqliteConnection(builder.ToString());
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Quotes a table or column name for use in SQL text, e.g. cal_parms_cal becomes
        /// "cal_parms_cal".
        /// </summary>
        private static string quoteName(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// True when the database file exists and holds a table of that name.
        /// </summary>
        public static bool sqliteTableExists(string databasePath, string tableName)
        {
            if (!File.Exists(databasePath))
            {
                return false;
            }

            using (var connection = openConnection(databasePath, SqliteOpenMode.ReadOnly))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = $name";
                command.Parameters.AddWithValue("$name", tableName);
                return (long)command.ExecuteScalar() > 0;
            }
        }

        /// <summary>
        /// Creates a table from column definitions given as SQL, e.g. ["id TEXT", "created TEXT"].
        /// </summary>
        public static void sqliteTableCreate(string databasePath, string tableName, IEnumerable<string> columnDefinitions)
        {
            using (var connection = openConnection(databasePath, SqliteOpenMode.ReadWriteCreate))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = $"CREATE TABLE {quoteName(tableName)} ({string.Join(", ", columnDefinitions)})";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Appends one row; the values fill the table's columns in order.
        /// </summary>
        public static void sqliteAddRow(string databasePath, string tableName, IEnumerable<string> values)
        {
            List<string> rowValues = values.ToList();
            using (var connection = openConnection(databasePath, SqliteOpenMode.ReadWrite))
            using (var command = connection.CreateCommand())
            {
                var parameterNames = new List<string>();
                for (int i = 0; i < rowValues.Count; i++)
                {
                    string parameterName = "$v" + i;
                    parameterNames.Add(parameterName);
                    command.Parameters.AddWithValue(parameterName, (object)rowValues[i] ?? System.DBNull.Value);
                }
                command.CommandText = $"INSERT INTO {quoteName(tableName)} VALUES ({string.Join(", ", parameterNames)})";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sets column to newValue in the rows whose keyColumn equals keyValue, e.g. column
        /// "remotePRJ" of the row with id "1". With isNumeric the value is stored as a number,
        /// otherwise as text.
        /// </summary>
        public static void sqliteModifyRow(string databasePath, string tableName, string column, string keyValue, string newValue, string keyColumn, bool isNumeric)
        {
            using (var connection = openConnection(databasePath, SqliteOpenMode.ReadWrite))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = $"UPDATE {quoteName(tableName)} SET {quoteName(column)} = $value WHERE {quoteName(keyColumn)} = $key";
                if (isNumeric)
                {
                    command.Parameters.AddWithValue("$value", double.Parse(newValue, System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    command.Parameters.AddWithValue("$value", newValue);
                }
                command.Parameters.AddWithValue("$key", keyValue);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The value of column in the first row whose keyColumn equals keyValue, as text; an empty
        /// string when no row matches or the value is null.
        /// </summary>
        public static string sqliteReadSpecificValue(string databasePath, string tableName, string column, string keyValue, string keyColumn)
        {
            using (var connection = openConnection(databasePath, SqliteOpenMode.ReadOnly))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = $"SELECT {quoteName(column)} FROM {quoteName(tableName)} WHERE {quoteName(keyColumn)} = $key LIMIT 1";
                command.Parameters.AddWithValue("$key", keyValue);
                object value = command.ExecuteScalar();
                return value == null || value is System.DBNull ? "" : value.ToString();
            }
        }

        /// <summary>
        /// Every row of the table, each as its column values joined by commas in column order
        /// (nulls as empty text), e.g. "1,cn2,hru,..." for a row whose first columns are 1, cn2 and hru.
        /// </summary>
        public static ObservableCollection<string> sqliteReadTable(string databasePath, string tableName)
        {
            var rows = new ObservableCollection<string>();
            using (var connection = openConnection(databasePath, SqliteOpenMode.ReadOnly))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = $"SELECT * FROM {quoteName(tableName)}";
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var columns = new string[reader.FieldCount];
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            columns[i] = reader.IsDBNull(i) ? "" : System.Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
                        }
                        rows.Add(string.Join(",", columns));
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Deletes every row of the table and keeps the table.
        /// </summary>
        public static void sqliteRemoveAllRows(string databasePath, string tableName)
        {
            using (var connection = openConnection(databasePath, SqliteOpenMode.ReadWrite))
            using (var command = connection.CreateCommand())
            {
                command.CommandText = $"DELETE FROM {quoteName(tableName)}";
                command.ExecuteNonQuery();
            }
        }
    }
}
