/*
 * Checks that IOAux.WriteTextToFile writes a Cyrillic log as exactly the Windows-1251 bytes, with
 * no preamble, by comparing the file's raw bytes with the encoder's output. The temporary file is
 * deleted even when the assertion fails.
 */
using System;
using System.IO;
using WinFormsAux;
using Xunit;

namespace BackEnd.Tests
{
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
