-- Schema that the library's SQL reads and writes, in its plainest form (tables, no data).
-- Load it once per firm; the firm number is a schema name and starts with a letter:
--   psql -h /tmp -p 1521 -U postgres velmera -v firm=F100 -f db/velmera.sql
-- Each user of the library is a database role that logs in with its own name and password.

-- Shared by every firm.
CREATE SCHEMA IF NOT EXISTS system;
CREATE SCHEMA IF NOT EXISTS systembb;

CREATE TABLE IF NOT EXISTS system.branchset_vw (cbranchcode varchar(10), cipaddress varchar(40));
CREATE TABLE IF NOT EXISTS system.config (c_windows_log varchar(250));
CREATE TABLE IF NOT EXISTS system.userlog (
    d_log timestamp,
    c_event varchar(30) CONSTRAINT userlog_pkey PRIMARY KEY,
    c_action varchar(20),
    n_pid integer,
    c_firm varchar(10));
CREATE TABLE IF NOT EXISTS systembb.branch_view (
    cbranchcode varchar(10), ccitycode varchar(10), ncircle integer, ctype varchar(10),
    ccityzone varchar(10), nform7opt integer, ncheckbkopt integer);

CREATE TABLE IF NOT EXISTS public.millentry (
    firmno varchar(10), exchgtype varchar(10), bookcode varchar(10), booknumber varchar(20),
    formcode varchar(20), formfullnumber varchar(30), fullnumber varchar(30), vasarray text, vasarray8 text,
    remarks text, remarks4 text, refnumber varchar(20), reffullnumber varchar(30),
    moentry varchar(20), mofixed varchar(20), cmtaxnumber varchar(20), mocmtaxnumber varchar(20), modate date,
    parmonum varchar(20), parafixed varchar(20), mbmoy varchar(20), mbmo varchar(20),
    sessionid integer, lastsessionid integer, acode varchar(20), reminderbpm varchar(20),
    arecode varchar(20), workareacode varchar(20), nareacode varchar(20), isauto integer, isknown integer,
    formcodeorg varchar(20), formfullnumberorg varchar(30), formdate date, remmaster varchar(20),
    resolutioncode varchar(20), precode varchar(20), prefullnumber varchar(30),
    paymentscode varchar(20), paymentsfullnumber varchar(30), appform varchar(20), appfullnumber varchar(30),
    parentcode varchar(20), parentfullnumber varchar(30), locationcode varchar(20),
    floor varchar(20), useraccess varchar(20), offfullnumber varchar(30), password varchar(40),
    officepas varchar(40), login varchar(30), loginippass varchar(40));
CREATE TABLE IF NOT EXISTS public.compcode (firmno varchar(10), bcode varchar(10), bname varchar(60));

-- One firm.
CREATE SCHEMA IF NOT EXISTS :firm;

CREATE TABLE IF NOT EXISTS :firm.enggset_vw (
    cbranchcode varchar(10), ntransrecv integer, ctransrecv varchar(20), ntransdisp integer, ctransdisp varchar(20),
    cholidaystr varchar(100), ccomplaintstatus varchar(10), nverifyalways integer, nweekoffday integer,
    cbcheco varchar(10), ndodecimal integer, nengdatel integer, cpndatefld varchar(20), nindveh integer,
    niadultstiff integer, nchildstaff integer, nadblrate numeric, nchlrate numeric, nwtperadult numeric,
    nwtperchild numeric, ncrossowner integer, cquotefileprint varchar(100), nbaggatsflag integer,
    cshipperautoinv varchar(10), cintershippertostnr varchar(10), cshowintershipper varchar(10),
    ncoureemailsent integer, ccsaapprovalneeded varchar(10), nnoofindveh integer, nnoofsubloc integer,
    crrtime varchar(10), crrpasswd varchar(40), crrreassign varchar(10), ccomplaintrcvd varchar(10),
    crencore varchar(10), nboffruraldays integer, cissuebr varchar(10), nradiusrate numeric,
    nradiusvalue numeric, ccomprequired varchar(10), nboffdays integer, ctimepacketfilename varchar(100));
CREATE TABLE IF NOT EXISTS :firm.cprogoptions_vw (cpwdpolicy varchar(20));
CREATE TABLE IF NOT EXISTS :firm.cgrpset_vw (
    namndx varchar(20), cribbonorder varchar(100), nignore integer, crunbal varchar(10), caremark varchar(100),
    cosonmarket varchar(10), cosonly varchar(10), cgfinsort varchar(10));
CREATE TABLE IF NOT EXISTS :firm.cmcorpinfo (
    nupdhubo integer, naccesscontrol integer, nfamilyfilter integer, ndisable integer, nintroducer integer,
    nteampleader integer, nrelationship integer, ndealerfilter integer, ncurdealerfilter integer,
    ncrossdealerfilter integer);
CREATE TABLE IF NOT EXISTS :firm.cbr_user_vw (cuserid varchar(30), ctype varchar(1), cbranchcode varchar(10));
CREATE TABLE IF NOT EXISTS :firm.concern (
    cuserid varchar(30), cregion varchar(10), czone varchar(10), cbranchcode varchar(10), ccode varchar(20));
CREATE TABLE IF NOT EXISTS :firm.regionboardmember (cregion varchar(10));
CREATE TABLE IF NOT EXISTS :firm.client (ccode varchar(20), cbranchcode varchar(10), czonecode varchar(10));
CREATE TABLE IF NOT EXISTS :firm.expdlyprc_vw (cbranchcode varchar(10), cccode varchar(20));
CREATE TABLE IF NOT EXISTS :firm.prcfrommst (cbranchcode varchar(10), ccode varchar(20));

-- Every role reads these and writes the login record.
GRANT USAGE ON SCHEMA system, systembb, :firm TO PUBLIC;
GRANT SELECT ON ALL TABLES IN SCHEMA system, systembb, :firm TO PUBLIC;
GRANT SELECT ON public.millentry, public.compcode TO PUBLIC;
GRANT INSERT, UPDATE ON system.userlog TO PUBLIC;
