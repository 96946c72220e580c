/*
 * Declares a handler with one overload per Oracle attribute kind, so an implementer supplies
 * separate logic for each kind and the compiler picks the overload from the argument's static
 * type.
 */
namespace PortretOracleLibrary
   {
   interface POracleAttributeHandler
      {
      void HandleOracleAttribute(POracleStringAttribute oraAttribute);
      void HandleOracleAttribute(POracleNumberAttribute oraAttribute);
      void HandleOracleAttribute(POracleDateAttribute oraAttribute);
      void HandleOracleAttribute(POracleTimeAttribute oraAttribute);
      void HandleOracleAttribute(POracleFileAttribute oraAttribute);
      void HandleOracleAttribute(POracleImageAttribute oraAttribute);
      void HandleOracleAttribute(POracleGabyAttribute oraAttribute);
      }
   }
