/*
 * Branch-session tests for Initconnection. The constructor adds branch 012 and alice's rows on top
 * of the shared head-office fixture. Each test logs in as alice at B012 with tlOleclass set and
 * reads the results back from the public fields of ldclasslibrary. Filter lists are compared
 * through Codes, so the order of rows from the server never matters. The flag tests turn on one
 * cmcorpinfo column before logging in, and the refusal test walks one instance through several
 * broken setups in a fixed order.
 */
using System.Linq;
using Xunit;

namespace Velmera.Tests
{
    // Initconnection with tlOleclass set, for role alice at branch B012: the corporate info and
    // the filter lists built from the user's rows.
    public class BranchSessionTests : Database
    {
        public BranchSessionTests()
        {
            // The rows for bob and carol, and the clients and codes alice has no direct link to,
            // let the filter tests show which rows each list takes in and which it leaves out. The
            // cmcorpinfo table starts with a single row, which the tests change by column name.
            Execute("INSERT INTO system.branchset_vw VALUES ('012', '10.2.2.2'); INSERT INTO f100.enggset_vw (cbranchcode) VALUES ('012');"
                + "INSERT INTO systembb.branch_view VALUES ('012', 'CT1', 1, 'B', 'CZ1', 0, 0);"
                + "INSERT INTO f100.cmcorpinfo VALUES (1, 0, 0, 0, 0, 0, 0, 0, 0, 0);"
                + "INSERT INTO f100.cbr_user_vw VALUES ('alice', 'O', 'O1'), ('alice', 'O', 'O2'), ('alice', 'C', 'C1'),"
                + " ('alice', 'B', '102'), ('alice', 'Z', 'Z5'), ('bob', 'O', 'O9');"
                + "INSERT INTO f100.concern VALUES ('alice', 'R1', 'Z3', '101', 'CL1'), ('bob', 'R2', 'Z1', '102', 'CL2'),"
                + " ('carol', 'R3', 'Z5', '301', 'CL3');"
                + "INSERT INTO f100.regionboardmember VALUES ('R1'), ('R2'), ('R3');"
                + "INSERT INTO f100.client VALUES ('K1', '101', 'Z3'), ('K2', '101', 'Z9'), ('K3', '999', 'Z3');"
                + "INSERT INTO f100.expdlyprc_vw VALUES ('101', 'EXP'), ('555', 'CL1'), ('777', 'CL9');"
                + "INSERT INTO f100.prcfrommst VALUES ('101', 'PRC'), ('666', 'CL1'), ('888', 'CL9')");
        }

        private static string BranchLogin(ldclasslibrary toVelmera)
        {
            // The refusal test shows that a branch login needs tlOleclass and a branch id
            // together; without the id the login ends with "Branchid Required ".
            return Login(toVelmera, tcBranchid: "B012", tlOleclass: true);
        }

        // The codes of a filter list, sorted, after checking that it ends with "".
        private static string Codes(string[] taList)
        {
            // Example: {"O2", "O1", ""} gives "O1 O2", and a list holding only "" gives an empty
            // string.
            Assert.Equal("", taList.Last());
            return string.Join(" ", taList.SkipLast(1).OrderBy(c => c));
        }

        // A branch login with one filter flag of the corporate info set.
        private static ldclasslibrary FlagLogin(string tcFlag)
        {
            // tcFlag is pasted into the SQL as a column name, so only the column names from
            // InlineData belong here.
            Execute("UPDATE f100.cmcorpinfo SET " + tcFlag + " = 1");
            ldclasslibrary loVelmera = new ldclasslibrary();
            Assert.Equal("OK", BranchLogin(loVelmera));
            // Every flag these theories set also turns on gnClientfilter.
            Assert.Equal(1, loVelmera.gnClientfilter);
            return loVelmera;
        }

        private static void AssertFilters(ldclasslibrary toVelmera, string tcHo, string tcClient, string tcRegion, string tcZonal)
        {
            // In every flag case the sub-branch codes stay alice's own 'O' rows.
            Assert.Equal("O1 O2", Codes(toVelmera.gaSubbranchcode));
            Assert.Equal(tcHo, Codes(toVelmera.gaSubbranchho));
            Assert.Equal(tcClient, Codes(toVelmera.gaSubbranchclient));
            Assert.Equal(tcRegion, Codes(toVelmera.gaRegionfilter));
            Assert.Equal(tcZonal, Codes(toVelmera.gaZonalfilter));
        }

        [Fact]
        public void Initconnection_opens_a_branch_session_without_sub_offices()
        {
            // With nupdhubo off the login still succeeds and takes the branch code and IP address
            // from branchset_vw, just as the head-office login does for HO.
            Execute("UPDATE f100.cmcorpinfo SET nupdhubo = 0");
            ldclasslibrary loVelmera = new ldclasslibrary();

            Assert.Equal("OK", BranchLogin(loVelmera));

            Assert.Equal("B012", loVelmera.gcBranchid);
            Assert.Equal("012", loVelmera.gcBranchcode);
            Assert.Equal("10.2.2.2", loVelmera.gcLoginipaddress);
        }

