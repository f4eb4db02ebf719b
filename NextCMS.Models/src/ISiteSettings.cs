/*
 * Key-value settings store that returns string values by key, optionally per site; Edit finds an
 * entry by key and site, not by id.
 */
using System;
using System.Collections.Generic;

namespace NextCMS.Models
{
    public interface ISiteSettings : IDisposable
    {
        IEnumerable<SiteSettingsModel> GetAll();
        string GetByKey(string Key);

        string GetByKey(string Key, int SiteId);
        int Save(SiteSettingsModel page);
        void Delete(int id);
        void Edit(string Key, string Value, int SiteId);
    }
}
