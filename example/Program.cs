// Does a host program's part: opens a session with Initconnection, prints what it set and, when
// that is "OK", the book entries of CompanyForExchange_Booktype; otherwise the explanation that
// oraerror gives for the error.
// dotnet run --project example -- <data source> <user> <password> <firm> <branch id> [<exchange> <book type> <angle>]
using System;
using System.Data;
using OracleErrortrap;
using Velmera;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] taArgs)
        {
            if (taArgs.Length < 5)
            {
                Console.WriteLine("usage: <data source> <user> <password> <firm> <branch id> [<exchange> <book type> <angle>]");
                return 2;
            }
            ldclasslibrary loVelmera = new ldclasslibrary();
            bool llOleclass = taArgs[4].Trim() != "";
            string lcResult = loVelmera.Initconnection(taArgs[0], taArgs[1], taArgs[2], taArgs[3], DateTime.Today.Year.ToString(), "", "",
                1, DateTime.Now, taArgs[4], llOleclass, "", 0);
            Console.WriteLine("Initconnection: " + (lcResult ?? "(null)"));
            Console.WriteLine("gcErrormessage: " + loVelmera.gcErrormessage);
            Console.WriteLine("gaSubbranchcode: " + Show(loVelmera.gaSubbranchcode));
            Console.WriteLine("gaSubbranchho: " + Show(loVelmera.gaSubbranchho));
            Console.WriteLine("gaSubbranchclient: " + Show(loVelmera.gaSubbranchclient));
            Console.WriteLine("gaRegionfilter: " + Show(loVelmera.gaRegionfilter));
            Console.WriteLine("gaZonalfilter: " + Show(loVelmera.gaZonalfilter));
            if (lcResult != "OK")
            {
                oraerror.Oraclegenericerror(loVelmera.gcErrormessage, loVelmera);
                Console.WriteLine("Explanation: " + loVelmera.gcErrormessage);
                return 1;
            }
            if (taArgs.Length >= 8)
            {
                DataTable loRows = loVelmera.CompanyForExchange_Booktype(taArgs[5], taArgs[6], 1, "", 0, 1, "", Convert.ToInt32(taArgs[7]));
                Console.WriteLine(loVelmera.gcErrormessage);
                if (loRows != null)
                {
                    foreach (DataRow loRow in loRows.Rows)
                    {
                        Console.WriteLine(string.Join(" | ", loRow.ItemArray));
                    }
                }
            }
            return 0;
        }

        private static string Show(string[] taValues)
        {
            return taValues == null ? "(not set)" : "[" + string.Join(", ", taValues) + "]";
        }
    }
}
