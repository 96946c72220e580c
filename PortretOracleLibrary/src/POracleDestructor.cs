using PortretFoundation;

namespace PortretOracleLibrary
   {
   /// <summary>
   /// Destroying an Oracle source is not supported.
   /// </summary>
   public class POracleDestructor : PDataSourceDestructor
      {
      public void DestructDataSource()
         {
         throw new System.NotSupportedException();
         }
      }
   }
