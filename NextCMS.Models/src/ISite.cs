/*
 * Contract for sites, found by id or name or listed in full, and saved, edited or deleted;
 * disposable.
 */
using System;
using System.Collections.Generic;

namespace NextCMS.Models
{
    public interface ISite : IDisposable
    {
        IEnumerable<SiteModel> GetAll();
        SiteModel GetById(int Id);
        SiteModel GetByName(string SiteName);
        int Save(SiteModel page);
        void Delete(int id);
        void Edit(SiteModel page);
    }
}
