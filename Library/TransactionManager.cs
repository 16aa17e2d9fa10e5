using System.Collections.Generic;
using System.Data;

namespace CeaseFireLibrary
{
    /// <summary>
    /// Writes one row of a master table. The first column of each table is its id.
    /// </summary>
    public static class TransactionManager
    {
        /// <summary>
        /// A new, empty row with the table's columns as the database has them.
        /// </summary>
        public static DataRow CreateDataRow(string tableName)
        {
            return DataAccess.GetDataSet("SELECT * FROM " + tableName + " WHERE false").Tables[0].NewRow();
        }

        /// <summary>
        /// Inserts the columns that were set; the others keep the database's defaults.
        /// </summary>
        public static void Save(DataRow row, string tableName)
        {
            List<string> columns = new List<string>();
            List<string> parameters = new List<string>();
            List<object> values = new List<object>();
            foreach (DataColumn column in row.Table.Columns)
            {
                if (!row.IsNull(column))
                {
                    columns.Add(column.ColumnName);
                    parameters.Add("@p" + values.Count);
                    values.Add(row[column]);
                }
            }
            DataAccess.ExecuteNonQuery("INSERT INTO " + tableName + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", parameters) + ")", values.ToArray());
        }

        /// <summary>
        /// Writes every column but the id to the row with the same id; unset columns become NULL.
        /// </summary>
        public static void Update(DataRow row, string tableName)
        {
            DataColumnCollection columns = row.Table.Columns;
            List<string> assignments = new List<string>();
            for (int i = 1; i < columns.Count; i++)
            {
                assignments.Add(columns[i].ColumnName + " = @p" + i);
            }
            DataAccess.ExecuteNonQuery("UPDATE " + tableName + " SET " + string.Join(", ", assignments) + " WHERE " + columns[0].ColumnName + " = @p0", row.ItemArray);
        }

        /// <summary>
        /// Deletes the row with the same id, and answers whether there was one.
        /// </summary>
        public static bool Delete(DataRow row, string tableName)
        {
            return DataAccess.ExecuteNonQuery("DELETE FROM " + tableName + " WHERE " + row.Table.Columns[0].ColumnName + " = @p0", row[0]) > 0;
        }
    }
}
