/*
 * WCF service contract listing the operations a client channel can call on the remote service.
 * KNmPhoex builds a channel of this type in Set_Appserver and forwards each of its COM-visible
 * calls to the operation of the same name. SessionMode.Required makes the binding carry a session
 * for each channel. When KNmPhoex has to build a new channel, InicializaServer replays the stored
 * ProgramLogin input on it.
 */
namespace KNmPhoexBD.ServiceReference {
    
    
    /// <summary>
    /// ConfigurationName, not the interface name, is what client endpoint configuration must use to
    /// find this contract.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKNmPhoexWCF", SessionMode=global::System.ServiceModel.SessionMode.Required)]
    public interface IAppService {
        
        /// <summary>
        /// ServiceKnownType(object[]) lets parameters typed object, such as Delta and OwnerData,
        /// carry object arrays through the serializer. KNmPhoex turns a null return into
        /// DBNull.Value for COM callers.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKNmPhoexWCF/AS_ApplyUpdatesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        /// <summary>
        /// Params is object[] here, while the COM side passes object. AS_GetRecords wraps a single
        /// value in a one-element array and copies the array back after the call.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/AS_GetRecords", ReplyAction="http://kactus/IKNmPhoexWCF/AS_GetRecordsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        /// <summary>
        /// When the COM caller passes DBNull, the wrapper sends a one-element array holding an
        /// empty string instead.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/AS_DataRequest", ReplyAction="http://kactus/IKNmPhoexWCF/AS_DataRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        /// <summary>
        /// Like BuscarFechaServidor and ActualizarSalidas, this operation has no ServiceKnownType
        /// attribute.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKNmPhoexWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/AS_GetParams", ReplyAction="http://kactus/IKNmPhoexWCF/AS_GetParamsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/AS_RowRequest", ReplyAction="http://kactus/IKNmPhoexWCF/AS_RowRequestResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        /// <summary>
        /// Both ref arguments are sent to the service, and the values it returns replace the
        /// caller's values.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/AS_Execute", ReplyAction="http://kactus/IKNmPhoexWCF/AS_ExecuteResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        /// <summary>
        /// A return of 1 is treated as failure by InicializaServer, which throws a COMException
        /// carrying pStError.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/ProgramLogin", ReplyAction="http://kactus/IKNmPhoexWCF/ProgramLoginResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        /// <summary>
        /// The wrapper returns this int unchanged and hands back pDataOUT as a plain object.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/Generic", ReplyAction="http://kactus/IKNmPhoexWCF/GenericResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        /// <summary>
        /// Network and timeout errors on this call are not retried by the wrapper; they surface as
        /// COMExceptions.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKNmPhoexWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/ActualizarSalidas", ReplyAction="http://kactus/IKNmPhoexWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKNmPhoexWCF/BuscarPathProgramaArregloResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        /// <summary>
        /// The wrapper casts its object argument to object[] before the call, so a non-array input
        /// fails before anything is sent.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/GenerarRMT", ReplyAction="http://kactus/IKNmPhoexWCF/GenerarRMTResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/AsignaEmpresa", ReplyAction="http://kactus/IKNmPhoexWCF/AsignaEmpresaResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        /// <summary>
        /// On a communication or timeout error, the wrapper rebuilds the channel, logs in again and
        /// calls this operation once more.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKNmPhoexWCF/EjecutarSQL", ReplyAction="http://kactus/IKNmPhoexWCF/EjecutarSQLResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
