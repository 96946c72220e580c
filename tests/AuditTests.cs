using System;
using System.Data.OracleClient;
using System.Linq;
using System.Resources;
using Audit2;
using WinFormsAux;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// Audit2's two jobs against the stand-in that stubs/setup.sh starts, driven as MainForm
    /// drives them: the instance's audit level as SYSTEM, and the audit options of the sample
    /// owner PORTRET's objects. Each test sets the state it starts from.
    /// </summary>
    public class AuditTests
    {
        private const string DataSource = "127.0.0.1:5432/orcl";

        /// <summary>
        /// Each server version comes with the audit_trail text the Extended state is expected to
        /// write for it, so the manager is expected to pick the spelling by version.
        /// </summary>
        [Theory]
        [InlineData("10.2.0.1.0", "DB, EXTENDED")]
        [InlineData("10.1.0.2.0", "DB_EXTENDED")]
        public void SystemReadsTheLevelAndSetsRegularThenExtended(string serverVersion, string extended)
        {
            SetServerVersion(serverVersion);
            // The translator turns this into standin.alter_system with the value upper-cased, so
            // the trail reads NONE and the test starts from Off.
            Execute("SYSTEM", "manager", "alter system set audit_trail = none scope = spfile");
            try
            {
                AuditSystemManager manager = new AuditSystemManager("manager", DataSource);
                Assert.True(manager.BeginConnectToDatabase());
                // The first message after connecting is the current state.
                Assert.Equal(AuditSystemState.Off, (AuditSystemState) Finish(manager.ActiveObject));
                Assert.True(manager.ExtendedAuditAvailable);

                Assert.True(manager.BeginSetAuditSystemState(AuditSystemState.Regular));
                Finish(manager.ActiveObject);
                // Regular is expected to write the plain value DB.
                Assert.Equal("DB", AuditTrail());

                Assert.True(manager.BeginSetAuditSystemState(AuditSystemState.Extended));
                Finish(manager.ActiveObject);
                Assert.Equal(extended, AuditTrail());

                // Reconnecting must read the version's own spelling back as Extended, not as an
                // unknown value.
                Assert.True(manager.BeginConnectToDatabase());
                Assert.Equal(AuditSystemState.Extended, (AuditSystemState) Finish(manager.ActiveObject));
            }
            finally
            {
                // Restored in finally so a failed assertion does not leave the shared database
                // changed for other tests.
                SetServerVersion("10.2.0.1.0");
                Execute("SYSTEM", "manager", "alter system set audit_trail = none scope = spfile");
            }
        }

        [Fact]
        public void DatabaseOptionsSetAreShownOnTheNextConnect()
        {
            // The object name is left null: options are set by table name alone. Start: OBJ001
            // select and delete, OBJ002 all four, OBJ003 none.
            SetOptions(new AuditObjectSettings(null, "OBJ001", true, false, false, true),
                       new AuditObjectSettings(null, "OBJ002", true, true, true, true),
                       new AuditObjectSettings(null, "OBJ003", false, false, false, false));
            AuditDatabaseManager manager = new AuditDatabaseManager("PORTRET", "portret", DataSource);
            Assert.True(manager.BeginConnectToDatabase());
            AuditDatabaseSettings read = (AuditDatabaseSettings) Finish(manager.ActiveObject);

            // As the grid gives them back: every box turned over.
            AuditDatabaseSettings changed = new AuditDatabaseSettings();
            // Flipping every box turns OBJ001 into False, True, True, False, OBJ002 into all False
            // and OBJ003 into all True, as expected below.
            changed.ObjectSettingsList.AddRange(read.ObjectSettingsList.Select(o =>
                new AuditObjectSettings(o.ObjectName, o.TableName, !o.SELECT, !o.INSERT, !o.UPDATE, !o.DELETE)));
            Assert.True(manager.BeginSetAuditSettings(changed));
            Finish(manager.ActiveObject);

            // Read back on a fresh connection, with names from the owner's objects and booleans
            // printed as True or False.
            Assert.Equal(new[]
            {
                "Подразделение|OBJ001|False|True|True|False",
                "СотрудникКадры|OBJ002|False|False|False|False",
                "Документ|OBJ003|True|True|True|True"
            }, Rows(Connect("PORTRET", "portret")));
        }

        [Fact]
        public void FirstConnectCreatesTheViewAndTheSecondFindsIt()
        {
            try
            {
                Execute("PORTRET", "portret", "drop view PT_AUDIT_OBJECTS");
            }
            catch (OracleException)
            {
            }
            // Proves the view is gone before the first connect.
            Assert.Throws<OracleException>(() => Scalar("PORTRET", "portret", "select count(*) from PT_AUDIT_OBJECTS"));

            // Connecting is expected to create the view with a row and SQL text for each of the
            // three tables.
            Connect("PORTRET", "portret");
            Assert.Equal("3", Scalar("PORTRET", "portret", "select count(*) from PT_AUDIT_OBJECTS where SQL_TEXT is not null"));
            // The second connect must succeed with the view already there.
            Connect("PORTRET", "portret");
        }

        [Fact]
        public void UserThatIsNotTheOwnerIsStopped()
        {
            // Begin still succeeds; the refusal comes as the task's error.
            AuditDatabaseManager manager = new AuditDatabaseManager("SCOTT", "tiger", DataSource);
            Assert.True(manager.BeginConnectToDatabase());
            manager.ActiveObject.WaitCompletion();

            Assert.True(manager.ActiveObject.CompletedWithError);
            // ResourceManager picks the text for the current UI culture, the same lookup the
            // product uses for its message.
            string expected = new ResourceManager("Audit2.Properties.Resources", typeof(AuditDatabase).Assembly)
                .GetString("OracleConnectionError_UserIsNotOwner");
            // A renamed resource fails here instead of as a confusing message mismatch.
            Assert.NotNull(expected);
            Assert.Equal(expected, manager.ActiveObject.Error.Message);
        }

        private static AuditDatabaseSettings Connect(string user, string pass)
        {
            AuditDatabaseManager manager = new AuditDatabaseManager(user, pass, DataSource);
            Assert.True(manager.BeginConnectToDatabase());
            return (AuditDatabaseSettings) Finish(manager.ActiveObject);
        }

        /// <summary>
        /// Writes the options without reading them first, to set a known starting state.
        /// </summary>
        private static void SetOptions(params AuditObjectSettings[] objects)
        {
            AuditDatabaseSettings settings = new AuditDatabaseSettings();
            settings.ObjectSettingsList.AddRange(objects);
            AuditDatabaseManager manager = new AuditDatabaseManager("PORTRET", "portret", DataSource);
            Assert.True(manager.BeginSetAuditSettings(settings));
            Finish(manager.ActiveObject);
        }

        /// <summary>
        /// Waits for the task as the waiting dialog does and gives its message, as MainForm reads it.
        /// </summary>
        private static object Finish(IMainActiveObject<object> activeObject)
        {
            // Waiting must come first: the message and the error exist only once the task is done.
            activeObject.WaitCompletion();
            // The task's error, if any, becomes the failure text.
            Assert.False(activeObject.CompletedWithError, Convert.ToString(activeObject.Error));
            return activeObject.GetNextMessage();
        }

        private static string[] Rows(AuditDatabaseSettings settings)
        {
            // One line per object as ObjectName|TableName|SELECT|INSERT|UPDATE|DELETE.
            return settings.ObjectSettingsList.Select(o => string.Join("|", new object[]
                { o.ObjectName, o.TableName, o.SELECT, o.INSERT, o.UPDATE, o.DELETE })).ToArray();
        }

        /// <summary>
        /// The version the stand-in reports as ServerVersion (SYS may change its tables).
        /// </summary>
        private static void SetServerVersion(string version)
        {
            using (OracleConnection connection = Open("SYS", "change_on_install"))
            {
                OracleCommand command = connection.CreateCommand();
                // The bind :version becomes a PostgreSQL parameter in the translator.
                command.CommandText = "update standin.component set VERSION = :version where ORD = 1";
                command.Parameters.AddWithValue("version", version);
                command.ExecuteNonQuery();
            }
        }

        private static string AuditTrail()
        {
            return Scalar("SYSTEM", "manager", "select VALUE from V$PARAMETER where NAME = 'audit_trail'");
        }

        private static string Scalar(string user, string pass, string sql)
        {
            using (OracleConnection connection = Open(user, pass))
            {
                OracleCommand command = connection.CreateCommand();
                command.CommandText = sql;
                // Numbers come back as decimal, so a count of 3 is compared as "3".
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        private static void Execute(string user, string pass, string sql)
        {
            using (OracleConnection connection = Open(user, pass))
            {
                OracleCommand command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The caller owns the open connection and disposes it through using.
        /// </summary>
        private static OracleConnection Open(string user, string pass)
        {
            OracleConnectionStringBuilder builder = new OracleConnectionStringBuilder();
            builder.UserID = user;
            builder.Password = pass;
            builder.DataSource = DataSource;
            OracleConnection connection = new OracleConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }
    }
}
