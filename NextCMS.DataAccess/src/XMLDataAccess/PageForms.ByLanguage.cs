/*
 * Provides the per-language reads and writes for page form records stored as PageForm elements in
 * the class's XDocument. GetById and GetAll filter by Id and LanguageId and project into
 * PageFormModel; Save appends a new element and Edit rewrites one in place, both saving the whole
 * document to FilePath. A form Id can carry one element per LanguageId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using NextCMS.Models;
using System.Xml.Linq;

namespace NextCMS.DataAccess.XMLDataAccess
{
    internal partial class PageForms : IPageForm
    {
        #region Interface Implementation
        public PageFormModel GetById(int id, int LanguageId)
        {
            // String casts yield null for a missing child, but the Int32 and Boolean casts throw,
            // so Id, LanguageId and SaveData must be present on every PageForm.
            var result = from d in doc.Descendants("PageForm")
                         where ((Int32)d.Element("Id") == id && (Int32)d.Element("LanguageId") == LanguageId)
                         select new PageFormModel
                         {
                             Id = (Int32)d.Element("Id"),
                             LanguageId = (Int32)d.Element("LanguageId"),
                             FormName = (String)d.Element("FormName"),
                             SaveData = (Boolean)d.Element("SaveData"),
                             SubmitButtonText = (String)d.Element("SubmitButtonText"),
                             CaptchaType = (String)d.Element("CaptchaType"),
                         };

            // Null when no element matches both Id and LanguageId.
            return result.FirstOrDefault();
        }

        public IEnumerable<PageFormModel> GetAll(int LanguageId)
        {
            var result = from d in doc.Descendants("PageForm")
                         where (Int32)d.Element("LanguageId") == LanguageId
                         select new PageFormModel
                         {
                             Id = (Int32)d.Element("Id"),
                             LanguageId = (Int32)d.Element("LanguageId"),
                             FormName = (String)d.Element("FormName"),
                             SaveData = (Boolean)d.Element("SaveData"),
                             SubmitButtonText = (String)d.Element("SubmitButtonText"),
                             CaptchaType = (String)d.Element("CaptchaType"),
                         };
            // Deferred; the filter runs on each enumeration against the current tree.
            return result;
        }

        public Int32 Save(PageFormModel page)
        {
            // Id 0 means new; a nonzero Id is kept so another language version can share it.
            if (page.Id == 0)
            {
                var query =
                from d in doc.Descendants("PageForm")
                select new PageFormModel
                {
                    Id = (Int32)d.Element("Id"),
                };
                // The next Id is one above the highest across all languages: existing 1, 2 and 5
                // give 6, and an empty file gives 1.
                if (query.Count() > 0)
                    page.Id = query.Max(s => s.Id) + 1;
                else
                    page.Id = 1;
            }

            // A null FormName, SubmitButtonText or CaptchaType produces an empty element, which
            // reads back as an empty string rather than null.
            XElement newPage = new XElement(
                                     "PageForm",
                                     new XElement("Id", page.Id),
                                     new XElement("LanguageId", page.LanguageId),
                                     new XElement("FormName", page.FormName),
                                     new XElement("SaveData", page.SaveData),
                                     new XElement("SubmitButtonText", page.SubmitButtonText),
                                     new XElement("CaptchaType", page.CaptchaType)
                                     );
            doc.Root.Add(newPage);
            doc.Save(FilePath);

            return page.Id;
        }

        public void Edit(PageFormModel page)
        {
            var result = from i in doc.Root.Elements("PageForm")
                         where ((Int32)i.Element("Id") == page.Id
                         && (Int32)i.Element("LanguageId") == page.LanguageId)
                         select i;
            // No match on Id plus LanguageId leaves content null and the next line throws.
            XElement content = result.FirstOrDefault();
            content.SetElementValue("LanguageId", page.LanguageId);
            // SetElementValue with a null value removes that child, so a null FormName,
            // SubmitButtonText or CaptchaType is afterwards read back as null.
            content.SetElementValue("FormName", page.FormName);
            content.SetElementValue("SaveData", page.SaveData);
            content.SetElementValue("SubmitButtonText", page.SubmitButtonText);
            content.SetElementValue("CaptchaType", page.CaptchaType);
            doc.Save(FilePath);
        }

        #endregion Interface Implementation       
    }
}
