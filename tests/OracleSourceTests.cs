using System;
using System.Collections.Generic;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using PortretFirebirdLibrary;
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
        public void OwnerCheckPassesForTheOwner()
        {
            new POracleConnectionTester(new OracleConnectionParams("PORTRET", "portret", DataSource)).ConnectToDatabaseAsOwner();
        }

        [Fact]
        public void OwnerCheckStopsAUserThatIsNotTheOwner()
        {
            Exception e = Assert.Throws<Exception>(() =>
                new POracleConnectionTester(new OracleConnectionParams("SCOTT", "tiger", DataSource)).ConnectToDatabaseAsOwner());

            Assert.StartsWith("ВНИМАНИЕ: этот пользователь не является владельцем базы данных.", e.Message);
        }

        [Fact]
        public void OwnerCheckWithAWrongPasswordFailsWithOracleException()
        {
            OracleException e = Assert.Throws<OracleException>(() =>
                new POracleConnectionTester(new OracleConnectionParams("PORTRET", "wrong", DataSource)).ConnectToDatabaseAsOwner());

            Assert.Equal(1017, e.Code);
        }

        [Fact]
        public void CreateFromOwnerSchemaCarriesObjectsRowsLinksAndBinaryValues()
        {
            IMainActiveObject<PMessage> job = Create("portret");

            Assert.Null(job.Error);
            Assert.Equal(new[]
            {
                "Чтение структуры базы данных Oracle...", "Создание FDB-файла...", "Импорт данных...",
                "Импорт данных завершён, экземпляров: 7", "FDB-файл полностью создан."
            }, Information(job));
            Assert.Equal(new[] { "OBJ001|Подразделение", "OBJ002|Сотрудник\\Кадры", "OBJ003|Документ" },
                Query("select NAME, COMM from ALL_SB_OBJECTS order by NAME"));
            Assert.Equal(new[]
            {
                "OBJ002|A_001|Фамилия|VARCHAR", "OBJ002|A_002|Пол|VARCHAR", "OBJ002|A_003|Дата рождения|DATE",
                "OBJ002|A_004|Начало работы|TIME", "OBJ002|A_005|Оклад|NUMBER", "OBJ002|A_006|Фотография|LONGVARBINARY",
                "OBJ003|A_001|Заголовок|VARCHAR", "OBJ003|A_002|Текст|LONGVARCHAR", "OBJ003|A_003|Файл|FILE",
                "OBJ003|A_004|Отпечаток|BARS"
            }, Query("select O_NAME, NAME, COMM, ATYPE from ALL_SB_ATTRS where O_NAME <> 'OBJ001' order by O_NAME, NAME"));
            Assert.Equal(new[] { "Сотрудники подразделения|OBJ001|OBJ002|Y", "Документы сотрудника|OBJ002|OBJ003|N" },
                Query("select COMM, PARENT_NAME, CHILD_NAME, DEL_CAS from ALL_SB_LINKS order by NAME"));
            // Each child row's reference column holds the SYS_KEY its parent got in the new file.
            Assert.Equal(new[] { "Иванов|Бухгалтерия", "Петрова|Отдел кадров", "Сидоров|null" },
                Query("select c.A_001, p.A_001 from OBJ002 c left join OBJ001 p on p.SYS_KEY = c.R_1 order by c.A_001"));
            Assert.Equal(new[] { "Приказ № 1|Иванов", "Служебная записка|Петрова" },
                Query("select c.A_001, p.A_001 from OBJ003 c join OBJ002 p on p.SYS_KEY = c.R_1 order by c.A_001"));
            Assert.Equal(new[] { "Иванов|М|1970-03-15|09:00:00|45000.5" },
                Query("select A_001, A_002, A_003, A_004, A_005 from OBJ002 where A_001 = 'Иванов'"));
            Assert.Equal(Source("select A_006, H_A_006 from OBJ002 where SYS_KEY = 1"),
                Query("select A_006, H_A_006 from OBJ002 where A_001 = 'Иванов'"));
            Assert.Equal(Source("select A_003, T_A_003, H_A_003, A_004, AD_A_004, NI_A_004 from OBJ003 where SYS_KEY = 1"),
                Query("select A_003, T_A_003, H_A_003, A_004, AD_A_004, NI_A_004 from OBJ003 where A_001 = 'Приказ № 1'"));
        }

        [Fact]
        public void WrongPasswordEndsInErrorAndNoFile()
        {
            IMainActiveObject<PMessage> job = Create("wrong");

            Assert.True(job.CompletedWithError);
            Assert.Contains("SAVEBS_LOAD_BASE_STRUCTURE_FAILED", job.Error.Message);
            Assert.False(File.Exists(fdb));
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
                using (OracleDataReader reader = new OracleCommand(sql, connection).ExecuteReader())
                {
                    reader.Read();
                    return new[] { Row(Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue).ToArray()) };
                }
            }
        }
    }
}
