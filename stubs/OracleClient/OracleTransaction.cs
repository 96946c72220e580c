// Stand-in for the Oracle client used by the project's programs, over PostgreSQL: a local
// transaction of a connection.
using Npgsql;

namespace System.Data.OracleClient
{
    public sealed class OracleTransaction : IDisposable
    {
        private readonly OracleConnection connection;
        private NpgsqlTransaction npgsqlTransaction;

        internal OracleTransaction(OracleConnection connection, NpgsqlTransaction npgsqlTransaction)
        {
            this.connection = connection;
            this.npgsqlTransaction = npgsqlTransaction;
        }

        public OracleConnection Connection
        {
            get { return npgsqlTransaction == null ? null : connection; }
        }

        public void Commit()
        {
            End(true);
        }

        public void Rollback()
        {
            End(false);
        }

        public void Dispose()
        {
            if (npgsqlTransaction != null)
            {
                Rollback();
            }
        }

        private void End(bool commit)
        {
            if (npgsqlTransaction == null)
            {
                throw new InvalidOperationException("This OracleTransaction has completed; it is no longer usable.");
            }
            try
            {
                if (commit)
                {
                    npgsqlTransaction.Commit();
                }
                else
                {
                    npgsqlTransaction.Rollback();
                }
            }
            catch (NpgsqlException e)
            {
                throw OracleException.FromNpgsql(e);
            }
            finally
            {
                npgsqlTransaction.Dispose();
                npgsqlTransaction = null;
                connection.EndTransaction(this);
            }
        }
    }
}
