/*
 * Tests the runtime's SQLite querier and updater against a throwaway database. xUnit makes a new
 * instance for each test, so each test gets its own temp file holding a Refrigerants table with
 * three rows. Dispose closes the querier and clears the SQLite connection pools before deleting
 * the file.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using Caldedex.Vap.Runtime.DAL.SQLite;
using Xunit;
using Zeta.EnterpriseLibrary.Data;

namespace Caldedex.Tests
{
    /// <summary>
    /// The SQLite querier and updater of the runtime over a database file of their own.
    /// </summary>
    public class DataAccessTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
        private readonly AdoNetSQLiteQuerier _querier;

        public DataAccessTests()
        {
            _querier = new AdoNetSQLiteQuerier(new SmartConnectionString("Data Source=" + _file));
            _querier.ExecuteNonQuery("CREATE TABLE Refrigerants (ID INTEGER PRIMARY KEY, Ashrae TEXT, IsVisibleVap BIT)");
            // Only ID 2 starts with IsVisibleVap 0; the later tests count on this.
            _querier.ExecuteNonQuery("INSERT INTO Refrigerants (ID, Ashrae, IsVisibleVap) VALUES (1, 'R134a', 1), (2, 'R404A', 0), (3, 'R744', 1)");
        }

        public void Dispose()
        {
            _querier.Dispose();
            // Pooled connections could still hold the file open, which would make File.Delete
            // fail.
            SQLiteConnection.ClearAllPools();
            File.Delete(_file);
        }

        [Fact]
        public void Querier_RunsParameterisedQuery()
        {
            DataTable table = _querier.ExecuteTable("SELECT Ashrae FROM Refrigerants WHERE IsVisibleVap = @Visible ORDER BY ID",
                _querier.CreateParameterCollection(_querier.CreateParameter("@Visible", true)));

            // @Visible = true matches IDs 1 and 3, returned in ID order.
            Assert.Equal(new[] { "R134a", "R744" }, new[] { table.Rows[0][0], table.Rows[1][0] });
            // No row has Ashrae R999, so ExecuteRow gives null rather than an empty row.
            Assert.Null(_querier.ExecuteRow("SELECT * FROM Refrigerants WHERE Ashrae = @A", _querier.CreateParameterCollection(_querier.CreateParameter("@A", "R999"))));
        }

        [Fact]
        public void Updater_WritesRowThatReadsBack()
        {
            // ID 2 is the one hidden row; setting it visible makes the count rise from 2 to 3.
            int id = 2;
            using (var updater = _querier.CreateUpdater())
            {
                updater.Open("SELECT * FROM Refrigerants WHERE ID = @ID", _querier.CreateParameterCollection(_querier.CreateParameter("@ID", id)));
                DataRow row = updater.CheckGetOrAddNewRow();
                row["IsVisibleVap"] = DBHelper.WriteField(true);
                updater.Update(ref id, "Refrigerants");
            }

            // SQLite's COUNT(*) comes back as a long, so the expected value is 3L.
            Assert.Equal(3L, _querier.ExecuteValue("SELECT COUNT(*) FROM Refrigerants WHERE IsVisibleVap = 1"));
        }

        [Fact]
        public void QueryError_ReachesCaller()
        {
            // No Compressors table exists; the SQLiteException must reach the caller from both the
            // query and the non-query call.
            Assert.Throws<SQLiteException>(() => _querier.ExecuteTable("SELECT * FROM Compressors"));
            Assert.Throws<SQLiteException>(() => _querier.ExecuteNonQuery("UPDATE Compressors SET X = 1"));
        }
    }
}
