using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using PortretFirebirdLibrary;
using PortretFoundation;
using PortretXmlLibrary;
using WinFormsAux;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// FdbManager's jobs on the embedded Firebird engine, joined as MainForm joins them: a
    /// PDataSourceMTProxy over PFirebirdProxy, with PXmlProxy as the source. The files are then
    /// read with FirebirdClient directly. One class, so the jobs never run at the same time.
    /// </summary>
    public class FirebirdJobTests : FdbFileTest
    {
        private static readonly string SampleXml =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.xml");

        public FirebirdJobTests() : base("base.fdb")
        {
        }

        [Fact]
        public void CreateWithDataFillsCatalogueAndDataTablesWithLinksAsSysKeys()
        {
            IMainActiveObject<PMessage> job = Create(SampleXml, true);

            Assert.Null(job.Error);
            Assert.Equal(new[]
            {
                "Чтение структуры базы данных из XML-файла...", "Создание FDB-файла...", "Импорт данных...",
                "Импорт данных завершён, экземпляров: 8", "FDB-файл полностью создан."
            }, Information(job));
            Assert.Equal(new[] { "OBJ001|Организация", "OBJ002|Сотрудник" },
                Query("select NAME, COMM from ALL_SB_OBJECTS order by NAME"));
            Assert.Equal(new[]
            {
                "OBJ001|A_001|Название|VARCHAR|null", "OBJ001|A_002|Город|VARCHAR|1", "OBJ001|A_003|ИНН|NUMBER|null",
                "OBJ002|A_001|ФИО|VARCHAR|null", "OBJ002|A_002|Дата рождения|DATE|null", "OBJ002|A_003|Оклад|NUMBER|null"
            }, Query("select O_NAME, NAME, COMM, ATYPE, DICT_ID from ALL_SB_ATTRS order by O_NAME, NAME"));
            Assert.Equal(new[] { "1|null|Москва", "2|1|Зеленоград", "3|null|Санкт-Петербург", "4|null|Тверь" },
                Query("select ID, PARENT_ID, DVALUE from PT_DICT_ITEMS order by ID"));
            Assert.Equal(new[] { "LINK1|Работает в|OBJ001|OBJ002|R_1|Y" },
                Query("select NAME, COMM, PARENT_NAME, CHILD_NAME, REF_COLUMN, DEL_CAS from ALL_SB_LINKS"));
            Assert.Equal(new[] { "UNIQ1|OBJ001|A_001", "UNIQ2|OBJ002|A_001", "UNIQ2|OBJ002|R_1" },
                Query("select NAME, O_NAME, ATTR from ALL_SB_UNIQS_ATTR order by NAME, ATTR"));
            Assert.Contains("name=\"ФИО\"", Query("select BODY from ALL_SB_FORMS where O_NAME = 'OBJ002'").Single());
            Assert.Equal(new[] { "BASE_NAME|Кадры", "DEFAULT_FORM_ID|1" },
                Query("select NAME, IVALUE from PT_INFO where NAME in ('BASE_NAME', 'DEFAULT_FORM_ID') order by NAME"));
            Assert.Equal(new[] { "1|ООО «Ромашка»|Москва|7701234567", "2|АО «Тверской завод»|Тверь|6901000001" },
                Query("select SYS_KEY, A_001, A_002, A_003 from OBJ001 order by SYS_KEY"));
            Assert.Equal(new[]
            {
                "1|ИВАНОВ ИВАН ИВАНОВИЧ|1980-04-12|85000.5|1", "2|ПЕТРОВА АННА СЕРГЕЕВНА|1992-11-03|64000|1",
                "3|СИДОРОВ ПЁТР НИКОЛАЕВИЧ|1975-01-30|72300.75|2", "4|КУЗНЕЦОВА ОЛЬГА ПАВЛОВНА|1988-07-21|58000|2",
                "5|СМИРНОВ АЛЕКСЕЙ|2001-09-09|null|null"
            }, Query("select SYS_KEY, A_001, A_002, A_003, R_1 from OBJ002 order by SYS_KEY"));
            Assert.Equal(new[] { "2|5" }, Query("select gen_id(S_OBJ001, 0), gen_id(S_OBJ002, 0) from RDB$DATABASE"));
            Assert.Equal(new[] { "1" }, Query("select count(*) from RDB$RELATION_CONSTRAINTS " +
                "where RDB$CONSTRAINT_TYPE = 'FOREIGN KEY' and RDB$RELATION_NAME = 'OBJ002'"));
            Assert.Equal(new[] { "UNIQ1|0", "UNIQ2|0" }, UniqueIndexStates());
        }

        [Fact]
        public void CreateWithoutDataLeavesCatalogueAndEmptyDataTables()
        {
            IMainActiveObject<PMessage> job = Create(SampleXml, false);

            Assert.Null(job.Error);
            Assert.DoesNotContain("Импорт данных...", Information(job));
            Assert.Equal(new[] { "2" }, Query("select count(*) from ALL_SB_OBJECTS"));
            Assert.Equal(new[] { "0|0" }, Query("select (select count(*) from OBJ001), (select count(*) from OBJ002) from RDB$DATABASE"));
        }

        [Fact]
        public void CancelDuringImportLeavesNoFile()
        {
            string xml = Path.Combine(dir, "big.xml");
            string many = string.Concat(Enumerable.Range(1000, 5000).Select(i =>
                "<OBJ uid=\"" + i + "\" name=\"Сотрудник\"><ATTRS><ATTR name=\"ФИО\">Сотрудник " + i + "</ATTR></ATTRS></OBJ>"));
            File.WriteAllText(xml, File.ReadAllText(SampleXml).Replace("</QUERY_DATA>", many + "</QUERY_DATA>"));
            PDataSourceMTProxy<PFirebirdProxy> proxy = FirebirdProxy();

            Assert.True(proxy.BeginCreate(new PXmlProxy(xml), true));
            IMainActiveObject<PMessage> job = proxy.ActiveObject;
            List<PMessage> messages = new List<PMessage>();
            while (!messages.Any(m => m.MessageType == PMessageType.Action) && !job.Completed)
            {
                System.Threading.Thread.Sleep(1);
                Drain(job, messages);
            }
            job.CancelTask();
            job.WaitCompletion();

            Assert.True(job.CompletedWithCancel);
            Assert.False(File.Exists(fdb));
        }

        [Fact]
        public void BrokenXmlEndsInErrorAndNoFile()
        {
            string xml = Path.Combine(dir, "broken.xml");
            string text = File.ReadAllText(SampleXml);
            File.WriteAllText(xml, text.Substring(0, text.IndexOf("<OBJ uid=\"203\"")));

            IMainActiveObject<PMessage> job = Create(xml, true);

            Assert.True(job.CompletedWithError);
            Assert.IsType<System.Xml.XmlException>(job.Error);
            Assert.Contains("Импорт данных...", Information(job));
            Assert.False(File.Exists(fdb));
        }

        [Fact]
        public void UpdateRestartsSequencesAtLargestSysKeyAndReactivatesUniqueIndexes()
        {
            Assert.Null(Create(SampleXml, true).Error);
            Execute("insert into OBJ001 (SYS_KEY, A_001) values (50, 'ЗАО «Новое»')", "alter index UNIQ1 inactive");

            PDataSourceMTProxy<PFirebirdProxy> proxy = new PDataSourceMTProxy<PFirebirdProxy>(new PFirebirdProxy(fdb));
            Assert.True(proxy.BeginUpdate());
            proxy.ActiveObject.WaitCompletion();

            Assert.Null(proxy.ActiveObject.Error);
            Assert.Equal(new[] { "50|5" }, Query("select gen_id(S_OBJ001, 0), gen_id(S_OBJ002, 0) from RDB$DATABASE"));
            Assert.Equal(new[] { "UNIQ1|0", "UNIQ2|0" }, UniqueIndexStates());
        }

        [Fact]
        public void UpdateOfFileThatIsNotFdbFailsWithEngineError()
        {
            File.WriteAllText(fdb, "это не база данных");

            PDataSourceMTProxy<PFirebirdProxy> proxy = new PDataSourceMTProxy<PFirebirdProxy>(new PFirebirdProxy(fdb));
            Assert.True(proxy.BeginUpdate());
            proxy.ActiveObject.WaitCompletion();

            Assert.True(proxy.ActiveObject.CompletedWithError);
            Assert.IsType<FbException>(proxy.ActiveObject.Error);
        }

        private IMainActiveObject<PMessage> Create(string xml, bool importData)
        {
            return Create(new PXmlProxy(xml), importData);
        }

        private string[] UniqueIndexStates()
        {
            return Query("select trim(RDB$INDEX_NAME), coalesce(RDB$INDEX_INACTIVE, 0) from RDB$INDICES " +
                "where RDB$INDEX_NAME starting with 'UNIQ' order by RDB$INDEX_NAME");
        }

        private void Execute(params string[] statements)
        {
            using (FbConnection connection = Open())
            {
                foreach (string sql in statements)
                {
                    using (FbTransaction transaction = connection.BeginTransaction())
                    {
                        new FbCommand(sql, connection, transaction).ExecuteNonQuery();
                        transaction.Commit();
                    }
                }
            }
        }
    }

    public class ResultLogTests
    {
        [Fact]
        public void WriteTextToFileWritesTheLogInTheAnsiCodePage()
        {
            string path = Path.Combine(Path.GetTempPath(), "fdb-log-" + Guid.NewGuid().ToString("N") + ".txt");
            string log = "Создание FDB-файла..." + Environment.NewLine + "FDB-файл полностью создан.";
            try
            {
                IOAux.WriteTextToFile(log, path);

                Assert.Equal(System.Text.Encoding.GetEncoding(1251).GetBytes(log), File.ReadAllBytes(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
