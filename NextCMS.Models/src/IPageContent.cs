/*
 * Contract for page content read per language, with a separate query for general contents, plus
 * save, edit and delete by id.
 */
using System;
using System.Collections.Generic;

namespace NextCMS.Models
{
    public interface IPageContent : IDisposable
    {
        PageContentModel GetById(int id, int LanguageId);
        IEnumerable<PageContentModel> GetAll(int LanguageId);
        IEnumerable<PageContentModel> GetGeneralContents(int LanguageId);
        int Save(PageContentModel page);
        void Delete(int id);
        void Edit(PageContentModel page);
    }
}
