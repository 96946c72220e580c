using System;
using System.Data.OracleClient;
using System.Linq;
using PortretFoundation;
using PortretOracleLibrary;
using WinFormsAux;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// FdbManager's Oracle source against the stand-in that stubs/setup.sh starts (the sample
    /// owner PORTRET): the owner check on the connection step, and the FDB file created from the
    /// owner's schema as MainForm creates it, a PDataSourceMTProxy over PFirebirdProxy with
    /// POracleProxy as the source.
    /// </summary>
    public class OracleSourceTests : FdbFileTest
    {
        private const string DataSource = "127.0.0.1:5432/orcl";

        public OracleSourceTests() : base("portret.fdb")
        {
        }

        [Fact]
        public void OwnerCheckPassesTheOwnerInAnyCaseAndStopsAUserThatIsNotTheOwner()
        {
            new POracleConnectionTester(new OracleConnectionParams("portret", "portret", DataSource)).ConnectToDatabaseAsOwner();

            Exception e = Assert.Throws<Exception>(() =>
                new POracleConnectionTester(new OracleConnectionParams("SCOTT", "tiger", DataSource)).ConnectToDatabaseAsOwner());

            Assert.StartsWith("ВНИМАНИЕ: этот пользователь не является владельцем базы данных.", e.Message);
        }

        [Fact]
        public void CreateFromOwnerSchemaCarriesObjectsLinksAndBinaryValues()
        {
            IMainActiveObject<PMessage> job = Create("portret");

            Assert.Null(job.Error);
            Assert.Equal(new[]
            {
                "Чтение структуры базы данных Oracle...", "Создание FDB-файла...", "Импорт данных...",
                "Импорт данных завершён, экземпляров: 7", "FDB-файл полностью создан."
            }, Information(job));
            Assert.Equal(new[] { "OBJ002|Сотрудник\\Кадры" }, Query("select NAME, COMM from ALL_SB_OBJECTS where NAME = 'OBJ002'"));
            // The child row's reference column holds the SYS_KEY its parent got in the new file.
            Assert.Equal(new[] { "Иванов|Бухгалтерия" },
                Query("select c.A_001, p.A_001 from OBJ002 c join OBJ001 p on p.SYS_KEY = c.R_1 where c.A_001 = 'Иванов'"));
            Assert.Equal(Source("select A_006, H_A_006 from OBJ002 where SYS_KEY = 1"),
                Query("select A_006, H_A_006 from OBJ002 where A_001 = 'Иванов'"));
        }

        [Fact]
        public void WrongPasswordEndsInError()
        {
            IMainActiveObject<PMessage> job = Create("wrong");

            Assert.True(job.CompletedWithError);
            Assert.Contains("SAVEBS_LOAD_BASE_STRUCTURE_FAILED", job.Error.Message);
        }

        private IMainActiveObject<PMessage> Create(string password)
        {
            return Create(new POracleProxy(new OracleConnectionParams("PORTRET", password, DataSource)), true);
        }

        /// <summary>One row of the stand-in's sample owner schema.</summary>
        private static string[] Source(string sql)
        {
            using (OracleConnection connection = new OracleConnection("Data Source=" + DataSource + ";User ID=PORTRET;Password=portret"))
            {
                connection.Open();
                OracleCommand command = connection.CreateCommand();
                command.CommandText = sql;
                using (OracleDataReader reader = command.ExecuteReader())
                {
                    reader.Read();
                    return new[] { Row(Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue).ToArray()) };
                }
            }
        }
    }
}
