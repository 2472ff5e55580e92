// Stand-in for System.Data.SQLite: turns Mono.Data.Sqlite's exceptions into SQLiteException, the type
// the DB manager catches.
namespace System.Data.SQLite
{
    internal static class SQLiteErrors
    {
        internal static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Mono.Data.Sqlite.SqliteException ex)
            {
                throw new SQLiteException(ex);
            }
        }

        internal static T Run<T>(Func<T> func)
        {
            try
            {
                return func();
            }
            catch (Mono.Data.Sqlite.SqliteException ex)
            {
                throw new SQLiteException(ex);
            }
        }
    }
}
