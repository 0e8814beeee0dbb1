/*
 * Holds the state one ldclasslibrary instance shares across its partial files: the Oracle
 * connection, login and firm settings kept as strings and integers, filter lists, and the fixed
 * ORA- codes searched for in database messages, together with WriteToErrorLog, which appends
 * failures to a text file. Only the codes are initialised here, so the other strings and arrays
 * stay null, the integers 0 and gdlogindate DateTime.MinValue until other code assigns them.
 * WriteToErrorLog reads only gcOracledmpdir from this state, so entries logged before that field
 * is set go to the current working folder.
 */
using System;
using System.IO;
using Oracle.ManagedDataAccess.Client;

namespace Velmera
{
    public partial class ldclasslibrary
    {
        // The open session, set by Initconnection and shared with every other method.
        public OracleConnection gcConn;
        private OracleDataAdapter moDataadapter;

        public String gcErrormessage, gcSqlsource, gcPassword, gcFirmnumber, gcFinancialyear, gcUserid;
        /// <summary>
        /// These are plain public fields with no initialiser, so each is null until assigned;
        /// WriteToErrorLog treats a null gcOracledmpdir the same as an empty one.
        /// </summary>
        public String gcBranchid, gcBranchcode, gcGlobalonMarket, gcLoginipaddress, gcOracledmpdir, gcReportorder;
        public String gcIgnoredecimal, gcRunningbalance, gcGlobalosonly, gcFinancialsorting, gcEncrdata, gcEncrkey;

        /// <summary>
        /// Int32 fields default to 0, so every flag and counter here reads as 0 until it is set.
        /// </summary>
        public Int32 gnFinancialyear, gnCloudcomputing, gnSpecialnavigation, gnSubho, gnAccessControl, gnIndividuallogin, gnRowcounter;
        public Int32 gnFamilyfilter, gnSubFamilyfilter, gnIntroducerfilter, gnRelationshipfilter, gnTeamleaderfilter;
        public Int32 gnDealerfilter, gnCurDealerfilter, gnCrossdealerfilter, gnClientfilter;

        public DateTime gdlogindate;
        public Boolean glOleclass;

        // The filter lists built by Initconnection; each ends with "".
        public String[] gaSubbranchcode, gaSubbranchho, gaSubbranchclient, gaRegionfilter, gaZonalfilter;

