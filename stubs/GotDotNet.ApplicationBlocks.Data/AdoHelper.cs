/*
 * Working replacement of the GotDotNet data access application block, which no registry serves:
 * only what SqlSyncUtility calls. AdoHelper runs a command against a new connection of the
 * provider and fills a DataSet; SqlServer is the provider over System.Data.SqlClient.
 */
using System.Data;
using System.Data.SqlClient;

namespace GotDotNet.ApplicationBlocks.Data
{
    public abstract class AdoHelper
    {
        protected abstract IDbConnection GetConnection(string connectionString);

        protected abstract IDbDataAdapter GetDataAdapter(IDbCommand command);

        /// <summary>
        /// Opens a connection, runs the command with the given parameters and returns every result
        /// set; the connection is closed again whatever happens.
        /// </summary>
        public DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params IDataParameter[] commandParameters)
        {
            using (IDbConnection connection = GetConnection(connectionString))
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandType = commandType;
                command.CommandText = commandText;
                if (commandParameters != null)
                    foreach (IDataParameter p in commandParameters)
                        command.Parameters.Add(p);
                connection.Open();
                DataSet ds = new DataSet();
                GetDataAdapter(command).Fill(ds);
                command.Parameters.Clear();
                return ds;
            }
        }
    }

    public class SqlServer : AdoHelper
    {
        protected override IDbConnection GetConnection(string connectionString)
        {
            return new SqlConnection(connectionString);
        }

        protected override IDbDataAdapter GetDataAdapter(IDbCommand command)
        {
            return new SqlDataAdapter((SqlCommand)command);
        }
    }
}
