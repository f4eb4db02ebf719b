/*
 * Declares an internal PageContents class in the MSSQL data access namespace with no members.
 */
using NextCMS.Models;

namespace NextCMS.DataAccess.MSSQLDataAccess
{
    internal class PageContents
    {
    }
}
