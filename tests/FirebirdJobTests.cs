/*
 * Runs FdbManager's create and update jobs against real files. Each test builds an FDB from the
 * shipped sample XML or from an edited copy of it, waits for the job, and then checks the job's
 * error state, its Information log and the resulting tables through SQL. Sample writes the edited
 * copies into the per-test folder. Execute changes a file between steps to reproduce states such
 * as a dropped foreign key or an inactive index.
 */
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
        /// <summary>
        /// The sample is expected under a data folder next to the test assembly.
        /// </summary>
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
            // The log lines must match exactly and in this order, including the count of 8
            // imported instances.
            Assert.Equal(new[]
            {
                "Чтение структуры базы данных из XML-файла...", "Создание FDB-файла...", "Импорт данных...",
                "Импорт данных завершён, экземпляров: 8", "FDB-файл полностью создан."
            }, Information(job));
            // The catalogue keeps the attribute's comment and type for object OBJ002.
            Assert.Equal(new[] { "OBJ002|A_001|ФИО|VARCHAR" },
                Query("select O_NAME, NAME, COMM, ATYPE from ALL_SB_ATTRS where O_NAME = 'OBJ002' and NAME = 'A_001'"));
            // The child row's reference column holds the SYS_KEY its parent got in the new file.
            Assert.Equal(new[] { "СИДОРОВ ПЁТР НИКОЛАЕВИЧ|АО «Тверской завод»" },
                Query("select c.A_001, p.A_001 from OBJ002 c join OBJ001 p on p.SYS_KEY = c.R_1 where c.SYS_KEY = 3"));
        }

        [Fact]
        public void CreateWithoutDataLeavesCatalogueAndEmptyDataTables()
        {
            IMainActiveObject<PMessage> job = Create(SampleXml, false);

            Assert.Null(job.Error);
            // Without import, the log has no import line, the catalogue still lists both objects,
            // and both data tables stay empty.
            Assert.DoesNotContain("Импорт данных...", Information(job));
            Assert.Equal(new[] { "2" }, Query("select count(*) from ALL_SB_OBJECTS"));
            Assert.Equal(new[] { "0|0" }, Query("select (select count(*) from OBJ001), (select count(*) from OBJ002) from RDB$DATABASE"));
        }

        [Fact]
        public void CancelDuringImportLeavesNoFile()
        {
            // Range(1000, 5000) yields uids 1000 through 5999. These 5000 extra objects are
            // inserted before the closing QUERY_DATA tag, so the import runs long enough to be
            // cancelled partway.
            string many = string.Concat(Enumerable.Range(1000, 5000).Select(i =>
                "<OBJ uid=\"" + i + "\" name=\"Сотрудник\"><ATTRS><ATTR name=\"ФИО\">Сотрудник " + i + "</ATTR></ATTRS></OBJ>"));
            string xml = Sample("big", "</QUERY_DATA>", many + "</QUERY_DATA>");
            PDataSourceMTProxy<PFirebirdProxy> proxy = FirebirdProxy();

            Assert.True(proxy.BeginCreate(new PXmlProxy(xml), true));
            IMainActiveObject<PMessage> job = proxy.ActiveObject;
            List<PMessage> messages = new List<PMessage>();
            // Polls every millisecond, draining messages until the first Action message arrives or
            // the job completes on its own.
            while (!messages.Any(m => m.MessageType == PMessageType.Action) && !job.Completed)
            {
                System.Threading.Thread.Sleep(1);
                Drain(job, messages);
            }
            // Cancels, then waits for the job to finish before checking that it ended by cancel
            // and left no file behind.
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
            // Cuts the text just before the object with uid 203, so the document ends unclosed.
            // The structure is still read, since the import line is logged, but parsing fails
            // during import with an XmlException and no file is left.
            File.WriteAllText(xml, text.Substring(0, text.IndexOf("<OBJ uid=\"203\"")));

            IMainActiveObject<PMessage> job = Create(xml, true);

            Assert.True(job.CompletedWithError);
            Assert.IsType<System.Xml.XmlException>(job.Error);
            Assert.Contains("Импорт данных...", Information(job));
            Assert.False(File.Exists(fdb));
        }

        [Fact]
        public void CreateTakesFormsOfAClassWithoutSysInfoAndSubformsWithoutRelationship()
        {
            // "Отдел" shares its id with "Организация", so the system info holds no entry for it.
            string xml = Sample("forms", "<Default ",
                "<Class name=\"Отдел\" id=\"1\"><Attribute name=\"Код\" type=\"int\" id=\"1\" /></Class>" +
                "<Form name=\"Отдел\" class=\"Отдел\"><Tab name=\"Т\"><Attribute attr.ID=\"1\" /><Subform form.ID=\"1\" class.ID=\"1\" /></Tab></Form>" +
                "<Form name=\"Связи\" class=\"Организация\"><Tab name=\"Т\"><SKSubform form.ID=\"1\" class.ID=\"2\" /></Tab></Form><Default ");

            Assert.Null(Create(xml, false).Error);
        }

        [Fact]
        public void CreateReadsAGabyValueWithAnEmptyLastPart()
        {
            // Type name "A", name "B" and an id of length 0, which ends the value.
            string xml = Sample("gaby", "</Class>\n    <Relationship", "<Attribute name=\"Док\" type=\"gaby\" id=\"4\" /></Class><Relationship",
                "СМИРНОВ АЛЕКСЕЙ</ATTR>", "СМИРНОВ АЛЕКСЕЙ</ATTR><ATTR name=\"Док\">0100000041010000004200000000</ATTR>");

            Assert.Null(Create(xml, true).Error);
            // The third column reads as empty rather than NULL, because Row would print "null" for
            // DBNull.
            Assert.Equal(new[] { "41|42|" }, Query("select A_004, AD_A_004, NI_A_004 from OBJ002 where A_004 is not null"));
        }

        [Fact]
        public void ImportAfterAnInterruptedLoadGivesAChildOfAMissingParentNoParent()
        {
            Assert.Null(Create(SampleXml, false).Error);
            // A load that stopped after Open committed leaves the foreign key dropped.
            Execute("alter table OBJ002 drop constraint " + Query("select trim(RDB$CONSTRAINT_NAME) from RDB$RELATION_CONSTRAINTS " +
                "where RDB$CONSTRAINT_TYPE = 'FOREIGN KEY'")[0]);
            // Link target 999 matches no row, because this file was created without data.
            PDataInstance child = new PDataInstance("Сотрудник", 7);
            child.AttributeData.Add(new PAttributeData("ФИО", new PStringAttributeValue("БЕЗ ОРГАНИЗАЦИИ")));
            child.LinkData.Add(new PLinkData("Работает в", 999));

            // Uses the inserter directly, in the order Open, InsertInstance, Commit, with no proxy
            // around it.
            using (PFirebirdDataInserter inserter = new PFirebirdDataInserter(fdb))
            {
                inserter.Open();
                inserter.InsertInstance(child);
                inserter.Commit();
            }

            // The missing parent leaves the child's reference column NULL instead of failing the
            // insert.
            Assert.Equal(new[] { "БЕЗ ОРГАНИЗАЦИИ|null" }, Query("select A_001, R_1 from OBJ002"));
            // After the inserter's run, the file again holds exactly one foreign key.
            Assert.Equal(new[] { "1" }, Query("select count(*) from RDB$RELATION_CONSTRAINTS where RDB$CONSTRAINT_TYPE = 'FOREIGN KEY'"));
        }

        [Fact]
        public void UpdateRestartsSequencesAtLargestSysKeyAndReactivatesUniqueIndexes()
        {
            Assert.Null(Create(SampleXml, true).Error);
            // Inserts a row with SYS_KEY 50, above the keys from the import, and deactivates
            // UNIQ1. Each statement is committed separately.
            Execute("insert into OBJ001 (SYS_KEY, A_001) values (50, 'ЗАО «Новое»')", "alter index UNIQ1 inactive");

            // Update needs only the file path and no creation parameters.
            PDataSourceMTProxy<PFirebirdProxy> proxy = new PDataSourceMTProxy<PFirebirdProxy>(new PFirebirdProxy(fdb));
            Assert.True(proxy.BeginUpdate());
            proxy.ActiveObject.WaitCompletion();

            Assert.Null(proxy.ActiveObject.Error);
            // gen_id with step 0 reads a sequence without advancing it. S_OBJ001 is expected at
            // 50, the row inserted above, and S_OBJ002 at 5.
            Assert.Equal(new[] { "50|5" }, Query("select gen_id(S_OBJ001, 0), gen_id(S_OBJ002, 0) from RDB$DATABASE"));
            // coalesce maps a NULL inactive flag to 0, so both indexes must read as active.
            Assert.Equal(new[] { "UNIQ1|0", "UNIQ2|0" }, UniqueIndexStates());
        }

        [Fact]
        public void UpdateOfFileThatIsNotFdbFailsWithEngineError()
        {
            // Writes plain text in place of a database, so the engine itself rejects the file.
            File.WriteAllText(fdb, "это не база данных");

            PDataSourceMTProxy<PFirebirdProxy> proxy = new PDataSourceMTProxy<PFirebirdProxy>(new PFirebirdProxy(fdb));
            Assert.True(proxy.BeginUpdate());
            proxy.ActiveObject.WaitCompletion();

            Assert.True(proxy.ActiveObject.CompletedWithError);
            // The failure comes through as FbException rather than being wrapped in another type.
            Assert.IsType<FbException>(proxy.ActiveObject.Error);
        }

        private IMainActiveObject<PMessage> Create(string xml, bool importData)
        {
            return Create(new PXmlProxy(xml), importData);
        }

        /// <summary>A copy of the sample XML in the test's folder, each old text followed by its new text.</summary>
        private string Sample(string name, params string[] replacements)
        {
            string xml = Path.Combine(dir, name + ".xml");
            string text = File.ReadAllText(SampleXml);
            // Reads the array as (old, new) pairs. An odd length would index past the end on the
            // last old text.
            for (int i = 0; i < replacements.Length; i += 2)
            {
                // Fails the test if the old text is absent, so an edit that no longer matches
                // cannot leave the sample unchanged without notice. Replace changes every
                // occurrence.
                Assert.Contains(replacements[i], text);
                text = text.Replace(replacements[i], replacements[i + 1]);
            }
            File.WriteAllText(xml, text);
            return xml;
        }

        private string[] UniqueIndexStates()
        {
            // Lists only indexes whose names start with UNIQ, sorted by name, so the expected
            // array order is fixed.
            return Query("select trim(RDB$INDEX_NAME), coalesce(RDB$INDEX_INACTIVE, 0) from RDB$INDICES " +
                "where RDB$INDEX_NAME starting with 'UNIQ' order by RDB$INDEX_NAME");
        }

        private void Execute(params string[] statements)
        {
            using (FbConnection connection = Open())
            {
                foreach (string sql in statements)
                {
                    // Each statement gets its own committed transaction, so a change such as a
                    // dropped constraint is in place before the next statement runs.
                    using (FbTransaction transaction = connection.BeginTransaction())
                    {
                        new FbCommand(sql, connection, transaction).ExecuteNonQuery();
                        transaction.Commit();
                    }
                }
            }
        }
    }
}
