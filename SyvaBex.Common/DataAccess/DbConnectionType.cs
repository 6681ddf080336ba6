/*
 * Codes telling a SQL Server connection from a SQL Server Compact one.
 */
namespace SyvaBex.Common.DataAccess
{
    public enum DbConnectionType
    {
        SQLServer = 0,
        SQLServerCompact = 1
    }
}
