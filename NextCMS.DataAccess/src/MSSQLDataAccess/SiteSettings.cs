/*
 * Implements ISiteSettings for the SQL Server data access layer, with key lookups and edits both
 * with and without a site id. Every member throws NotImplementedException, Dispose included, so no
 * setting can be read or written through this class.
 */
using System;
using System.Collections.Generic;
using NextCMS.Models;
using System.Data.SqlClient;
using NextCMS.Models.Classes;

namespace NextCMS.DataAccess.MSSQLDataAccess
{
    class SiteSettings : ISiteSettings
    {
        public IEnumerable<SiteSettingsModel> GetAll()
        {
            throw new NotImplementedException();
        }
        public string GetByKey(string Key)
        {
            throw new NotImplementedException();
        }
        public int Save(SiteSettingsModel page)
        {
            throw new NotImplementedException();
        }
        public void Delete(int id)
        {
            throw new NotImplementedException();
        }
        public void Edit(string Key, string Value)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The SiteId overloads match GetByKey and Edit above and, like them, throw before using
        /// any argument.
        /// </summary>
        public string GetByKey(string Key, int SiteId)
        {
            throw new NotImplementedException();
        }

        public void Edit(string Key, string Value, int SiteId)
        {
            throw new NotImplementedException();
        }
    }
}
