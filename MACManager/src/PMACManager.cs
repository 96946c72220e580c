using System.Collections.Generic;
using WinFormsAux;

namespace MACManager {
  /// <summary>
  /// Acciones para aplicar el MAC.
  /// </summary>
  public enum MACAction : int {
    Install = 0,
    Delete = 1,
    Setup = 2,
  }

  /// <summary>
  /// Estados posibles del MAC.
  /// </summary>
  public enum MACState : int {
    /// <summary>
    /// El paquete DBMS del RLS está con acceso desactivado.
    /// Esto ocurre cuando el servidor fue actualizado de versión.
    /// En tal caso, una persona con acceso al servidor Oracle puede otorgar el acceso con:
    /// SQL> connect system/pass
    /// SQL> connect as SYSDBA
    /// SQL> grant execute on dbms_rls to user;
    /// Donde user es el usuario con el que se están usando los paquetes del MAC.
    /// </summary>    
    DBMS_RLS_Off = 0,
    /// <summary>
    /// Estado posterior a la desinstalación del MAC.
    /// </summary>
    MACIsNotInstalled = 1,
    /// <summary>
    /// Estado posterior a la instalación del MAC.
    /// </summary>
    MACIsInstalled = 2,
  }

  /// <summary>
  /// Controlador principal para la aplicación del MAC.
  /// </summary>
  public class PMACManager {
    /// <summary>
    /// All database work goes through this PMAC instance and runs on the active object's worker
    /// thread.
    /// </summary>
    private readonly PMAC mac;
    private readonly ActiveObject<object> activeObject;

    /// <summary>
    /// The Begin methods store their arguments in these fields before queuing the task, because
    /// PerformTask takes a parameterless method.
    /// </summary>
    private string tempSYSDBAPassword;
    private MACData tempMACData;
    private List<string> tempObjectsToBeSecured;

    public PMACManager(string user, string pass, string connStr) {
      mac = new PMAC(user, pass, connStr);
      activeObject = new ActiveObject<object>();

      tempSYSDBAPassword = null;
      tempMACData = null;
      tempObjectsToBeSecured = null;
    }

    public MACState MACState {
      get { return mac.MACState; }
    }

    /// <summary>
    /// Para acceder al objeto activo.
    /// </summary>
    public IMainActiveObject<object> ActiveObject {
      get { return activeObject; }
    }

    public bool BeginConnectToDatabase() { return activeObject.PerformTask(ConnectToDatabase); }
    /// <summary>
    /// If PerformTask returns false the password is still stored here and stays until the next call
    /// overwrites it.
    /// </summary>
    public bool BeginGrantDBMSRLS(string SYSDBAPassword) {
      tempSYSDBAPassword = SYSDBAPassword;
      return activeObject.PerformTask(GrantDBMSRLS);
    }
    public bool BeginInstallMAC() { return activeObject.PerformTask(InstallMAC); }
    public bool BeginDeleteMAC() { return activeObject.PerformTask(DeleteMAC); }
    public bool BeginGetMACData() { return activeObject.PerformTask(GetMACData); }
    /// <summary>
    /// The task reads tempMACData when it runs, so a second call before the first finishes replaces
    /// the data the first one will use.
    /// </summary>
    public bool BeginSetMACData(MACData macData) {
      tempMACData = macData;
      return activeObject.PerformTask(SetMACData);
    }
    public bool BeginUpdatePublicData(List<string> objectsToBeSecured) {
      tempObjectsToBeSecured = objectsToBeSecured;
      return activeObject.PerformTask(UpdatePublicData);
    }

    /// <summary>
    /// Conecta con la base de datos Oracle.
    /// </summary>
    private void ConnectToDatabase() {
      mac.ConnectToDatabase();
    }

    /// <summary>
    /// Le da permiso al usuario para utilizar el paquete dbms_rls.
    /// </summary>
    private void GrantDBMSRLS() {
      mac.GrantDBMSRLS(tempSYSDBAPassword);
    }

    /// <summary>
    /// Instala el MAC.
    /// </summary>
    private void InstallMAC() {
      mac.InstallMAC();
    }

    /// <summary>
    /// Desinstala el MAC.
    /// </summary>
    private void DeleteMAC() {
      mac.DeleteMAC();
    }

    /// <summary>
    /// Obtiene los datos del MAC.
    /// </summary>
    private void GetMACData() {
      // The result is passed back to the caller as a message from the active object instead of a
      // return value.
      activeObject.AddMessage(mac.GetMACData());
    }

    /// <summary>
    /// Calcula e inicializa el nivel de acceso de las tablas de la base de datos.
    /// </summary>
    private void SetMACData() {
      mac.SetMACData(tempMACData);
    }

    /// <summary>
    /// Calcula y actualiza el nivel de acceso de todos los objetos públicos de la base de datos.
    /// </summary>
    private void UpdatePublicData() {
      mac.UpdatePublicDataMACL(tempObjectsToBeSecured);
    }
  }
}
