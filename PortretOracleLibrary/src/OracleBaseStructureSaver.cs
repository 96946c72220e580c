/*
 * Binds to a native export that writes the database structure for the given credentials and
 * connection string into an XML file. It also turns that export's integer status into a symbolic
 * name for error messages. Strings are marshalled as Unicode, and the caller in this library
 * treats 0 as success.
 */
using System;
using System.Runtime.InteropServices;

namespace PortretOracleLibrary
{
    static class OracleBaseStructureSaver
    {
        [DllImport("OracleBaseStructureSaver.dll", CharSet = CharSet.Unicode, EntryPoint = "SaveBaseStructureToXml")]
        public static extern Int32 SaveBaseStructureToXml(string user,
                                                                string pass,
                                                                string connStr,
                                                                string xmlFilePath);

        /// <summary>
        /// Maps codes 0 through 4 to names; any other value, for example -1 or 5, throws
        /// ArgumentException instead of returning a string.
        /// </summary>
        public static String Int32ResultToString(Int32 result)
        {
            switch(result)
            {
                case 0:
                    return "SAVEBS_SUCCESS";
                case 1:
                    return "SAVEBS_FAILED";
                case 2:
                    return "SAVEBS_LOAD_ORA_PLUGIN_FAILED";
                case 3:
                    return "SAVEBS_LOAD_BASE_STRUCTURE_FAILED";
                case 4:
                    return "SAVEBS_SAVE_BASE_STRUCTURE_FAILED";
                default:
                    throw new ArgumentException("Int32 result cannot be converted to String value!");
            }
        }
    }
}
