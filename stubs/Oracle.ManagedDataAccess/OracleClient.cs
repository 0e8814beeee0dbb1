// Stand-in for Oracle's ODP.NET client (Oracle.ManagedDataAccess.Client). No Oracle server can be
// had here, so this hands the SQL on to PostgreSQL through Npgsql. It holds only the members that
// the library calls, and carries the few Oracle-isms its SQL uses: :name bind variables (by
// position unless BindByName), the words sysdate and dual, and failures as OracleException with
// Oracle's numbers. To run against a real Oracle server, reference the package Oracle.ManagedDataAccess.Core
// instead of this project.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnection
    {
        internal readonly NpgsqlConnection moConn;

        // Reads "Data Source=host[:port][/service];User ID=...;Password=..." into an Npgsql
        // connection to that host, port (1521 when absent) and database (service).
        public OracleConnection(string tcConnectionstring)
        {
            Dictionary<string, string> loValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string lcPart in (tcConnectionstring ?? "").Split(';'))
            {
                int lnEqual = lcPart.IndexOf('=');
                if (lnEqual > 0)
                {
                    loValues[lcPart.Substring(0, lnEqual).Trim()] = lcPart.Substring(lnEqual + 1).Trim();
                }
            }
            // Only host[:port][/service] is read from Data Source here, so a TNS alias, which
            // ODP.NET resolves through its naming configuration, is taken as a bare host name on
            // port 1521.
            string lcSource = loValues.TryGetValue("Data Source", out string lcValue) ? lcValue : "";
            string lcService = "";
            int lnSlash = lcSource.IndexOf('/');
            if (lnSlash >= 0)
            {
                lcService = lcSource.Substring(lnSlash + 1);
                lcSource = lcSource.Substring(0, lnSlash);
            }
            int lnPort = 1521;
            int lnColon = lcSource.IndexOf(':');
            if (lnColon >= 0)
            {
                lnPort = Convert.ToInt32(lcSource.Substring(lnColon + 1));
                lcSource = lcSource.Substring(0, lnColon);
            }
            NpgsqlConnectionStringBuilder loBuilder = new NpgsqlConnectionStringBuilder
            {
                Host = lcSource,
                Port = lnPort,
                Username = loValues.TryGetValue("User ID", out lcValue) ? lcValue : "",
                Password = loValues.TryGetValue("Password", out lcValue) ? lcValue : ""
            };
            if (lcService != "")
            {
                loBuilder.Database = lcService;
            }
            moConn = new NpgsqlConnection(loBuilder.ConnectionString);
        }

        public ConnectionState State
        {
            get { return moConn.State; }
        }

        public void Open()
        {
            OracleException.Run(() => moConn.Open());
        }

        public void Close()
        {
            moConn.Close();
        }

        public OracleCommand CreateCommand()
        {
            return new OracleCommand("", this);
        }

        public OracleTransaction BeginTransaction()
        {
            return new OracleTransaction(OracleException.Run(() => moConn.BeginTransaction()));
        }
    }

    public class OracleTransaction : IDisposable
    {
        internal readonly NpgsqlTransaction moTrans;

        internal OracleTransaction(NpgsqlTransaction toTrans)
        {
            moTrans = toTrans;
        }

        public void Commit()
        {
            OracleException.Run(() => moTrans.Commit());
        }

        public void Dispose()
        {
            moTrans.Dispose();
        }
    }

    public class OracleParameter
    {
        internal readonly string gcName;
        internal readonly object gvValue;

        public OracleParameter(string tcName, object tvValue)
        {
            gcName = tcName;
            gvValue = tvValue;
        }
    }

    public class OracleParameterCollection
    {
        internal readonly List<OracleParameter> gaItems = new List<OracleParameter>();

        public OracleParameter Add(string tcName, object tvValue)
        {
            return Add(new OracleParameter(tcName, tvValue));
        }

        public OracleParameter Add(OracleParameter toParameter)
        {
            gaItems.Add(toParameter);
            return toParameter;
        }

        public void Clear()
        {
            gaItems.Clear();
        }
    }

    public class OracleCommand : IDisposable
    {
        private readonly OracleConnection moConnection;

        internal OracleCommand(string tcSql, OracleConnection toConnection)
        {
            CommandText = tcSql;
            moConnection = toConnection;
        }

        public string CommandText { get; set; }

        /// <summary>
        /// CommandType is stored but never read, so StoredProcedure still sends CommandText as SQL
        /// text in this stub, unlike ODP.NET, which calls the named procedure.
        /// </summary>
        public CommandType CommandType { get; set; } = CommandType.Text;

        public OracleTransaction Transaction { get; set; }

        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();

        public bool BindByName { get; set; }

        public int ExecuteNonQuery()
        {
            using (NpgsqlCommand loCommand = ToNpgsql())
            {
                return OracleException.Run(() => loCommand.ExecuteNonQuery());
            }
        }

        /// <summary>
        /// This body is empty in this stub, whereas ODP.NET's OracleCommand.Dispose releases the
        /// resources the command holds.
        /// </summary>
        public void Dispose()
        {
        }

        // Rewrites the Oracle text for PostgreSQL: each :name outside quoted text becomes $n, bound
        // by position (the n-th placeholder to the n-th parameter) or, with BindByName, by name;
        // sysdate becomes the server's current date and time, and dual Oracle's one-row table.
        internal NpgsqlCommand ToNpgsql()
        {
            NpgsqlCommand loCommand = new NpgsqlCommand { Connection = moConnection.moConn, Transaction = Transaction?.moTrans };
            Dictionary<OracleParameter, int> loUsed = new Dictionary<OracleParameter, int>();
            StringBuilder lcOut = new StringBuilder();
            string lcSql = CommandText ?? "";
            int i = 0;
            while (i < lcSql.Length)
            {
                char c = lcSql[i];
                if (c == '\'' || c == '"')
                {
                    int lnEnd = lcSql.IndexOf(c, i + 1);
                    lnEnd = lnEnd < 0 ? lcSql.Length : lnEnd + 1;
                    lcOut.Append(lcSql, i, lnEnd - i);
                    i = lnEnd;
                }
                else if (c == ':' && i + 1 < lcSql.Length && lcSql[i + 1] == ':')
                {
                    lcOut.Append("::");
                    i += 2;
                }
                else if (c == ':' && i + 1 < lcSql.Length && IsWordchar(lcSql[i + 1]))
                {
                    int lnStart = ++i;
                    while (i < lcSql.Length && IsWordchar(lcSql[i]))
                    {
                        i++;
                    }
                    string lcName = lcSql.Substring(lnStart, i - lnStart);
                    // By position, the placeholders bound so far count the parameters taken.
                    List<OracleParameter> laParameters = Parameters.gaItems;
                    int lnBound = loCommand.Parameters.Count;
                    OracleParameter loParameter = BindByName
                        ? laParameters.Find(p => string.Equals((p.gcName ?? "").TrimStart(':'), lcName, StringComparison.OrdinalIgnoreCase))
                        : (lnBound < laParameters.Count ? laParameters[lnBound] : null);
                    if (loParameter == null)
                    {
                        throw new OracleException(1008, "not all variables bound");
                    }
                    if (!BindByName || !loUsed.ContainsKey(loParameter))
                    {
                        loCommand.Parameters.Add(new NpgsqlParameter { Value = loParameter.gvValue ?? DBNull.Value });
                        loUsed[loParameter] = loCommand.Parameters.Count;
                    }
                    lcOut.Append('$').Append(BindByName ? loUsed[loParameter] : loCommand.Parameters.Count);
                }
                else if (IsWordchar(c))
                {
                    int lnStart = i;
                    while (i < lcSql.Length && IsWordchar(lcSql[i]))
                    {
                        i++;
                    }
                    string lcWord = lcSql.Substring(lnStart, i - lnStart);
                    lcOut.Append(string.Equals(lcWord, "sysdate", StringComparison.OrdinalIgnoreCase) ? "LOCALTIMESTAMP(0)"
                        : string.Equals(lcWord, "dual", StringComparison.OrdinalIgnoreCase) ? "(Select 'X' AS dummy) dual" : lcWord);
                }
                else
                {
                    lcOut.Append(c);
                    i++;
                }
            }
            loCommand.CommandText = lcOut.ToString();
            return loCommand;
        }

        private static bool IsWordchar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';
        }
    }

    public class OracleDataAdapter
    {
        public OracleDataAdapter(string tcSql, OracleConnection toConnection)
        {
            SelectCommand = new OracleCommand(tcSql, toConnection);
        }

        public OracleCommand SelectCommand { get; set; }

        public int Fill(DataTable toTable)
        {
            using (NpgsqlCommand loCommand = SelectCommand.ToNpgsql())
            using (NpgsqlDataAdapter loAdapter = new NpgsqlDataAdapter(loCommand))
            {
                return OracleException.Run(() => loAdapter.Fill(toTable));
            }
        }
    }

    public class OracleException : DbException
    {
        internal OracleException(int tnNumber, string tcText)
            : base(tnNumber == 0 ? tcText : "ORA-" + tnNumber.ToString("00000") + ": " + tcText)
        {
            Number = tnNumber;
        }

        public int Number { get; }

        // Runs one call against the server and turns its failure into the OracleException that
        // Oracle gives for the same fault.
        internal static T Run<T>(Func<T> toCall)
        {
            try
            {
                return toCall();
            }
            catch (PostgresException ex)
            {
                int lnNumber;
                switch (ex.SqlState)
                {
                    case "28P01":
                    case "28000":
                        lnNumber = 1017;
                        break;
                    case "42P01":
                        lnNumber = 942;
                        break;
                    case "42703":
                        lnNumber = 904;
                        break;
                    case "42601":
                        lnNumber = 900;
                        break;
                    case "23505":
                        lnNumber = 1;
                        break;
                    default:
                        // Any other PostgreSQL state gives Number 0 and the bare message with no
                        // ORA- prefix, so a search for an ORA- code finds nothing, whereas Oracle
                        // reports a numbered ORA- error for every server failure.
                        lnNumber = 0;
                        break;
                }
                throw new OracleException(lnNumber, ex.MessageText);
            }
            catch (NpgsqlException ex) when (ex.InnerException is SocketException loSocket && loSocket.SocketErrorCode == SocketError.ConnectionRefused)
            {
                throw new OracleException(12541, loSocket.Message);
            }
            catch (NpgsqlException ex)
            {
                throw new OracleException(0, ex.Message);
            }
        }

        internal static void Run(Action toCall)
        {
            Run(() =>
            {
                toCall();
                return 0;
            });
        }
    }
}
