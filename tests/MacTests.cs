using System;
using System.Data.OracleClient;
using System.Resources;
using MACManager;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// MACManager against the stand-in that stubs/setup.sh starts (the sample owner PORTRET),
    /// through PMACManager as MainForm drives it: a Begin call, ActiveObject.WaitCompletion, then
    /// Error. GrantDBMSRLS runs the sqlplus stand-in in stubs/. Each test sets up the grant it
    /// needs, so they run in any order and again without re-seeding.
    /// </summary>
    public class MacTests
    {
        private const string DataSource = "127.0.0.1:5432/orcl";

        /// <summary>
        /// Expected messages come from the same resource set that PMAC's assembly carries, not from
        /// copied literals.
        /// </summary>
        private static readonly ResourceManager Strings =
            new ResourceManager("MACManager.Properties.Resources", typeof(PMAC).Assembly);

        // The grant that sqlplus records, written into the stand-in's table directly.
        private const string RevokeDbmsRls = "delete from standin.tab_priv where GRANTEE = 'PORTRET' and TABLE_NAME = 'DBMS_RLS'";
        /// <summary>
        /// The on conflict clause skips a row that already exists, so granting twice is not an
        /// error.
        /// </summary>
        private const string GrantDbmsRls = "insert into standin.tab_priv values ('PORTRET', 'SYS', 'DBMS_RLS', 'SYS', 'EXECUTE') on conflict do nothing";

        /// <summary>Runs a statement as SYS through the client stand-in.</summary>
        private static void AsSys(string sql)
        {
            using (OracleConnection connection = new OracleConnection("Data Source=" + DataSource + ";User ID=SYS;Password=change_on_install"))
            {
                connection.Open();
                OracleCommand command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Starts a task as MainForm does and waits for it; null when it succeeded.</summary>
        private static Exception Run(PMACManager manager, Func<PMACManager, bool> begin)
        {
            Assert.True(begin(manager));
            manager.ActiveObject.WaitCompletion();
            // Reading CompletedWithError and Error is only meaningful after WaitCompletion has
            // returned. Success maps to null so callers can Assert.Null it.
            return manager.ActiveObject.CompletedWithError ? manager.ActiveObject.Error : null;
        }

        private static PMACManager ConnectAsOwner()
        {
            PMACManager manager = new PMACManager("PORTRET", "portret", DataSource);
            // A failed connection fails the test here, so callers always receive a connected
            // manager.
            Assert.Null(Run(manager, m => m.BeginConnectToDatabase()));
            return manager;
        }

        [Fact]
        public void GrantWithSysPasswordTurnsDbmsRlsOffIntoMacIsNotInstalled()
        {
            AsSys(RevokeDbmsRls);
            PMACManager manager = ConnectAsOwner();
            Assert.Equal(MACState.DBMS_RLS_Off, manager.MACState);

            Assert.Null(Run(manager, m => m.BeginGrantDBMSRLS("change_on_install")));

            // The state is checked on a new connection, so it reflects what the grant left in the
            // database.
            Assert.Equal(MACState.MACIsNotInstalled, ConnectAsOwner().MACState);
        }

        [Fact]
        public void GrantWithAWrongSysPasswordFails()
        {
            AsSys(RevokeDbmsRls);
            PMACManager manager = ConnectAsOwner();

            Exception error = Run(manager, m => m.BeginGrantDBMSRLS("wrong"));

            // ORA-01017 is Oracle's invalid username/password error. A failed grant must also
            // leave DBMS_RLS off.
            Assert.Contains("ORA-01017", error.Message);
            Assert.Equal(MACState.DBMS_RLS_Off, ConnectAsOwner().MACState);
        }

        [Fact]
        public void AUserThatIsNotTheOwnerIsRefused()
        {
            Exception error = Run(new PMACManager("SCOTT", "tiger", DataSource), m => m.BeginConnectToDatabase());

            Assert.Equal(Strings.GetString("PMAC_UserIsNotOwner"), error.Message);
        }

        [Fact]
        public void ABannerWithoutEnterpriseIsRefused()
        {
            // Only the first component row's banner is changed. The finally block restores it even
            // when an assertion fails, so later tests still see Enterprise.
            AsSys("update standin.component set product = replace(product, 'Enterprise', 'Standard') where ord = 1");
            try
            {
                Exception error = Run(new PMACManager("PORTRET", "portret", DataSource), m => m.BeginConnectToDatabase());

                Assert.Equal(Strings.GetString("PMAC_OracleIsNotEnterprise"), error.Message);
            }
            finally
            {
                AsSys("update standin.component set product = replace(product, 'Standard', 'Enterprise') where ord = 1");
            }
        }

        [Fact]
        public void MacDataIsRefusedAndAFailedInstallLeavesMacNotInstalled()
        {
            AsSys(GrantDbmsRls);
            PMACManager manager = ConnectAsOwner();
            Assert.Equal(MACState.MACIsNotInstalled, manager.MACState);

            Assert.Equal(Strings.GetString("PMAC_MACSystemIsNotInstalled"), Run(manager, m => m.BeginGetMACData()).Message);
            Assert.Equal(Strings.GetString("PMAC_MACSystemIsNotInstalled"), Run(manager, m => m.BeginSetMACData(new MACData())).Message);
            // The install's own result is ignored here. The test only checks that the state stays
            // MACIsNotInstalled afterwards.
            Run(manager, m => m.BeginInstallMAC());
            Assert.Equal(MACState.MACIsNotInstalled, manager.MACState);
        }
    }
}
