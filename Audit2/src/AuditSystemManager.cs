/*
 * Hands AuditSystem's connect and set-state operations to an ActiveObject through PerformTask, and
 * exposes that object to callers. ConnectToDatabase posts the state it reads as a message, and
 * BeginSetAuditSystemState stores the requested state in a field that the queued task later reads.
 */
using System;
using WinFormsAux;

namespace Audit2
{
    public class AuditSystemManager
    {
        private readonly AuditSystem auditSystem;        
        private readonly ActiveObject<Object> activeObject;

        /// <summary>
        /// Carries the requested state to SetAuditSystemState, because the task given to
        /// PerformTask takes no arguments; a second Begin call overwrites it.
        /// </summary>
        private AuditSystemState tempAuditSystemState;

        public AuditSystemManager(string pass, string connStr)
        {
            activeObject = new ActiveObject<object>();

            auditSystem = new AuditSystem(pass, connStr);

            tempAuditSystemState = AuditSystemState.Off;
        }

        public Boolean ExtendedAuditAvailable
        {
            get { return auditSystem.OracleServerVersion.Version >= 10; }
        }

        public IMainActiveObject<Object> ActiveObject
        {
            get { return activeObject; }
        }

        public Boolean BeginConnectToDatabase()
        {
            return activeObject.PerformTask(ConnectToDatabase);
        }

        public Boolean BeginSetAuditSystemState(AuditSystemState auditSystemState)
        {
            tempAuditSystemState = auditSystemState;
            return activeObject.PerformTask(SetAuditSystemState);
        }

        private void ConnectToDatabase()
        {
            AuditSystemState auditSystemState = auditSystem.ConnectToDatabase();

            // The state read at connect reaches the caller only as a message on the active object,
            // not as a return value.
            activeObject.AddMessage(auditSystemState);
        }
        private void SetAuditSystemState()
        {
            auditSystem.SetAuditSystemState(tempAuditSystemState);
        }
    }
}
