/*
 * Stores pages and their per-language details in two XML files under App_Data, linked by
 * PageInfoByLanguage/PageId matching Page/Id. The constructor loads both documents once. The read
 * methods run LINQ to XML queries over them, usually joining a Page row with its language rows,
 * and project the results into PageModel objects. Save, Delete and Edit take a static lock,
 * replace each in-memory root with a fresh load from disk, change the tree, and write the whole
 * document back, so new Ids always come from the latest file contents. Construction needs a
 * current web request, because both file paths are taken from HttpContext.Current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NextCMS.Models;
using System.Xml.Linq;

namespace NextCMS.DataAccess.XMLDataAccess
{
    /// <summary>
    /// Both XML files are loaded once per instance; every write reloads them under one lock for
    /// all instances, then saves the whole document back to its file.
    /// </summary>
    class Pages : IPage, IDisposable
    {
        /// <summary>
        /// Resolved from the application root of the current request when the instance is built; if
        /// HttpContext.Current is null, this field initializer throws before the constructor body
        /// runs.
        /// </summary>
        string FilePath = System.Web.HttpContext.Current.Server.MapPath("~") + "/App_Data/Pages.xml";
        string PageInfoByLangFilePath = System.Web.HttpContext.Current.Server.MapPath("~") + "/App_Data/PageInfoByLanguage.xml";
        XDocument docPages = null;
        XDocument docPageInfoByLang = null;
        /// <summary>
        /// Static, so one lock object serializes the writes of every Pages instance in the
        /// AppDomain; reads take no lock.
        /// </summary>
        static readonly object FileLock = new object();

        public Pages()
        {
            // Both files are read only here, so later reads see this snapshot plus whatever this
            // instance's own writes reloaded and changed.
            docPages = XDocument.Load(FilePath);
            docPageInfoByLang = XDocument.Load(PageInfoByLangFilePath);
        }

      
        public PageModel GetByPageId(int id)
        {
            // Reads only the Page file, so the language fields of the result keep their PageModel
            // defaults; returns null when no Page has this Id. An Id element that is missing or
            // not an integer makes the cast throw.
            var result = from d in docPages.Descendants("Page")
                         where (int)d.Element("Id") == id
                         select new PageModel()
                         {
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             FileName = d.Element("FileName").Value
                         };

            return result.FirstOrDefault<PageModel>();
        }

        public PageModel GetByPageLanguageId(int id)
        {
            // Inner join on Page/Id = PageInfoByLanguage/PageId, filtered by the language row's
            // own Id, so this returns one translation; a page with no language rows can never be
            // returned.
            var result = from d in docPages.Descendants("Page")
                         join pd in docPageInfoByLang.Descendants("PageInfoByLanguage")
                         on (int)d.Element("Id") equals (int)pd.Element("PageId")
                         where ((int)pd.Element("Id") == id)
                         select new PageModel()
                         {
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             FileName = d.Element("FileName").Value,
                             LanguageId=(int)pd.Element("LanguageId"),
                             PageLanguageId = (int)pd.Element("Id"),
                             MasterPageId=(int)pd.Element("MasterPageId"),
                             Title=pd.Element("Title").Value,
                             MetaKeywords = pd.Element("MetaKeywords").Value,
                             MetaDescription = pd.Element("MetaDescription").Value
                         };

            return result.FirstOrDefault<PageModel>();
        }

        public PageModel GetByPageIdLanguageId(int PageId,int LanguageId)
        {
            // Selects the row for one page and one language; if several rows share that pair,
            // FirstOrDefault takes the first in document order, and null means the page has no row
            // for that language.
            var result = from d in docPages.Descendants("Page")
                         join pd in docPageInfoByLang.Descendants("PageInfoByLanguage")
                         on (int)d.Element("Id") equals (int)pd.Element("PageId")
                         where ((int)d.Element("Id")==PageId && (int)pd.Element("LanguageId")== LanguageId)
                         select new PageModel()
                         {
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             FileName = d.Element("FileName").Value,
                             LanguageId = (int)pd.Element("LanguageId"),
                             PageLanguageId = (int)pd.Element("Id"),
                             MasterPageId = (int)pd.Element("MasterPageId"),
                             Title = pd.Element("Title").Value,
                             MetaKeywords = pd.Element("MetaKeywords").Value,
                             MetaDescription = pd.Element("MetaDescription").Value
                         };

            return result.FirstOrDefault<PageModel>();
        }

        public IEnumerable<PageModel> GetByMasterPageId(int id)
        {
            // Returns the query itself, not a list: it runs each time the caller enumerates it,
            // against whatever the documents hold at that moment. A page appears once for every
            // language row that names this master page.
            var result = from d in docPages.Descendants("Page")
                         join pd in docPageInfoByLang.Descendants("PageInfoByLanguage")
                         on (int)d.Element("Id") equals (int)pd.Element("PageId")
                         where ((int)pd.Element("MasterPageId") == id)
                         select new PageModel()
                         {
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             FileName = d.Element("FileName").Value,
                             LanguageId=(int)pd.Element("LanguageId"),
                             MasterPageId= (int)pd.Element("MasterPageId"),
                             Title = pd.Element("Title").Value,
                             MetaKeywords = pd.Element("MetaKeywords").Value,
                             MetaDescription = pd.Element("MetaDescription").Value
                         };
                       
            return result;
        }


        public IEnumerable<PageModel> GetAllBySiteId(int SiteId)
        {
            // Reads Page rows only; the language fields are set to zero or empty strings rather
            // than read from the language file, and the query is deferred like the one above.
            var result = from d in docPages.Descendants("Page")
                         where (int)d.Element("SiteId") == SiteId
                         select new PageModel()
                         {
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             FileName = d.Element("FileName").Value,
                             LanguageId = 0,
                             MasterPageId = 0,
                             Title = "",
                             MetaKeywords = "",
                             MetaDescription = ""
                         };

            return result;
        }

        public IEnumerable<PageModel> GetAllBySiteIdLanguageId(int SiteId,int LanguageId)
        {
            // Left outer join: a page with no language rows is paired with an empty placeholder
            // PageInfoByLanguage element, whose missing LanguageId reads as 0 through the nullable
            // cast.
            var result = from d in docPages.Descendants("Page")
                         join pd in docPageInfoByLang.Descendants("PageInfoByLanguage") 
                         on (int)d.Element("Id") equals (int)pd.Element("PageId") into pageLang
                         from pl in pageLang.DefaultIfEmpty(new XElement("PageInfoByLanguage"))
                         where (int)d.Element("SiteId") == SiteId && (((int?)pl.Element("LanguageId")) ?? 0) == LanguageId
                         select new PageModel()
                         {
                             // Every Element lookup on the placeholder returns null, so these
                             // guards turn it into zeros and empty strings. Example: page 6 with
                             // no language rows is returned only when LanguageId is 0, with Title
                             // "". Page 5, which has rows for languages 1 and 2, is not returned
                             // at all for language 3, because its group is not empty and no
                             // placeholder is added.
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             FileName = d.Element("FileName").Value,
                             LanguageId=LanguageId,
                             PageLanguageId=pl.Element("Id")==null?0:(int)pl.Element("Id"),
                             MasterPageId = pl.Element("MasterPageId")==null?0:(int)pl.Element("MasterPageId"),
                             Title = pl.Element("Title")!=null?pl.Element("Title").Value:"",
                             MetaKeywords = pl.Element("MetaKeywords")!=null?pl.Element("MetaKeywords").Value:"",
                             MetaDescription = pl.Element("MetaDescription")!=null?pl.Element("MetaDescription").Value:""
                         };

            return result;
        }

        public PageModel GetPageByFileName(string fileName, int SiteId, int UserLanguageId)
        {
            // Compares file names after ToLower on both sides, within one site and one language;
            // because of the inner join, a page lacking a row for that language is not found.
            var result = from d in docPages.Descendants("Page")
                         join pd in docPageInfoByLang.Descendants("PageInfoByLanguage")
                         on (int)d.Element("Id") equals (int)pd.Element("PageId")
                         where (d.Element("FileName").Value.ToLower() == fileName.ToLower() &&
                         (int)d.Element("SiteId") == SiteId && (int)pd.Element("LanguageId")==UserLanguageId)
                         select new PageModel()
                         {
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             FileName = d.Element("FileName").Value,
                             LanguageId = (int)pd.Element("LanguageId"),
                             MasterPageId = (int)pd.Element("MasterPageId"),
                             Title = pd.Element("Title").Value,
                             MetaKeywords = pd.Element("MetaKeywords").Value,
                             MetaDescription = pd.Element("MetaDescription").Value
                         };

            return result.FirstOrDefault<PageModel>();
        }

        public PageModel GetPageByFileName(string fileName, int Id)
        {
            // Finds a page other than Id that has the same file name, compared case-insensitively
            // across all sites, and returns its first language row. Pages with no language rows
            // cannot match.
            var result = from d in docPages.Descendants("Page")
                         join pd in docPageInfoByLang.Descendants("PageInfoByLanguage")
                         on (int)d.Element("Id") equals (int)pd.Element("PageId")
                         where (d.Element("FileName").Value.ToLower() == fileName.ToLower() &&
                         (int)d.Element("Id") != Id )
                         select new PageModel()
                         {
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             FileName = d.Element("FileName").Value,
                             LanguageId = (int)pd.Element("LanguageId"),
                             MasterPageId = (int)pd.Element("MasterPageId"),
                             Title = pd.Element("Title").Value,
                             MetaKeywords = pd.Element("MetaKeywords").Value,
                             MetaDescription = pd.Element("MetaDescription").Value
                         };

            return result.FirstOrDefault<PageModel>();
        }

        /// <summary>
        /// Appends a new page and one language row for page.LanguageId, then returns the new page
        /// Id.
        /// </summary>
        public int Save(PageModel page)
        {
            lock (FileLock)
            {
                // Replacing the roots in place keeps the same XDocument objects, so the query
                // below, and any deferred query handed out earlier, now read the freshly loaded
                // file, including rows written by other instances.
                docPages.Root.ReplaceWith(XDocument.Load(FilePath).Root);
                docPageInfoByLang.Root.ReplaceWith(XDocument.Load(PageInfoByLangFilePath).Root);
                var pages = from d in docPages.Descendants("Page")
                            select new PageModel()
                            {
                                Id = (int)d.Element("Id")
                            };

                // The new Id is one more than the largest existing Id, not the row count: with Ids
                // 1, 4 and 7 the page gets 8, and an empty file gives 1. The caller's model is
                // changed to carry this Id.
                if (pages.Count() > 0)
                    page.Id = pages.Max(s => s.Id) + 1;
                else
                    page.Id = 1;

                XElement element = new XElement("Page",
                new XElement("Id", page.Id),
                new XElement("SiteId", page.SiteId),
                new XElement("FileName", page.FileName));
                docPages.Root.Add(element);
                // The page file is saved before the language row is built, so if the second save
                // throws, the page exists on disk without any language row.
                docPages.Save(FilePath);

                int pageLangId = 0;
                var pagesInfoLang = from d in docPageInfoByLang.Descendants("PageInfoByLanguage")
                                    select new PageModel()
                                    {
                                        Id = (int)d.Element("Id")
                                    };

                // Language row Ids are numbered separately, using the same max-plus-one rule over
                // the whole language file, regardless of which page a row belongs to.
                if (pagesInfoLang.Count() > 0)
                    pageLangId = pagesInfoLang.Max(s => s.Id) + 1;
                else
                    pageLangId = 1;

                XElement pageLangElement = new XElement("PageInfoByLanguage",
                new XElement("Id", pageLangId),
                new XElement("PageId", page.Id),
                new XElement("LanguageId", page.LanguageId),
                new XElement("MasterPageId",page.MasterPageId),
                new XElement("Title", page.Title),
                new XElement("MetaKeywords", page.MetaKeywords),
                new XElement("MetaDescription",page.MetaDescription)
                );
                docPageInfoByLang.Root.Add(pageLangElement);
                docPageInfoByLang.Save(PageInfoByLangFilePath);

                return page.Id;
            }
        }

        public void Delete(int id)
        {
            lock (FileLock)
            {
                docPages.Root.ReplaceWith(XDocument.Load(FilePath).Root);
                docPageInfoByLang.Root.ReplaceWith(XDocument.Load(PageInfoByLangFilePath).Root);
                // Removes every language row of the page before removing the page itself. Only
                // direct children of the root are matched here, while the read queries use
                // Descendants. An unknown id removes nothing, and both files are still rewritten.
                docPageInfoByLang.Root.Elements("PageInfoByLanguage").Where(i => (int)i.Element("PageId") == id).Remove();
                docPageInfoByLang.Save(PageInfoByLangFilePath);

                docPages.Root.Elements("Page").Where(i => (int)i.Element("Id") == id).Remove();
                docPages.Save(FilePath);
            }
        }


        public void Edit(PageModel page)
        {
            lock (FileLock)
            {
                docPages.Root.ReplaceWith(XDocument.Load(FilePath).Root);
                docPageInfoByLang.Root.ReplaceWith(XDocument.Load(PageInfoByLangFilePath).Root);
                // Only FileName changes on the page row; SiteId stays as stored. If no page has
                // this Id, element is null and the next call throws NullReferenceException inside
                // the lock, before either file is saved.
                XElement element = docPages.Root.Elements("Page").Where(i => (int)i.Element("Id") == page.Id).FirstOrDefault();
                element.SetElementValue("FileName", page.FileName);
                docPages.Save(FilePath);


                // A positive PageLanguageId names an existing language row, which is updated in
                // place with its PageId and LanguageId left unchanged. Zero or less appends a new
                // row for page.LanguageId, numbered max-plus-one as in Save.
                if (page.PageLanguageId > 0)
                {
                    XElement pageLangElement = docPageInfoByLang.Root.Elements("PageInfoByLanguage").Where(i => (int)i.Element("Id") == page.PageLanguageId).FirstOrDefault();
                    pageLangElement.SetElementValue("MasterPageId", page.MasterPageId);
                    pageLangElement.SetElementValue("Title", page.Title);
                    pageLangElement.SetElementValue("MetaKeywords", page.MetaKeywords);
                    pageLangElement.SetElementValue("MetaDescription", page.MetaDescription);
                    docPageInfoByLang.Save(PageInfoByLangFilePath);
                }
                else
                {
                    int pageLangId = 0;
                    var pagesInfoLang = from d in docPageInfoByLang.Descendants("PageInfoByLanguage")
                                        select new PageModel()
                                        {
                                            Id = (int)d.Element("Id")
                                        };

                    if (pagesInfoLang.Count() > 0)
                        pageLangId = pagesInfoLang.Max(s => s.Id) + 1;
                    else
                        pageLangId = 1;

                    XElement pageLangElement = new XElement("PageInfoByLanguage",
                    new XElement("Id", pageLangId),
                    new XElement("PageId", page.Id),
                    new XElement("LanguageId", page.LanguageId),
                    new XElement("MasterPageId", page.MasterPageId),
                    new XElement("Title", page.Title),
                    new XElement("MetaKeywords", page.MetaKeywords),
                    new XElement("MetaDescription", page.MetaDescription)
                    );
                    docPageInfoByLang.Root.Add(pageLangElement);
                    docPageInfoByLang.Save(PageInfoByLangFilePath);
                }

            }
        }

        public void Dispose()
        {
            // Drops only the page document reference; any later call on this instance that touches
            // docPages throws NullReferenceException, while the language document stays loaded.
            this.docPages = null;
        }

    }
}
