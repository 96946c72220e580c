/*
 * Checks whether given Oracle credentials work by opening a connection and disposing it at once.
 * The connection string is built once in the constructor from the user, password and data source
 * and reused by both checks. A failure to open surfaces as the exception thrown by Open. The owner
 * check also queries the server and throws unless the returned owner name matches the connecting
 * user.
 */
using System;
using System.Data.OracleClient;

namespace PortretOracleLibrary
   {
   public class POracleConnectionTester
      {
      private readonly string user;
      /// <summary>
      /// Built once so each check connects with the same user, password and data source.
      /// </summary>
      private readonly string connectionString;

      public POracleConnectionTester(OracleConnectionParams oracleConnectionParams)
         {
         user = oracleConnectionParams.User;
         OracleConnectionStringBuilder oracleConnectionStringBuilder = new OracleConnectionStringBuilder();
         oracleConnectionStringBuilder.UserID = oracleConnectionParams.User;
         oracleConnectionStringBuilder.Password = oracleConnectionParams.Pass;
         oracleConnectionStringBuilder.DataSource = oracleConnectionParams.ConnStr;
         connectionString = oracleConnectionStringBuilder.ConnectionString;
         }

      public void ConnectToDatabase()
         {
         using (OracleConnection oracleConnection = new OracleConnection(connectionString))
            {
            // Opening is the whole test: success means the credentials and data source were
            // accepted, and the using block closes the connection right away.
            oracleConnection.Open();
            }
         }

      public void ConnectToDatabaseAsOwner()
         {
         using (OracleConnection oracleConnection = new OracleConnection(connectionString))
            {
            oracleConnection.Open();
            OracleCommand oracleCommand = oracleConnection.CreateCommand();
            // DUAL yields a single row, so ExecuteScalar returns the GET_OWNER value from that
            // row's first column.
            oracleCommand.CommandText = "select GET_OWNER from DUAL";
            string owner = (string)oracleCommand.ExecuteScalar();
            // Oracle folds an unquoted user name to upper case, so the case of the name given is
            // ignored. A null owner fails.
            if (!user.Equals(owner, StringComparison.OrdinalIgnoreCase))
               {
               throw new Exception(Resources.UserIsNotOwner);
               }
            }
         }

      }
   }
