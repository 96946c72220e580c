// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: a local
// transaction of a connection.
using Npgsql;

namespace System.Data.OracleClient
{
    public sealed class OracleTransaction
    {
        private readonly NpgsqlTransaction npgsqlTransaction;

        internal OracleTransaction(NpgsqlTransaction npgsqlTransaction)
        {
            this.npgsqlTransaction = npgsqlTransaction;
        }

        public void Commit()
        {
            try
            {
                npgsqlTransaction.Commit();
            }
            catch (NpgsqlException e)
            {
                throw OracleException.FromNpgsql(e);
            }
        }
    }
}
