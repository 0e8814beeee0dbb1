/*
 * Opens an Oracle session for one user and firm and loads the settings that the rest of the class
 * later reads from shared fields. Initconnection creates and opens gcConn, checks the firm number
 * used as a schema prefix, and reads branch, options, config and group settings. When tlOleclass
 * is set, it also reads corporate info and builds the per-user branch, client, region and zone
 * filter arrays, each ending in an empty-string marker. It then records the login in a committed
 * transaction and leaves gcConn open for later queries such as CompanyForExchange_Booktype. Every
 * rejection and failure path closes the connection instead.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Client;
namespace Velmera
{
    public partial class ldclasslibrary
    {
        /// <summary>
        /// Opens the session for one user and firm, loads branch, firm and reporting settings into
        /// the gc/gn/ga fields, and builds the branch, client, region and zone filter arrays. It
        /// returns "OK" on success. It returns "NOT OK" for a missing branch id, a bad firm number,
        /// a broken connection or any OracleException. It returns null when a required settings or
        /// mapping row is missing, or on any other exception. In every case gcErrormessage carries
        /// the reason.
        /// </summary>
        public String Initconnection(String tcSqlsource, String tcSqluser, String tcSQlpassword, String tcFirmnumber, String tcFinancialyear, String tcExtension,String tcDatadirectory
            ,Int32 tndatasessionid, DateTime tdlogindate, String tcBranchid, Boolean tlOleclass, String tcIpaddress, Int32 tnCloudcomputing)
        {
            // Declared outside the try so the general catch can log whichever statement was being
            // built or run when the error occurred. It is reset before each new statement.
            string sqlstr = "";
            try
            {
                // Only the data source, user and password go into the connection string, so every
                // other connection option keeps the driver's default.
                string sqlConn = "Data Source=" + tcSqlsource + ";User ID= " + tcSqluser
                              + " ;Password= " + tcSQlpassword + " ";
              

                // A new connection object is placed in gcConn on every call. Every later statement
                // in this method and in the other methods of the class runs on it.
                gcConn = new OracleConnection(sqlConn);
                // If opening fails, the driver throws an OracleException, which the first catch
                // turns into a message and "NOT OK". At that point none of the session fields
                // below has been set for this call.
                gcConn.Open();
                // These fields are set before any of the checks below, so a call that is rejected
                // later still leaves them holding this call's values.
                gcSqlsource = tcSqlsource;
                gcPassword = tcSQlpassword;
                gcFirmnumber = tcFirmnumber;
                gcFinancialyear = tcFinancialyear;
                // The first four characters of the financial year must be digits. A shorter string
                // throws, and the general catch then returns null.
                gnFinancialyear = Convert.ToInt32(tcFinancialyear.Substring(0, 4));
                // The login date is only stored; no query in this method uses it.
                gdlogindate = tdlogindate;
                // gcUserid keeps the raw user id. The error log entries of this class write it
                // joined to gcLoginipaddress.
                gcUserid = tcSqluser;
                // The user id is pasted inside single-quoted SQL literals, so each quote is
                // doubled to keep the literal closed. A null user id becomes an empty string here,
                // but gcUserid keeps the raw value.
                string lcSqluser = (tcSqluser ?? string.Empty).Replace("'", "''");
                // tlOleclass decides two things here: whether an empty branch id is refused at
                // this point, and whether the corporate info and per-user filters further down are
                // loaded at all.
                if (tlOleclass)
                {
                    // A branch id is mandatory only when tlOleclass is set. Otherwise an empty id
                    // falls back to "HO" below.
                    switch (tcBranchid.Trim())
                    {
                        // Trim is called on tcBranchid itself. A null branch id therefore throws
                        // here or at the next Trim and ends in the general catch, which returns
                        // null.
                        case "":
                            {
                                gcErrormessage = "Branchid Required ";
                                return "NOT OK";
                            }


                    }


                }


                // The firm number is used unquoted as a schema prefix in every query below. It is
                // therefore held to at most 10 word characters. An empty firm number still passes
                // both checks.
                if (tcFirmnumber.Length > 10)
                {
                    // The message ends with the rejected value, so an eleven-character firm number
                    // is shown in full after the text.
                    gcErrormessage = "Firmnumber exceeds Limit Pl Contact EDP" + tcFirmnumber;
                    return "NOT OK";
                }
                // \w* matches letters, digits and underscore only, so dots, quotes and spaces are
                // rejected before the value reaches any SQL text.
                if (!Regex.IsMatch(tcFirmnumber, @"^\w*$"))
                {
                    gcErrormessage = "Invalid Firmnumber " + tcFirmnumber;
                    return "NOT OK";
                }
                // An id made only of spaces counts as empty and takes the HO default below.
                if (tcBranchid.Trim() != "")
                {
                    gcBranchid = tcBranchid;
                    // The branch code is the branch id without its first character, e.g. "B012"
                    // gives "012". The corporate branch read below becomes an id the other way, by
                    // prefixing "B". A one-character id gives an empty branch code.
                    gcBranchcode = tcBranchid.Substring(1);
                }
                else
                {
                    // HO is used as both the id and the code, so the branch settings query below
                    // looks up the code HO.
                    gcBranchid = "HO";
                    gcBranchcode = "HO";
                }
                // The quote-doubled copy is used only inside SQL literals. gcBranchcode keeps the
                // raw value for the rest of the session.
                string lcBranchcode = gcBranchcode.Replace("'", "''");
                gnCloudcomputing = tnCloudcomputing;
                // Reset on every call. Only a RIBBONORDER group settings row further down can
                // change it.
                gcGlobalonMarket = "N";
                // CompanyForExchange_Booktype reads this flag to decide which tnFullstkcode value
                // selects the plain Vasarray column.
                glOleclass = tlOleclass;
                // This check runs after Open has succeeded, so it only sees a connection that
                // broke in between. A failed Open has already thrown.
                if (gcConn.State == ConnectionState.Broken)
                {
                    gcErrormessage = "Connection Broken. Pl Contact EDP";
                    return "NOT OK";
                }

                // gnSpecialnavigation is set only for these firm numbers. For any other firm it
                // keeps its previous value.
                if (tcFirmnumber == "1235") { gnSpecialnavigation = 1; }

                else if (tcFirmnumber == "1236") { gnSpecialnavigation = 2; }
                else if (tcFirmnumber == "1237") { gnSpecialnavigation = 3; }
                else if (tcFirmnumber == "1238") { gnSpecialnavigation = 4; }
                else if (tcFirmnumber == "1239") { gnSpecialnavigation = 5; }
                // These tables belong to this call only. Every early return and the success path
                // dispose them and set the locals to null before leaving.
                DataTable moBranchsettings = new DataTable();
                DataTable moOptions = new DataTable();
                DataTable moGroupsettings = new DataTable();
                DataTable moUsers = new DataTable();
                DataTable moCorpinfo = new DataTable();
                sqlstr = "";
                // Reads the branch settings row by joining the firm's Enggset_vw to
                // System.branchset_vw on the branch code and keeping only the current branch. Of
                // all the columns selected, only cipaddress is kept in a field.
                sqlstr += "Select cipaddress , ntransrecv,ctransrecv,ntransdisp,ctransdisp, cholidaystr,ccomplaintstatus, nverifyalways,";
                sqlstr += "		nweekoffday, cbcheco,ndodecimal,nengdatel,cpndatefld,    nindveh,     niadultstiff,";
                sqlstr += "       nchildstaff,nadblrate,nchlrate,nwtperadult,nwtperchild,ncrossowner, cquotefileprint,";
                sqlstr += "       nbaggatsflag, cshipperautoinv, cintershippertostnr, cshowintershipper, ncoureemailsent,";
                sqlstr += "       ccsaapprovalneeded, nnoofindveh, nnoofsubloc, crrtime, crrpasswd,crrreassign,ccomplaintrcvd,crencore,";
                sqlstr += "       nboffruraldays,cissuebr, nradiusrate, nradiusvalue, ccomprequired, nboffdays , ctimepacketfilename ";
                // tcFirmnumber is used as the schema name here, which is why its length and
                // characters were checked above.
                sqlstr += "  From  " + tcFirmnumber + ".Enggset_vw,  System.branchset_vw ";
                sqlstr += " Where Enggset_vw.Cbranchcode = branchset_vw.Cbranchcode ";
                sqlstr += "   And branchset_vw.cbranchcode = '" + lcBranchcode + "'";
                // Each query uses a new adapter on the open gcConn, and Fill adds the result's
                // columns to the empty table.
                new OracleDataAdapter(sqlstr, gcConn).Fill(moBranchsettings);
                // With no branch settings row for this branch, the connection is closed and null
                // is returned before any other setting is read.
                if (moBranchsettings.Rows.Count == 0)
                {
                    gcErrormessage = "File Settings not done";
                    // Closing here means any later query in the class fails its open check until
                    // Initconnection succeeds again.
                    if (gcConn.State == ConnectionState.Open)
                    {
                        gcConn.Close();
                    }
                    moOptions.Dispose();
                    moBranchsettings.Dispose();
                    moCorpinfo.Dispose();
                    moUsers.Dispose();
                    moGroupsettings.Dispose();
                    moOptions = null;
                    moBranchsettings = null;
                    moCorpinfo = null;
                    moUsers = null;
                    moGroupsettings = null;
                    return null;
                }
                // Only the first row is read; if several rows match the branch, the others are
                // ignored. The value is later joined to the user id in error log entries.
                gcLoginipaddress = moBranchsettings.Rows[0]["cipaddress"].ToString();

                sqlstr = "";
                sqlstr += " Select Trim(Cpwdpolicy) AS Cpwdpolicy, cprogoptions.* ";
                sqlstr += "   From " + tcFirmnumber + ".Cprogoptions_vw cprogoptions ";
                new OracleDataAdapter(sqlstr, gcConn).Fill(moOptions);


                System.Data.DataTable moconfig = new System.Data.DataTable();
                sqlstr = "";
                // The config table is read from the system schema, not the firm schema, so every
                // firm shares the same row.
                sqlstr = "Select C_Windows_log from system.config";
                new OracleDataAdapter(sqlstr, gcConn).Fill(moconfig);
                // The config table must have a row with a non-empty C_Windows_log value. That
                // value becomes gcOracledmpdir.
                if ((moconfig.Rows.Count == 0) || (String.IsNullOrEmpty(Convert.ToString(moconfig.Rows[0]["C_Windows_log"]))))
                {

                    // Both an empty config table and an empty C_Windows_log value lead to this one
                    // message.
                    gcErrormessage = "Config error in DB";
                    if (gcConn.State == ConnectionState.Open)
                    {
                        gcConn.Close();
                    }
                    moOptions.Dispose();
                    moconfig.Dispose();
                    moBranchsettings.Dispose();
                    moCorpinfo.Dispose();
                    moUsers.Dispose();
                    moGroupsettings.Dispose();
                    moOptions = null;
                    moconfig = null;
                    moBranchsettings = null;
                    moCorpinfo = null;
                    moUsers = null;
                    moGroupsettings = null;
                    return null;
                }
                // Read from the first row only, after the check above has made sure it holds text.
                gcOracledmpdir = Convert.ToString(moconfig.Rows[0]["C_Windows_log"]);


                sqlstr = "";
                // Only the row whose Namndx is RIBBONORDER is read, and only the first such row is
                // used below.
                sqlstr += " Select Cribbonorder, Nignore, Crunbal, Caremark, Cosonmarket, Cosonly,Cgfinsort ";
                sqlstr += "     , '' ";
                sqlstr += "   From " + tcFirmnumber + ".Cgrpset_vw   ";
                sqlstr += "  Where Namndx = 'RIBBONORDER' ";
                new OracleDataAdapter(sqlstr, gcConn).Fill(moGroupsettings);

                // The Cgrpset row is optional. Without it these fields keep whatever values they
                // held before, except gcGlobalonMarket, which was reset to "N" above.
                if (moGroupsettings.Rows.Count > 0)
                {
                    // Only the ribbon order is trimmed; the other values are stored exactly as
                    // returned.
                    gcReportorder = moGroupsettings.Rows[0]["Cribbonorder"].ToString().Trim();
                    gcIgnoredecimal = moGroupsettings.Rows[0]["Nignore"].ToString();
                    gcRunningbalance = moGroupsettings.Rows[0]["Crunbal"].ToString();
                    gcGlobalonMarket = moGroupsettings.Rows[0]["Cosonmarket"].ToString();
                    gcGlobalosonly = moGroupsettings.Rows[0]["Cosonly"].ToString();
                    gcFinancialsorting = moGroupsettings.Rows[0]["Cgfinsort"].ToString();
                }

                // Only these two firm numbers set the encryption fields. For other firms the
                // fields keep their previous values.
                if (gcFirmnumber == "1248" || gcFirmnumber == "1247")
                {
                    gcEncrdata = "Y";
                    gcEncrkey = "NS";
                }
                // The process id goes into the login record below as n_pid, so the user's log row
                // shows the process of the latest login.
                int lnProcessid = System.Diagnostics.Process.GetCurrentProcess().Id;
                OracleTransaction moTrans;
                // Without tlOleclass everything from here to the login record is skipped.
                // Corporate info, gnSubho and every filter array keep whatever values they had.
                if (tlOleclass)
                {
                    sqlstr = "";
                    // Every column of the firm's Cmcorpinfo is combined with the current branch's
                    // row from systembb.branch_view. Nothing links the two tables, so each
                    // Cmcorpinfo row is paired with the branch row, and only the first result row
                    // is read below. corpbranchcode and reportbranch are the same column under two
                    // names.
                    sqlstr = " Select " + gcFirmnumber + ".Cmcorpinfo.* ";
                    sqlstr = sqlstr + "       , branchset_Rep.cbranchcode AS corpbranchcode, branchset_Rep.cbranchcode AS reportbranch,branchset_Rep.ccitycode AS city, branchset_Rep.ncircle AS circle ";
                    sqlstr = sqlstr + "       , branchset_Rep.ctype AS branch_type, branchset_Rep.ccityzone, branchset_Rep.nform7opt,branchset_Rep.ncheckbkopt ";
                    sqlstr = sqlstr + " From   " + gcFirmnumber + ".Cmcorpinfo , systembb.branch_view branchset_Rep ";
                    sqlstr = sqlstr + " Where  branchset_Rep.cbranchcode = '" + lcBranchcode + "' ";

                    new OracleDataAdapter(sqlstr, gcConn).Fill(moCorpinfo);
                    // An empty result, whether from an empty Cmcorpinfo or an unknown branch code,
                    // rejects the login.
                    if (moCorpinfo.Rows.Count == 0)
                    {
                        // Unlike the branch settings check, this rejection is reached only when
                        // tlOleclass is set.
                        gcErrormessage = "Corporate Info Not Saved ";
                        if (gcConn.State == ConnectionState.Open)
                        {
                            gcConn.Close();
                        }
                        moOptions.Dispose();
                        moconfig.Dispose();
                        moBranchsettings.Dispose();
                        moCorpinfo.Dispose();
                        moUsers.Dispose();
                        moGroupsettings.Dispose();
                        moOptions = null;
                        moconfig = null;
                        moBranchsettings = null;
                        moCorpinfo = null;
                        moUsers = null;
                        moGroupsettings = null;
                        return null;
                    }

                    // Always true here, because the empty case has already returned.
                    if (moCorpinfo.Rows.Count > 0)
                    {
                        // The corporate branch replaces the "HO" defaults only when the caller
                        // passed no branch id. An explicit branch id always wins.
                        if (moCorpinfo.Rows[0]["corpbranchcode"].ToString() != string.Empty)
                        {
                            if (tcBranchid.Trim() == "")
                            {
                                gcBranchid = "B" + moCorpinfo.Rows[0]["corpbranchcode"].ToString();
                                gcBranchcode = moCorpinfo.Rows[0]["corpbranchcode"].ToString();
                            }
                        }

                    }

                    // Convert.ToInt16 throws on a DBNull column. A null flag in corporate info
                    // therefore ends in the general catch, which returns null.
                    gnSubho = Convert.ToInt16(moCorpinfo.Rows[0]["nupdhubo"]);
                    // Only stored for later use; nothing in this method branches on it.
                    gnAccessControl = Convert.ToInt16(moCorpinfo.Rows[0]["naccesscontrol"]);

                    // With gnSubho 0, any per-user filter flag in corporate info rejects the
                    // login, because those filters are only built in the gnSubho 1 path.
                    if (gnSubho == 0)
                    {
                        // One flag equal to 1 is enough to reject. A flag holding 0 or any other
                        // number counts as not set.
                        if (Convert.ToInt16(moCorpinfo.Rows[0]["nfamilyfilter"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["ndisable"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["nIntroducer"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["nTeampleader"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["nrelationship"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["ndealerfilter"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["ncurdealerfilter"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["ncrossdealerfilter"]) == 1)
                        {
                            // The same message names every filter kind, whichever flag was set.
                            gcErrormessage = "Pl Contact Admin To Do Family/Introducer/Teamleader/Relationship/Dealer/CurDealer/CorssDealer Filter Settings";
                            if (gcConn.State == ConnectionState.Open)
                            {
                                gcConn.Close();
                            }
                            moOptions.Dispose();
                            moconfig.Dispose();
                            moBranchsettings.Dispose();
                            moCorpinfo.Dispose();
                            moUsers.Dispose();
                            moGroupsettings.Dispose();
                            moOptions = null;
                            moconfig = null;
                            moBranchsettings = null;
                            moCorpinfo = null;
                            moUsers = null;
                            moGroupsettings = null;
                            return null;
                        }

                    }

                    // Only one filter kind is built, taken in this order: family, introducer,
                    // relationship, team leader, dealer, current dealer, cross dealer, then
                    // ndisable. The else branch runs when none is set. gaSubbranchcode is filled
                    // before that, whenever any flag is set.
                    if (gnSubho == 1)
                    {
                        // With gnSubho 1 and any flag set, the user's own 'O' branch list is
                        // loaded into gaSubbranchcode before the chosen filter runs. That list is
                        // common to all filter kinds and must not be empty.
                        if (Convert.ToInt16(moCorpinfo.Rows[0]["nfamilyfilter"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["ndisable"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["nIntroducer"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["nTeampleader"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["nrelationship"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["ndealerfilter"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["ncurdealerfilter"]) == 1 || Convert.ToInt16(moCorpinfo.Rows[0]["ncrossdealerfilter"]) == 1)
                        {
                            // Set only here. A login without any flag leaves gnIndividuallogin at
                            // its previous value.
                            gnIndividuallogin = 1;
                            sqlstr = " Select Distinct Cbranchcode";

                            // Cbr_user_vw maps a user id to codes by Ctype. The queries in this
                            // method use O for the branch list, C for the client list, Z for
                            // zones, and B for branches that expand into regions.
                            sqlstr = sqlstr + " From  " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Ctype = 'O' ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            // An empty 'O' list rejects the login before any specific filter is
                            // tried.
                            if (moUsers.Rows.Count == 0)
                            {
                                // The message shows the raw user id, not the quote-doubled copy
                                // used in the query.
                                gcErrormessage = "Branch Access File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }

                            // Each filter array gets one slot more than the row count. After the
                            // loop gnRowcounter equals the row count, so the extra slot is set to
                            // "" as an end marker. For example, 3 rows give length 4 with [3] =
                            // "".
                            gaSubbranchcode = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            // The loop copies the rows in order into the first Rows.Count slots
                            // and leaves gnRowcounter pointing at the last slot.
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchcode[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();

                            }
                            gaSubbranchcode[gnRowcounter] = "";
                            // Clear removes rows but keeps the columns, so moUsers is reused for
                            // each next query and gets the columns of every query filled into it.
                            moUsers.Clear();


                        }

                        if (Convert.ToInt16(moCorpinfo.Rows[0]["nfamilyfilter"]) == 1)
                        {
                            // gnFamilyfilter takes the flag value, which is 1 here. The other
                            // filter fields, such as gnIntroducerfilter, are not reset, so they
                            // keep values from any earlier call on the same object.
                            gnFamilyfilter = Convert.ToInt16(moCorpinfo.Rows[0]["nfamilyfilter"]);
                            sqlstr = " Select Distinct Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "'";
                            sqlstr = sqlstr + "  And Ctype = 'O'  ";
                            // Both halves of this UNION are the same query. The result is the
                            // distinct set of 'O' branch codes for the user.
                            sqlstr = sqlstr + "UNION ";
                            sqlstr = sqlstr + " Select Distinct Cbranchcode";

                            sqlstr = sqlstr + " From  " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Ctype = 'O' ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Branch Access File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }

                            // gaSubbranchho receives the same 'O' codes as gaSubbranchcode, read
                            // again through the union query.
                            gaSubbranchho = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchho[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();

                            }
                            gaSubbranchho[gnRowcounter] = "";
                            moUsers.Clear();

                            sqlstr = " Select Distinct Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "'";
                            // The client list comes from 'C' rows. An empty result rejects the
                            // login with the same message as an empty branch list.
                            sqlstr = sqlstr + "  And Ctype = 'C'  ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            // For this filter the client list is required too. A user with 'O'
                            // rows but no 'C' rows is rejected here.
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Branch Access File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }

                            // Filled from the 'C' rows and closed with the "" marker like the
                            // other arrays.
                            gaSubbranchclient = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchclient[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();
                            }
                            gaSubbranchclient[gnRowcounter] = "";
                            // gnClientfilter becomes 1 only once a client list has been loaded.
                            // Paths that skip this step leave it at its previous value.
                            gnClientfilter = 1;
                            moUsers.Clear();


                            // Region and zone lists are not checked for empty results. With no
                            // rows, each array holds only the "" marker.
                            sqlstr = string.Empty;
                            // The first half takes each zone assigned to the user as a 'Z' row and
                            // returns every Concern row in that zone whose region exists in
                            // Regionboardmember. The second half does the same for each branch
                            // assigned as a 'B' row. UNION keeps one copy of each distinct region,
                            // zone and branch triple.
                            sqlstr = " (Select Concern.Cregion, Concern.Czone ,Zone.Cbranchcode  ";
                            sqlstr = sqlstr + " From " + gcFirmnumber + ".Cbr_user_vw Zone";
                            sqlstr = sqlstr + "      ," + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "      ," + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + " Where Zone.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Zone.Ctype = 'Z' ";
                            sqlstr = sqlstr + "   And Concern.Czone = Zone.Cbranchcode ";
                            sqlstr = sqlstr + "   And Regionboardmember.Cregion = Concern.cregion";
                            sqlstr = sqlstr + " group by Concern.Cregion,concern.czone, Zone.cbranchcode ";
                            sqlstr = sqlstr + " order by 1, 2 ";
                            sqlstr = sqlstr + " ) Union ";
                            sqlstr = sqlstr + " (Select Regionboardmember.Cregion ";
                            sqlstr = sqlstr + "        , Concern.Czone ";
                            sqlstr = sqlstr + "        , Concern.cbranchcode ";
                            sqlstr = sqlstr + "     From " + gcFirmnumber + ".Cbr_user_vw Br ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + "    Where Br.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "      And Br.Ctype = 'B' ";
                            sqlstr = sqlstr + "      And Concern.Cbranchcode = Br.cbranchcode ";
                            sqlstr = sqlstr + "      And Regionboardmember.Cregion = Concern.Cregion ";
                            sqlstr = sqlstr + "    group by Regionboardmember.cregion,concern.czone, concern.cbranchcode ";
                            sqlstr = sqlstr + "    order by 1,2,3 ";
                            sqlstr = sqlstr + "  ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            // The array takes Cregion from every row, so a region repeats once for
                            // each distinct zone and branch. For example, rows (R1, Z1, B1) and
                            // (R1, Z1, B2) give {"R1", "R1", ""}.
                            gaRegionfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaRegionfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cregion"].ToString();
                            }
                            gaRegionfilter[gnRowcounter] = "";
                            moUsers.Clear();

                            sqlstr = string.Empty;


                            // This is the same text as the region query above; only the column
                            // copied out below differs.
                            sqlstr = " (Select Concern.Cregion, Concern.Czone, Zone.Cbranchcode  ";
                            sqlstr = sqlstr + " From " + gcFirmnumber + ".Cbr_user_vw Zone,   ";
                            sqlstr = sqlstr + " " + gcFirmnumber + ".Concern, ";
                            sqlstr = sqlstr + "      " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + " Where Zone.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Zone.Ctype = 'Z' ";
                            sqlstr = sqlstr + "   And Concern.Czone = Zone.Cbranchcode ";
                            sqlstr = sqlstr + "   And Regionboardmember.Cregion = Concern.cregion";
                            sqlstr = sqlstr + " group by Concern.Cregion, Concern.Czone, Zone.cbranchcode ";
                            sqlstr = sqlstr + " order by 1, 2 ";
                            sqlstr = sqlstr + " ) Union ";
                            sqlstr = sqlstr + " (Select Regionboardmember.Cregion, Concern.Czone ";
                            sqlstr = sqlstr + "        , Concern.cbranchcode ";
                            sqlstr = sqlstr + "     From " + gcFirmnumber + ".Cbr_user_vw Br ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + "    Where Br.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "      And Br.Ctype = 'B' ";
                            sqlstr = sqlstr + "      And Concern.Cbranchcode = Br.cbranchcode ";
                            sqlstr = sqlstr + "      And Regionboardmember.Cregion = Concern.Cregion ";
                            sqlstr = sqlstr + "    group by Regionboardmember.cregion,concern.czone, concern.cbranchcode ";
                            sqlstr = sqlstr + "    order by 1,2,3 ";
                            sqlstr = sqlstr + " ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            gaZonalfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                // A zone repeats in the same way, for example two branches in zone
                                // Z1 give Z1 twice. The query names the column Czone, and this
                                // lookup still finds it because DataRow lookup by name is not
                                // case-sensitive.
                                gaZonalfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["CZone"].ToString();
                            }
                            gaZonalfilter[gnRowcounter] = "";


                        }
                        else if (Convert.ToInt16(moCorpinfo.Rows[0]["nIntroducer"]) == 1)
                        {
                            // The introducer filter builds the same lists as the family filter.
                            // The only difference is that gnIntroducerfilter is set instead of
                            // gnFamilyfilter.
                            gnIntroducerfilter = Convert.ToInt16(moCorpinfo.Rows[0]["nIntroducer"]);
                            sqlstr = " Select Distinct Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "'";
                            sqlstr = sqlstr + "  And Ctype = 'O'  ";
                            sqlstr = sqlstr + "UNION ";
                            sqlstr = sqlstr + " Select Distinct Cbranchcode";

                            sqlstr = sqlstr + " From  " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Ctype = 'O' ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            // As in the family filter, an empty 'O' result rejects the login.
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Branch Access File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }
                            // As in the family filter, gaSubbranchho is rebuilt from the union of
                            // 'O' rows.
                            gaSubbranchho = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchho[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();

                            }
                            gaSubbranchho[gnRowcounter] = "";
                            moUsers.Clear();


                            sqlstr = " Select Distinct Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "'";
                            sqlstr = sqlstr + "  And Ctype = 'C'  ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            // The 'C' client list is required here too.
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Branch Access File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }

                            // The client array is built exactly as in the family filter.
                            gaSubbranchclient = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchclient[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();
                            }
                            gaSubbranchclient[gnRowcounter] = "";
                            gnClientfilter = 1;
                            moUsers.Clear();


                            sqlstr = string.Empty;


                            sqlstr = " (Select Concern.Cregion, Concern.Czone ,Zone.Cbranchcode ";
                            sqlstr = sqlstr + " From " + gcFirmnumber + ".Cbr_user_vw Zone";
                            sqlstr = sqlstr + "      ," + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "      ," + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + " Where Zone.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Zone.Ctype = 'Z' ";
                            sqlstr = sqlstr + "   And Concern.Czone = Zone.Cbranchcode ";
                            sqlstr = sqlstr + "   And Regionboardmember.Cregion = Concern.cregion";
                            sqlstr = sqlstr + " group by Concern.Cregion,concern.czone, Zone.cbranchcode ";
                            sqlstr = sqlstr + " order by 1, 2 ";
                            sqlstr = sqlstr + " ) Union ";
                            sqlstr = sqlstr + " (Select Regionboardmember.Cregion ";
                            sqlstr = sqlstr + "        , Concern.Czone ";
                            sqlstr = sqlstr + "        , Concern.cbranchcode ";
                            sqlstr = sqlstr + "     From " + gcFirmnumber + ".Cbr_user_vw Br ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + "    Where Br.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "      And Br.Ctype = 'B' ";
                            sqlstr = sqlstr + "      And Concern.Cbranchcode = Br.cbranchcode ";
                            sqlstr = sqlstr + "      And Regionboardmember.Cregion = Concern.Cregion ";
                            sqlstr = sqlstr + "    group by Regionboardmember.cregion,concern.czone, concern.cbranchcode ";
                            sqlstr = sqlstr + "    order by 1,2,3 ";
                            sqlstr = sqlstr + "  ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            // The region array is read from Cregion, as in the family filter, with
                            // the same repeats per zone and branch.
                            gaRegionfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaRegionfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cregion"].ToString();
                            }
                            gaRegionfilter[gnRowcounter] = "";
                            moUsers.Clear();

                            sqlstr = string.Empty;


                            sqlstr = " (Select Concern.Cregion, Concern.Czone, Zone.Cbranchcode  ";
                            sqlstr = sqlstr + " From " + gcFirmnumber + ".Cbr_user_vw Zone,   ";
                            sqlstr = sqlstr + " " + gcFirmnumber + ".Concern, ";
                            sqlstr = sqlstr + "      " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + " Where Zone.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Zone.Ctype = 'Z' ";
                            sqlstr = sqlstr + "   And Concern.Czone = Zone.Cbranchcode ";
                            sqlstr = sqlstr + "   And Regionboardmember.Cregion = Concern.cregion";
                            sqlstr = sqlstr + " group by Concern.Cregion, Concern.Czone, Zone.cbranchcode ";
                            sqlstr = sqlstr + " order by 1, 2 ";
                            sqlstr = sqlstr + " ) Union ";
                            sqlstr = sqlstr + " (Select Regionboardmember.Cregion, Concern.Czone ";
                            sqlstr = sqlstr + "        , Concern.cbranchcode ";
                            sqlstr = sqlstr + "     From " + gcFirmnumber + ".Cbr_user_vw Br ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + "    Where Br.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "      And Br.Ctype = 'B' ";
                            sqlstr = sqlstr + "      And Concern.Cbranchcode = Br.cbranchcode ";
                            sqlstr = sqlstr + "      And Regionboardmember.Cregion = Concern.Cregion ";
                            sqlstr = sqlstr + "    group by Regionboardmember.cregion,concern.czone, concern.cbranchcode ";
                            sqlstr = sqlstr + "    order by 1,2,3 ";
                            sqlstr = sqlstr + " ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            // The zone array is read from CZone, as in the family filter.
                            gaZonalfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaZonalfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["CZone"].ToString();
                            }
                            gaZonalfilter[gnRowcounter] = "";

                        }
                        else if (Convert.ToInt16(moCorpinfo.Rows[0]["nrelationship"]) == 1)
                        {
                            // The relationship filter loads the same four kinds of list as the
                            // family filter; only gnRelationshipfilter records which kind was
                            // chosen.
                            gnRelationshipfilter = Convert.ToInt16(moCorpinfo.Rows[0]["nrelationship"]);
                            sqlstr = " Select Distinct Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "'";
                            sqlstr = sqlstr + "  And Ctype = 'O'  ";
                            sqlstr = sqlstr + "UNION ";
                            sqlstr = sqlstr + " Select Distinct Cbranchcode";

                            sqlstr = sqlstr + " From  " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Ctype = 'O' ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Branch Access File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }
                            gaSubbranchho = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchho[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();

                            }
                            gaSubbranchho[gnRowcounter] = "";
                            moUsers.Clear();


                            sqlstr = " Select Distinct Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "'";
                            sqlstr = sqlstr + "  And Ctype = 'C'  ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            // An empty client list rejects the login, as in the family and
                            // introducer filters.
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Branch Access File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }

                            gaSubbranchclient = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchclient[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();
                            }
                            gaSubbranchclient[gnRowcounter] = "";
                            gnClientfilter = 1;
                            moUsers.Clear();


                            sqlstr = string.Empty;


                            sqlstr = " (Select Concern.Cregion, Concern.Czone ,Zone.Cbranchcode ";
                            sqlstr = sqlstr + " From " + gcFirmnumber + ".Cbr_user_vw Zone";
                            sqlstr = sqlstr + "      ," + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "      ," + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + " Where Zone.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Zone.Ctype = 'Z' ";
                            sqlstr = sqlstr + "   And Concern.Czone = Zone.Cbranchcode ";
                            sqlstr = sqlstr + "   And Regionboardmember.Cregion = Concern.cregion";
                            sqlstr = sqlstr + " group by Concern.Cregion,concern.czone, Zone.cbranchcode ";
                            sqlstr = sqlstr + " order by 1, 2 ";
                            sqlstr = sqlstr + " ) Union ";
                            sqlstr = sqlstr + " (Select Regionboardmember.Cregion ";
                            sqlstr = sqlstr + "        , Concern.Czone ";
                            sqlstr = sqlstr + "        , Concern.cbranchcode ";
                            sqlstr = sqlstr + "     From " + gcFirmnumber + ".Cbr_user_vw Br ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + "    Where Br.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "      And Br.Ctype = 'B' ";
                            sqlstr = sqlstr + "      And Concern.Cbranchcode = Br.cbranchcode ";
                            sqlstr = sqlstr + "      And Regionboardmember.Cregion = Concern.Cregion ";
                            sqlstr = sqlstr + "    group by Regionboardmember.cregion,concern.czone, concern.cbranchcode ";
                            sqlstr = sqlstr + "    order by 1,2,3 ";
                            sqlstr = sqlstr + "  ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            // Region codes come from Cregion here, unlike the dealer filters
                            // further down.
                            gaRegionfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaRegionfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cregion"].ToString();
                            }
                            gaRegionfilter[gnRowcounter] = "";
                            moUsers.Clear();

                            sqlstr = string.Empty;


                            sqlstr = " (Select Concern.Cregion, Concern.Czone, Zone.Cbranchcode  ";
                            sqlstr = sqlstr + " From " + gcFirmnumber + ".Cbr_user_vw Zone,   ";
                            sqlstr = sqlstr + " " + gcFirmnumber + ".Concern, ";
                            sqlstr = sqlstr + "      " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + " Where Zone.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Zone.Ctype = 'Z' ";
                            sqlstr = sqlstr + "   And Concern.Czone = Zone.Cbranchcode ";
                            sqlstr = sqlstr + "   And Regionboardmember.Cregion = Concern.cregion";
                            sqlstr = sqlstr + " group by Concern.Cregion, Concern.Czone, Zone.cbranchcode ";
                            sqlstr = sqlstr + " order by 1, 2 ";
                            sqlstr = sqlstr + " ) Union ";
                            sqlstr = sqlstr + " (Select Regionboardmember.Cregion, Concern.Czone ";
                            sqlstr = sqlstr + "        , Concern.cbranchcode ";
                            sqlstr = sqlstr + "     From " + gcFirmnumber + ".Cbr_user_vw Br ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + "    Where Br.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "      And Br.Ctype = 'B' ";
                            sqlstr = sqlstr + "      And Concern.Cbranchcode = Br.cbranchcode ";
                            sqlstr = sqlstr + "      And Regionboardmember.Cregion = Concern.Cregion ";
                            sqlstr = sqlstr + "    group by Regionboardmember.cregion,concern.czone, concern.cbranchcode ";
                            sqlstr = sqlstr + "    order by 1,2,3 ";
                            sqlstr = sqlstr + " ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            gaZonalfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaZonalfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["CZone"].ToString();
                            }
                            gaZonalfilter[gnRowcounter] = "";


                        }
                        else if (Convert.ToInt16(moCorpinfo.Rows[0]["nTeampleader"]) == 1)
                        {
                            // The team leader filter repeats the family steps and records itself
                            // through gnTeamleaderfilter.
                            gnTeamleaderfilter = Convert.ToInt16(moCorpinfo.Rows[0]["nTeampleader"]);
                            sqlstr = " Select Distinct Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "'";
                            sqlstr = sqlstr + "  And Ctype = 'O'  ";
                            sqlstr = sqlstr + "UNION ";
                            sqlstr = sqlstr + " Select Distinct Cbranchcode";

                            sqlstr = sqlstr + " From  " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Ctype = 'O' ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Branch Access File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }
                            gaSubbranchho = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchho[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();

                            }
                            gaSubbranchho[gnRowcounter] = "";
                            moUsers.Clear();


                            sqlstr = " Select Distinct Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "'";
                            sqlstr = sqlstr + "  And Ctype = 'C'  ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            // An empty client list rejects the login here as well.
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Branch Access File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }

                            gaSubbranchclient = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchclient[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();
                            }
                            gaSubbranchclient[gnRowcounter] = "";
                            gnClientfilter = 1;
                            moUsers.Clear();




                            sqlstr = string.Empty;


                            sqlstr = " (Select Concern.Cregion, Concern.Czone ,Zone.Cbranchcode ";
                            sqlstr = sqlstr + " From " + gcFirmnumber + ".Cbr_user_vw Zone";
                            sqlstr = sqlstr + "      ," + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "      ," + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + " Where Zone.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Zone.Ctype = 'Z' ";
                            sqlstr = sqlstr + "   And Concern.Czone = Zone.Cbranchcode ";
                            sqlstr = sqlstr + "   And Regionboardmember.Cregion = Concern.cregion";
                            sqlstr = sqlstr + " group by Concern.Cregion,concern.czone, Zone.cbranchcode ";
                            sqlstr = sqlstr + " order by 1, 2 ";
                            sqlstr = sqlstr + " ) Union ";
                            sqlstr = sqlstr + " (Select Regionboardmember.Cregion ";
                            sqlstr = sqlstr + "        , Concern.Czone ";
                            sqlstr = sqlstr + "        , Concern.cbranchcode ";
                            sqlstr = sqlstr + "     From " + gcFirmnumber + ".Cbr_user_vw Br ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + "    Where Br.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "      And Br.Ctype = 'B' ";
                            sqlstr = sqlstr + "      And Concern.Cbranchcode = Br.cbranchcode ";
                            sqlstr = sqlstr + "      And Regionboardmember.Cregion = Concern.Cregion ";
                            sqlstr = sqlstr + "    group by Regionboardmember.cregion,concern.czone, concern.cbranchcode ";
                            sqlstr = sqlstr + "    order by 1,2,3 ";
                            sqlstr = sqlstr + "  ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            // Region and zone arrays are built the same way as in the other
                            // branch-list filters.
                            gaRegionfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaRegionfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cregion"].ToString();
                            }
                            gaRegionfilter[gnRowcounter] = "";
                            moUsers.Clear();

                            sqlstr = string.Empty;


                            sqlstr = " (Select Concern.Cregion, Concern.Czone, Zone.Cbranchcode  ";
                            sqlstr = sqlstr + " From " + gcFirmnumber + ".Cbr_user_vw Zone,   ";
                            sqlstr = sqlstr + " " + gcFirmnumber + ".Concern, ";
                            sqlstr = sqlstr + "      " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + " Where Zone.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Zone.Ctype = 'Z' ";
                            sqlstr = sqlstr + "   And Concern.Czone = Zone.Cbranchcode ";
                            sqlstr = sqlstr + "   And Regionboardmember.Cregion = Concern.cregion";
                            sqlstr = sqlstr + " group by Concern.Cregion, Concern.Czone, Zone.cbranchcode ";
                            sqlstr = sqlstr + " order by 1, 2 ";
                            sqlstr = sqlstr + " ) Union ";
                            sqlstr = sqlstr + " (Select Regionboardmember.Cregion, Concern.Czone ";
                            sqlstr = sqlstr + "        , Concern.cbranchcode ";
                            sqlstr = sqlstr + "     From " + gcFirmnumber + ".Cbr_user_vw Br ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + "    Where Br.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "      And Br.Ctype = 'B' ";
                            sqlstr = sqlstr + "      And Concern.Cbranchcode = Br.cbranchcode ";
                            sqlstr = sqlstr + "      And Regionboardmember.Cregion = Concern.Cregion ";
                            sqlstr = sqlstr + "    group by Regionboardmember.cregion,concern.czone, concern.cbranchcode ";
                            sqlstr = sqlstr + "    order by 1,2,3 ";
                            sqlstr = sqlstr + " ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            gaZonalfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaZonalfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["CZone"].ToString();
                            }
                            gaZonalfilter[gnRowcounter] = "";


                        }

                        else if (Convert.ToInt16(moCorpinfo.Rows[0]["ndealerfilter"]) == 1)
                        {
                            // The dealer filter fills its first two arrays with client codes
                            // rather than branch codes. It reads them from the firm's Client table
                            // through the user's Concern rows.
                            gnDealerfilter = Convert.ToInt16(moCorpinfo.Rows[0]["ndealerfilter"]);
                           
                            
                            // Keeps clients whose branch and zone both match a Concern row of this
                            // user. Their codes go into gaSubbranchho.
                            sqlstr = " Select Distinct Client.Ccode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Client, ";
                            sqlstr = sqlstr + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + " Where Client.Cbranchcode = Concern.Cbranchcode ";
                            sqlstr = sqlstr + "   And Concern.Cuserid = '" + lcSqluser + "'";
                            sqlstr = sqlstr + "   And Concern.Czone = Client.Czonecode ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            // An empty mapping is fatal except for firms 1247 and 1411, which fall
                            // through to the fixed codes below.
                            if (moUsers.Rows.Count == 0 && gcFirmnumber != "1247" && gcFirmnumber !=  "1411")
                            {
                                // The dealer-type filters report "Maping File" where the
                                // branch-list filters report "Branch Access File", so the message
                                // shows which kind of setup is absent.
                                gcErrormessage = "Maping File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }
                            if (moUsers.Rows.Count == 0 && (gcFirmnumber == "1247" || gcFirmnumber == "1411"))
                            {
                                // For these two firms, when the mapping query finds nothing, two
                                // fixed codes fill a length-2 array. This array has no trailing ""
                                // marker, unlike the others.
                                gaSubbranchho = new string[moUsers.Rows.Count + 2];
                                gaSubbranchho[0] = "CP012570";
                                gaSubbranchho[1] = "CP007673";
                            }
                            else
                            {
                                gaSubbranchho = new string[moUsers.Rows.Count + 1];
                                gnRowcounter = 0;
                                for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                                {
                                    gaSubbranchho[gnRowcounter] = moUsers.Rows[gnRowcounter]["Ccode"].ToString();

                                }
                                gaSubbranchho[gnRowcounter] = "";
                            }

                            // Clear keeps the columns, so the client query below fills the same
                            // Ccode column.
                            moUsers.Clear();

                            // Keeps only the zone condition, so every client found by the first
                            // query is found again here, plus clients of other branches in the
                            // user's zones.
                            sqlstr = " Select Distinct Client.Ccode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Client, ";
                            sqlstr = sqlstr + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + " Where Client.Czonecode = Concern.Czone ";
                            sqlstr = sqlstr + "   And Concern.Cuserid = '" + lcSqluser + "'";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            if (moUsers.Rows.Count == 0 && gcFirmnumber != "1247" && gcFirmnumber != "1411")
                            {
                                gcErrormessage = "Maping File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }

                            // For firms 1247 and 1411 with no client rows, this array holds only
                            // the "" marker, so the client filter is switched on with an empty
                            // list.
                            gaSubbranchclient = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                // The lowercase name finds the Ccode column because DataRow lookup
                                // by name is not case-sensitive.
                                gaSubbranchclient[gnRowcounter] = moUsers.Rows[gnRowcounter]["ccode"].ToString();
                            }
                            gaSubbranchclient[gnRowcounter] = "";
                            gnClientfilter = 1;
                            moUsers.Clear();






                            sqlstr = string.Empty;

                            // The first half returns the user's own Concern rows marked norder 1.
                            // The second and third halves are the same 'B' selection marked norder
                            // 0. UNION removes only exact duplicates, so a branch found both ways,
                            // or under two regions, stays in the result more than once.
                            sqlstr += " (Select Concern.Cregion, Concern.Czone ,Concern.Cbranchcode as Cbranchcode,1 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Concern  ";
                            sqlstr += " Where Concern.Cuserid = '" + lcSqluser + "' ";
                            sqlstr += " group by Concern.Cregion,concern.czone, Concern.Cbranchcode  ";
                            sqlstr += " ) Union ";
                            sqlstr += " (Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " Union  ";
                            sqlstr += " Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            // In the dealer-type branches the region and zonal arrays are filled
                            // from Cbranchcode, not from Cregion or Czone as in the other
                            // branches.
                            gaRegionfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                // For example, a branch B1 found through Concern with norder 1 and
                                // through a 'B' row with norder 0 gives {"B1", "B1", ""}.
                                gaRegionfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();
                            }
                            gaRegionfilter[gnRowcounter] = "";
                            moUsers.Clear();

                            // The zonal list is built from the same text as the region list.
                            sqlstr = string.Empty;
                            sqlstr += " (Select Concern.Cregion, Concern.Czone ,Concern.Cbranchcode as Cbranchcode,1 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Concern  ";
                            sqlstr += " Where Concern.Cuserid = '" + lcSqluser + "' ";
                            sqlstr += " group by Concern.Cregion,concern.czone, Concern.Cbranchcode  ";
                            sqlstr += " ) Union ";
                            sqlstr += " (Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " Union     Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            // Because the query and the column are the same, after this branch
                            // gaRegionfilter and gaZonalfilter hold the same codes.
                            gaZonalfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaZonalfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cbranchcode"].ToString();
                            }
                            gaZonalfilter[gnRowcounter] = "";


                        }


                        else if (Convert.ToInt16(moCorpinfo.Rows[0]["ncurdealerfilter"]) == 1)
                        {
                            // The current dealer filter reads branch codes from the firm's
                            // Expdlyprc_vw rather than client codes. It keeps the fixed-code
                            // fallback for the same two firms as the dealer filter.
                            gnCurDealerfilter = Convert.ToInt16(moCorpinfo.Rows[0]["ncurdealerfilter"]);
                            
                            
                            // Keeps each Expdlyprc_vw branch code that equals a branch in the
                            // user's Concern rows.
                            sqlstr = " Select Distinct Expdlyprc_vw.Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Expdlyprc_vw, ";
                            sqlstr = sqlstr + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + " Where Expdlyprc_vw.Cbranchcode = Concern.Cbranchcode ";
                            sqlstr = sqlstr + "   And Concern.Cuserid = '" + lcSqluser + "'";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            if (moUsers.Rows.Count == 0 && gcFirmnumber !=  "1247" && gcFirmnumber != "1411")
                            {
                                gcErrormessage = "Maping File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }

                            // Same fallback as in the dealer filter: a length-2 array with no ""
                            // marker.
                            if (moUsers.Rows.Count == 0 && (gcFirmnumber == "1247" || gcFirmnumber == "1411"))
                            {
                                gaSubbranchho = new string[moUsers.Rows.Count + 2];
                                gaSubbranchho[0] = "CP012570";
                                gaSubbranchho[1] = "CP007673";
                            }
                            else
                            {
                                gaSubbranchho = new string[moUsers.Rows.Count + 1];
                                gnRowcounter = 0;
                                for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                                {
                                    gaSubbranchho[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cbranchcode"].ToString();

                                }
                                gaSubbranchho[gnRowcounter] = "";
                            }
                            moUsers.Clear();

                            // Matches Expdlyprc_vw.Cccode against Concern.Ccode but still selects
                            // Cbranchcode, so gaSubbranchclient holds branch codes on this path.
                            sqlstr = " Select Distinct Expdlyprc_vw.Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Expdlyprc_vw, ";
                            sqlstr = sqlstr + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + " Where Expdlyprc_vw.Cccode = Concern.Ccode ";
                            sqlstr = sqlstr + "   And Concern.Cuserid = '" + lcSqluser + "'";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            if (moUsers.Rows.Count == 0 && gcFirmnumber !=  "1247" && gcFirmnumber != "1411")
                            {
                                gcErrormessage = "Maping File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }

                            gaSubbranchclient = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchclient[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cbranchcode"].ToString();
                            }
                            gaSubbranchclient[gnRowcounter] = "";
                            gnClientfilter = 1;
                            moUsers.Clear();




                            sqlstr = string.Empty;

                            // Same region query as in the dealer filter, so the same branch can
                            // appear more than once.
                            sqlstr += " (Select Concern.Cregion, Concern.Czone ,Concern.Cbranchcode as Cbranchcode,1 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Concern  ";
                            sqlstr += " Where Concern.Cuserid = '" + lcSqluser + "' ";
                            sqlstr += " group by Concern.Cregion,concern.czone, Concern.Cbranchcode  ";
                            sqlstr += " ) Union ";
                            sqlstr += " (Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " Union  ";
                            sqlstr += " Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            gaRegionfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaRegionfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();
                            }
                            gaRegionfilter[gnRowcounter] = "";
                            moUsers.Clear();

                            sqlstr = string.Empty;
                            sqlstr += " (Select Concern.Cregion, Concern.Czone ,Concern.Cbranchcode as Cbranchcode,1 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Concern  ";
                            sqlstr += " Where Concern.Cuserid = '" + lcSqluser + "' ";
                            sqlstr += " group by Concern.Cregion,concern.czone, Concern.Cbranchcode  ";
                            sqlstr += " ) Union ";
                            sqlstr += " (Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " Union     Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " ) ";

                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            // Here too the zonal array ends up with the same codes as
                            // gaRegionfilter.
                            gaZonalfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaZonalfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cbranchcode"].ToString();
                            }
                            gaZonalfilter[gnRowcounter] = "";


                        }

                        else if (Convert.ToInt16(moCorpinfo.Rows[0]["ncrossdealerfilter"]) == 1)
                        {
                            // The cross dealer filter reads branch codes from the firm's
                            // Prcfrommst through the user's Concern rows.
                            gnCrossdealerfilter = Convert.ToInt16(moCorpinfo.Rows[0]["ncrossdealerfilter"]);

                            sqlstr = " Select Distinct Prcfrommst.Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Prcfrommst, ";
                            sqlstr = sqlstr + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + " Where Prcfrommst.Cbranchcode = Concern.Cbranchcode ";
                            sqlstr = sqlstr + "   And Concern.Cuserid = '" + lcSqluser + "'";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            // Unlike the two dealer filters above, an empty result rejects the
                            // login for every firm; there is no fixed-code fallback.
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Maping File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }

                            gaSubbranchho = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchho[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cbranchcode"].ToString();

                            }
                            gaSubbranchho[gnRowcounter] = "";
                            moUsers.Clear();

                            // Matches Prcfrommst.Ccode to Concern.Ccode and stores the branch
                            // codes found, in the same way as the current dealer client list.
                            sqlstr = " Select Distinct Prcfrommst.Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Prcfrommst, ";
                            sqlstr = sqlstr + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + " Where Prcfrommst.Ccode = Concern.Ccode ";
                            sqlstr = sqlstr + "   And Concern.Cuserid = '" + lcSqluser + "'";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Maping File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }

                            gaSubbranchclient = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchclient[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cbranchcode"].ToString();
                            }
                            gaSubbranchclient[gnRowcounter] = "";
                            gnClientfilter = 1;
                            moUsers.Clear();




                            sqlstr = string.Empty;

                            sqlstr += " (Select Concern.Cregion, Concern.Czone ,Concern.Cbranchcode as Cbranchcode,1 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Concern  ";
                            sqlstr += " Where Concern.Cuserid = '" + lcSqluser + "' ";
                            sqlstr += " group by Concern.Cregion,concern.czone, Concern.Cbranchcode  ";
                            sqlstr += " ) Union ";
                            sqlstr += " (Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " Union  ";
                            sqlstr += " Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            // As in the other dealer filters, the region array is read from
                            // cbranchcode.
                            gaRegionfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaRegionfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();
                            }
                            gaRegionfilter[gnRowcounter] = "";
                            moUsers.Clear();

                            sqlstr = string.Empty;
                            sqlstr += " (Select Concern.Cregion, Concern.Czone ,Concern.Cbranchcode as Cbranchcode,1 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Concern  ";
                            sqlstr += " Where Concern.Cuserid = '" + lcSqluser + "' ";
                            sqlstr += " group by Concern.Cregion,concern.czone, Concern.Cbranchcode  ";
                            sqlstr += " ) Union ";
                            sqlstr += " (Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " Union     Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            gaZonalfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaZonalfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cbranchcode"].ToString();
                            }
                            gaZonalfilter[gnRowcounter] = "";

                        }
                        else if (Convert.ToInt16(moCorpinfo.Rows[0]["ndisable"]) == 1)
                        {
                            // Chosen only when none of the flags checked before it is set. It
                            // stores the ndisable value in gnSubFamilyfilter and then builds the
                            // same lists as the family filter.
                            gnSubFamilyfilter = Convert.ToInt16(moCorpinfo.Rows[0]["ndisable"]);
                            sqlstr = " Select Distinct Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "'";
                            sqlstr = sqlstr + "  And Ctype = 'O'  ";
                            sqlstr = sqlstr + "UNION ";
                            sqlstr = sqlstr + " Select Distinct Cbranchcode";

                            sqlstr = sqlstr + " From  " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Ctype = 'O' ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            // An empty 'O' result rejects the login, as in the family filter.
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Branch Access File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }
                            gaSubbranchho = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchho[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();
                            }
                            gaSubbranchho[gnRowcounter] = "";
                            moUsers.Clear();

                            sqlstr = " Select Distinct Cbranchcode ";
                            sqlstr = sqlstr + "  From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr = sqlstr + " Where Cbr_user_vw.Cuserid = '" + lcSqluser + "'";
                            sqlstr = sqlstr + "  And Ctype = 'C'  ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            // The 'C' list is required here as in the other branch-list filters.
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Branch Access File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }

                            gaSubbranchclient = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchclient[gnRowcounter] = moUsers.Rows[gnRowcounter]["cbranchcode"].ToString();
                            }
                            gaSubbranchclient[gnRowcounter] = "";
                            gnClientfilter = 1;
                            moUsers.Clear();

                            sqlstr = string.Empty;
                            sqlstr = " (Select Concern.Cregion, Concern.Czone ,Zone.Cbranchcode ";
                            sqlstr = sqlstr + " From " + gcFirmnumber + ".Cbr_user_vw Zone";
                            sqlstr = sqlstr + "      ," + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "      ," + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + " Where Zone.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Zone.Ctype = 'Z' ";
                            sqlstr = sqlstr + "   And Concern.Czone = Zone.Cbranchcode ";
                            sqlstr = sqlstr + "   And Regionboardmember.Cregion = Concern.cregion";
                            sqlstr = sqlstr + " group by Concern.Cregion,concern.czone, Zone.cbranchcode ";
                            sqlstr = sqlstr + " order by 1, 2 ";
                            sqlstr = sqlstr + " ) Union ";
                            sqlstr = sqlstr + " (Select Regionboardmember.Cregion ";
                            sqlstr = sqlstr + "        , Concern.Czone ";
                            sqlstr = sqlstr + "        , Concern.cbranchcode ";
                            sqlstr = sqlstr + "     From " + gcFirmnumber + ".Cbr_user_vw Br ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + "    Where Br.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "      And Br.Ctype = 'B' ";
                            sqlstr = sqlstr + "      And Concern.Cbranchcode = Br.cbranchcode ";
                            sqlstr = sqlstr + "      And Regionboardmember.Cregion = Concern.Cregion ";
                            sqlstr = sqlstr + "    group by Regionboardmember.cregion,concern.czone, concern.cbranchcode ";
                            sqlstr = sqlstr + "    order by 1,2,3 ";
                            sqlstr = sqlstr + "  ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            // Region and zone arrays follow the family filter, read from Cregion
                            // and CZone.
                            gaRegionfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaRegionfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cregion"].ToString();
                            }
                            gaRegionfilter[gnRowcounter] = "";
                            moUsers.Clear();

                            sqlstr = string.Empty;
                            sqlstr = " (Select Concern.Cregion, Concern.Czone, Zone.Cbranchcode  ";
                            sqlstr = sqlstr + " From " + gcFirmnumber + ".Cbr_user_vw Zone,   ";
                            sqlstr = sqlstr + " " + gcFirmnumber + ".Concern, ";
                            sqlstr = sqlstr + "      " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + " Where Zone.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Zone.Ctype = 'Z' ";
                            sqlstr = sqlstr + "   And Concern.Czone = Zone.Cbranchcode ";
                            sqlstr = sqlstr + "   And Regionboardmember.Cregion = Concern.cregion";
                            sqlstr = sqlstr + " group by Concern.Cregion, Concern.Czone, Zone.cbranchcode ";
                            sqlstr = sqlstr + " order by 1, 2 ";
                            sqlstr = sqlstr + " ) Union ";
                            sqlstr = sqlstr + " (Select Regionboardmember.Cregion, Concern.Czone ";
                            sqlstr = sqlstr + "        , Concern.cbranchcode ";
                            sqlstr = sqlstr + "     From " + gcFirmnumber + ".Cbr_user_vw Br ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + "    Where Br.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "      And Br.Ctype = 'B' ";
                            sqlstr = sqlstr + "      And Concern.Cbranchcode = Br.cbranchcode ";
                            sqlstr = sqlstr + "      And Regionboardmember.Cregion = Concern.Cregion ";
                            sqlstr = sqlstr + "    group by Regionboardmember.cregion,concern.czone, concern.cbranchcode ";
                            sqlstr = sqlstr + "    order by 1,2,3 ";
                            sqlstr = sqlstr + " ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            gaZonalfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaZonalfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["CZone"].ToString();
                            }
                            gaZonalfilter[gnRowcounter] = "";
                        }
                        else
                        {
                            // Reached with gnSubho 1 and none of the flags set. The branch list
                            // here comes from the user's Concern rows and 'B' rows, not from 'O'
                            // rows. No client list is built, so gnClientfilter and
                            // gaSubbranchclient keep their earlier values.
                            sqlstr = " (Select Concern.Cregion, Concern.Czone ,Concern.Cbranchcode as Cbranchcode,1 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Concern  ";
                            sqlstr += " Where Concern.Cuserid = '" + lcSqluser + "' ";
                            sqlstr += " group by Concern.Cregion,concern.czone, Concern.Cbranchcode  ";
                            sqlstr += " ) Union ";
                            sqlstr += " (Select Regionboardmember.Cregion ";
                            sqlstr += "        , Concern.Czone ";
                            sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                            sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                            sqlstr += " , " + gcFirmnumber + ".Concern ";
                            sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                            sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                            sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                            sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                            sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                            sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                            sqlstr += " ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                            // The empty check comes before the login branch is added, so a user
                            // with no rows is rejected even though the login branch would have
                            // been added.
                            if (moUsers.Rows.Count == 0)
                            {
                                gcErrormessage = "Branch Access File Not Done For User " + tcSqluser;
                                if (gcConn.State == ConnectionState.Open)
                                {
                                    gcConn.Close();
                                }
                                moOptions.Dispose();
                                moconfig.Dispose();
                                moBranchsettings.Dispose();
                                moCorpinfo.Dispose();
                                moUsers.Dispose();
                                moGroupsettings.Dispose();
                                moOptions = null;
                                moconfig = null;
                                moBranchsettings = null;
                                moCorpinfo = null;
                                moUsers = null;
                                moGroupsettings = null;
                                return null;
                            }
                            // This makes sure the login branch is always in the list. The filter
                            // text doubles quotes for the same reason as the SQL literals do. The
                            // current branch is added only if it is not already there, so it is
                            // never duplicated.
                            if (moUsers.Select("Cbranchcode = '" + gcBranchcode.Replace("'", "''") + "'").Length == 0)
                            {
                                // The new row sets only Cbranchcode, and only that column is read
                                // from it. For example, rows B1 and B2 with login branch B3 give
                                // gaSubbranchho {"B1", "B2", "B3", ""}.
                                DataRow moRow = moUsers.NewRow();
                                moRow["Cbranchcode"] = gcBranchcode;
                                moUsers.Rows.Add(moRow);
                            }
                            gnRowcounter = 0;
                            gaSubbranchho = new string[moUsers.Rows.Count + 1];
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaSubbranchho[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cbranchcode"].ToString();
                            }
                            gaSubbranchho[gnRowcounter] = "";
                            moUsers.Clear();

                            sqlstr = string.Empty;
                            // Region and zone lists come from the same 'Z' and 'B' query as in the
                            // family filter, read from Cregion and CZone.
                            sqlstr = " (Select Concern.Cregion, Concern.Czone ,Zone.Cbranchcode ";
                            sqlstr = sqlstr + " From " + gcFirmnumber + ".Cbr_user_vw Zone";
                            sqlstr = sqlstr + "      ," + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "      ," + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + " Where Zone.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Zone.Ctype = 'Z' ";
                            sqlstr = sqlstr + "   And Concern.Czone = Zone.Cbranchcode ";
                            sqlstr = sqlstr + "   And Regionboardmember.Cregion = Concern.cregion";
                            sqlstr = sqlstr + " group by Concern.Cregion,concern.czone, Zone.cbranchcode ";
                            sqlstr = sqlstr + " order by 1, 2 ";
                            sqlstr = sqlstr + " ) Union ";
                            sqlstr = sqlstr + " (Select Regionboardmember.Cregion ";
                            sqlstr = sqlstr + "        , Concern.Czone ";
                            sqlstr = sqlstr + "        , Concern.cbranchcode ";
                            sqlstr = sqlstr + "     From " + gcFirmnumber + ".Cbr_user_vw Br ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + "    Where Br.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "      And Br.Ctype = 'B' ";
                            sqlstr = sqlstr + "      And Concern.Cbranchcode = Br.cbranchcode ";
                            sqlstr = sqlstr + "      And Regionboardmember.Cregion = Concern.Cregion ";
                            sqlstr = sqlstr + "    group by Regionboardmember.cregion,concern.czone, concern.cbranchcode ";
                            sqlstr = sqlstr + "    order by 1,2,3 ";
                            sqlstr = sqlstr + "  ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            gaRegionfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaRegionfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["Cregion"].ToString();
                            }
                            gaRegionfilter[gnRowcounter] = "";
                            moUsers.Clear();

                            sqlstr = string.Empty;
                            sqlstr = " (Select Concern.Cregion, Concern.Czone, Zone.Cbranchcode  ";
                            sqlstr = sqlstr + " From " + gcFirmnumber + ".Cbr_user_vw Zone,   ";
                            sqlstr = sqlstr + " " + gcFirmnumber + ".Concern, ";
                            sqlstr = sqlstr + "      " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + " Where Zone.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "   And Zone.Ctype = 'Z' ";
                            sqlstr = sqlstr + "   And Concern.Czone = Zone.Cbranchcode ";
                            sqlstr = sqlstr + "   And Regionboardmember.Cregion = Concern.cregion";
                            sqlstr = sqlstr + " group by Concern.Cregion, Concern.Czone, Zone.cbranchcode ";
                            sqlstr = sqlstr + " order by 1, 2 ";
                            sqlstr = sqlstr + " ) Union ";
                            sqlstr = sqlstr + " (Select Regionboardmember.Cregion, Concern.Czone ";
                            sqlstr = sqlstr + "        , Concern.cbranchcode ";
                            sqlstr = sqlstr + "     From " + gcFirmnumber + ".Cbr_user_vw Br ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Concern ";
                            sqlstr = sqlstr + "        , " + gcFirmnumber + ".Regionboardmember ";
                            sqlstr = sqlstr + "    Where Br.Cuserid = '" + lcSqluser + "' ";
                            sqlstr = sqlstr + "      And Br.Ctype = 'B' ";
                            sqlstr = sqlstr + "      And Concern.Cbranchcode = Br.cbranchcode ";
                            sqlstr = sqlstr + "      And Regionboardmember.Cregion = Concern.Cregion ";
                            sqlstr = sqlstr + "    group by Regionboardmember.cregion,concern.czone, concern.cbranchcode ";
                            sqlstr = sqlstr + "    order by 1,2,3 ";
                            sqlstr = sqlstr + " ) ";
                            new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);

                            gaZonalfilter = new string[moUsers.Rows.Count + 1];
                            gnRowcounter = 0;
                            for (gnRowcounter = 0; gnRowcounter <= moUsers.Rows.Count - 1; gnRowcounter++)
                            {
                                gaZonalfilter[gnRowcounter] = moUsers.Rows[gnRowcounter]["CZone"].ToString();
                            }
                            gaZonalfilter[gnRowcounter] = "";
                        }



                    }
                    else
                    {
                        
                        // In this path the query only fills moUsers and adds the login branch. No
                        // filter arrays are set, so they keep their previous contents.
                        sqlstr = " (Select Concern.Cregion, Concern.Czone ,Concern.Cbranchcode as Cbranchcode,1 as norder ";
                        sqlstr += " From " + gcFirmnumber + ".Concern  ";
                        sqlstr += " Where Concern.Cuserid = '" + lcSqluser + "' ";
                        sqlstr += " group by Concern.Cregion,concern.czone, Concern.Cbranchcode  ";
                        sqlstr += " ) Union ";
                        sqlstr += " (Select Regionboardmember.Cregion ";
                        sqlstr += "        , Concern.Czone ";
                        sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                        sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                        sqlstr += " , " + gcFirmnumber + ".Concern ";
                        sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                        sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                        sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                        sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                        sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                        sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                        sqlstr += " Union  ";
                        sqlstr += " Select Regionboardmember.Cregion ";
                        sqlstr += "        , Concern.Czone ";
                        sqlstr += "         ,Cbr_user_vw.cbranchcode as Cbranchcode, 0 as norder ";
                        sqlstr += " From " + gcFirmnumber + ".Cbr_user_vw ";
                        sqlstr += " , " + gcFirmnumber + ".Concern ";
                        sqlstr += "  , " + gcFirmnumber + ".Regionboardmember  ";
                        sqlstr += " Where Cbr_user_vw.Cuserid ='" + lcSqluser + "'   ";
                        sqlstr += " And Cbr_user_vw.Ctype='B'   ";
                        sqlstr += " And Concern.Cbranchcode =Cbr_user_vw.cbranchcode   ";
                        sqlstr += " And Regionboardmember.Cregion =Concern.Cregion    ";
                        sqlstr += " group by    Regionboardmember.cregion , concern.czone, Cbr_user_vw.cbranchcode  ";
                        sqlstr += " ) ";
                        // An empty result is not rejected on this path.
                        new OracleDataAdapter(sqlstr, gcConn).Fill(moUsers);
                        // Unlike the gnSubho 1 path, the login branch row is added without looking
                        // for an existing one.
                        DataRow moRow = moUsers.NewRow();
                        moRow["Cbranchcode"] = gcBranchcode;
                        moUsers.Rows.Add(moRow);
                    }
                }

                // The login record is written with a command created on gcConn, separate from the
                // adapters used above.
                OracleCommand moLogincommand = gcConn.CreateCommand();

                moLogincommand.CommandType = System.Data.CommandType.Text;
                // The login record is written in its own transaction and committed at once,
                // independent of anything read above.
                moTrans = gcConn.BeginTransaction();

                moLogincommand.Transaction = moTrans;
                // MERGE matches on c_event equal to the user id. A user who already has a matching
                // row gets its time, process id and firm updated instead of a new row.
                moLogincommand.CommandText = "Merge into system.userlog using (Select :userid AS c_event From dual) loginuser on (userlog.c_event = loginuser.c_event)";
                moLogincommand.CommandText += " When matched then update set d_log = sysdate, n_pid = :pid, c_firm = :firm ";
                // With no column list, the five inserted values must follow the column order of
                // system.userlog.
                moLogincommand.CommandText += " When not matched then insert values (sysdate,:userid,'LOGIN',:pid,:firm)";
                // Binding by name is needed because :userid appears twice and the parameters are
                // added in a different order from their placeholders; binding by position would
                // pair them wrongly.
                moLogincommand.BindByName = true;
                moLogincommand.Parameters.Add("pid", lnProcessid);
                moLogincommand.Parameters.Add("firm", gcFirmnumber);
                // The raw user id is bound here, not the quote-doubled copy, because a bound value
                // is not read as SQL text.
                moLogincommand.Parameters.Add("userid", tcSqluser);

                moLogincommand.ExecuteNonQuery();
                // The record is committed before the local tables are cleaned up, so it is kept
                // once this call has run.
                moTrans.Commit();
                // Parameters are cleared before the command is disposed.
                moLogincommand.Parameters.Clear();

                moLogincommand.Dispose(); moLogincommand = null;

                // Rows are cleared and tables disposed on the success path. The open connection is
                // left in gcConn for the rest of the session.
                moTrans?.Dispose();
                moTrans = null;
                // The null-conditional calls keep the cleanup working for any table that is
                // already null.
                moCorpinfo?.Rows?.Clear();
                moBranchsettings?.Rows?.Clear();
                moconfig?.Rows?.Clear();
                moUsers?.Rows?.Clear();
                moOptions?.Rows?.Clear();
                moGroupsettings?.Rows?.Clear();
                moOptions?.Dispose();
                moconfig?.Dispose();
                moBranchsettings?.Dispose();
                moCorpinfo?.Dispose();
                moUsers?.Dispose();
                moGroupsettings?.Dispose();
                moOptions = null;
                moconfig = null;
                moBranchsettings = null;
                moCorpinfo = null;
                moUsers = null;
                moGroupsettings = null;
                // The same "OK" text is both stored in gcErrormessage and returned, so callers can
                // check either.
                gcErrormessage = "OK";
                return gcErrormessage;

            }

            catch (OracleException w)
            {
                // The messages are appended to gcErrormessage, so any earlier text in it is kept
                // in front.
                if (w.Number == 19)
                {
                    // Only OracleException.Number picks the text. For every listed number the
                    // driver's own message is left out.
                    gcErrormessage += Constants.vbNewLine + Constants.vbNewLine + "Update operation cannot be performed, as we can't find the parent record in master.can't find the parent record in master";
                }
                else if (w.Number == 1005)
                {
                    gcErrormessage += Constants.vbNewLine + Constants.vbNewLine + "Null Passwords not allowed";
                }
                else if (w.Number == 1014 || w.Number == 1090)
                {
                    gcErrormessage += Constants.vbNewLine + Constants.vbNewLine + "Close all  EXCEPT FIRST YOUR LOGIN and then Login";
                }

                else if (w.Number == 1017)
                {
                    gcErrormessage += Constants.vbNewLine + Constants.vbNewLine + "Invalid database connection paramenters";
                }
                else if (w.Number == 1033)
                {
                    gcErrormessage += Constants.vbNewLine + Constants.vbNewLine + "Oracle is starting up";
                }
                else if (w.Number == 1045)
                {
                    gcErrormessage += Constants.vbNewLine + Constants.vbNewLine + "Logon denied,deinstall and reinstall the Gazelle";
                }
                else if (w.Number == 1925)
                {
                    gcErrormessage += Constants.vbNewLine + Constants.vbNewLine + " Mention the database..";
                }
                else if (w.Number == 12154)
                {
                    gcErrormessage += Constants.vbNewLine + Constants.vbNewLine + "TNS - Could Not Resolve Service Name";
                }
                else if (w.Number == 12203)
                {
                    gcErrormessage += Constants.vbNewLine + Constants.vbNewLine + "TNS: Could Not Connect To Destination";
                }
                else if (w.Number == 28000)
                {
                    gcErrormessage += Constants.vbNewLine + Constants.vbNewLine + "Invalid Password-Top Secret";
                }
                else if (w.Number == 28001)
                {
                    gcErrormessage += Constants.vbNewLine + Constants.vbNewLine + "Password Expired";
                }
                else if (w.Number == 28002)
                {
                    gcErrormessage += Constants.vbNewLine + Constants.vbNewLine + "40 password change messages to be displayed";
                }
                else
                {
                    // Any number not listed above adds "Oracle Error" followed by the driver's
                    // message, so unknown errors still show their text.
                    gcErrormessage += "Oracle Error" + Constants.vbNewLine + Constants.vbNewLine + w.Message;
                }

                // Closing the connection also rolls back a login record that was not committed.
                if (gcConn?.State == ConnectionState.Open)
                {
                    gcConn.Close();
                }
                // Every Oracle failure returns "NOT OK", whether it came from Open, a settings
                // query or the login record. The return value alone does not tell which step
                // failed.
                return "NOT OK";

            }
            catch (Exception ex)
            {
                // Stays 0 unless the stack trace yields a number.
                int nlinenumber = 0;
                // The line number is taken from the first ".cs:line N" in the stack trace. It
                // stays 0 when the trace has none, or when the match is at index 0.
                if (Regex.IsMatch(ex.StackTrace, @".cs:line\s\d"))
                {
                    Match mmatches = Regex.Match(ex.StackTrace, @".cs:line\s\d");
                    if (mmatches.Index > 0)
                        nlinenumber = Convert.ToInt32(Regex.Match(ex.StackTrace.Substring(mmatches.Index), @"\d+").Value);
                }

                // This message replaces gcErrormessage outright, unlike the Oracle catch, which
                // appends to it.
                gcErrormessage = "Init Connection Error" + Constants.vbNewLine + Constants.vbNewLine + ex.Message +
                       Environment.NewLine + "Found in [" + System.Reflection.MethodBase.GetCurrentMethod().Name + "] at Line No. " + nlinenumber.ToString();

                // The last SQL text built is logged with the error, so the failing query can be
                // identified.
                WriteToErrorLog("", ex.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, sqlstr);
                // The connection is closed on this path too, so the session is left without an
                // open connection.
                if (gcConn?.State == ConnectionState.Open)
                {
                    gcConn.Close();
                }
                // Returns null, the same as the missing-settings paths, so only gcErrormessage
                // tells an exception apart from a missing row.
                return null;
            }
        }
    }
}
