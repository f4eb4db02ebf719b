/*
 * Implements IPage for the SQL Server data access layer, with page lookups by page id,
 * page-language id, master page id, site, language and file name, plus save, edit and delete. Each
 * member throws NotImplementedException, Dispose included, so no read or write succeeds through
 * this class and disposing it also throws.
 */
using System;
using System.Collections.Generic;
using NextCMS.Models;
using System.Data.SqlClient;

namespace NextCMS.DataAccess.MSSQLDataAccess
{
    class Pages : IPage
    {
        public PageModel GetByPageLanguageId(int id)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<PageModel> GetByMasterPageId(int id)
        {
            throw new NotImplementedException();
        }


        public IEnumerable<PageModel> GetAllBySiteId(int SiteId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The three GetPageByFileName overloads differ only in the extra integers they take, and
        /// each throws before reading any argument.
        /// </summary>
        public PageModel GetPageByFileName(string fileName)
        {
            throw new NotImplementedException();
        }

        public PageModel GetPageByFileName(string fileName, int Id)
        {
            throw new NotImplementedException();
        }

        

        public int Save(PageModel page)
        {
            throw new NotImplementedException();
        }

        public void Delete(int id)
        {
            throw new NotImplementedException();
        }

        public void Edit(PageModel page)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<PageModel> GetAllBySiteIdLanguageId(int SiteId, int LanguageId)
        {
            throw new NotImplementedException();
        }

        public PageModel GetByPageId(int id)
        {
            throw new NotImplementedException();
        }

        public PageModel GetByPageIdLanguageId(int PageId, int LanguageId)
        {
            throw new NotImplementedException();
        }

        public PageModel GetPageByFileName(string fileName, int SiteId, int UserLanguageId)
        {
            throw new NotImplementedException();
        }
    }
}
