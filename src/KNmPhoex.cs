using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using KNmPhoexBD.ServiceReference;
using KactusDiscovery;
/// <summary>
/// Clase encargada del Acceso a los datos de la Base de Datos
/// </summary>
namespace KNmPhoexBD
{
/// <summary>
/// COM clients bind to this class by this GUID and ProgId, and AutoDual exposes every public member
/// in declared order, so renaming, reordering or changing either identifier breaks callers that are
/// already compiled.
/// </summary>
[ComVisible(true),ClassInterface(ClassInterfaceType.AutoDual),Guid("161F6CA4-5C4F-4B65-9563-A019AE905C9B"),ProgId("KNmPhoexBD.KNmPhoex")]
public class KNmPhoex : IKNmPhoex, Midas.IAppServer, IDisposable
{
    /// <summary>
    /// Stays null until Set_Appserver runs; every forwarding method calls through it, so
    /// Set_Appserver must be called before any other method.
    /// </summary>
    private IAppService com = null;
    /// <summary>
    /// Shown to COM callers in place of the exception text whenever a timeout or communication
    /// failure is not retried, so they see a re-login prompt instead of a channel error.
    /// </summary>
    private String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
    /// <summary>
    /// Kept from the last ProgramLogin call so InicializaServer can log in again with the same data
    /// after a reconnect.
    /// </summary>
    private Object g_data_in;
    private Object g_data_out;
    private String g_Txterror;
    /// <summary>
    /// Kept from the last Set_Appserver call so InicializaServer can rebuild the channel with the
    /// same values.
    /// </summary>
    private String g_valueA;
    private String g_valueB;

