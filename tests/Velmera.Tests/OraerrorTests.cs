/*
 * Tests for oraerror.Oraclegenericerror, which turns a database error message into user-facing
 * text in the gcErrormessage of the ldclasslibrary it is given. The constructor logs in as head
 * office, so the error path has an open connection and a log folder. Explain seeds the message
 * with "before", so a call that leaves the message alone shows up as "before".
 */
using System.Data;
using System.IO;
using OracleErrortrap;
using Xunit;

namespace Velmera.Tests
{
    public class OraerrorTests : Database
    {
        private readonly ldclasslibrary moVelmera = new ldclasslibrary();

        public OraerrorTests()
        {
            Assert.Equal("OK", Login(moVelmera));
        }

        private string Explain(string tcMessage)
        {
            moVelmera.gcErrormessage = "before";
            oraerror.Oraclegenericerror(tcMessage, moVelmera);
            return moVelmera.gcErrormessage;
        }

        [Fact]
        public void Oraclegenericerror_explains_a_message_by_the_group_that_holds_its_code()
        {
            string lcLog = Path.Combine(gcLogfolder, "errorlog.txt");

            // Only this code's group writes the raw message to errorlog.txt. The file is deleted
            // here and checked absent at the end, which proves none of the codes below log
            // anything.
            Assert.StartsWith("ORA Error. This may result from defects ", Explain("Oracle Error\r\n\r\nORA-00942: table or view does not exist"));
            Assert.Contains("ORA-00942: table or view does not exist", File.ReadAllText(lcLog));
            File.Delete(lcLog);

            Assert.StartsWith("Oracle server error not recognized. ", Explain("Oracle Error\r\n\r\nORA-12154: could not resolve"));
            Assert.StartsWith("Database connection could not be made. ", Explain("Oracle Error\r\n\r\nORA-01017: invalid username/password"));
            Assert.StartsWith("Connection error with the Oracle server regarding username or password. ", Explain("Oracle Error\r\n\r\nORA-28000: the account is locked"));
            Assert.Contains(":Et for Expiration Date", Explain("Oracle Error\r\n\r\nORA-00980: synonym translation is no longer valid"));
            // An ORA code that belongs to no group leaves gcErrormessage untouched.
            Assert.Equal("before", Explain("Oracle Error\r\n\r\nORA-99999: no such code"));
            Assert.False(File.Exists(lcLog));
        }

        [Fact]
        public void Oraclegenericerror_explains_the_messages_outside_the_chain_and_survives_a_null_one()
        {
            // Without the "Oracle Error" header, messages are still matched on codes found
            // anywhere in the text, including a bare 07008 with no ORA- prefix.
            Assert.StartsWith("Database not suitable (corrupted). ", Explain("ORA-06550: x ORA-04030: y ORA-06512: z"));
            Assert.StartsWith("Database connection error triggered from within the software ", Explain("code 07008"));

            // A null message makes the handler fail inside itself; it then reports and logs its
            // own function name and closes the connection.
            string lcText = Explain(null);

            Assert.StartsWith("Program Error In:", lcText);
            Assert.Contains("Function name: Oraclegenericerror", lcText);
            Assert.Contains("Function name: Oraclegenericerror", File.ReadAllText(Path.Combine(gcLogfolder, "errorlog.txt")));
            Assert.Equal(ConnectionState.Closed, moVelmera.gcConn.State);
        }
    }
}
