/*
 * Shared xUnit fixture over a local PostgreSQL server reached through the /tmp socket on port
 * 1521. Its constructor runs before each derived test class's constructor; it rebuilds the schemas
 * from db/velmera.sql with psql, sets up role alice and seeds the head-office rows. Execute and
 * Row open a fresh connection on every call. Login wraps Initconnection with a fixed user, year
 * and session values, which tests override by parameter name.
 */
using System;
using System.Diagnostics;
using System.IO;
using Npgsql;
using Velmera;
using Xunit;

// The tests share one database, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Velmera.Tests
{
    // Each test starts from the schema of db/velmera.sql, freshly loaded into the server that
    // stubs/oracle-db.sh starts, with role alice and the rows a plain head-office login needs.
    public abstract class Database
    {
        protected const string gcSource = "127.0.0.1/velmera";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty log folder,
        /// which system.config then points at.
        /// </summary>
        protected readonly string gcLogfolder = Directory.CreateTempSubdirectory("velmera-log").FullName;

        protected Database()
        {
            // Dropping first lets the schema load onto a database left by an earlier test; CASCADE
            // removes the dependent objects along with the schemas.
            Execute("DROP SCHEMA IF EXISTS system, systembb, f100 CASCADE; DROP TABLE IF EXISTS public.millentry, public.compcode");
            string lcRoot = AppContext.BaseDirectory;
            // Walks up from the build output to the folder holding db/velmera.sql; psql then runs
            // in that folder so the relative path resolves.
            while (!File.Exists(Path.Combine(lcRoot, "db", "velmera.sql")))
            {
                lcRoot = Path.GetDirectoryName(lcRoot.TrimEnd('/'));
            }
            // ON_ERROR_STOP makes any failing statement end psql with a non-zero exit code, which
            // the assert catches; firm=F100 matches Login's default tcFirm.
            Process loPsql = Process.Start(new ProcessStartInfo("psql", "-h /tmp -p 1521 -U postgres -d velmera -q -v ON_ERROR_STOP=1 -v firm=F100 -f db/velmera.sql")
            {
                WorkingDirectory = lcRoot,
                RedirectStandardOutput = true
            });
            // The output is drained before waiting, so a full pipe cannot stall psql.
            loPsql.StandardOutput.ReadToEnd();
            loPsql.WaitForExit();
            Assert.Equal(0, loPsql.ExitCode);
            // The role outlives the schema drops, so it is created only when missing, while its
            // password is set again every time.
            Execute("DO $$ BEGIN IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'alice') THEN CREATE ROLE alice LOGIN; END IF; END $$;"
                + "ALTER ROLE alice PASSWORD 'secret'");
            // The ribbon order is stored padded with spaces; SessionTests expects it back as
            // "ABC".
            Execute("INSERT INTO system.branchset_vw VALUES ('HO', '10.1.1.1'); INSERT INTO f100.enggset_vw (cbranchcode) VALUES ('HO');"
                + "INSERT INTO f100.cgrpset_vw (namndx, cribbonorder) VALUES ('RIBBONORDER', ' ABC ')");
            Execute("INSERT INTO system.config VALUES (@p)", gcLogfolder);
        }

        protected static void Execute(string tcSql, object tvValue = null)
        {
            using NpgsqlConnection loConn = new NpgsqlConnection("Host=/tmp;Port=1521;Username=postgres;Database=velmera");
            loConn.Open();
            using NpgsqlCommand loCommand = new NpgsqlCommand(tcSql, loConn);
            // A value is bound, as @p, only when it is not null.
            if (tvValue != null)
            {
                loCommand.Parameters.AddWithValue("p", tvValue);
            }
            loCommand.ExecuteNonQuery();
        }

        protected static object[] Row(string tcSql)
        {
            using NpgsqlConnection loConn = new NpgsqlConnection("Host=/tmp;Port=1521;Username=postgres;Database=velmera");
            loConn.Open();
            using NpgsqlDataReader loReader = new NpgsqlCommand(tcSql, loConn).ExecuteReader();
            // Only the first row is read; a query that returns none fails the test with the SQL in
            // the message.
            Assert.True(loReader.Read(), "no row for " + tcSql);
            object[] laValues = new object[loReader.FieldCount];
            loReader.GetValues(laValues);
            return laValues;
        }

        protected static string Login(ldclasslibrary toVelmera, string tcPassword = "secret", string tcFirm = "F100", string tcBranchid = "", bool tlOleclass = false)
        {
            return toVelmera.Initconnection(gcSource, "alice", tcPassword, tcFirm, "2026-2027", "", "", 1, DateTime.Now, tcBranchid, tlOleclass, "", 0);
        }
    }
}
