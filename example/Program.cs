/*
 * Demo console program that drives BusinessService end to end. It calls AutoAddTerminal with a MAC
 * and uses the ReturnValue as the terminal code, then fetches and parses that terminal's key and
 * seeds demo rows directly in the "SSM" database. After that it calls the serial-number, operator,
 * hospital, doctor and drug queries, and finally runs EntryDataInspector on a failing request and
 * a passing one. The seeding must come after AutoAddTerminal because the operator_right row is
 * keyed by the returned code.
 */
using System;
using System.Configuration;
using System.Linq;
using MedicalManage.Interface.BLL.Service;
using MedicalManage.Interface.BLL.Validate;
using MedicalManage.Interface.Query.Terminal.Common;
using MedicalManage.Interface.Query.Terminal.Reg;
using Npgsql;

namespace MedicalManage.Interface.Example
{
    /// <summary>
    /// Plays the service layer's part: creates BusinessService and calls it.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            var s = new BusinessService();
            // the terminal registers itself by MAC, then gets its code and key
            string mac = "EX-00-00-00-00-01", code = s.AutoAddTerminal(mac, "KIOSK", "1", "Lobby").ReturnValue;
            // ParseKey writes its result into byKey through the ref parameter, so byKey starts as
            // null and is printed next to the key it came from.
            string key = s.GetKeyByCode(mac, "KIOSK", "Lobby").Key, byKey = null;
            s.ParseKey(key, ref byKey);
            Console.WriteLine("Terminal " + code + ", key " + key + " -> " + byKey);

            // rows to work on: an operator with a right on the terminal, the hospital, a doctor, drugs
            using (var conn = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["SSM"].ConnectionString))
            {
                conn.Open();
                // Every statement tolerates reruns. ON CONFLICT DO NOTHING and the NOT EXISTS
                // guard skip rows that already exist, and hos_info only refreshes the name. The
                // last insert adds three drugs of class EX (AMX, ASP, IBU), each named code plus
                // "-drug".
                var cmd = new NpgsqlCommand("INSERT INTO operator VALUES ('EX1', 'Demo Operator', '1234', null, 'operator') ON CONFLICT DO NOTHING;"
                    + "INSERT INTO operator_right VALUES ('EX1', @p0) ON CONFLICT DO NOTHING;"
                    + "INSERT INTO hos_info (name) VALUES ('Demo Hospital') ON CONFLICT (id) DO UPDATE SET name = EXCLUDED.name;"
                    + "INSERT INTO hos_doctor VALUES ('EXD1', 'Dr. Zhang', 'EXD') ON CONFLICT DO NOTHING;"
                    + "INSERT INTO info_drugtable SELECT 'EX', c, c || '-drug', c FROM unnest('{AMX,ASP,IBU}'::text[]) c "
                    + "WHERE NOT EXISTS (SELECT 1 FROM info_drugtable WHERE item_class = 'EX')", conn);
                // @p0 is the code returned by AutoAddTerminal, so operator EX1 gets a right on
                // exactly that terminal, which HasRight checks below.
                cmd.Parameters.AddWithValue("p0", code);
                cmd.ExecuteNonQuery();
            }

            // serial numbers, operators, hospital information
            Console.WriteLine("Serial " + s.GenerateSN().ReturnValue + ", daily serial " + s.GenerateSN_EveryDay().ReturnValue);
            // The wrong password prints Message rather than ReturnValue, so the output shows the
            // failure text.
            Console.WriteLine("EX1 has right: " + s.HasRight("EX1", code) + "; password 1234 -> " + s.ValidateOperatorPassword("EX1", "1234").ReturnValue
                + "; 0000 -> " + s.ValidateOperatorPassword("EX1", "0000").Message);
            // Single() below throws unless the returned page holds exactly one row, so the page
            // bounds 1 to 1 matter. ReturnValue is printed after "1 of".
            var drugs = s.GetDrugList("EX", "A", new CommonPageInfo { StartNumber = 1, EndNumber = 1 });
            Console.WriteLine(s.GetHospital().HospitalName + ", doctors: " + s.GetDoctorsList("EXD").list.Single().DoctorName
                + "; drugs A*: " + drugs.list.Single().DrugName + " (1 of " + drugs.ReturnValue + ")");

            // input validation as the service runtime runs it before an operation
            var inspector = new EntryDataInspector();
            try
            {
                // An empty RegTypeID is the failing case. Any exception from BeforeCall is caught
                // and only its message is shown.
                inspector.BeforeCall("WYGetRegLevelByDept", new object[] { new QueryToRegDoctorIn { RegTypeID = "", Age = "30" } });
            }
            catch (Exception ex)
            {
                Console.WriteLine("Refused: " + ex.Message);
            }
            // A null return from BeforeCall prints as True and counts as accepted.
            Console.WriteLine("Accepted: " + (inspector.BeforeCall("WYGetRegLevelByDept", new object[] { new QueryToRegDoctorIn { RegTypeID = "1", Age = "30" } }) == null));
        }
    }
}
