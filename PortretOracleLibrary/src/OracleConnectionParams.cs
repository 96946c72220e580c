/*
 * Immutable holder of the Oracle user, password and connection string, which the reader, structure
 * builder and proxy copy into their own connections or native calls. User and password must be
 * non-null and non-empty; the connection string is stored unchecked and may be null or empty.
 */
using System;

namespace PortretOracleLibrary
{
    public class OracleConnectionParams
    {
        //poles
        public readonly String User;
        public readonly String Pass;
        public readonly String ConnStr;

        //c-tor
        public OracleConnectionParams(String user, String pass, String connStr)
        {
            if(null == user)
                throw new ArgumentNullException("Parameter name: user");
            if (0 == user.Length)
                throw new ArgumentException("Parameter name: user");

            if (null == pass)
                throw new ArgumentNullException("Parameter name: pass");
            if (0 == pass.Length)
                throw new ArgumentException("Parameter name: pass");

            this.User = user;
            this.Pass = pass;
            this.ConnStr = connStr;
        }
    }
}