    /// <summary>
    /// Forwards the update and returns DBNull instead of null, because COM callers expect a variant
    /// value and not an empty reference.
    /// </summary>
    public Object AS_ApplyUpdates(string ProviderName, Object Delta, int MaxErrors, out int ErrorCount, ref Object OwnerData) {
        object retorno;
        try
        {
            // FaultException derives from CommunicationException, so its catch must come before
            // the CommunicationException catch, or service errors would trigger a reconnect and a
            // retry.
            retorno = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
            if (retorno == null) { return DBNull.Value; }
            else { return retorno; }
        }
        catch (FaultException e)
        {
           throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException)
        {
              // Reconnects and logs in again, then retries once; if the retry also fails, the
              // exception reaches the caller untranslated, because it is thrown outside the try.
              InicializaServer();
              retorno = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
              if (retorno == null) { return DBNull.Value; }
              else { return retorno; }
        }
       catch(TimeoutException w)
       {
              // A timeout is not retried: the update may have reached the server already.
              throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + Message);
       }
        catch(Exception e){
             throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message); 
        }
    }
    /// <summary>
    /// Adapts COM variants to the service's object[] parameter: a null command becomes empty text,
    /// DBNull becomes an empty string, and a single value is wrapped in a one-element array.
    /// </summary>
    public Object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref Object Params, ref Object OwnerData)
    {
        if (CommandText == null) { CommandText = ""; }
      
        if (Params is DBNull) { Params = ""; }
        object[] valUsar;
        if (Params is object[])
        {
            valUsar = (object[])Params;
        }else{
            valUsar = new Object[1];valUsar[0] = Params;
        }
        Object Retorno;
        try{
                Retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText,ref valUsar, ref OwnerData);
                // Params gets back the values the service returned through valUsar.
                Params = valUsar;
                return Retorno;
        }
        catch (FaultException e)
        {
              throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException)
        {
              InicializaServer();
              Retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText,ref valUsar, ref OwnerData);
              Params = valUsar;
              return Retorno;
        }
        catch(TimeoutException)
        {
              InicializaServer();
              Retorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText,ref valUsar, ref OwnerData);
              Params = valUsar;
              return Retorno;
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }
    /// <summary>
    /// Data must be an object[] or DBNull. Any other type makes the cast throw
    /// InvalidCastException, which the general catch below does not cover because the cast runs
    /// before the try.
    /// </summary>
    public Object AS_DataRequest(string ProviderName, Object Data)
    {
        object[] valUsar;
        if (!(Data is System.DBNull))
        {
            valUsar = (object[])Data;
        }else{
            valUsar = new Object[1];
            valUsar[0] = "";   //Esto es solo cuando no requiere parámetros, es cuando llega en NULO
        }
        try
        {         
            return com.AS_DataRequest(ProviderName, valUsar);
        }
        catch (FaultException e)
        {
              throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException)
        {
              InicializaServer();
              return com.AS_DataRequest(ProviderName, valUsar);
        }
         catch(TimeoutException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + Message);  
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }
    public Object AS_GetProviderNames()
    {
        try
        {
            return com.AS_GetProviderNames();
        }
        catch (FaultException e)
        {
              throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException)
        {
              InicializaServer();
              return com.AS_GetProviderNames();
        }
        catch(TimeoutException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + Message);  
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }
    public Object AS_GetParams(string ProviderName, ref Object OwnerData)
    {
        try
        {   
            return com.AS_GetParams(ProviderName, ref OwnerData);
        }
        catch (FaultException e)
        {
              throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException)
        {
              InicializaServer();
              return com.AS_GetParams(ProviderName, ref OwnerData);
        }
        catch(TimeoutException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + Message);  
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }
    public Object AS_RowRequest(string ProviderName, Object Row, int RequestType, ref Object OwnerData)
    {
        try
        {
            return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
        }
        catch (FaultException e)
        {
              throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException)
        {
              InicializaServer();
              return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
        }
        catch(TimeoutException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + Message);  
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }
    /// <summary>
    /// Makes no retry at all: communication failures and timeouts go straight back to the caller as
    /// COM errors.
    /// </summary>
    public void AS_Execute(string ProviderName, string CommandText, ref Object Params, ref Object OwnerData)
    {
        try
        {        
            com.AS_Execute(ProviderName,CommandText, ref Params, ref OwnerData);
        }
        catch (FaultException e)
        {
              throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.Message);
        }
        catch(TimeoutException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + Message);  
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }
    /// <summary>
    /// Rebuilds the channel and logs in again with the values saved from the last Set_Appserver and
    /// ProgramLogin calls. It throws when the login returns 1, and that error code carries only the
    /// service's error text.
    /// </summary>
    private void InicializaServer() {
        Set_Appserver(g_valueA, g_valueB);
        // If ProgramLogin was never called, g_data_in is null, so the cast inside ProgramLogin
        // gives a null array and the login is sent without data.
        if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
        {
            throw new System.Runtime.InteropServices.COMException(g_Txterror);
        }
    }
    /// <summary>
    /// Método que establece como atributo para la clase el valor de Valor1.
    /// estableciendo la conexión (canal) a la Base de datos
    /// </summary>
    /// <param name="valueA">Valor1 necesario para establecer la conexión a la B.D.</param>
    /// <param name="valueB">Valor2 necesario para establecer la conexión a la B.D.</param>
    public void Set_Appserver(String valueA, String valueB) {
        g_valueA = valueA;
        g_valueB = valueB;
        // Aborts the channel it replaces, faulted or not, so none is left open.
        if (com != null) { ((IClientChannel)com).Abort(); }
        com = new ServiceWrapper<IAppService>(valueA, valueB).Channel;
}

    
    private void OnChannelFaulted(object sender, EventArgs e) {
        
    }

    /// <summary>
    /// Función que permite realizar la conexion desde Visual Studio.
    /// </summary>
    /// <param name="p_data_in">Datos de entrada encriptados.</param>
    /// <param name="p_data_out">Datos de salida encriptados.</param>
    /// <param name="p_txtError">Texto de error generado.</param>
    public Int32 ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError) {
        try
        {
            // Saved before the call, so even a failed login is the one InicializaServer repeats.
            g_data_in = p_data_in;
            Object[] Parametros = (Object[])p_data_in;
            Object[] txtDataOut;
            Int32 valRetorna = com.ProgramLogin(Parametros,out txtDataOut, out p_txtError);
            p_data_out = txtDataOut; 
            return valRetorna;
        }
        catch (FaultException e)      {
            throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException e)
       {
           p_data_out = 0;
           p_txtError = e.Message;
            return 1;
       }
        catch(TimeoutException e)
        {
            p_data_out = 0;
            p_txtError = e.Message;
            return 1;
        }
        catch (Exception e) {
            throw new System.Runtime.InteropServices.COMException(e.Message);
        }
    }
    /// <summary>
    /// Metodo utilizado para ejecutar la sentencia select SQL
    /// </summary>
    /// <param name="pDataIN">Datos de entrada del select encriptados</param>
    /// <param name="pDataOUT">Datos de salida del select encriptados</param>
    public Int32 Generic(Object pDataIN, out Object pDataOUT) {

        // DBNull is replaced by a one-element array holding an empty string, so the service always
        // receives an array; any other type that is not an object[] makes the cast throw outside
        // the try.
        Object[] valUsar;
        if (pDataIN is System.DBNull)
        {
            valUsar = new Object[1];
            valUsar[0] = "";   //Esto es solo cuando no requiere parámetros, es cuando llega en NULO
        }
        else
        {
             valUsar = (Object[])pDataIN;
        }

        try
        {
            Object[] dataOut;
            Int32 valRetorna = com.Generic(valUsar, out dataOut);
            pDataOUT = dataOut;
            return valRetorna;
        }
        catch (FaultException e)
        {
            throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + Message);
        }
        catch(TimeoutException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + e.Message);
        }
    }
    /// <summary>
    /// Método utilizado para realizar la busqueda de la fecha del servidor.
    /// </summary>
    /// <returns>Retorna la fecha del servidor.</returns>
    public DateTime BuscarFechaServidor() {
        try
        {
            return com.BuscarFechaServidor();
        }
        catch (FaultException e)
        {
            throw new System.Runtime.InteropServices.COMException(e.Message);
        }
         catch(CommunicationException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + "  " + Message);
        }
        catch(TimeoutException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + "  "  + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  "  + e.Message);
        }
    }
    /// <summary>
    /// Método creado para anexar el código de usuario a los registros de salida de la transaccion en el parametro de la base de datos P_SALIDASPROCESO.
    /// </summary>
    /// <param name="pStCodProg">Parámetro CodProg del programa al que se le desea anexar el usuario.</param>
    public void ActualizarSalidas(String pStCodProg) {
        try
        {
            com.ActualizarSalidas(pStCodProg);
        }
        catch (FaultException e)
        {
            throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + "  " + Message);
        }
        catch(TimeoutException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + "  "  + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  "  +  e.Message);
        }
    }
    /// <summary>
    /// Busca el path de los programas segun el codigo del programa y los parametros recibidos.
    /// </summary>
    /// <param name="pArrPrograma">Arreglo con los datos del programa a verificar.</param>
    /// <param name="pStParams">Parámetro que indica los parámetros del programa que se desea buscar separados por |.</param>
    /// <param name="pStTipUsua">Parámetro que indica el Tipo de Usuario</param>
    /// <param name="pStCodUsua">Parámetro que indica el Codigo de Usuario</param>
    /// <param name="pDataOUT">Arreglo con los datos de salida encriptados con la ruta del programa y los parámetros del mismo separados por | en posición 1 y 0 respectivamente.</param>
    public void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua,   out Object pDataOUT)
    {
        try
        {
            Object[] sPrograma = (Object[])pArrPrograma;
            Object[] sPath;
            com.BuscarPathProgramaArreglo(sPrograma, pStParams, pStTipUsua, pStCodUsua, out sPath);
            pDataOUT =  sPath;
        }
        catch (FaultException e)
        {
            throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + "  "  + Message);
        }
        catch(TimeoutException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + "  "  + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  "  + e.Message);
        }
    }
    /// <summary>
    /// Método utilizado para generar el archivo .cda para la entrada de productos desde HH.
    /// </summary>
    /// <param name="pDataIN">Datos de entrada encriptados</param>
    public Int32 GenerarRMT(Object pDataIN)
    {
        try
        {
            // The cast sits inside the try, so a value that is not an object[] reaches COM through
            // the general catch, with the type name of InvalidCastException in the message.
            Object[] valUsar = (Object[])pDataIN;
            return com.GenerarRMT(valUsar);
        }
        catch (FaultException e)
        {
            throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + "  "  + Message);
        }
        catch(TimeoutException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + "  "  + Message);
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  "  + e.Message);
        }
    }
    /// <summary>
    /// Método utilizado  para el cámbio de empresa.
    /// </summary>
    /// <param name="pDataIN">Datos de entrada Encriptados.</param>
    public void AsignaEmpresa(Object pDataIN)
    {
        try 
        { 
            Object[] valUsar = (Object[])pDataIN;
            com.AsignaEmpresa(valUsar);}
        catch (FaultException e){
              throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + "  "  + Message);
        }
        catch(TimeoutException w)
        {
            throw new System.Runtime.InteropServices.COMException(w.GetType().FullName + "  "  + Message);
        }
        catch (Exception e) {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  "  + e.Message);
        }
    }
    /// <summary>
    /// Método que ejecuta un SQL generico según los parámetros ingresados.
    /// </summary>
    /// <param name="pDataIN">Datos de entrada encriptados.</param>
    /// <param name="pDataOUT">Datos de salida encriptados</param>
    /// <param name="pStError">Mensaje de error en caso de generarse</param>
    public Int32 EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError)
    {
        try
        {
            Object[] valUsar = (Object[])pDataIN;
            Object[] dataOut;
            Int32 valRetorna = com.EjecutarSQL(valUsar, out dataOut, out pStError);
            pDataOUT = dataOut;
            return valRetorna;
        }
        catch (FaultException e)
        {
            throw new System.Runtime.InteropServices.COMException(e.Message);
        }
        catch(CommunicationException)
        {
            InicializaServer();
            // The output parameters are assigned again in the retry, because a call that throws
            // never assigns its out arguments.
            Object[] valUsar = (Object[])pDataIN;
            Object[] dataOut;
            Int32 valRetorna = com.EjecutarSQL(valUsar, out dataOut, out pStError);
            pDataOUT = dataOut;
            return valRetorna;
        }
        catch(TimeoutException)
        {
            InicializaServer();
            Object[] valUsar = (Object[])pDataIN;
            Object[] dataOut;
            Int32 valRetorna = com.EjecutarSQL(valUsar, out dataOut, out pStError);
            pDataOUT = dataOut;
            return valRetorna;
        }
        catch (Exception e)
        {
            throw new System.Runtime.InteropServices.COMException(e.GetType().FullName + "  "  + e.Message);
        }
       
    }
    //Permite liberar memoria utilizada
    public void Dispose() {
        if (com != null)
        {
            // The cast is valid because channels created through ServiceWrapper implement
            // IClientChannel, as WCF client proxies do.
            if (((IClientChannel)com).State == CommunicationState.Faulted)
            {
                ((IClientChannel)com).Abort();
            }
            else
            {
                ((IClientChannel)com).Close();
            }
        }   
    }
}
}