        [Fact]
        public void Initconnection_lists_the_users_branches_regions_and_zones()
        {
            ldclasslibrary loVelmera = new ldclasslibrary();

            Assert.Equal("OK", BranchLogin(loVelmera));

            // With the default flags the head-office list adds branch code 012 to 101 and 102. R1,
            // though it is the region on alice's own concern row, is expected to be absent.
            Assert.Equal("012 101 102", Codes(loVelmera.gaSubbranchho));
            Assert.Equal("R2 R3", Codes(loVelmera.gaRegionfilter));
            Assert.Equal("Z1 Z5", Codes(loVelmera.gaZonalfilter));
        }

        [Theory]
        [InlineData("nfamilyfilter", "gnFamilyfilter")]
        [InlineData("nintroducer", "gnIntroducerfilter")]
        [InlineData("nrelationship", "gnRelationshipfilter")]
        [InlineData("nteampleader", "gnTeamleaderfilter")]
        [InlineData("ndisable", "gnSubFamilyfilter")]
        public void Initconnection_builds_the_family_like_filters(string tcFlag, string tcField)
        {
            ldclasslibrary loVelmera = FlagLogin(tcFlag);

            // The field is looked up by reflection from its name in InlineData, so a misspelt name
            // makes GetField return null and the call throw.
            Assert.Equal(1, (int)typeof(ldclasslibrary).GetField(tcField).GetValue(loVelmera));
            // All five family-like flags give the same lists: alice's 'O' codes for the head
            // office and her single 'C' code, C1, for clients.
            AssertFilters(loVelmera, "O1 O2", "C1", "R2 R3", "Z1 Z5");
        }

        [Theory]
        [InlineData("ndealerfilter", "gnDealerfilter", "K1", "K1 K3")]
        [InlineData("ncurdealerfilter", "gnCurDealerfilter", "101", "555")]
        [InlineData("ncrossdealerfilter", "gnCrossdealerfilter", "101", "666")]
        public void Initconnection_builds_the_dealer_filters(string tcFlag, string tcField, string tcHo, string tcClient)
        {
            ldclasslibrary loVelmera = FlagLogin(tcFlag);

            Assert.Equal(1, (int)typeof(ldclasslibrary).GetField(tcField).GetValue(loVelmera));
            // The dealer flags change the lists. The head-office and client lists depend on the
            // flag, while region and zonal both hold 101 and 102; for example, ncurdealerfilter
            // expects "101" and "555".
            AssertFilters(loVelmera, tcHo, tcClient, "101 102", "101 102");
        }

        [Fact]
        public void Initconnection_refuses_a_branch_session_that_is_not_set_up()
        {
            ldclasslibrary loVelmera = new ldclasslibrary();
            // A missing branch id gives "NOT OK", while the later setup errors return null; both
            // leave the reason in gcErrormessage.
            Assert.Equal("NOT OK", Login(loVelmera, tlOleclass: true));
            Assert.Equal("Branchid Required ", loVelmera.gcErrormessage);

            // Each step builds on the database left by the step before, so the order matters. Here
            // nrelationship stays on through the next step and is only cleared when the dealer
            // case begins.
            Execute("UPDATE f100.cmcorpinfo SET nupdhubo = 0, nrelationship = 1");
            Assert.Null(BranchLogin(loVelmera));
            Assert.StartsWith("Pl Contact Admin To Do ", loVelmera.gcErrormessage);

            // Restoring nupdhubo gets past the admin message, and removing every 'O' row leaves
            // alice with no branch access.
            Execute("UPDATE f100.cmcorpinfo SET nupdhubo = 1; DELETE FROM f100.cbr_user_vw WHERE ctype = 'O'");
            Assert.Null(BranchLogin(loVelmera));
            Assert.Equal("Branch Access File Not Done For User alice", loVelmera.gcErrormessage);

            // Putting one 'O' row back and emptying the client table leaves the dealer filter with
            // no mapping.
            Execute("UPDATE f100.cmcorpinfo SET nrelationship = 0, ndealerfilter = 1; INSERT INTO f100.cbr_user_vw VALUES ('alice', 'O', 'O1');"
                + "DELETE FROM f100.client");
            Assert.Null(BranchLogin(loVelmera));
            Assert.Equal("Maping File Not Done For User alice", loVelmera.gcErrormessage);

            // With no cmcorpinfo row at all, the login stops on the corporate info before any
            // filter check.
            Execute("DELETE FROM f100.cmcorpinfo");
            Assert.Null(BranchLogin(loVelmera));
            Assert.Equal("Corporate Info Not Saved ", loVelmera.gcErrormessage);
        }
    }
}
