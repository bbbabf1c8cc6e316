using System;
using System.Runtime.InteropServices;

/// <summary>
/// Interfaz que contiene los metodos y funciones declaradas en la C.L.
/// </summary>
namespace KNmPhoexBD
{
    /// <summary>
    /// COM callers bind to this GUID. Adding, removing or reordering members changes the vtable
    /// layout, so old clients would call the wrong methods.
    /// </summary>
    [ComVisible(true), Guid("3DAD6DF3-726E-45DB-A06F-D65C32D6CA4B")]
    public interface IKNmPhoex
    {

        ///<summary>
        /// Método que establece como atributo para la clase el valor de Valor1.
        /// estableciendo la conexión (canal) a la Base de datos
        ///</summary>
        ///<param name="valueA">Valor1 necesario para establecer la conexión a la B.D.</param>
        ///<param name="valueB">Valor2 necesario para establecer la conexión a la B.D.</param>
        void Set_Appserver(String valueA, String valueB);
        /// <summary>
        /// Función que permite realizar la conexion desde Visual Basic.
        /// </summary>
        /// <param name="p_data_in">Datos de entrada encriptados.</param>
        /// <param name="p_data_out">Datos de salida encriptados.</param>
        /// <param name="p_txtError">Texto de error generado.</param>
        Int32 ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError);
        /// <summary>
        /// Metodo utilizado para ejecutar la sentencia select SQL
        /// </summary>
        /// <param name="pDataIN">Datos de entrada del select encriptados</param>
        /// <param name="pDataOUT">Datos de salida del select encriptados</param>
        Int32 Generic(Object pDataIN, out Object pDataOUT);
        /// <summary>
        /// Método utilizado para realizar la busqueda de la fecha del servidor.
        /// </summary>
        /// <returns>Retorna la fecha del servidor.</returns>
        DateTime BuscarFechaServidor();
        /// <summary>
        /// Método creado para anexar el código de usuario a los registros de salida de la transaccion en el parametro de la base de datos P_SALIDASPROCESO.
        /// </summary>
        /// <param name="pStCodProg">Parámetro CodProg del programa al que se le desea anexar el usuario.</param>
        void ActualizarSalidas(String pStCodProg);
        /// <summary>
        /// Busca el path de los programas segun el codigo del programa y los parametros recibidos.
        /// </summary>
        /// <param name="pArrPrograma">Arreglo con los datos del programa a verificar.</param>
        /// <param name="pStParams">Parámetro que indica los parámetros del programa que se desea buscar separados por |.</param>
        /// <param name="pStTipUsua">Parámetro que indica el Tipo de Usuario</param>
        /// <param name="pStCodUsua">Parámetro que indica el Codigo de Usuario</param>
        /// <param name="pDataOUT">Arreglo con los datos de salida encriptados con la ruta del programa y los parámetros del mismo separados por | en posición 1 y 0 respectivamente.</param>
        void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object pDataOUT);
        /// <summary>
        /// Método utilizado para generar el archivo .cda para la entrada de productos desde HH.
        /// </summary>
        /// <param name="pDataIN">Datos de entrada encriptados</param>
        Int32 GenerarRMT(Object pDataIN);
        /// <summary>
        /// Método utilizado  para el cámbio de empresa.
        /// </summary>
        /// <param name="pDataIN">Datos de entrada Encriptados.</param>
        void AsignaEmpresa(Object pDataIN);
        /// <summary>
        /// Método que ejecuta un SQL generico según los parámetros ingresados.
        /// </summary>
        /// <param name="pDataIN">Datos de entrada encriptados.</param>
        /// <param name="pDataOUT">Datos de salida encriptados</param>
        /// <param name="pStError">Mensaje de error en caso de generarse</param>
        Int32 EjecutarSQL(Object pDataIN, out Object pDataOUT, out String pStError);
    }
}
