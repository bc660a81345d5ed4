/*
 * The CostRows fixture adds four cost rows tagged with a per-run suffix before the tests run and
 * deletes them afterwards. The tests then check DBProjects against that live database: the fixed
 * catalogue read by index, the shared instance and its connection, the column layout of each query
 * result, lists without repeats, empty results of the right shape when no database name is set,
 * and a quote in a contract ID treated as plain text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;
using WATIAMClasses;
using Xunit;

namespace Gaia.Tests
{
    // Inserts this run's own rows into the cost table of the MariaDB that scripts/db-start.sh
    // starts, and removes them afterwards.
    public class CostRows : IDisposable
    {
        /// <summary>
        /// Takes the first 12 of the 32 hex digits of a new GUID, so this run's contract and
        /// contractor values differ from other rows in the table; the tests filter results by these
        /// values.
        /// </summary>
        public readonly string Run = Guid.NewGuid().ToString("N").Substring(0, 12);
        public string ContractA => "A-" + Run;
        public string ContractB => "B-" + Run;
        /// <summary>
        /// Holds an apostrophe, so the quote test has a row whose ID matches only if the value is
        /// compared as literal text.
        /// </summary>
        public string QuotedContract => "Q-" + Run + "'q";
        public string ContractorA => "Contractor A " + Run;
        public string ContractorB => "Contractor B " + Run;

        public CostRows()
        {
            // The values follow the table's column order. Contract A has two rows under contractor
            // A. Contract B and the quoted contract each have one row under contractor B. The
            // first row's total is 120 × 14.50 = 1740.
            Execute("INSERT INTO infraxchng_revision_3.tbcostdata3_niagara_1990_2015 VALUES " +
                "(@a, @ca, 'A10.a', 'GE', 'Fence - Modulock Steel Site Fence', 120, 14.50, 1740), " +
                "(@a, @ca, 'A5', 'GE', 'Bonding', 1, 2500, 2500), " +
                "(@b, @cb, 'B9', 'WM', 'Reconnect Watermain', 3, 800, 2400), " +
                "(@q, @cb, 'B9', 'WM', 'Reconnect Watermain', 1, 800, 800)");
        }

        public void Dispose()
        {
            // The three contract IDs cover all four inserted rows.
            Execute("DELETE FROM infraxchng_revision_3.tbcostdata3_niagara_1990_2015 " +
                "WHERE ContractID IN (@a, @b, @q)");
        }

        /// <summary>
        /// Opens a fresh connection on each call and binds all five parameters, so the INSERT and
        /// the DELETE share this one helper.
        /// </summary>
        private void Execute(string sql)
        {
            using (var connection = new MySqlConnection(
                "Server=localhost; database=infraxchng_revision_3; UID=root; password=YOUR_DB_PASSWORD"))
            {
                connection.Open();
                var cmd = new MySqlCommand(sql, connection);
                cmd.Parameters.AddWithValue("@a", ContractA);
                cmd.Parameters.AddWithValue("@b", ContractB);
                cmd.Parameters.AddWithValue("@q", QuotedContract);
                cmd.Parameters.AddWithValue("@ca", ContractorA);
                cmd.Parameters.AddWithValue("@cb", ContractorB);
                cmd.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// xUnit builds one CostRows before this class's first test and disposes it after the last, so
    /// every test sees the same four rows.
    /// </summary>
    public class DBProjectsTests : IClassFixture<CostRows>
    {
        private readonly CostRows rows;

        public DBProjectsTests(CostRows rows)
        {
            this.rows = rows;
        }

        /// <summary>
        /// Resets DatabaseName on every call, so each test gets the singleton pointed at the test
        /// database whatever an earlier test set.
        /// </summary>
        private static DBProjects Shared()
        {
            DBProjects db = DBProjects.Instance();
            db.DatabaseName = "infraxchng_revision_3";
            return db;
        }

        [Fact]
        public void CatalogueIsReadByPosition()
        {
            // The catalogue arrays are read without a database name. The test expects index 7 to
            // split its description into the parts before and after " - ".
            var db = new DBProjects(null);
            Assert.Equal(new[] { "A10.a", "Fence - Modulock Steel Site Fence", "GE", "Fence", "Modulock Steel Site Fence" },
                new[] { db.ItemNumber[7], db.Description[7], db.Section[7], db.MajorTaskInfo[7], db.MinroTaskInfo[7] });
        }

        [Fact]
        public void InstanceIsSharedAndOpensAndClosesItsConnection()
        {
            // The same object must come back from Instance and from Shared. Then IsConnect must
            // open the connection and CloseConnection must close it.
            Assert.Same(DBProjects.Instance(), Shared());
            Assert.Equal("infraxchng_revision_3", DBProjects.Instance().DatabaseName);
            Assert.True(Shared().IsConnect());
            Assert.Equal(ConnectionState.Open, Shared().Connection.State);
            Assert.True(Shared().CloseConnection());
            Assert.Equal(ConnectionState.Closed, Shared().Connection.State);
        }

        [Fact]
        public void GetContractDataCopiesOrdinalsZeroAndTwoToSevenIntoSlotsZeroToSix()
        {
            List<string>[] list = Shared().GetContractData(rows.ContractA);
            Assert.Equal(11, list.Length);
            // Contract A has two rows, so the first seven slots hold two entries each and slots 7
            // to 10 stay empty.
            Assert.All(list.Take(7), column => Assert.Equal(2, column.Count));
            Assert.All(list.Skip(7), Assert.Empty);
            // Row order isn't fixed, so the test finds the A10.a row and reads that same index in
            // every column.
            int r = list[1].IndexOf("A10.a");
            Assert.Equal(new[] { rows.ContractA, "A10.a", "GE", "Fence - Modulock Steel Site Fence" },
                new[] { list[0][r], list[1][r], list[2][r], list[3][r] });
            // Parsing compares numbers, so "14.5" and "14.50" both pass.
            Assert.Equal(new[] { 120m, 14.50m, 1740m },
                new[] { decimal.Parse(list[4][r]), decimal.Parse(list[5][r]), decimal.Parse(list[6][r]) });
            // Ordinal 1, the contractor, must not be copied into any slot.
            Assert.DoesNotContain(list, column => column.Contains(rows.ContractorA));
        }

        [Fact]
        public void SpecificQueryPutsColumnSIntoListS()
        {
            // ItemNumber sorts as text, so "A10.a" comes before "A5" because '1' < '5'.
            List<string>[] list = Shared().SpecificQuery("SELECT ContractID, Description, ItemNumber FROM " +
                "infraxchng_revision_3.tbcostdata3_niagara_1990_2015 ORDER BY ItemNumber", 3);
            // The table may hold other contracts, so only contract A's rows are checked.
            int[] mine = Enumerable.Range(0, list[0].Count).Where(r => list[0][r] == rows.ContractA).ToArray();
            Assert.Equal(new[] { "Fence - Modulock Steel Site Fence", "Bonding" }, mine.Select(r => list[1][r]));
            Assert.Equal(new[] { "A10.a", "A5" }, mine.Select(r => list[2][r]));
        }

        [Fact]
        public void ContractsListHoldsEachContractOnce()
        {
            List<string>[] list = Shared().ContractsList();
            Assert.Single(list);
            // Contract A has two rows but must be listed once.
            Assert.Single(list[0], rows.ContractA);
            Assert.Single(list[0], rows.ContractB);
        }

        [Fact]
        public void ContractorsListHoldsEachContractorOnce()
        {
            List<string>[] list = Shared().ContractorsList();
            Assert.Single(list);
            // Contractor B has two rows, one for contract B and one for the quoted contract, but
            // must be listed once.
            Assert.Single(list[0], rows.ContractorA);
            Assert.Single(list[0], rows.ContractorB);
        }

        [Fact]
        public void WithoutANameIsConnectFailsAndEveryQueryReturnsEmptyListsOfItsShape()
        {
            var db = new DBProjects(null);
            Assert.False(db.IsConnect());
            Assert.Null(db.Connection);
            List<string>[][] results = { db.GetContractData(rows.ContractA), db.SpecificQuery("SELECT 1, 2, 3", 3),
                db.ContractsList(), db.ContractorsList() };
            // The shapes are 11 slots, the 3 columns passed in, then 1 and 1.
            Assert.Equal(new[] { 11, 3, 1, 1 }, results.Select(list => list.Length));
            Assert.All(results.SelectMany(list => list), Assert.Empty);
        }

        [Fact]
        public void UnknownDatabaseThrowsMySqlException()
        {
            // The name includes Run, so no such database exists, and ContractsList must raise
            // MySqlException.
            Assert.Throws<MySqlException>(() => new DBProjects("no_such_database_" + rows.Run).ContractsList());
        }

        [Fact]
        public void ContractIDWithAQuoteMatchesOnlyAsPlainText()
        {
            // An ID with an appended OR clause must match no row. The ID holding a real apostrophe
            // must return exactly its own row.
            Assert.All(Shared().GetContractData(rows.ContractA + "' OR '1'='1"), Assert.Empty);
            List<string>[] list = Shared().GetContractData(rows.QuotedContract);
            Assert.Equal(new[] { rows.QuotedContract }, list[0]);
        }

        [Fact]
        public void TwoQueriesInARowOnInstanceBothReturnRows()
        {
            // Two queries run back to back on the singleton, and both must still return rows.
            Assert.Contains(rows.ContractA, Shared().ContractsList()[0]);
            Assert.Contains(rows.ContractorA, Shared().ContractorsList()[0]);
        }
    }
}
