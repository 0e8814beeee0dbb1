/*
 * Turns a raw database error message into a user-facing explanation and stores it on the shared
 * loVelmera object, where callers read it after the call. The text is first tested for "ORA-" past
 * its first character. If found, it is run through an ordered chain of code groups whose search
 * strings are fields of loVelmera. If not, a few literal fallbacks apply. The first group also
 * writes an entry through loVelmera.WriteToErrorLog. If an exception is thrown, the catch builds a
 * program-error message with a location from the stack trace, logs it, and closes the shared
 * connection when it is open.
 */
using System;
using System.Text.RegularExpressions;

namespace OracleErrortrap
{
    /// <summary>
    /// The class has no fields. Every value this code reads or changes belongs to the loVelmera
    /// instance passed in, so the outcome of a call depends on how that instance was filled
    /// beforehand.
    /// </summary>
    public static class oraerror
    {
        /// <summary>
        /// Sets loVelmera.gcErrormessage to a user-facing explanation of a raw database error
        /// message. Nothing is returned, so callers read the result from gcErrormessage afterwards.
        /// Only the first branch that matches in the chain below assigns the text. Any exception
        /// raised here, including one from a null tcErrormessage, is handled by the catch at the
        /// end rather than passed to the caller.
        /// </summary>
        public static void Oraclegenericerror(string tcErrormessage, Velmera.ldclasslibrary loVelmera)
        {
            // The try wraps the whole classification so that a failure anywhere, including in one
            // of the IndexOf calls, ends up as a message in gcErrormessage instead of leaving this
            // method.
            try
            {
                // "> 0" means an "ORA-" at index 0 does not count. "Error: ORA-..." enters here,
                // with "ORA-" at 7, while text that starts with "ORA-" falls through to the outer
                // else-if branches below. When this block is entered but no group matches,
                // gcErrormessage is not assigned at all and keeps whatever value it had before the
                // call.
                if (tcErrormessage.IndexOf("ORA-") > 0)
                {
                    // The groups in this else-if chain are checked in order, and the first one
                    // whose condition holds decides the text. Several gcMsg codes appear in more
                    // than one group, so moving a group earlier or later changes which explanation
                    // a message gets. Each gcMsg value comes from loVelmera, so the strings
                    // actually being matched are set there.
                    if (tcErrormessage.IndexOf(loVelmera.gcMsg00001) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg01400) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg00955) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg01031) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg00936) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg00942) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg00918) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg02291) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg01858) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg00900) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg00979) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg01722) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg02437) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg01438) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg00257) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg00600) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg02443) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg00060) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg22864) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg20100) != -1 ||
                        tcErrormessage.IndexOf(loVelmera.gcMsg25153) != -1)
                    {
                        // gcErrormessage is assigned before the log call because the next line
                        // passes it as an argument. This group is the only one in the chain that
                        // also writes a log entry.
                        loVelmera.gcErrormessage = "ORA Error. This may result from defects in the code, check the log entry for more details";
                        // The log gets the raw text and the explanation side by side, with the
                        // firm number taken from loVelmera. The literals "PIOSE" and "Oracle
                        // Error" are the same ones the catch block passes, so both kinds of entry
                        // carry the same labels.
                        loVelmera.WriteToErrorLog("PIOSE", tcErrormessage, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, "Oracle Error", "");
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg01012) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12154) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01002) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg03135) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01023) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01170) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01034) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00245) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00060) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12514) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01652) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00257) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00054) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg25228) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00040) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg03114) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12526) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00603) != -1)
                    {
                        // This text is the same as the next group's. Because this group is tested
                        // first, fields listed in both groups, such as gcMsg12154 and gcMsg12514,
                        // end here. gcMsg00060 and gcMsg00257 are also tested in the first group,
                        // so a message containing them never reaches this assignment.
                        loVelmera.gcErrormessage = "Oracle server error not recognized. Check in \"Modify Connection\" whether you have the right Oracle server please. Please note that the result of this error could be anything having a connection as a basis.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg12560) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12537) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12162) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12170) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12571) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg28547) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12505) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12533) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12541) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg09968) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12528) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg28545) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12566) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12543) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12535) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12231) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12529) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12636) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12154) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12516) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12520) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12519) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12514) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg03127) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12261) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12509) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12525) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12749) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12170) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12535) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12637) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12500) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12615) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12500) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg29970) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12545) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12505) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12504) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12262) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12606) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12632) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12631) != -1)
                    {
                        // A message lands here only if it contains none of the earlier fields.
                        // Several fields in this list, such as gcMsg12170, gcMsg12541 and
                        // gcMsg12505, are tested again in later groups. A message containing
                        // gcMsg12541 therefore gets this text, not the "connection could not be
                        // made" text further down.
                        loVelmera.gcErrormessage = "Oracle server error not recognized. Check in \"Modify Connection\" whether you have the right Oracle server please. Please note that the result of this error could be anything having a connection as a basis.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg12198) != -1)
                    {
                        // This single code is tested after the three broad groups. A message that
                        // contains gcMsg12198 together with any field from those groups gets their
                        // text instead of this one.
                        loVelmera.gcErrormessage = "Could not get password. Check if the SERVICE parameter is filled in at \"Modify Connection\".";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg01017) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12557) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12170) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12154) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12541) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12547) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12570) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12514) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12505) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12518) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12514) != -1)
                    {
                        // Here only gcMsg01017, gcMsg12557, gcMsg12547, gcMsg12570 and gcMsg12518
                        // can lead to this text. The other fields in the condition were already
                        // tested by earlier groups, and a match on them ended the chain there.
                        // gcMsg01017 appears again in the username group below, so it always
                        // resolves here first.
                        loVelmera.gcErrormessage = "Database connection could not be made. Oracle server may be offline [Or STUDIO monitor is disabled] How can we test the monitor? Contact your WELVAVEX dealer please.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg01109) != -1)
                    {
                        // This is reached only when gcMsg01109 is present and no field from the
                        // groups above it matched.
                        loVelmera.gcErrormessage = "There are a number of tasks on the Oracle database that need to complete. This is done by clicking on the \"File/Close\" option in STUDIO";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg27101) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00058) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg14088) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg29813) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg25153) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg25153) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg25153) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg29280) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg29280) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg29280) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg29280) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00936) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00904) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00942) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg02289) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01722) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg02064) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01722) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00933) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00955) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg14006) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg14006) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00920) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00030) != -1)
                    {
                        // gcMsg25153, gcMsg00936, gcMsg00942, gcMsg01722 and gcMsg00955 are also
                        // in the first group, so a message containing them gets the first group's
                        // text. This text comes from the remaining fields, such as gcMsg27101,
                        // gcMsg29280, gcMsg14006 or gcMsg00933. Because gcMsg00933 is matched
                        // here, the later column-filling group never sees it.
                        loVelmera.gcErrormessage = "Not a PIOS OR barcodes table. Please contact your WELVAVEX dealer.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg00257) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg28000) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg28007) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01017) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01031) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12638) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01005) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01045) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01040) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12757) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg28001) != -1)
                    {
                        // gcMsg00257, gcMsg01017 and gcMsg01031 are met by earlier groups. This
                        // text therefore comes from gcMsg28000, gcMsg28007, gcMsg12638,
                        // gcMsg01005, gcMsg01045, gcMsg01040, gcMsg12757 or gcMsg28001.
                        loVelmera.gcErrormessage = "Connection error with the Oracle server regarding username or password. Check Modify Connection please.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg00980) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00984) != -1)
                    {
                        // gcMsg00980 is also listed in the next group. Since this group is tested
                        // first, a message containing gcMsg00980 always gets this column text.
                        loVelmera.gcErrormessage = "Something is wrong with the software regarding the column called :Et for Expiration Date. Check the table column please.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg00980) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg28330) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg25192) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg29278) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01845) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01861) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg30032) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg30031) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg30031) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12021) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01403) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00918) != -1)
                    {
                        // Of this group, gcMsg00980 is taken by the previous group and gcMsg00918
                        // by the first. This text comes from gcMsg28330, gcMsg25192, gcMsg29278,
                        // gcMsg01845, gcMsg01861, gcMsg30032, gcMsg30031, gcMsg12021 or
                        // gcMsg01403.
                        loVelmera.gcErrormessage = "Oracle database table error. Please contact your WELVAVEX dealer.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg02019) != -1)
                    {
                        // Set only for gcMsg02019, once every group above has failed to match.
                        loVelmera.gcErrormessage = "You do not have this WELVAVEX product or do not have the right model version of the Oracle server.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg14408) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg14400) != -1)
                    {
                        // Either of the two fields is enough for this text.
                        loVelmera.gcErrormessage = "Oracle database version is too outdated.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg01012) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00028) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01090) != -1)
                    {
                        // gcMsg01012 is tested in the second group already, so only gcMsg00028 or
                        // gcMsg01090 bring a message to this assignment.
                        loVelmera.gcErrormessage = "Generic database error. It is unknown what kind of function triggered this error. Check the log files for more information.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsgxxx00) != -1)
                    {
                        // gcMsgxxx00 is used as it stands. Its value is set in loVelmera.
                        loVelmera.gcErrormessage = "Something is wrong with the software. Please contact your WELVAVEX dealer.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg00964) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00912) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01747) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01717) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01753) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01002) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01940) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00913) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01438) != -1)
                    {
                        // gcMsg01438 belongs to the first group and gcMsg01002 to the second. The
                        // remaining fields decide this text.
                        loVelmera.gcErrormessage = "Oracle errors regarding columns. This is due to a program defect and hardly ever occurs. Please write to your WELVAVEX dealer.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg00979) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00998) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01427) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01427) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg01427) != -1)
                    {
                        // gcMsg00979 is in the first group, so this text comes only from
                        // gcMsg00998 or gcMsg01427.
                        loVelmera.gcErrormessage = "Oracle errors regarding badly written SQL. This is due to a program defect and hardly ever occurs. Please write to your WELVAVEX dealer.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg00937) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00937) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00937) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00907) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00926) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00933) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00932) != -1)
                    {
                        // gcMsg00933 is matched earlier by the "Not a PIOS" group. Here only
                        // gcMsg00937, gcMsg00907, gcMsg00926 or gcMsg00932 lead to this text.
                        loVelmera.gcErrormessage = "Certain columns were not filled in correctly by the software (the WELVAVEX product). This is due to a program defect and hardly ever occurs. Please write to your WELVAVEX dealer.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg12802) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12801) != -1)
                    {
                        // Either gcMsg12802 or gcMsg12801 is enough, as long as no earlier group
                        // matched.
                        loVelmera.gcErrormessage = "Problems with executing code. Please contact your WELVAVEX dealer.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg04030) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12012) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg06512) != -1)
                    {
                        // Inside this block the two codes that the outer branch below checks
                        // together are enough one at a time. A message entering here with
                        // gcMsg04030 alone gets this text.
                        loVelmera.gcErrormessage = "OLEDB version not suitable. Please contact your WELVAVEX dealer.";
                    }
                    else if (tcErrormessage.IndexOf(loVelmera.gcMsg12154) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12157) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg12170) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg00603) != -1 ||
                             tcErrormessage.IndexOf(loVelmera.gcMsg26949) != -1)
                    {
                        // gcMsg12154, gcMsg12170 and gcMsg00603 are met by earlier groups, so only
                        // gcMsg12157 or gcMsg26949 reach this text. It is the last group: a
                        // message matching nothing up to here leaves gcErrormessage unchanged.
                        loVelmera.gcErrormessage = "Database is either in a locked state or connection failed.";
                    }
                }
                else if (tcErrormessage.IndexOf("ORA-06512") > 0 && tcErrormessage.IndexOf("ORA-04030") > 0)
                {
                    // This branch runs only when the first "ORA-" in the text sits at index 0, and
                    // both codes must then occur past index 0. "ORA-01000 ... ORA-06512 ...
                    // ORA-04030" qualifies. Text that begins with "ORA-06512" does not, because
                    // its IndexOf is 0.
                    loVelmera.gcErrormessage = "Database not suitable (corrupted). Please contact your WELVAVEX dealer.";
                }
                else if (tcErrormessage.IndexOf("07008") > 0)
                {
                    // No "ORA-" is needed here: "07008" anywhere after the first character is
                    // enough, provided the conditions above have failed.
                    loVelmera.gcErrormessage = "Database connection error triggered from within the software (WELVAVEX product). This is due to a program defect and hardly ever occurs. Please write to your WELVAVEX dealer.";
                }
                else if (tcErrormessage.IndexOf("ORA-") > 0)
                {
                    loVelmera.gcErrormessage = "Database Error " + tcErrormessage;
                }
                else
                {
                    // The raw text is kept and prefixed, so "ORA-00001 unique..." starting at
                    // index 0 becomes "Database Error ORA-00001 unique...". This gives the user
                    // the unmatched message as it stands.
                    loVelmera.gcErrormessage = "Database Error " + tcErrormessage;
                }
            }
            catch (Exception ex)
            {
                // This starts empty so the message built below still works when no location can be
                // found in the trace.
                string lcLocation = string.Empty;
                // The pattern is the plain letters "line", matched at their first occurrence
                // anywhere in the trace, whichever word they belong to.
                if (Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        // The location is taken as everything from five characters past the start
                        // of the first "line", the line number, through to the end of the trace.
                        lcLocation = ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 5);
                    }
                }
                // GetCurrentMethod is called from this method, so the text reads "Function name:
                // Oraclegenericerror. " followed by the location, after the exception message and
                // a newline.
                loVelmera.gcErrormessage = "Program Error In:*****************" + ex.Message + Environment.NewLine + "Function name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + ". " + lcLocation;
                // Unlike the first group's log call, this passes the stack trace as the raw text,
                // with the same labels. An exception thrown by this call is not caught here, so it
                // leaves the method before the connection check below.
                loVelmera.WriteToErrorLog("PIOSE", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, "Oracle Error", "");
                // gcConn is shared through loVelmera. It is closed only when it is Open, which
                // avoids calling Close on a connection in any other state. After this, callers
                // that rely on the connection must reopen it.
                if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
            }
        }
    }
}
