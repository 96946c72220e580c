/*
 * Writes text to a file and shows an error message box instead of throwing if the write fails. The
 * two-argument overload uses Encoding.Default.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace WinFormsAux
{
    public static class IOAux // IO methods
    {
        public static void WriteTextToFile(string text, string filePath, Encoding encoding)
        {
            // file save
            try
            {
                File.WriteAllText(filePath, text, encoding);
            }
            catch (Exception ex)
            {
                // Any exception is caught and reported in a modal OK box built from resource
                // strings, so callers cannot tell from the call whether the save succeeded.
                MessageBox.Show(String.Format(Resources.ErrorForm_ErrorFileSave, ex.GetType().ToString(), ex.Message), Resources.ErrorForm_ErrorFileSaveCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void WriteTextToFile(string text, string filePath)
        {
            WriteTextToFile(text, filePath, Encoding.Default);
        }
    }
}
