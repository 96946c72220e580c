/*
 * Gives each test a fresh temporary folder, a path for the FDB file inside it, and helpers that
 * create the file through the proxy, collect the job's messages and read the file back over an
 * embedded FirebirdClient connection. xUnit builds one instance per test and disposes it
 * afterwards, so Dispose removes the file together with any XML copies written into the folder.
 * Query opens a new connection for each call and turns every row into a string with Row, so tests
 * assert on plain strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using PortretFirebirdLibrary;
using PortretFoundation;
using WinFormsAux;

namespace BackEnd.Tests
{
    /// <summary>
    /// An FDB file in a folder of its own, created as FdbManager's MainForm creates it, and read
    /// back with FirebirdClient directly.
    /// </summary>
    public abstract class FdbFileTest : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so no two test instances share a
        /// folder.
        /// </summary>
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "fdb-" + Guid.NewGuid().ToString("N"));
        protected readonly string fdb;

        protected FdbFileTest(string fileName)
        {
            Directory.CreateDirectory(dir);
            fdb = Path.Combine(dir, fileName);
        }

        public void Dispose()
        {
            // Deletes the folder with everything in it, including the FDB file.
            Directory.Delete(dir, true);
        }

        protected PDataSourceMTProxy<PFirebirdProxy> FirebirdProxy()
        {
            // The wizard's defaults: page size 8192, WIN1251.
            return new PDataSourceMTProxy<PFirebirdProxy>(new PFirebirdProxy(fdb,
                new FdbCreationParams(FdbPageSize.PageSize8192, FdbCharset.WIN1251)));
        }

        /// <summary>
        /// BeginCreate must report that the job started. WaitCompletion then blocks until the job
        /// ends, and the returned object still holds its queued messages and error state for the
        /// test to read.
        /// </summary>
        protected IMainActiveObject<PMessage> Create(PDataSourceProxy source, bool importData)
        {
            PDataSourceMTProxy<PFirebirdProxy> proxy = FirebirdProxy();
            Xunit.Assert.True(proxy.BeginCreate(source, importData));
            proxy.ActiveObject.WaitCompletion();
            return proxy.ActiveObject;
        }

        protected static void Drain(IMainActiveObject<PMessage> job, List<PMessage> messages)
        {
            // Stops at the first null, so it takes only the messages queued so far. Repeated calls
            // append to the same list.
            for (PMessage m = job.GetNextMessage(); m != null; m = job.GetNextMessage())
                messages.Add(m);
        }

        /// <summary>The log lines (Information messages) the wizard appends, in order.</summary>
        protected static string[] Information(IMainActiveObject<PMessage> job)
        {
            List<PMessage> messages = new List<PMessage>();
            Drain(job, messages);
            return messages.Where(m => m.MessageType == PMessageType.Information).Select(m => m.Text).ToArray();
        }

        /// <summary>A row as "value|value|...": binary values in hex, dates as yyyy-MM-dd, NULL as null.</summary>
        protected static string Row(object[] values)
        {
            // DBNull is checked first, then the typed cases. Binary values are written as
            // dash-separated hex, so the bytes {0x41, 0x42} give "41-42". Other values use the
            // invariant culture, so decimals print with '.' on any machine. For example, {1,
            // DBNull, "x"} gives "1|null|x".
            return string.Join("|", values.Select(v => v is DBNull ? "null" : v is byte[] ? BitConverter.ToString((byte[])v)
                : v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd") : v is TimeSpan ? ((TimeSpan)v).ToString()
                : Convert.ToString(v, CultureInfo.InvariantCulture)));
        }

        protected FbConnection Open()
        {
            // The WIN1251 charset matches the one the file is created with in FirebirdProxy. With
            // pooling off, disposing the connection closes it instead of keeping it in a pool.
            FbConnection connection = new FbConnection(new FbConnectionStringBuilder
            {
                Database = fdb, ServerType = FbServerType.Embedded, Charset = "WIN1251",
                UserID = "SYSDBA", Password = "masterkey", Pooling = false
            }.ConnectionString);
            connection.Open();
            return connection;
        }

        protected string[] Query(string sql)
        {
            List<string> rows = new List<string>();
            // The transaction is only read through and is disposed without Commit.
            using (FbConnection connection = Open())
            using (FbTransaction transaction = connection.BeginTransaction())
            using (FbDataReader reader = new FbCommand(sql, connection, transaction).ExecuteReader())
            {
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    rows.Add(Row(values));
                }
            }
            return rows.ToArray();
        }
    }
}
