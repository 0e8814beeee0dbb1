/*
 * Reads mill entry rows for the current firm, usually joined to compcode for the book name, and
 * returns them as a DataTable whose columns and filters depend on tnAngleselection. It relies on
 * session state held in the class: gcConn must already be open, and gcFirmnumber and glOleclass
 * come from the session that Initconnection opens. Each per-call value except tcMainstring goes
 * through AddBindvalue. That helper writes a numbered placeholder into the SQL text and records
 * the matching OracleParameter in the same order. Failures return null with the reason in
 * gcErrormessage, and an exception also closes the shared connection and is written to the error
 * log together with the SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;



namespace Velmera


{
    public partial class ldclasslibrary
    {
        /// <summary>
        /// Returns the filled table. It returns null when gcConn is not open, when a 32-bit process
        /// runs on a 64-bit OS, when tnAngleselection has no query, or when building or running the
        /// query throws. gcFirmnumber, tcExchangecode and tcBooktypecode are bound as parameters.
        /// tcMainstring is pasted into the SQL text as it stands, right after the last built
        /// condition, so it has to be text that can follow a WHERE condition at that point.
        /// tnFullstkcode matters only for selections that return the vasarray column.
        /// </summary>
        public DataTable CompanyForExchange_Booktype(string tcExchangecode, string tcBooktypecode, int tnFullstkcode, string tcDbfalias, int tnIndexorder, int tnDatasessionid, string tcMainstring, int tnAngleselection)
        {
            // The table is handed back only after Fill has finished. Every failure path returns
            // null instead.
            DataTable loTable = new DataTable();

            // It starts empty for two reasons. The check after the switch uses an empty string to
            // tell that no case built a statement, and the catch logs empty text when the error
            // happened before any SQL was written.
            string lcSql = "";

            // AddBindvalue numbers each new placeholder from this list's current count. A fresh
            // list on every call is what makes the first value of each statement become
            // placeholder 1.
            List<OracleParameter> loParameters = new List<OracleParameter>();

            try
            {
                // The connection is never opened here. Once gcConn has been closed, for example by
                // the catch below or by a failed Initconnection, every call returns null at this
                // check until a new session is opened.
                if (gcConn.State != ConnectionState.Open)
                {
                    gcErrormessage = "Connection To database is not open";
                    return null;
                }



                // Unlike the closed-connection check above, this refusal also closes the
                // connection, so every later call in the session then fails the open check as
                // well.
                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {

                    gcErrormessage = "This Application can only run in 64 bit Server .. contact Administrator";
                    if (gcConn.State == ConnectionState.Open)
                    {
                        gcConn.Close();
                    }

                    return null;

                }

                // It stays empty for selections without a vasarray column. Where it is used, the
                // fragment ends with a comma so the column list that follows joins on without a
                // gap.
                String lcvasarray = String.Empty;




                // Every case writes a whole statement into lcSql and leaves the switch. The case
                // values carry no order of their own, and 116 is a separate layout from 16. In the
                // cases that join compcode on bcode = bookcode, only entries whose book code has a
                // compcode row come back.
                switch (tnAngleselection)
                {


                    case 1:
                        // Chooses which of two columns comes back under the name vasarray. Without
                        // glOleclass, plain Vasarray is chosen only when tnFullstkcode is 1, and
                        // with glOleclass only when it is -2. Any other value, for example 0 in
                        // either mode, selects Vasarray8 aliased as vasarray, so readers of the
                        // table always find a single column called vasarray.
                        if (!glOleclass)
                        {
                            if (tnFullstkcode == 1)
                            {
                                lcvasarray = "Millentry.Vasarray ,";
                            }
                            else
                            {
                                lcvasarray = "Millentry.Vasarray8 as vasarray,";
                            }
                        }
                        else
                        {
                            if (tnFullstkcode == -2)
                            {
                                lcvasarray = "Millentry.Vasarray ,";
                            }
                            else
                            {
                                lcvasarray = "Millentry.Vasarray8 as vasarray,";
                            }
                        }






                        String lcBookcheck = String.Empty;
                        // Only the book types 01, UP and MM add these fourteen columns. Each
                        // fragment ends in a comma because the block is spliced into the middle of
                        // the column list below. For any other book type lcBookcheck stays empty,
                        // and the list runs straight from ReminderBpm to Arecode.
                        if (tcBooktypecode == "01" || tcBooktypecode == "UP" || tcBooktypecode == "MM")
                        {
                            lcBookcheck = "       Millentry.Formcodeorg,      ";
                            lcBookcheck += "       Millentry.Formfullnumberorg,";
                            lcBookcheck += "       Millentry.Formdate,         ";
                            lcBookcheck += "       Millentry.Remmaster,        ";
                            lcBookcheck += "       Millentry.Resolutioncode,   ";
                            lcBookcheck += "       Millentry.Precode,          ";
                            lcBookcheck += "       Millentry.Prefullnumber,    ";
                            lcBookcheck += "       Millentry.Paymentscode,     ";
                            lcBookcheck += "       Millentry.Paymentsfullnumber,";
                            lcBookcheck += "       Millentry.Appform ,         ";
                            lcBookcheck += "       Millentry.Appfullnumber ,   ";
                            lcBookcheck += "       Millentry.Parentcode,       ";
                            lcBookcheck += "       Millentry.Parentfullnumber, ";
                            lcBookcheck += "       Millentry.Locationcode,     ";
                        }

                        // Only when both the exchange code and the book type are empty does this
                        // selection return the distinct pairs of exchange type and book code with
                        // their book names. An empty exchange code together with a book type falls
                        // through to the detail query below.
                        if (tcExchangecode == String.Empty)
                        {
                            if (tcBooktypecode == String.Empty)
                            {
                                lcSql = "select distinct millentry.exchgtype, millentry.bookcode, ";
                                lcSql += "       compcode.bname ";
                                lcSql += " from millentry, compcode ";
                                // tcMainstring is placed before the ORDER BY so its extra
                                // conditions stay inside the WHERE clause. The break then leaves
                                // the switch, so the detail query below is never built for this
                                // case.
                                lcSql = lcSql + " where compcode.bcode = millentry.bookcode and millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " " + tcMainstring;
                                lcSql += " order by millentry.exchgtype, millentry.bookcode";
                                break;
                            }
                        }

                        // The detail query binds three values in this order: firm number, exchange
                        // code, book type. They become placeholders 1, 2 and 3.
                        lcSql = "select " + lcvasarray;
                        lcSql += "       Millentry.Formcode, Millentry.Formfullnumber, ";
                        lcSql += "       Millentry.Bookcode, Millentry.Booknumber, ";
                        lcSql += "       Millentry.Remarks, Millentry.Refnumber, Millentry.Reffullnumber, ";
                        lcSql += "       Millentry.Moentry, Millentry.Mofixed, Millentry.Cmtaxnumber, Millentry.Mocmtaxnumber, ";
                        lcSql += "       Millentry.Modate, Millentry.Parmonum, Millentry.Parafixed, Millentry.Mbmoy, Millentry.Mbmo, ";
                        // The book-type block is spliced in after ReminderBpm. When the block is
                        // empty, the added space keeps the column list joined to the next
                        // fragment.
                        lcSql = lcSql + "       Millentry.sessionid, Millentry.Acode, Millentry.ReminderBpm, " + lcBookcheck + " ";
                        lcSql += "       Millentry.Arecode, Millentry.Workareacode, Millentry.Nareacode, compcode.bname, ";
                        lcSql += "       millentry.Isauto, millentry.isknown, millentry.lastsessionid, millentry.FirmNo, millentry.fullnumber ";
                        lcSql += " from millentry, compcode ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " ";
                        lcSql = lcSql + " and millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " and ";
                        lcSql = lcSql + "millentry.bookcode = " + AddBindvalue(loParameters, tcBooktypecode) + " and ";
                        lcSql += "compcode.bcode = millentry.bookcode ";
                        lcSql = lcSql + " " + tcMainstring;
                        break;


                    // Uses the same three filters as the detail query of selection 1 but a
                    // narrower column list, with neither vasarray nor the book-type columns, so
                    // tnFullstkcode has no effect here.
                    case 5:
                        lcSql = "select ";
                        lcSql += "       Millentry.Reffullnumber, Millentry.Moentry, Millentry.Mofixed, ";
                        lcSql += "       Millentry.Cmtaxnumber, Millentry.Mocmtaxnumber, Millentry.Modate, ";
                        lcSql += "       Millentry.Acode, Millentry.ReminderBpm, Millentry.Arecode, ";
                        lcSql += "       Millentry.Workareacode, Millentry.Nareacode, ";
                        lcSql += "       Millentry.Formcode, Millentry.Formfullnumber, Millentry.Bookcode, ";
                        lcSql += "       Millentry.Booknumber, Millentry.Remarks, compcode.bname, ";
                        lcSql += "       millentry.Isauto, millentry.isknown, millentry.lastsessionid, ";
                        lcSql += "       millentry.FirmNo, millentry.fullnumber ";
                        lcSql += " from millentry, compcode ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " ";
                        lcSql = lcSql + " and millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " ";
                        lcSql = lcSql + " and millentry.bookcode = " + AddBindvalue(loParameters, tcBooktypecode) + " ";
                        lcSql += " and compcode.bcode = millentry.bookcode ";
                        lcSql = lcSql + " " + tcMainstring;
                        break;




                    case 6:
                        lcSql = "select distinct millentry.exchgtype, millentry.bookcode, ";
                        lcSql += "       compcode.bname ";
                        lcSql += " from millentry, compcode ";
                        // Works like the distinct list of selection 1, except that tcMainstring is
                        // not appended and there is no ORDER BY. Only the firm number filters the
                        // rows, and their order is left to the database.
                        lcSql = lcSql + " where compcode.bcode = millentry.bookcode and millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " ";
                        break;



                    case 7:
                        // Returns every millentry column and does not join compcode. Entries come
                        // back even when their book code has no compcode row, and the result has
                        // no bname column.
                        lcSql = "select millentry.* ";
                        lcSql += " from millentry ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " and ";
                        lcSql = lcSql + "millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " ";
                        lcSql = lcSql + " and millentry.bookcode = " + AddBindvalue(loParameters, tcBooktypecode) + " " + tcMainstring;
                        break;


                    case 8:
                        lcSql = "select ";
                        lcSql += "       Millentry.Moentry, Millentry.Mofixed, Millentry.Cmtaxnumber, Millentry.Mocmtaxnumber, ";
                        lcSql += "       Millentry.Modate, Millentry.Parmonum, Millentry.Parafixed, Millentry.Mbmoy, Millentry.Mbmo, ";
                        lcSql += "       Millentry.Formcode, Millentry.Formfullnumber, Millentry.Bookcode, Millentry.Booknumber, ";
                        lcSql += "       compcode.bname, millentry.FirmNo, millentry.fullnumber ";
                        lcSql += " from millentry, compcode ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " ";
                        lcSql = lcSql + " and millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " ";
                        lcSql = lcSql + " and millentry.bookcode = " + AddBindvalue(loParameters, tcBooktypecode) + " ";
                        lcSql += " and compcode.bcode = millentry.bookcode ";
                        lcSql = lcSql + " " + tcMainstring;
                        break;


                    // Also reads millentry alone, with floor among the few columns returned. Only
                    // the three standard values are bound: firm, exchange code, book type.
                    case 9:
                        lcSql = "select ";
                        lcSql += "       Millentry.sessionid, Millentry.Acode, ";
                        lcSql += "       Millentry.Formcode, Millentry.Formfullnumber, ";
                        lcSql += "       millentry.fullnumber, millentry.floor ";
                        lcSql += " from millentry ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " and ";
                        lcSql = lcSql + "millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " and ";
                        lcSql = lcSql + "millentry.bookcode = " + AddBindvalue(loParameters, tcBooktypecode) + " " + tcMainstring;
                        break;


                    // Repeats the vasarray choice of selection 1 and adds a block of access
                    // columns in place of the book-type block. It joins compcode but selects none
                    // of its columns, so the join only drops entries whose book code has no
                    // compcode row.
                    case 10:

                        if (!glOleclass)
                        {
                            if (tnFullstkcode == 1)
                            {
                                lcvasarray = "Millentry.Vasarray ,";
                            }
                            else
                            {
                                lcvasarray = "Millentry.Vasarray8 as vasarray,";
                            }
                        }
                        else
                        {
                            if (tnFullstkcode == -2)
                            {
                                lcvasarray = "Millentry.Vasarray ,";
                            }
                            else
                            {
                                lcvasarray = "Millentry.Vasarray8 as vasarray,";
                            }
                        }


                        String lcStkdatastring = " millentry.floor,                   ";
                        lcStkdatastring += " millentry.remarks4,                ";
                        lcStkdatastring += " millentry.useraccess,              ";
                        lcStkdatastring += " millentry.offfullnumber,           ";
                        lcStkdatastring += " millentry.password,                ";
                        lcStkdatastring += " millentry.officepas,               ";
                        lcStkdatastring += " millentry.login, millentry.loginippass, ";

                        lcSql = "select " + lcvasarray;
                        lcSql += "       Millentry.Formcode, Millentry.Formfullnumber, ";
                        lcSql += "       Millentry.Bookcode, Millentry.Booknumber, ";
                        lcSql += "       Millentry.Remarks, Millentry.Refnumber, Millentry.Reffullnumber, ";
                        lcSql += "       Millentry.Moentry, Millentry.Mofixed, Millentry.Cmtaxnumber, Millentry.Mocmtaxnumber, ";
                        lcSql += "       Millentry.Modate, Millentry.Parmonum, Millentry.Parafixed, Millentry.Mbmoy, Millentry.Mbmo, ";
                        lcSql = lcSql + "       Millentry.sessionid, " + lcStkdatastring + " ";
                        lcSql += "       millentry.Isauto, millentry.isknown, millentry.lastsessionid, millentry.FirmNo, millentry.fullnumber ";
                        lcSql += " from millentry, compcode ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " ";
                        lcSql = lcSql + " and millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " and ";
                        lcSql = lcSql + "millentry.bookcode = " + AddBindvalue(loParameters, tcBooktypecode) + " and ";
                        lcSql += "compcode.bcode = millentry.bookcode ";
                        lcSql = lcSql + " " + tcMainstring;
                        break;


                    // Filters by firm and exchange code only, so every book type of that exchange
                    // is returned. Just two parameters are bound, and tcBooktypecode is ignored.
                    case 11:
                        lcSql = "select ";
                        lcSql += "       Millentry.sessionid, Millentry.Acode, ";
                        lcSql += "       Millentry.Formcode, Millentry.Formfullnumber, ";
                        lcSql += "       Millentry.Bookcode, Millentry.Booknumber, ";
                        lcSql += "       compcode.bname, millentry.FirmNo, millentry.fullnumber, millentry.offfullnumber ";
                        lcSql += " from millentry, compcode ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " ";
                        lcSql = lcSql + " and millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " ";
                        lcSql += " and compcode.bcode = millentry.bookcode ";
                        lcSql = lcSql + " " + tcMainstring;
                        break;


                    case 12:

                        if (!glOleclass)
                        {
                            if (tnFullstkcode == 1)
                            {
                                lcvasarray = "Millentry.Vasarray ,";
                            }
                            else
                            {
                                lcvasarray = "Millentry.Vasarray8 as vasarray,";
                            }
                        }
                        else
                        {
                            if (tnFullstkcode == -2)
                            {
                                lcvasarray = "Millentry.Vasarray ,";
                            }
                            else
                            {
                                lcvasarray = "Millentry.Vasarray8 as vasarray,";
                            }
                        }
                        // This block is a shorter set of origin columns than the book-type block
                        // of selection 1. It is included here whatever the book type.
                        String lcStkjcstring = "       Millentry.Formcodeorg,      ";
                        lcStkjcstring += "       Millentry.Formfullnumberorg,";
                        lcStkjcstring += "       Millentry.Formdate,         ";
                        lcStkjcstring += "       Millentry.Parentcode,       ";
                        lcStkjcstring += "       Millentry.Appform ,         ";
                        lcStkjcstring += "       Millentry.Appfullnumber ,   ";
                        lcStkjcstring += "       Millentry.Parentfullnumber, ";
                        lcStkjcstring += "       Millentry.Locationcode,     ";
                        lcSql = "select " + lcvasarray;
                        lcSql += "       Millentry.Formcode, Millentry.Formfullnumber, ";
                        lcSql += "       Millentry.Bookcode, Millentry.Booknumber, ";
                        lcSql += "       Millentry.Remarks, Millentry.Refnumber, ";
                        lcSql += "       Millentry.Reffullnumber, Millentry.Moentry, Millentry.Mofixed, ";
                        lcSql += "       Millentry.Cmtaxnumber, Millentry.Mocmtaxnumber, Millentry.Modate, ";
                        lcSql = lcSql + "       Millentry.sessionid, " + lcStkjcstring + " ";
                        lcSql += "       Millentry.Acode, Millentry.ReminderBpm, Millentry.Arecode, ";
                        lcSql += "       compcode.bname, millentry.FirmNo, millentry.fullnumber ";
                        lcSql += " from millentry, compcode ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " ";
                        lcSql = lcSql + " and millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " and ";
                        lcSql = lcSql + "millentry.bookcode = " + AddBindvalue(loParameters, tcBooktypecode) + " ";
                        lcSql += " and compcode.bcode = millentry.bookcode ";
                        // The firm number is bound a second time for compcode, so the parameters
                        // are, in order, firm, exchange code, book type, firm.
                        lcSql = lcSql + " and compcode.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " " + tcMainstring;
                        break;


                    // Selections 13 and 15 share one query. lcSql is still empty on entry, so the
                    // first += acts as an assignment. There is no exchange or book filter, and the
                    // firm number is bound twice, once for millentry and once for compcode.
                    case 13:
                    case 15:

                        lcSql += "select ";
                        lcSql += "       Millentry.Remarks, Millentry.Refnumber, Millentry.Reffullnumber, ";
                        lcSql += "       Millentry.sessionid, Millentry.Acode, ";
                        lcSql += "       Millentry.Formcode, Millentry.Formfullnumber, ";
                        lcSql += "       Millentry.Bookcode, Millentry.Booknumber, ";
                        lcSql += "       Millentry.Arecode, Millentry.Workareacode, Millentry.Nareacode, compcode.bname, ";
                        lcSql += "       millentry.Isauto, millentry.FirmNo, millentry.fullnumber ";
                        lcSql += " from millentry, compcode ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " ";
                        lcSql = lcSql + " and compcode.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " and ";
                        lcSql = lcSql + "compcode.bcode = millentry.bookcode " + tcMainstring;
                        break;





                    // Returns the widest fixed column list, including the origin, payment and
                    // parent columns and floor, for one exchange code and book type. It binds four
                    // values: firm, exchange code, book type, firm.
                    case 14:
                        lcSql += "select ";
                        lcSql += "       Millentry.Moentry, Millentry.Mofixed, Millentry.Cmtaxnumber, Millentry.Mocmtaxnumber, ";
                        lcSql += "       Millentry.Modate, Millentry.Parmonum, Millentry.Parafixed, Millentry.Mbmoy, Millentry.Mbmo, ";
                        lcSql += "       Millentry.Formcode, Millentry.Formfullnumber, Millentry.Bookcode, Millentry.Booknumber, ";
                        lcSql += "       Millentry.sessionid, Millentry.Acode, Millentry.ReminderBpm, ";
                        lcSql += "       Millentry.Formcodeorg, Millentry.Formfullnumberorg, ";
                        lcSql += "       Millentry.Formdate, Millentry.Remmaster, ";
                        lcSql += "       Millentry.Resolutioncode, Millentry.Precode, Millentry.Prefullnumber, ";
                        lcSql += "       Millentry.Paymentscode, Millentry.Paymentsfullnumber, ";
                        lcSql += "       Millentry.Appform, Millentry.Appfullnumber, ";
                        lcSql += "       Millentry.Arecode, Millentry.Workareacode, Millentry.Nareacode, ";
                        lcSql += "       Millentry.Parentcode, Millentry.Parentfullnumber, Millentry.Locationcode, ";
                        lcSql += "       compcode.bname, millentry.Isauto, millentry.isknown, ";
                        lcSql += "       millentry.lastsessionid, millentry.FirmNo, ";
                        lcSql += "       millentry.fullnumber, millentry.floor ";
                        lcSql += " from millentry, compcode ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " ";
                        lcSql = lcSql + " and millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " ";
                        lcSql = lcSql + " and millentry.bookcode = " + AddBindvalue(loParameters, tcBooktypecode) + " ";
                        lcSql = lcSql + " and compcode.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " and ";
                        lcSql = lcSql + "compcode.bcode = millentry.bookcode " + tcMainstring;
                        break;




                    // Reads millentry alone for one exchange code. tcMainstring is written before
                    // the ORDER BY so its conditions stay in the WHERE clause, and rows come back
                    // sorted by fullnumber.
                    case 16:
                        lcSql = "select ";
                        lcSql += "       millentry.fullnumber, millentry.floor, millentry.remarks4 ";
                        lcSql += " from millentry ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " and ";
                        lcSql = lcSql + "millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " " + tcMainstring;
                        lcSql += " order by";
                        lcSql += " millentry.fullnumber";
                        break;



                    // Binds only the firm number and appends neither tcMainstring nor any exchange
                    // or book filter. It lists every entry of the firm whose book code has a
                    // compcode row, sorted by fullnumber.
                    case 116:
                        lcSql = "select ";
                        lcSql += "       Millentry.Formcode, Millentry.Bookcode, millentry.fullnumber ";
                        lcSql += " from millentry ";
                        lcSql += "      , compcode ";
                        lcSql += " where compcode.bcode ";
                        lcSql += "       = ";
                        lcSql += "millentry.bookcode ";
                        lcSql = lcSql + " and millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " ";
                        lcSql += " order by";
                        lcSql += " millentry.fullnumber";
                        break;



                    // Adds the book name to the columns of selection 16 and filters by both
                    // exchange code and book type. Rows are again sorted by fullnumber after
                    // tcMainstring.
                    case 17:
                        lcSql = "select ";
                        lcSql += "       Millentry.Formcode, Millentry.Bookcode, compcode.bname, ";
                        lcSql += "       millentry.fullnumber, millentry.floor, millentry.remarks4 ";
                        lcSql += " from millentry ";
                        lcSql += "      , compcode ";
                        lcSql += " where compcode.bcode = millentry.bookcode ";
                        lcSql += " and ";
                        lcSql = lcSql + "millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " and ";
                        lcSql = lcSql + "millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " and ";
                        lcSql = lcSql + "millentry.bookcode = " + AddBindvalue(loParameters, tcBooktypecode) + " ";
                        lcSql = lcSql + " " + tcMainstring;
                        lcSql += " order by";
                        lcSql += " millentry.fullnumber";
                        break;



                    // The only selection sorted by ReminderBpm rather than by fullnumber.
                    case 18:
                        lcSql = "select Millentry.Formcode, Millentry.Bookcode, ";
                        lcSql += "       millentry.fullnumber, Millentry.ReminderBpm ";
                        lcSql += " from millentry ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " and ";
                        lcSql = lcSql + "millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " and ";
                        lcSql = lcSql + "millentry.bookcode = " + AddBindvalue(loParameters, tcBooktypecode) + " ";
                        lcSql = lcSql + " " + tcMainstring;
                        lcSql += " order by";
                        lcSql += " millentry.reminderbpm";
                        break;


                    // Selections 19 and 20 return the same office columns. Selection 19 filters by
                    // exchange code without a join. Selection 20 joins compcode for bname and
                    // filters only by firm.
                    case 19:
                        lcSql = "select ";
                        lcSql += "       Millentry.Formcode, Millentry.Bookcode, millentry.fullnumber, ";
                        lcSql += "       millentry.officepas, millentry.offfullnumber ";
                        lcSql += " from millentry ";
                        lcSql = lcSql + " where millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " and ";
                        lcSql = lcSql + "millentry.exchgtype = " + AddBindvalue(loParameters, tcExchangecode) + " " + tcMainstring;
                        lcSql += " order by";
                        lcSql += " millentry.fullnumber";
                        break;


                    case 20:
                        lcSql = "select ";
                        lcSql += "       compcode.bname, ";
                        lcSql += "       Millentry.Formcode, Millentry.Bookcode, millentry.fullnumber, ";
                        lcSql += "       millentry.officepas, millentry.offfullnumber ";
                        lcSql += " from millentry ";
                        lcSql += "      , compcode ";
                        lcSql += " where compcode.bcode = millentry.bookcode ";
                        lcSql += " and ";
                        lcSql = lcSql + "millentry.firmno = " + AddBindvalue(loParameters, gcFirmnumber) + " " + tcMainstring;
                        lcSql += " order by";
                        lcSql += " millentry.fullnumber";
                        break;


                    case 2:
                        break;

                    case 3:
                        break;

                    case 4:
                        break;

                }

                // Angles 2, 3 and 4, and any other angle not listed, have no query to run.
                if (lcSql == "")
                {
                    // The message names the value that was asked for, for example "No query for
                    // angle selection 3".
                    gcErrormessage = "No query for angle selection " + tnAngleselection;
                    return null;
                }

                // The adapter is stored in the shared field moDataadapter, replacing the one from
                // any earlier call. It runs on the connection checked open above.
                moDataadapter = new OracleDataAdapter(lcSql, gcConn);

                // Values are added in the order they were collected, which is the order of their
                // placeholders in lcSql. OracleCommand binds by position unless BindByName is set.
                // Moving an AddBindvalue call without moving its place in the text would therefore
                // pair values with the wrong placeholders.
                foreach (OracleParameter loParameter in loParameters)
                {
                    moDataadapter.SelectCommand.Parameters.Add(loParameter);
                }

                moDataadapter.Fill(loTable);

                // A successful call still writes gcErrormessage, here with the row count. An empty
                // result gives a count of 0 and an empty table, not null.
                gcErrormessage = "No of Records Returned From Server : " + loTable.Rows.Count.ToString();

                return loTable;
            }
            catch (Exception err)
            {
                // Stays 0 unless a number can be read from the stack trace.
                int lnLine = 0;

                if ((Regex.IsMatch(err.StackTrace, "line [0-9]")))
                {
                    if (Regex.Match(err.StackTrace, "line [0-9]").Index > 0)
                    {
                        int.TryParse(Regex.Match(err.StackTrace.Substring(err.StackTrace.IndexOf("line ", 0) + 5), "^[0-9]+").Value, out lnLine);

                    }

                }



                // The message replaces whatever gcErrormessage held before.
                gcErrormessage = "Error.. " + err.Message + Environment.NewLine;

                gcErrormessage += "Method.. " + MethodInfo.GetCurrentMethod().Name + "    LINE..      " + lnLine;

                // After this, calls fail the open check at the top until the session is opened
                // again, for example through Initconnection.
                if (gcConn.State == ConnectionState.Open)
                {
                    gcConn.Close();
                }

                // The log entry carries this method's name, the user id joined to the login IP
                // address, and the SQL text built so far. That text is empty if the error came
                // before a case ran.
                WriteToErrorLog("CompanyForExchange_Booktype", err.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, lcSql);

                return null;

            }
        }

        /// <summary>
        /// Appends one parameter and returns its placeholder text, both taken from the list size
        /// after the add. On an empty list the value becomes parameter p1 and the call returns
        /// ":1"; the next call gives p2 and ":2". A null value is stored as DBNull.Value, so the
        /// command still has a value to bind.
        /// </summary>
        private static string AddBindvalue(List<OracleParameter> toParameters, object tvValue)
        {
            toParameters.Add(new OracleParameter("p" + (toParameters.Count + 1), tvValue ?? DBNull.Value));
            return ":" + toParameters.Count;
        }
    }
}
