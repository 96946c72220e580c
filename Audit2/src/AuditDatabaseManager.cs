/*
 * Queues audit database work on an ActiveObject instead of running it directly. The Begin methods
 * queue a private task and return what PerformTask returns. ConnectToDatabase passes the settings
 * read from the database back through the active object's AddMessage.
 */
using WinFormsAux;

namespace Audit2
{
    public class AuditDatabaseManager
    {
        private readonly AuditDatabase auditDatabase;
        private readonly ActiveObject<object> activeObject;
        /// <summary>
        /// Carries the settings from BeginSetAuditSettings to the queued SetAuditSettings task, so
        /// it is assigned before the task is queued.
        /// </summary>
        private AuditDatabaseSettings tempDatabaseSettings;

        public AuditDatabaseManager(string user, string pass, string connStr)
        {
            activeObject = new ActiveObject<object>();
            auditDatabase = new AuditDatabase(user, pass, connStr);
        }

        public IMainActiveObject<object> ActiveObject
        {
            get { return activeObject; }
        }

        public bool BeginConnectToDatabase()
        {
            return activeObject.PerformTask(ConnectToDatabase);
        }

        public bool BeginSetAuditSettings(AuditDatabaseSettings databaseSettings)
        {
            tempDatabaseSettings = databaseSettings;
            return activeObject.PerformTask(SetAuditSettings);
        }

        private void ConnectToDatabase()
        {
            var databaseSettings = auditDatabase.ConnectToDatabase();
            activeObject.AddMessage(databaseSettings);
        }

        private void SetAuditSettings()
        {
            auditDatabase.SetAuditSettings(tempDatabaseSettings);
        }
    }
}
