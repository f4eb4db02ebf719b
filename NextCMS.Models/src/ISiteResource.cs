/*
 * Contract for site resources, listed overall or per site and fetched by id, with save, edit and
 * delete; implementations must be disposed.
 */
using System;
using System.Collections.Generic;

namespace NextCMS.Models
{
    public interface ISiteResource : IDisposable
    {
        SiteResourceModel GetById(int Id);
        IEnumerable<SiteResourceModel> GetAllBySiteId(int SiteId);
        IEnumerable<SiteResourceModel> GetAll();
        int Save(SiteResourceModel page);
        void Delete(int id);
        void Edit(SiteResourceModel page);
    }
}
