// Stand-in for the application server behind IAppService, which is a separate product that can't be
// had here. It hosts the contract over NetTcpBinding without security, one instance a session, and
// answers each call from the values it receives; the payloads are opaque items, never decoded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KactusDiscovery;
using KNmPhoexBD.ServiceReference;

namespace AppServer
{
    // Mono hands a plain FaultException's text on to the client only with exception details on.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class AppService : IAppService
    {
        /// <summary>Rows kept per provider name, shared by all sessions.</summary>
        private static readonly Dictionary<string, List<object>> Rows = new Dictionary<string, List<object>>();
        private string user;
        private string company;

        /// <summary>Usage: AppServer.exe HOST:PORT NAME</summary>
        public static void Main(string[] args)
        {
            Open(args[0], args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Open(string hostPort, string name)
        {
            ServiceHost host = new ServiceHost(typeof(AppService));
            string address = "net.tcp://" + hostPort + "/" + name;
            KnownTypesBehavior.AddTo(host.AddServiceEndpoint(typeof(IAppService), new NetTcpBinding(SecurityMode.None), address).Contract);
            host.Open();
            Console.WriteLine("listening at " + address);
            return host;
        }

        private static string Show(object value)
        {
            object[] items = value as object[];
            return items == null ? Convert.ToString(value) : "{" + string.Join(", ", items.Select(Show)) + "}";
        }

        private static bool Blank(object[] items)
        {
            return items == null || items.Length == 0 || string.IsNullOrWhiteSpace(Convert.ToString(items[0]));
        }

        /// <summary>Prints the call with its values, and refuses it before a login in this session.</summary>
        private void Call(string operation, params object[] values)
        {
            Console.WriteLine(operation + "(" + string.Join(", ", values.Select(Show)) + ")");
            if (user == null && operation != "ProgramLogin")
            {
                throw new FaultException(operation + ": no login in this session");
            }
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Call("ProgramLogin", pDataIN);
            if (Blank(pDataIN))
            {
                pDataOUT = new object[0];
                pStError = "login refused: no user given";
                return 1;
            }
            user = Convert.ToString(pDataIN[0]);
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }

        public DateTime BuscarFechaServidor()
        {
            Call("BuscarFechaServidor");
            return DateTime.Now;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Call("AsignaEmpresa", pDataIN);
            company = Convert.ToString(pDataIN[0]);
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Call("Generic", pDataIN);
            pDataOUT = new object[] { company }.Concat(pDataIN).ToArray();
            return 0;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Call("EjecutarSQL", pDataIN);
            if (Blank(pDataIN))
            {
                pDataOUT = new object[0];
                pStError = "no statement given";
                return 1;
            }
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Call("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
            pDataOUT = new object[] { pStParams, Path.Combine("programs", Convert.ToString(pArrPrograma[0]) + ".exe") };
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Call("GenerarRMT", pDataIN);
            string[] lines = pDataIN.Select(Convert.ToString).ToArray();
            File.WriteAllLines(lines[0] + ".cda", lines);
            return lines.Length;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Call("ActualizarSalidas", pStCodProg);
            if (string.IsNullOrWhiteSpace(pStCodProg))
            {
                throw new FaultException("ActualizarSalidas: no program code given");
            }
            Console.WriteLine("outputs of " + pStCodProg + " marked with user " + user);
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Call("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
            lock (Rows)
            {
                if (!Rows.ContainsKey(ProviderName)) { Rows[ProviderName] = new List<object>(); }
                Rows[ProviderName].AddRange(Delta as object[] ?? new object[] { Delta });
            }
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Call("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
            object[] records;
            lock (Rows)
            {
                List<object> rows;
                records = Rows.TryGetValue(ProviderName, out rows) ? rows.ToArray() : new object[0];
            }
            if (Count >= 0) { records = records.Take(Count).ToArray(); }
            RecsOut = records.Length;
            return records;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Call("AS_DataRequest", ProviderName, Data);
            return Data;
        }

        public object AS_GetProviderNames()
        {
            Call("AS_GetProviderNames");
            lock (Rows) { return string.Join("|", Rows.Keys); }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Call("AS_GetParams", ProviderName, OwnerData);
            return new object[] { ProviderName };
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Call("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Call("AS_Execute", ProviderName, CommandText, Params, OwnerData);
            if (string.IsNullOrWhiteSpace(CommandText))
            {
                throw new FaultException("AS_Execute: no command given");
            }
            Console.WriteLine("executed on " + ProviderName + ": " + CommandText);
        }
    }
}
