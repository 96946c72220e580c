/*
 * Holds an immutable link between a parent and a child Oracle object through a named reference
 * column. The constructor rejects bad input before any field is set, so every instance has a
 * non-empty column and two distinct, non-null endpoints.
 */
using System;

namespace PortretOracleLibrary
   {
   internal class POracleLink : POracleEntityWithSysName
      {

      public readonly string RefColumn;
      public readonly POracleObject OraParentObject;
      public readonly POracleObject OraChildObject;

      public POracleLink(string name, string sysName, string refColumn, 
                         POracleObject oraParentObject, POracleObject oraChildObject) : base(name, sysName)
         {
         // A null column gets ArgumentNullException and an empty one ArgumentException; a
         // whitespace-only name such as " " passes both checks.
         if (refColumn == null)
            {
            throw new ArgumentNullException("Parameter name: refColumn");
            }
         if (refColumn.Length == 0)
            {
            throw new ArgumentException("Parameter name: refColumn");
            }
         if (oraParentObject == null)
            {
            throw new ArgumentNullException("Parameter name: oraParentObject");
            }
         if (oraChildObject == null)
            {
            throw new ArgumentNullException("Parameter name: oraChildObject");
            }
         // Rejects a link whose parent and child compare equal under ==, so an object cannot be
         // linked to itself.
         if (oraParentObject == oraChildObject)
            {
            throw new ArgumentException("Parameter names: oraParentObject, oraChildObject");
            }
            
         this.RefColumn = refColumn;
         this.OraParentObject = oraParentObject;
         this.OraChildObject = oraChildObject;
         }

      }
   }
