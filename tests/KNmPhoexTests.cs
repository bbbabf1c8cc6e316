/*
 * Runs each KNmPhoex operation against an in-process AppService hosted on a loopback port that the
 * constructor picks. xUnit builds a new instance of the class for each test, so every test gets
 * its own host, port and client. Each test logs in first, because the host refuses any other call
 * in a session that has no user. The host's Rows is static and shared by every host in the
 * process, so provider and file names carry hostPort to keep tests apart. Two tests use
 * reflection: one reaches the client's private com channel to shorten its timeout, and another
 * takes the Rows lock.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using AppServer;
using KNmPhoexBD;
using Xunit;

/// <summary>
/// Calls KNmPhoex as a COM client does (Set_Appserver, ProgramLogin, then the call under test)
/// against the stand-in server, hosted in this process on a free loopback port.
/// </summary>
public class KNmPhoexTests : IDisposable
{
    private const string Name = "KNmPhoexWCF";
    private readonly string hostPort;
    private ServiceHost host;
    private readonly KNmPhoex server = new KNmPhoex();
    private object dataOut;
    private string error;

    public KNmPhoexTests()
    {
        // Port 0 lets the operating system choose a free port; the listener is stopped at once so
        // that the host can bind that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        hostPort = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        host = AppService.Open(hostPort, Name);
        server.Set_Appserver(hostPort, Name);
    }

    public void Dispose()
    {
        // The client is disposed before the host closes.
        server.Dispose();
        host.Close();
    }

    private int Login(string user)
    {
        return server.ProgramLogin(new object[] { user }, out dataOut, out error);
    }

    [Fact]
    public void ProgramLogin_accepts_a_user_and_refuses_a_blank_one()
    {
        Assert.Equal(0, Login("juan"));
        Assert.Equal(new object[] { "juan" }, dataOut);
        Assert.Equal("", error);

        // The host's Blank check treats a whitespace first item as no user, so the result is code
        // 1 with an empty output array.
        Assert.Equal(1, Login(" "));
        Assert.Empty((object[])dataOut);
        Assert.Contains("refused", error);

        // With the host gone, the client is expected to report code 1 and an error text rather
        // than throw.
        host.Close();
        Assert.Equal(1, Login("juan"));
        Assert.NotEmpty(error);
    }

    [Fact]
    public void Generic_returns_the_items_with_the_company_and_sends_DBNull_as_one_empty_item()
    {
        Login("juan");
        server.AsignaEmpresa(new object[] { "01" });
        Assert.Equal(0, server.Generic(new object[] { "a", 2 }, out dataOut));
        Assert.Equal(new object[] { "01", "a", 2 }, dataOut);
        // The host's Generic puts the company "01" in front of what it received, so the result {
        // "01", "" } shows that DBNull reached the host as one empty string.
        Assert.Equal(0, server.Generic(DBNull.Value, out dataOut));
        Assert.Equal(new object[] { "01", "" }, dataOut);
    }

    [Fact]
    public void EjecutarSQL_returns_the_items_or_the_error_text()
    {
        Login("juan");
        Assert.Equal(0, server.EjecutarSQL(new object[] { "q1", 5 }, out dataOut, out error));
        Assert.Equal(new object[] { "q1", 5 }, dataOut);
        Assert.Equal("", error);
        // An empty first item counts as blank, so the host answers 1 with an error text.
        Assert.Equal(1, server.EjecutarSQL(new object[] { "" }, out dataOut, out error));
        Assert.NotEmpty(error);
    }

    [Fact]
    public void BuscarFechaServidor_returns_the_server_clock()
    {
        Login("juan");
        // The host runs in this process and reads the same clock, and one minute on either side
        // allows for call time.
        Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
    }

    [Fact]
    public void BuscarPathProgramaArreglo_returns_params_at_0_and_path_at_1()
    {
        Login("juan");
        server.BuscarPathProgramaArreglo(new object[] { "NM001" }, "p1|p2", "A", "juan", out dataOut);
        object[] result = (object[])dataOut;
        Assert.Equal("p1|p2", result[0]);
        Assert.Contains("NM001", (string)result[1]);
    }

    [Fact]
    public void GenerarRMT_writes_the_cda_file()
    {
        Login("juan");
        // Replacing the colon gives a usable file name, and the port keeps this name apart from
        // other test instances.
        string file = "rmt" + hostPort.Replace(':', '_');
        // GenerarRMT writes every item as a line of "<first item>.cda" and returns the line count,
        // here 3.
        Assert.Equal(3, server.GenerarRMT(new object[] { file, "i1", "i2" }));
        Assert.Equal(new[] { file, "i1", "i2" }, File.ReadAllLines(file + ".cda"));
        File.Delete(file + ".cda");
    }

    [Fact]
    public void ActualizarSalidas_reaches_the_server()
    {
        Login("juan");
        server.ActualizarSalidas("NM001");
    }

    [Fact]
    public void Provider_calls_keep_and_return_rows()
    {
        Login("juan");
        string provider = "products" + hostPort;
        object owner = null, sqlParams = new object[] { "x" };
        int errors, count;
        // The host returns null, and the client is expected to turn it into DBNull.Value.
        Assert.Equal(DBNull.Value, server.AS_ApplyUpdates(provider, new object[] { "r1", "r2" }, 0, out errors, ref owner));
        Assert.Equal(0, errors);
        // Count -1 returns both stored rows, and the ref sqlParams is expected to come back
        // unchanged.
        Assert.Equal(new object[] { "r1", "r2" }, server.AS_GetRecords(provider, -1, out count, 0, null, ref sqlParams, ref owner));
        Assert.Equal(2, count);
        Assert.Equal(new object[] { "x" }, sqlParams);
        Assert.Contains(provider, ((string)server.AS_GetProviderNames()).Split('|'));
        Assert.Equal(new object[] { provider }, server.AS_GetParams(provider, ref owner));
        Assert.Equal(new object[] { "" }, server.AS_DataRequest(provider, DBNull.Value));
        Assert.Equal("r1", server.AS_RowRequest(provider, "r1", 1, ref owner));
        server.AS_Execute(provider, "update products", ref sqlParams, ref owner);
    }

    [Fact]
    public void AS_ApplyUpdates_is_not_resent_when_the_reply_times_out()
    {
        Login("juan");
        string provider = "slow" + hostPort;
        object owner = null, sqlParams = "";
        int errors, count;
        ((IContextChannel)typeof(KNmPhoex).GetField("com", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server)).OperationTimeout = TimeSpan.FromSeconds(1);
        object rows = typeof(AppService).GetField("Rows", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        ManualResetEvent held = new ManualResetEvent(false);
        // The task holds the static Rows lock for three seconds, so the host's AS_ApplyUpdates
        // blocks; held makes sure the lock is taken before the call is made.
        Task holder = Task.Run(() => { lock (rows) { held.Set(); Thread.Sleep(3000); } });
        held.WaitOne();
        Assert.Throws<COMException>(() => server.AS_ApplyUpdates(provider, new object[] { "r1" }, 0, out errors, ref owner));
        // Once the lock is free, the blocked host call stores "r1" even though the client has
        // already given up.
        holder.Wait();
        // Mono's host takes no new session while it still sends a reply on a channel that the
        // client drops, so the late reply is let through before the login the message asks for.
        Thread.Sleep(1000);
        // A fresh Set_Appserver and login give a working session for the check.
        server.Set_Appserver(hostPort, Name);
        Login("juan");
        server.AS_GetRecords(provider, -1, out count, 0, "", ref sqlParams, ref owner);
        // A count of 1 shows that "r1" was stored once, so the timed-out call was not sent a
        // second time.
        Assert.Equal(1, count);
    }

    [Fact]
    public void Faults_and_values_that_are_not_arrays_come_back_as_COMExceptions()
    {
        Login("juan");
        // The text of a host fault is expected as the COMException message, unchanged.
        Assert.Equal("ActualizarSalidas: no program code given", Assert.Throws<COMException>(() => server.ActualizarSalidas("")).Message);
        // A string passed where the host wants an array is expected to fail with a COMException
        // that names InvalidCastException.
        Assert.Contains("InvalidCastException", Assert.Throws<COMException>(() => server.GenerarRMT("not an array")).Message);
    }

    private void RestartServer()
    {
        // The new host opens at the same address, and its sessions start with no user.
        host.Close();
        host = AppService.Open(hostPort, Name);
    }

    [Fact]
    public void After_a_server_restart_EjecutarSQL_and_AS_GetRecords_log_in_again_and_AS_Execute_fails()
    {
        Login("juan");
        object owner = null, sqlParams = "";
        int count;
        RestartServer();
        // Succeeding here needs the client to log in again on the new host, because a session with
        // no user is refused.
        Assert.Equal(0, server.EjecutarSQL(new object[] { "q1" }, out dataOut, out error));
        Assert.Equal(new object[] { "q1" }, dataOut);
        RestartServer();
        Assert.IsType<object[]>(server.AS_GetRecords("none", -1, out count, 0, "", ref sqlParams, ref owner));
        RestartServer();
        // AS_Execute, unlike the two calls above, is expected to throw after a restart.
        Assert.Throws<COMException>(() => server.AS_Execute("none", "update", ref sqlParams, ref owner));
    }
}
