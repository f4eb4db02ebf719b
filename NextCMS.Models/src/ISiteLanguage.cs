/*
 * Contract for the languages of sites, looked up by id or language code and listed overall or per
 * site, with save, edit and delete.
 */
using System;
using System.Collections.Generic;

namespace NextCMS.Models
{
    public interface ISiteLanguage : IDisposable
    {
        IEnumerable<SiteLanguageModel> GetAll();
        SiteLanguageModel GetById(int Id);
        SiteLanguageModel GetByLangCode(string LangCode);
        IEnumerable<SiteLanguageModel> GetAllBySiteId(int SiteId);
        int Save(SiteLanguageModel page);
        void Delete(int id);
        void Edit(SiteLanguageModel page);
    }
}
