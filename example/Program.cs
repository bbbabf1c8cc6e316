// Does a COM client's part: creates KNmPhoex (as CreateObject would by its ProgId), logs in and
// calls each job once. Usage: Example.exe HOST:PORT NAME USER
using System;
using System.Linq;
using KNmPhoexBD;

/// <summary>
/// Acts as a COM client would, in a fixed order: Set_Appserver, then ProgramLogin, then one call to
/// each operation, printing each result with Show.
/// </summary>
class Program
{
    /// <summary>
    /// Renders nested object arrays recursively in braces and anything else with Convert.ToString,
    /// so { "a", { 1, 2 } } prints as "{a, {1, 2}}".
    /// </summary>
    static string Show(object value)
    {
        object[] items = value as object[];
        return items == null ? Convert.ToString(value) : "{" + string.Join(", ", items.Select(Show)) + "}";
    }

    static void Main(string[] args)
    {
        // The using block disposes the client even when the early return after a failed login
        // leaves it.
        using (KNmPhoex server = new KNmPhoex())
        {
            server.Set_Appserver(args[0], args[1]);
            // owner and sqlParams are passed by ref below, so they need values first; sqlParams
            // starts as a string rather than an array.
            object dataOut, records, owner = null, sqlParams = "";
            string error;
            int code = server.ProgramLogin(new object[] { args[2] }, out dataOut, out error);
            Console.WriteLine("ProgramLogin: " + code + " " + Show(dataOut) + " " + error);
            // A nonzero code means there is no logged-in session, and every later call would be
            // refused, so the program stops here.
            if (code != 0) { return; }
            Console.WriteLine("BuscarFechaServidor: " + server.BuscarFechaServidor());
            server.AsignaEmpresa(new object[] { "01" });
            Console.WriteLine("Generic: " + server.Generic(new object[] { "a", "b" }, out dataOut) + " " + Show(dataOut));
            Console.WriteLine("EjecutarSQL: " + server.EjecutarSQL(new object[] { "q1", 5 }, out dataOut, out error) + " " + Show(dataOut) + " " + error);
            server.BuscarPathProgramaArreglo(new object[] { "NM001" }, "p1|p2", "A", args[2], out dataOut);
            Console.WriteLine("BuscarPathProgramaArreglo: " + Show(dataOut));
            Console.WriteLine("GenerarRMT: " + server.GenerarRMT(new object[] { "entrada", "item1", "item2" }) + " lines in entrada.cda");
            server.ActualizarSalidas("NM001");
            Console.WriteLine("ActualizarSalidas: done");
            int errors, count;
            // The test suite expects DBNull rather than null from this call, which is why the next
            // line checks for DBNull before printing.
            object applied = server.AS_ApplyUpdates("products", new object[] { "r1", "r2" }, 0, out errors, ref owner);
            Console.WriteLine("AS_ApplyUpdates: " + (applied is DBNull ? "DBNull" : Show(applied)) + ", errors " + errors);
            // A Count of -1 asks for all rows: the shown server trims only when Count is zero or
            // more.
            records = server.AS_GetRecords("products", -1, out count, 0, null, ref sqlParams, ref owner);
            Console.WriteLine("AS_GetRecords: " + Show(records) + ", " + count + " records");
            Console.WriteLine("AS_GetProviderNames: " + Show(server.AS_GetProviderNames()));
            Console.WriteLine("AS_GetParams: " + Show(server.AS_GetParams("products", ref owner)));
            Console.WriteLine("AS_DataRequest: " + Show(server.AS_DataRequest("products", new object[] { "d1" })));
            Console.WriteLine("AS_RowRequest: " + Show(server.AS_RowRequest("products", "r1", 1, ref owner)));
            server.AS_Execute("products", "update products", ref sqlParams, ref owner);
            Console.WriteLine("AS_Execute: done");
        }
    }
}
