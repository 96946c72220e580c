using PortretFoundation;

namespace PortretOracleLibrary
   {
   /// <summary>
   /// Adds nothing to PDataSourceDestructor; it exists so Oracle sources have their own destructor
   /// type.
   /// </summary>
   public class POracleDestructor : PDataSourceDestructor
      {
      }
   }
