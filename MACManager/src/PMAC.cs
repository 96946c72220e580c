/*
 * Manages an access-control package in an Oracle database, using a stored login and a version
 * number parsed from the embedded MAC script. Each public method opens its own connection.
 * ConnectToDatabase checks the server edition, that the login is the owner, and the DBMS_RLS
 * grant, then sets macState, reinstalling the package when the database copy is older.
 * GrantDBMSRLS runs sqlplus as SYSDBA to add the missing grants, while InstallMAC and DeleteMAC
 * add or remove the package. GetMACData, SetMACData and UpdatePublicDataMACL need macState to be
 * MACIsInstalled, so ConnectToDatabase or InstallMAC must succeed first.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace MACManager
{
	public class PMAC
	{
		/// <summary>
		/// Accepts a single identifier or schema.name, each part a letter followed by letters,
		/// digits, _, $ or #; SCOTT.EMP matches, but A.B.C and 1TAB do not.
		/// </summary>
		const string OracleIdentifierPattern = @"^[A-Za-z][A-Za-z0-9_$#]*(\.[A-Za-z][A-Za-z0-9_$#]*)?$";

		readonly OracleConnectionStringBuilder ocsb;
		/// <summary>
		/// Compared with MAC$.VER in ConnectToDatabase to decide whether to install, accept or
		/// refuse.
		/// </summary>
		readonly byte appMacVersion;

		public PMAC( string user, string pass, string connStr )
		{
			ocsb = new OracleConnectionStringBuilder();
			ocsb.UserID = user;
			ocsb.Password = pass;
			ocsb.DataSource = connStr;

			string MAC = Properties.Resources.MAC;
			// Takes the text from the first "cVERSION" up to the next semicolon and parses its
			// first run of digits, so "... := 3;" gives 3. A missing marker, no digits, or a
			// number above 255 throws here.
			int idx = MAC.IndexOf( "cVERSION" );
			int idx1 = MAC.IndexOf( ';', idx );
			Match match = Regex.Match( MAC.Substring( idx, idx1 - idx ), @"\d+" );

			appMacVersion = byte.Parse( match.Value );

			macState = MACState.DBMS_RLS_Off;
		}

		MACState macState;
		public MACState MACState
		{
			get { return macState; }
		}

		public void ConnectToDatabase( )
		{
			// Reset first, so that any failed check below leaves the state at DBMS_RLS_Off.
			macState = MACState.DBMS_RLS_Off;
			using( OracleConnection oraConn = new OracleConnection( ocsb.ConnectionString ) )
			{
				oraConn.Open();

				OracleCommand oraCommand = oraConn.CreateCommand();

				oraCommand.CommandText = "select count(*) from V$VERSION where BANNER like '%Enterprise%'";
				bool oracleIsE = Convert.ToInt32( oraCommand.ExecuteScalar() ) > 0;
				if( !oracleIsE )
					throw new Exception( Properties.Resources.PMAC_OracleIsNotEnterprise );

				// Any Oracle error from this query counts as not being the owner.
				oraCommand.CommandText = "select decode(user, GET_OWNER, 1, 0) from DUAL";
				bool ownerUser = false;
				try
				{
					ownerUser =  Convert.ToInt32( oraCommand.ExecuteScalar() ) > 0;
				}
				catch( OracleException )
				{
					ownerUser = false;
				}
				if( !ownerUser )
					throw new Exception( Properties.Resources.PMAC_UserIsNotOwner );

				// Without this grant the method returns normally with DBMS_RLS_Off, which is the
				// only state in which GrantDBMSRLS acts.
				oraCommand.CommandText = "select count(*) from user_tab_privs where privilege = 'EXECUTE' and table_name = 'DBMS_RLS' and GRANTEE = GET_OWNER";
				bool dbms_rls_exists = Convert.ToInt32( oraCommand.ExecuteScalar() ) > 0;
				if( !dbms_rls_exists )
				{
					macState = MACState.DBMS_RLS_Off;
					return;
				}

				// From here the grant exists; an Oracle error reading MAC$.VER, a null, or a
				// version of zero or below leaves the state at MACIsNotInstalled.
				macState = MACState.MACIsNotInstalled;

				oraCommand.CommandText = "select MAC$.VER from DUAL";
				try
				{
					object retValue = oraCommand.ExecuteScalar();
					if( retValue != null )
					{
						int installedVersion = Convert.ToInt32( retValue );
						if( installedVersion > 0 )
						{
							// Equal versions need nothing; an older database copy is reinstalled
							// in place, and a failed reinstall is rolled back and reported past
							// the catch below; a newer database copy means this tool cannot
							// manage it and is refused.
							if( appMacVersion == installedVersion )
							{
								macState = MACState.MACIsInstalled;
							}
							else if( appMacVersion > installedVersion )
							{
								try
								{
									InstallMAC( oraCommand );
								}
								catch( OracleException e )
								{
									UninstallMAC( oraCommand );
									throw new Exception( e.Message, e );
								}
								macState = MACState.MACIsInstalled;
							}
							else
								throw new Exception( Properties.Resources.PMAC_AppMACVersionIsOld );
						}
					}
				}
				catch( OracleException )
				{
					macState = MACState.MACIsNotInstalled;
				}
			}
		}

		public void GrantDBMSRLS( string SYSDBAPassword )
		{
			// Does nothing in any other state. It never changes macState, so ConnectToDatabase
			// must run again to see the new grants.
			if( MACState.DBMS_RLS_Off != macState )
				return;

			if( SYSDBAPassword == null ) throw new ArgumentNullException( "Parameter name: SYSDBAPassword" );
			if( SYSDBAPassword.Length == 0 ) throw new ArgumentException( "Parameter name: SYSDBAPassword" );

			// The user name goes on the sqlplus command line and replaces &1 in both grants, so it
			// must match the identifier pattern; an empty name skips this check.
			if( !string.IsNullOrEmpty( ocsb.UserID ) && !Regex.IsMatch( ocsb.UserID, OracleIdentifierPattern ) )
				throw new ArgumentException( "Invalid user name: " + ocsb.UserID );

			string tempFile = Path.GetTempFileName();
			try
			{
				using( StreamWriter sw = new StreamWriter( tempFile, false, Encoding.Default ) )
				{
					// Makes sqlplus exit with the SQL error code on failure, which the ExitCode
					// test below depends on.
					sw.WriteLine( "WHENEVER SQLERROR EXIT SQL.SQLCODE;" );
					// The "@" plus data source suffix is added only when a data source is set.
					sw.WriteLine( "connect SYS/" + SYSDBAPassword + ((ocsb.DataSource != null && ocsb.DataSource.Length > 0) ? "@" + ocsb.DataSource : "") + " as SYSDBA;" );
					sw.WriteLine( "grant execute on dbms_rls to &1;" );
					sw.WriteLine( "grant create trigger to &1;" );
					sw.WriteLine( "exit;" );
				}

				using( Process process = new Process() )
				{
					process.StartInfo.FileName = "sqlplus";
					process.StartInfo.Arguments = "-s /NOLOG \"@" + tempFile + "\" " + ocsb.UserID;
					process.StartInfo.CreateNoWindow = true;
					process.StartInfo.RedirectStandardError = true;
					process.StartInfo.RedirectStandardOutput = true;
					process.StartInfo.UseShellExecute = false;

					process.Start();
					process.WaitForExit();
					// A non-zero exit throws with the captured output as the message; the finally
					// block still deletes the script file.
					if( process.ExitCode != 0 )
						throw new Exception( process.StandardOutput.ReadToEnd() );

					process.Close();
				}
			}
			finally
			{
				File.Delete( tempFile );
			}
		}

		void InstallMAC( OracleCommand oraCommand )
		{
			// Removes any earlier copy, then runs the MAC_UNINSTALL, MAC and MAC_body scripts in
			// that order, with CRLF line ends turned into LF, and finally calls MAC$.INSTALL.
			UninstallMAC( oraCommand );

			oraCommand.CommandText = Properties.Resources.MAC_UNINSTALL.Replace( "\r\n", "\n" );
			oraCommand.ExecuteNonQuery();

			oraCommand.CommandText = Properties.Resources.MAC.Replace( "\r\n", "\n" );
			oraCommand.ExecuteNonQuery();

			oraCommand.CommandText = Properties.Resources.MAC_body.Replace( "\r\n", "\n" );
			oraCommand.ExecuteNonQuery();

			oraCommand.CommandText = "begin MAC$.INSTALL; end;";
			oraCommand.ExecuteNonQuery();
		}

		public void InstallMAC( )
		{
			using( OracleConnection oraConn = new OracleConnection( ocsb.ConnectionString ) )
			{
				oraConn.Open();

				OracleCommand oraCommand = oraConn.CreateCommand();

				try
				{
					InstallMAC( oraCommand );
				}
				catch
				{
					// Any failure, not only an Oracle error, removes the partial install and sets
					// MACIsNotInstalled before the original exception is rethrown.
					UninstallMAC( oraCommand );
					macState = MACState.MACIsNotInstalled;
					throw;
				}
			}

			macState = MACState.MACIsInstalled;
		}

		void UninstallMAC( OracleCommand oraCommand )
		{
			try
			{
				oraCommand.CommandText = "begin MAC$_UNINSTALL; end;";
				oraCommand.ExecuteNonQuery();

				oraCommand.CommandText = "drop procedure MAC$_UNINSTALL";
				oraCommand.ExecuteNonQuery();
			}
			catch( OracleException e )
			{
				// An OracleException with code 6550 from either statement ends the method quietly;
				// any other error propagates to InstallMAC, DeleteMAC or ConnectToDatabase.
				if( 6550 != e.Code ) throw;
			}
		}

		public void DeleteMAC( )
		{
			using( OracleConnection oraConn = new OracleConnection( ocsb.ConnectionString ) )
			{
				oraConn.Open();

				OracleCommand oraCommand = oraConn.CreateCommand();

				UninstallMAC( oraCommand );
			}

			// Reached only when UninstallMAC did not throw; otherwise the state stays as it was.
			macState = MACState.MACIsNotInstalled;
		}

		public MACData GetMACData( )
		{
			if( MACState.MACIsInstalled != macState )
				throw new Exception( Properties.Resources.PMAC_MACSystemIsNotInstalled );

			MACData macData = new MACData();
			using( OracleConnection oraConn = new OracleConnection( ocsb.ConnectionString ) )
			{
				oraConn.Open();

				OracleCommand oraCommand = oraConn.CreateCommand();

				// Backslashes are stripped from the comment in SQL. The comment becomes
				// ObjectInfo.ObjectName, and NAME becomes TableName.
				oraCommand.CommandText = "select NAME, replace(COMM, '\\', '') as COMM from ALL_SB_OBJECTS";

				using( OracleDataReader oraReader = oraCommand.ExecuteReader() )
				{
					// The open reader keeps its result set while the same command is reused for
					// one call per table; only :T_NAME changes from row to row.
					oraCommand.CommandText = "begin :TableControlEnabled := MAC$.IS_TABLE_CONTROL_ENABLED(:T_NAME); end;";
					oraCommand.Parameters.Add( new OracleParameter( ":T_NAME", OracleType.VarChar ) );
					oraCommand.Parameters.Add( new OracleParameter( ":TableControlEnabled", OracleType.Int32 ) ).Direction = ParameterDirection.ReturnValue;

					int ordTableName = oraReader.GetOrdinal( "NAME" );
					int ordTableComm = oraReader.GetOrdinal( "COMM" );
					while( oraReader.Read() )
					{
						string tableName = oraReader.GetString( ordTableName );
						string tableComment = oraReader.GetString( ordTableComm );

						oraCommand.Parameters[":T_NAME"].Value = tableName;
						oraCommand.ExecuteNonQuery();

						object tableControlEnabled = oraCommand.Parameters[":TableControlEnabled"].Value;
						// MACIsOn is true only for a returned value above zero; null, DBNull, 0 or
						// a negative value all give false.
						macData.ObjectsMAC.Add( new ObjectInfo( tableComment, tableName, (null != tableControlEnabled && DBNull.Value != tableControlEnabled && Convert.ToInt32( tableControlEnabled ) > 0) ) );
					}
				}

				oraCommand.Parameters.Clear();

				oraCommand.CommandText = "select MAC$.MIN_MACL from DUAL";
				int min_MACL = Convert.ToInt32( oraCommand.ExecuteScalar() );

				oraCommand.CommandText = "select MAC$.MAX_MACL from DUAL";
				int max_MACL = Convert.ToInt32( oraCommand.ExecuteScalar() );

				// The owner account is excluded from the user list.
				oraCommand.CommandText = "select NAME from ALL_SB_USERS where NAME != GET_OWNER";
				using( OracleDataReader oraReader = oraCommand.ExecuteReader() )
				{
					oraCommand.CommandText = "begin :UserMACL := MAC$.GET_USER_MACL(:U_NAME); :UserMaxGetDataCount := MAC$.GET_USER_MAX_ROWS(:U_NAME); end;";
					oraCommand.Parameters.Add( ":U_NAME", OracleType.VarChar );
					oraCommand.Parameters.Add( ":UserMACL", OracleType.Int32 ).Direction = ParameterDirection.ReturnValue;
					oraCommand.Parameters.Add( ":UserMaxGetDataCount", OracleType.Int32 ).Direction = ParameterDirection.ReturnValue;

					int ord = oraReader.GetOrdinal( "NAME" );
					while( oraReader.Read() )
					{
						string uName = oraReader.GetString( ord );

						oraCommand.Parameters[":U_NAME"].Value = uName;
						oraCommand.ExecuteNonQuery();

						object userMACL = oraCommand.Parameters[":UserMACL"].Value;
						// A null level, or one outside MIN_MACL..MAX_MACL, becomes 100; with a
						// range of 0..50, for example, a stored 70 is reported as 100.
						int iUserMACL = 100;
						if( null != userMACL && DBNull.Value != userMACL )
						{
							iUserMACL = Convert.ToInt32( userMACL );
							if( iUserMACL < min_MACL || iUserMACL > max_MACL )
								iUserMACL = 100;
						}

						object userMaxGetDataCount = oraCommand.Parameters[":UserMaxGetDataCount"].Value;
						// A null or negative row limit is reported as 0.
						int iUserMaxGetDataCount = 0;
						if( null != userMaxGetDataCount && DBNull.Value != userMaxGetDataCount )
						{
							iUserMaxGetDataCount = Convert.ToInt32( userMaxGetDataCount );
							if( iUserMaxGetDataCount < 0 )
								iUserMaxGetDataCount = 0;
						}

						macData.UsersMAC.Add( new UserInfo( uName, iUserMACL, iUserMaxGetDataCount ) );
					}
				}
			}

			return macData;
		}

		public void SetMACData( MACData macData )
		{
			if( MACState.MACIsInstalled != macState )
				throw new Exception( Properties.Resources.PMAC_MACSystemIsNotInstalled );

			using( OracleConnection oraConn = new OracleConnection( ocsb.ConnectionString ) )
			{
				oraConn.Open();

				OracleCommand oraCommand = oraConn.CreateCommand();
				oraCommand.CommandText = "begin MAC$.ENABLE_TABLE_CONTROL(:T_NAME, :C_ENABLE); end;";
				oraCommand.Parameters.Add( new OracleParameter( ":T_NAME", OracleType.VarChar ) );
				oraCommand.Parameters.Add( new OracleParameter( ":C_ENABLE", OracleType.Int32 ) );

				// Every listed table is written back as 1 or 0 before any user is changed.
				foreach( ObjectInfo objectInfo in macData.ObjectsMAC )
				{
					oraCommand.Parameters[":T_NAME"].Value = objectInfo.TableName;
					oraCommand.Parameters[":C_ENABLE"].Value = objectInfo.MACIsOn ? 1 : 0;
					oraCommand.ExecuteNonQuery();
				}

				oraCommand.Parameters.Clear();

				oraCommand.CommandText = "select MAC$.MIN_MACL from DUAL";
				int min_MACL = Convert.ToInt32( oraCommand.ExecuteScalar() );

				oraCommand.CommandText = "select MAC$.MAX_MACL from DUAL";
				int max_MACL = Convert.ToInt32( oraCommand.ExecuteScalar() );

				oraCommand.CommandText = "begin MAC$.SET_USER_MACL(:U_NAME, :MACL); MAC$.SET_USER_MAX_ROWS(:U_NAME, :MAX_ROWS); end;";
				oraCommand.Parameters.Add( new OracleParameter( ":U_NAME", OracleType.VarChar ) );
				oraCommand.Parameters.Add( new OracleParameter( ":MACL", OracleType.Int32 ) );
				oraCommand.Parameters.Add( new OracleParameter( ":MAX_ROWS", OracleType.Int32 ) );

				foreach( UserInfo userInfo in macData.UsersMAC )
				{
					oraCommand.Parameters[":U_NAME"].Value = userInfo.Name;
					// A level outside the range, or a row limit of 0 or less, is sent as DBNull,
					// so a user read back with the default limit of 0 is written as null.
					oraCommand.Parameters[":MACL"].Value = (userInfo.MACLevel >= min_MACL && userInfo.MACLevel <= max_MACL ? (object)userInfo.MACLevel : DBNull.Value);
					oraCommand.Parameters[":MAX_ROWS"].Value = (userInfo.MaxGetDataCount > 0 ? (object)userInfo.MaxGetDataCount : DBNull.Value);
					oraCommand.ExecuteNonQuery();
				}
			}
		}

		public void UpdatePublicDataMACL( System.Collections.Generic.List<string> objectsToBeUpdated )
		{
			if( MACState.MACIsInstalled != macState )
				throw new Exception( Properties.Resources.PMAC_MACSystemIsNotInstalled );

			using( OracleConnection oraConn = new OracleConnection( ocsb.ConnectionString ) )
			{
				oraConn.Open();

				OracleCommand oraCommand = oraConn.CreateCommand();
				foreach( string tableName in objectsToBeUpdated )
				{
					// Each name is checked before it is joined into the SQL; the first invalid
					// name throws after the updates for earlier names have already run.
					if( tableName == null || !Regex.IsMatch( tableName, OracleIdentifierPattern ) )
						throw new ArgumentException( "Invalid table name: " + tableName );

					// Only rows whose MACL$ is null are set to 90; rows that already have a value
					// keep it.
					oraCommand.CommandText = "update " + tableName + " set MACL$ = 90 where MACL$ is null";
					oraCommand.ExecuteNonQuery();
				}
			}
		}

	}
}
