// Stand-in for System.Data.SQLite: the provider factory the DB manager takes its connections and
// commands from (CDtDaoConnecter.Factory).
using System.Data.Common;

namespace System.Data.SQLite
{
    /// <summary>Makes the provider's connections, commands and parameters.</summary>
    public sealed class SQLiteFactory : DbProviderFactory
    {
        /// <summary>The one factory.</summary>
        public static readonly SQLiteFactory Instance = new SQLiteFactory();

        public override DbConnection CreateConnection()
        {
            return new SQLiteConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SQLiteCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new SQLiteParameter();
        }
    }
}
