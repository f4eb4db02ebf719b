/*
 * Keeps page content records as PageContent elements in an XML file under App_Data, which the
 * constructor loads into one XDocument per instance. Read methods filter the in-memory tree by Id
 * and LanguageId and project elements into PageContentModel. Save appends an element, Delete
 * removes elements and Edit rewrites one in place, each then writing the whole document back to
 * FilePath. Records are keyed by Id plus LanguageId, so one Id can have one element per language.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using NextCMS.Models;
using System.Xml.Linq;

namespace NextCMS.DataAccess.XMLDataAccess
{
    internal class PageContents : IPageContent
    {
        #region Variable
        /// <summary>
        /// Built from HttpContext.Current when the instance is created, so construction needs an
        /// active web request.
        /// </summary>
        String FilePath = HttpContext.Current.Server.MapPath("~") + "/App_Data/Modules/PageContents.xml";
        XDocument doc = null;
        #endregion

        #region Constructor

        public PageContents()
        {
            doc = XDocument.Load(FilePath);
        }

        #endregion Constructor

        #region Interface Implementation
        public PageContentModel GetById(int id, int LanguageId)
        {
            // The Int32 and Boolean casts throw when Id, LanguageId or IsGeneral is missing, and
            // .Value throws when Name or Content is missing, so every PageContent must carry all
            // five children.
            var result = from d in doc.Descendants("PageContent")
                         where ((Int32)d.Element("Id") == id && (Int32)d.Element("LanguageId") == LanguageId)
                         select new PageContentModel
                         {
                             Id = (Int32)d.Element("Id"),
                             LanguageId = (Int32)d.Element("LanguageId"),
                             Name = d.Element("Name").Value,
                             Content = d.Element("Content").Value,
                             IsGeneral = (Boolean)d.Element("IsGeneral")
                         };

            // Null when no element has both the Id and the LanguageId.
            return result.FirstOrDefault();
        }

        public IEnumerable<PageContentModel> GetAll(int LanguageId)
        {
            var result = from d in doc.Descendants("PageContent")
                         where (Int32)d.Element("LanguageId") == LanguageId
                         select new PageContentModel
                         {
                             Id = (Int32)d.Element("Id"),
                             LanguageId = (Int32)d.Element("LanguageId"),
                             Name = d.Element("Name").Value,
                             Content = d.Element("Content").Value,
                             IsGeneral = (Boolean)d.Element("IsGeneral")
                         };
            // Deferred: the filter runs each time the result is enumerated, against the tree as it
            // is then.
            return result;
        }

        public IEnumerable<PageContentModel> GetGeneralContents(int LanguageId)
        {
            var result = from d in doc.Descendants("PageContent")
                         where (Int32)d.Element("LanguageId") == LanguageId
                         select new PageContentModel
                         {
                             Id = (Int32)d.Element("Id"),
                             LanguageId = (Int32)d.Element("LanguageId"),
                             Name = d.Element("Name").Value,
                             Content = d.Element("Content").Value,
                             IsGeneral = (Boolean)d.Element("IsGeneral")
                         };

            // Same language filter as GetAll, then keeps only records whose IsGeneral is true.
            return result.Where(c => c.IsGeneral == true);
        }

        public Int32 Save(PageContentModel page)
        {
            // Id 0 marks a new record and gets a fresh Id; a nonzero Id is kept, which lets
            // another language version be appended under an existing Id.
            if (page.Id == 0)
            {
                var query =
                from d in doc.Descendants("PageContent")
                select new PageContentModel
                {
                    Id = (Int32)d.Element("Id"),
                };
                // The new Id is one above the highest Id in any language: with Ids 3 and 7 present
                // it is 8, and with no elements it is 1.
                if (query.Count() > 0)
                    page.Id = query.Max(s => s.Id) + 1;
                else
                    page.Id = 1;
            }

            XElement newPage = new XElement(
                                     "PageContent",
                                     new XElement("Id", page.Id),
                                     new XElement("LanguageId", page.LanguageId),
                                     new XElement("Name", String.IsNullOrEmpty(page.Name) ? "Content " + page.Id : page.Name),
                                     new XElement("Content", page.Content),
                                     new XElement("IsGeneral", page.IsGeneral)
                                     );
            doc.Root.Add(newPage);
            doc.Save(FilePath);

            return page.Id;
        }

        public void Delete(int id)
        {
            // Matches on Id alone, so every language version of that Id is removed; with no match
            // nothing is removed but the file is still rewritten.
            var result =
            from i in doc.Root.Elements("PageContent")
            where (Int32)i.Element("Id") == id
            select i;
            result.Remove();
            doc.Save(FilePath);
        }

        public void Edit(PageContentModel page)
        {
            var result = from i in doc.Root.Elements("PageContent")
                         where ((Int32)i.Element("Id") == page.Id
                         && (Int32)i.Element("LanguageId") == page.LanguageId)
                         select i;
            // Both Id and LanguageId must match; if none does, content is null and the next line
            // throws.
            XElement content = result.FirstOrDefault();
            content.SetElementValue("LanguageId", page.LanguageId);
            content.SetElementValue("Name", page.Name);
            content.SetElementValue("Content", page.Content);
            content.SetElementValue("IsGeneral", page.IsGeneral);
            doc.Save(FilePath);
        }

        public void Dispose()
        {
            // Only drops the document reference; any later call on this instance throws because
            // doc is null.
            this.doc = null;
        }

        #endregion Interface Implementation       
    }
}
