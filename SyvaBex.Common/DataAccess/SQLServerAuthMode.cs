/*
 * Picks Windows or mixed SQL Server login; the values start at one.
 */
namespace SyvaBex.Common.DataAccess
{
    public enum SQLServerAuthMode
    {
        Windows = 1,
        Mix = 2
    }
}
