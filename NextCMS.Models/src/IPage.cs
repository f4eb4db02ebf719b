/*
 * Contract for reading and changing site pages, found by page, page-language pair, master page,
 * site, site and language, or file name; implementations are disposable, so callers should dispose
 * them after use.
 */
using System;
using System.Collections.Generic;

namespace NextCMS.Models
{
    public interface IPage : IDisposable
    {
        PageModel GetByPageLanguageId(int id);
        PageModel GetByPageIdLanguageId(int PageId, int LanguageId);
        PageModel GetByPageId(int id);
        IEnumerable<PageModel> GetByMasterPageId(int id);
        IEnumerable<PageModel> GetAllBySiteId(int SiteId);
        IEnumerable<PageModel> GetAllBySiteIdLanguageId(int SiteId, int LanguageId);
        /// <summary>
        /// This overload scopes the file name by site and user language, while the next scopes it
        /// by a single id.
        /// </summary>
        PageModel GetPageByFileName(string fileName, int SiteId, int UserLanguageId);
        PageModel GetPageByFileName(string fileName, int Id);
        
        int Save(PageModel page);
        void Delete(int id);
        void Edit(PageModel page);
    }
}
