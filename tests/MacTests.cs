using System;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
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

        private static readonly ResourceManager Strings =
            new ResourceManager("MACManager.Properties.Resources", typeof(PMAC).Assembly);

        static MacTests()
        {
            // env.sh puts stubs/ on PATH; without it, take stubs/ from this assembly's place
            // (tests/bin/<configuration>/<framework>).
            string stubs = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(MacTests).Assembly.Location), "..", "..", "..", "..", "stubs"));
            string path = Environment.GetEnvironmentVariable("PATH") ?? "";
            if (!path.Split(Path.PathSeparator).Contains(stubs))
                Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + path);
        }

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
            return manager.ActiveObject.CompletedWithError ? manager.ActiveObject.Error : null;
        }

        private static PMACManager ConnectAsOwner()
        {
            PMACManager manager = new PMACManager("PORTRET", "portret", DataSource);
            Assert.Null(Run(manager, m => m.BeginConnectToDatabase()));
            return manager;
        }

        [Fact]
        public void GrantWithSysPasswordTurnsDbmsRlsOffIntoMacIsNotInstalled()
        {
            AsSys("revoke execute on dbms_rls from PORTRET");
            PMACManager manager = ConnectAsOwner();
            Assert.Equal(MACState.DBMS_RLS_Off, manager.MACState);

            Assert.Null(Run(manager, m => m.BeginGrantDBMSRLS("change_on_install")));

            Assert.Equal(MACState.MACIsNotInstalled, ConnectAsOwner().MACState);
        }

        [Fact]
        public void GrantWithAWrongSysPasswordFails()
        {
            AsSys("revoke execute on dbms_rls from PORTRET");
            PMACManager manager = ConnectAsOwner();

            Exception error = Run(manager, m => m.BeginGrantDBMSRLS("wrong"));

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
        public void PmacTakesTheVersionTheSpecDeclaresAndEachScriptIsOneStatement()
        {
            string spec = Strings.GetString("MAC");
            string declared = Regex.Match(spec, @"\bcVERSION\s+constant\s+number\s*:=\s*(\d+)\s*;").Groups[1].Value;
            object pmac = typeof(PMACManager).GetField("mac", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(new PMACManager("PORTRET", "portret", DataSource));

            Assert.Equal(declared, typeof(PMAC).GetField("appMacVersion", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pmac).ToString());
            Assert.Matches(@"^create or replace package MAC\$ as\b[\s\S]*\bend MAC\$;$", spec);
            Assert.Matches(@"^create or replace package body MAC\$ as\b[\s\S]*\bend MAC\$;$", Strings.GetString("MAC_body"));
            Assert.Matches(@"^create or replace procedure MAC\$_UNINSTALL as\b[\s\S]*\bend;$", Strings.GetString("MAC_UNINSTALL"));
        }

        [Fact]
        public void MacDataIsRefusedAndInstallReportsTheStandInsRefusalWhileMacIsNotInstalled()
        {
            AsSys("grant execute on dbms_rls to PORTRET");
            PMACManager manager = ConnectAsOwner();
            Assert.Equal(MACState.MACIsNotInstalled, manager.MACState);

            Assert.Equal(Strings.GetString("PMAC_MACSystemIsNotInstalled"), Run(manager, m => m.BeginGetMACData()).Message);
            Assert.Equal(Strings.GetString("PMAC_MACSystemIsNotInstalled"), Run(manager, m => m.BeginSetMACData(new MACData())).Message);
            // The stand-in runs no PL/SQL: creating MAC$_UNINSTALL is refused with ORA-06550.
            Assert.Equal(6550, Assert.IsType<OracleException>(Run(manager, m => m.BeginInstallMAC())).Code);
            Assert.Equal(MACState.MACIsNotInstalled, manager.MACState);
        }
    }
}