        // The Oracle codes that oraerror looks for in a database message, each named after its code.
        public String gcMsg00001 = "ORA-00001", gcMsg00028 = "ORA-00028", gcMsg00030 = "ORA-00030", gcMsg00040 = "ORA-00040";
        /// <summary>
        /// Each value is "ORA-" followed by five digits, the same form the OracleException in this
        /// program puts at the head of its message (number 942 is written as "ORA-00942: ..."), so
        /// a substring test against these finds the code. They are ordinary fields rather than
        /// constants, so any caller can change what is matched.
        /// </summary>
        public String gcMsg00054 = "ORA-00054", gcMsg00058 = "ORA-00058", gcMsg00060 = "ORA-00060", gcMsg00245 = "ORA-00245";
        public String gcMsg00257 = "ORA-00257", gcMsg00600 = "ORA-00600", gcMsg00603 = "ORA-00603", gcMsg00900 = "ORA-00900";
        public String gcMsg00904 = "ORA-00904", gcMsg00907 = "ORA-00907", gcMsg00912 = "ORA-00912", gcMsg00913 = "ORA-00913";
        public String gcMsg00918 = "ORA-00918", gcMsg00920 = "ORA-00920", gcMsg00926 = "ORA-00926", gcMsg00932 = "ORA-00932";
        public String gcMsg00933 = "ORA-00933", gcMsg00936 = "ORA-00936", gcMsg00937 = "ORA-00937", gcMsg00942 = "ORA-00942";
        public String gcMsg00955 = "ORA-00955", gcMsg00964 = "ORA-00964", gcMsg00979 = "ORA-00979", gcMsg00980 = "ORA-00980";
        public String gcMsg00984 = "ORA-00984", gcMsg00998 = "ORA-00998", gcMsg01002 = "ORA-01002", gcMsg01005 = "ORA-01005";
        public String gcMsg01012 = "ORA-01012", gcMsg01017 = "ORA-01017", gcMsg01023 = "ORA-01023", gcMsg01031 = "ORA-01031";
        public String gcMsg01034 = "ORA-01034", gcMsg01040 = "ORA-01040", gcMsg01045 = "ORA-01045", gcMsg01090 = "ORA-01090";
        public String gcMsg01109 = "ORA-01109", gcMsg01170 = "ORA-01170", gcMsg01400 = "ORA-01400", gcMsg01403 = "ORA-01403";
        public String gcMsg01427 = "ORA-01427", gcMsg01438 = "ORA-01438", gcMsg01652 = "ORA-01652", gcMsg01717 = "ORA-01717";
        public String gcMsg01722 = "ORA-01722", gcMsg01747 = "ORA-01747", gcMsg01753 = "ORA-01753", gcMsg01845 = "ORA-01845";
        public String gcMsg01858 = "ORA-01858", gcMsg01861 = "ORA-01861", gcMsg01940 = "ORA-01940", gcMsg02019 = "ORA-02019";
        public String gcMsg02064 = "ORA-02064", gcMsg02289 = "ORA-02289", gcMsg02291 = "ORA-02291", gcMsg02437 = "ORA-02437";
        public String gcMsg02443 = "ORA-02443", gcMsg03114 = "ORA-03114", gcMsg03127 = "ORA-03127", gcMsg03135 = "ORA-03135";
        public String gcMsg04030 = "ORA-04030", gcMsg06512 = "ORA-06512", gcMsg09968 = "ORA-09968", gcMsg12012 = "ORA-12012";
        public String gcMsg12021 = "ORA-12021", gcMsg12154 = "ORA-12154", gcMsg12157 = "ORA-12157", gcMsg12162 = "ORA-12162";
        public String gcMsg12170 = "ORA-12170", gcMsg12198 = "ORA-12198", gcMsg12231 = "ORA-12231", gcMsg12261 = "ORA-12261";
        public String gcMsg12262 = "ORA-12262", gcMsg12500 = "ORA-12500", gcMsg12504 = "ORA-12504", gcMsg12505 = "ORA-12505";
        public String gcMsg12509 = "ORA-12509", gcMsg12514 = "ORA-12514", gcMsg12516 = "ORA-12516", gcMsg12518 = "ORA-12518";
        public String gcMsg12519 = "ORA-12519", gcMsg12520 = "ORA-12520", gcMsg12525 = "ORA-12525", gcMsg12526 = "ORA-12526";
        public String gcMsg12528 = "ORA-12528", gcMsg12529 = "ORA-12529", gcMsg12533 = "ORA-12533", gcMsg12535 = "ORA-12535";
        public String gcMsg12537 = "ORA-12537", gcMsg12541 = "ORA-12541", gcMsg12543 = "ORA-12543", gcMsg12545 = "ORA-12545";
        public String gcMsg12547 = "ORA-12547", gcMsg12557 = "ORA-12557", gcMsg12560 = "ORA-12560", gcMsg12566 = "ORA-12566";
        public String gcMsg12570 = "ORA-12570", gcMsg12571 = "ORA-12571", gcMsg12606 = "ORA-12606", gcMsg12615 = "ORA-12615";
        public String gcMsg12631 = "ORA-12631", gcMsg12632 = "ORA-12632", gcMsg12636 = "ORA-12636", gcMsg12637 = "ORA-12637";
        public String gcMsg12638 = "ORA-12638", gcMsg12749 = "ORA-12749", gcMsg12757 = "ORA-12757", gcMsg12801 = "ORA-12801";
        public String gcMsg12802 = "ORA-12802", gcMsg14006 = "ORA-14006", gcMsg14088 = "ORA-14088", gcMsg14400 = "ORA-14400";
        public String gcMsg14408 = "ORA-14408", gcMsg20100 = "ORA-20100", gcMsg22864 = "ORA-22864", gcMsg25153 = "ORA-25153";
        public String gcMsg25192 = "ORA-25192", gcMsg25228 = "ORA-25228", gcMsg26949 = "ORA-26949", gcMsg27101 = "ORA-27101";
        public String gcMsg28000 = "ORA-28000", gcMsg28001 = "ORA-28001", gcMsg28007 = "ORA-28007", gcMsg28330 = "ORA-28330";
        public String gcMsg28545 = "ORA-28545", gcMsg28547 = "ORA-28547", gcMsg29278 = "ORA-29278", gcMsg29280 = "ORA-29280";
        public String gcMsg29813 = "ORA-29813", gcMsg29970 = "ORA-29970", gcMsg30031 = "ORA-30031", gcMsg30032 = "ORA-30032";
        /// <summary>
        /// Unlike the rest, this one holds letters where the number would be, so it matches only
        /// text that contains that exact sequence.
        /// </summary>
        public String gcMsgxxx00 = "ORA-xxx00";

        /// <summary>
        /// Appends one entry - the date and time and the six values - to errorlog.txt in
        /// gcOracledmpdir, the log folder read from system.config, or in the current folder while
        /// that is empty. It is called from catch blocks, so a failure to write is swallowed.
        /// </summary>
        public void WriteToErrorLog(String tcModule, String tcTrace, String tcMessage, String tcFirmnumber, String tcSource, String tcSql)
        {
            // The whole body is guarded because File.AppendAllText creates the file but not its
            // folder, so a gcOracledmpdir naming a folder that does not exist, or one that cannot
            // be written, loses the entry without any error reaching the caller.
            try
            {
                // A relative gcOracledmpdir is resolved against the current directory at the
                // moment of the call, so if the working folder changes during a run, later entries
                // can land in a different file.
                String lcFile = Path.Combine(String.IsNullOrEmpty(gcOracledmpdir) ? Directory.GetCurrentDirectory() : gcOracledmpdir, "errorlog.txt");
                // The stamp is local time in 24-hour form with no time zone, year first so entries
                // from one machine sort as text. A null argument is concatenated as empty, leaving
                // the label with nothing after it rather than failing. Multi-line values such as
                // stack traces are written as they are, so an entry can run past its seven header
                // lines, and the leading "-----" is what marks where the next entry starts.
                String lcEntry = "----- " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + Environment.NewLine
                               + "Module  : " + tcModule + Environment.NewLine
                               + "Trace   : " + tcTrace + Environment.NewLine
                               + "Message : " + tcMessage + Environment.NewLine
                               + "Firm    : " + tcFirmnumber + Environment.NewLine
                               + "Source  : " + tcSource + Environment.NewLine
                               + "Sql     : " + tcSql + Environment.NewLine;
                // Each call opens, appends and closes the file, so nothing is held open between
                // entries. A write that fails because another process holds the file at that
                // moment is dropped by the catch below.
                File.AppendAllText(lcFile, lcEntry);
            }
            catch (Exception)
            {
            }
        }
    }
}
