/*
 * Head-office session tests cover a plain Login on the fixture rows, refusals for bad inputs,
 * CompanyForExchange_Booktype queries on public.compcode and public.millentry, and
 * Oraclegenericerror on a message with no ORA code. Results are read back from the public fields
 * of ldclasslibrary and from rows the server keeps, such as system.userlog.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using OracleErrortrap;
using Xunit;

namespace Velmera.Tests
{
    public class SessionTests : Database
    {
        [Fact]
        public void Initconnection_opens_a_head_office_session_and_records_the_login()
        {
            ldclasslibrary loVelmera = new ldclasslibrary();

            Assert.Equal("OK", Login(loVelmera));

            Assert.Equal("HO", loVelmera.gcBranchid);
            Assert.Equal("HO", loVelmera.gcBranchcode);
            Assert.Equal("10.1.1.1", loVelmera.gcLoginipaddress);
            // gcOracledmpdir comes from the system.config row the fixture writes, and
            // gcReportorder is the padded ribbon order with its spaces trimmed.
            Assert.Equal(gcLogfolder, loVelmera.gcOracledmpdir);
            Assert.Equal("ABC", loVelmera.gcReportorder);
            // The subquery counts all userlog rows, so one Row call checks both the row's content
            // and that exactly one row exists.
            object[] laLog = Row("SELECT d_log, c_event, c_action, n_pid, c_firm, (SELECT count(*) FROM system.userlog) FROM system.userlog");
            Assert.InRange((DateTime)laLog[0], DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1));
            Assert.Equal(new object[] { "alice", "LOGIN", Environment.ProcessId, "F100", 1L }, laLog.Skip(1));

            // Aging the row and zeroing n_pid shows that a second login by the same user rewrites
            // the existing row: the count stays 1 while the date and pid are refreshed.
            Execute("UPDATE system.userlog SET d_log = '2000-01-01', n_pid = 0");
            Assert.Equal("OK", Login(new ldclasslibrary()));
            laLog = Row("SELECT d_log, n_pid, (SELECT count(*) FROM system.userlog) FROM system.userlog");
            Assert.True((DateTime)laLog[0] > new DateTime(2000, 1, 2));
            Assert.Equal(new object[] { Environment.ProcessId, 1L }, laLog.Skip(1));
        }

        [Fact]
        public void Initconnection_refuses_a_bad_login()
        {
            ldclasslibrary loVelmera = new ldclasslibrary();
            // A wrong password fails the connection itself and gives "NOT OK".
            Assert.Equal("NOT OK", Login(loVelmera, tcPassword: "wrong"));
            Assert.EndsWith("Invalid database connection paramenters", loVelmera.gcErrormessage);

            loVelmera = new ldclasslibrary();
            // An unknown branch id gets past the connection, so the session returns null and must
            // close the connection it opened.
            Assert.Null(Login(loVelmera, tcBranchid: "B099"));
            Assert.Equal("File Settings not done", loVelmera.gcErrormessage);
            Assert.Equal(ConnectionState.Closed, loVelmera.gcConn.State);

            loVelmera = new ldclasslibrary();
            // A firm number containing a dot is refused, with the firm number quoted in the
            // message.
            Assert.Equal("NOT OK", Login(loVelmera, tcFirm: "F.1"));
            Assert.Equal("Invalid Firmnumber F.1", loVelmera.gcErrormessage);

            // With the config row gone the login returns null rather than "NOT OK".
            Execute("DELETE FROM system.config");
            loVelmera = new ldclasslibrary();
            Assert.Null(Login(loVelmera));
            Assert.Equal("Config error in DB", loVelmera.gcErrormessage);
        }

        [Fact]
        public void CompanyForExchange_Booktype_lists_the_firms_book_entries()
        {
            Execute("INSERT INTO public.compcode VALUES ('F100', 'BK1', 'Day book'), ('F100', 'BK2', 'Cash book');"
                + "INSERT INTO public.millentry (firmno, exchgtype, bookcode, fullnumber) VALUES ('F100', 'EX1', 'BK1', 'N1'),"
                + " ('F100', 'EX1', 'BK1', 'N2'), ('F100', 'EX1', 'BK2', 'N3'), ('F100', 'EX2', 'BK1', 'N4'), ('F200', 'EX1', 'BK1', 'N5')");
            ldclasslibrary loVelmera = new ldclasslibrary();
            Assert.Equal("OK", Login(loVelmera));

            // Exchange EX1 and book BK1 match only N1 and N2: N3 has book BK2, N4 has exchange
            // EX2, and N5 belongs to firm F200. Each row's bname is the compcode name of its book.
            DataTable loRows = loVelmera.CompanyForExchange_Booktype("EX1", "BK1", 1, "", 0, 1, "", 1);

            Assert.Equal(new[] { "N1 Day book", "N2 Day book" }, loRows.Rows.Cast<DataRow>().Select(r => r["fullnumber"] + " " + r["bname"]).OrderBy(s => s));
            Assert.Equal("No of Records Returned From Server : 2", loVelmera.gcErrormessage);

            // With empty filters and a last argument of 6, the four F100 rows collapse into three
            // distinct exchange and book pairs, each with its book name.
            loRows = loVelmera.CompanyForExchange_Booktype("", "", 1, "", 0, 1, "", 6);
            Assert.Equal(new[] { "EX1 BK1 Day book", "EX1 BK2 Cash book", "EX2 BK1 Day book" },
                loRows.Rows.Cast<DataRow>().Select(r => r["exchgtype"] + " " + r["bookcode"] + " " + r["bname"]).OrderBy(s => s));
        }

        [Fact]
        public void CompanyForExchange_Booktype_reports_a_closed_connection_and_logs_a_failed_query()
        {
            ldclasslibrary loVelmera = new ldclasslibrary();
            Assert.Equal("OK", Login(loVelmera));
            string lcLog = Path.Combine(gcLogfolder, "errorlog.txt");

            // Passing this text makes the query fail. The method then returns null, closes gcConn
            // and logs its own name.
            Assert.Null(loVelmera.CompanyForExchange_Booktype("EX1", "BK1", 1, "", 0, 1, "this is not sql", 1));
            Assert.StartsWith("Error.. ", loVelmera.gcErrormessage);
            Assert.Equal(ConnectionState.Closed, loVelmera.gcConn.State);
            Assert.Contains("CompanyForExchange_Booktype", File.ReadAllText(lcLog));

            // The connection stays closed, so the next valid call is refused without running a
            // query.
            Assert.Null(loVelmera.CompanyForExchange_Booktype("EX1", "BK1", 1, "", 0, 1, "", 1));
            Assert.Equal("Connection To database is not open", loVelmera.gcErrormessage);
        }

        [Fact]
        public void Oraclegenericerror_shows_a_message_without_an_Oracle_code_as_it_is()
        {
            ldclasslibrary loVelmera = new ldclasslibrary();

            // No login is needed: a message with no ORA code is only prefixed with "Database Error
            // ".
            oraerror.Oraclegenericerror("Connection lost", loVelmera);

            Assert.Equal("Database Error Connection lost", loVelmera.gcErrormessage);
        }
    }
}
