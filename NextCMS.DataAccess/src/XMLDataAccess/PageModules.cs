/*
 * Records which module sits in which page section, stored as PageModule elements in an XML file
 * loaded into one XDocument per instance. Lookups filter by placement Id, by page, by section GUID
 * or by the item a placement points to (RefId with ModuleId and SubModuleId), each projecting into
 * PageModuleModel. Save always assigns a fresh Id and appends; Edit changes only DisplayOrder and
 * RefId. Delete first resolves the placement's module through Modules and, for "Content" or
 * "Forms" modules, deletes the referenced PageContents or PageForms record before removing the
 * placement and saving the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using NextCMS.Models;
using System.Xml.Linq;

namespace NextCMS.DataAccess.XMLDataAccess
{
    internal class PageModules : IPageModule
    {
        #region Variable
        /// <summary>
        /// Depends on HttpContext.Current, so instances can only be built during a web request.
        /// </summary>
        String FilePath = HttpContext.Current.Server.MapPath("~") + "/App_Data/PageModules.xml";
        XDocument doc = null;
        #endregion

        #region Constructor

        public PageModules()
        {
            doc = XDocument.Load(FilePath);
        }

        #endregion Constructor

        #region Interface Implementation

        /// <summary>
        /// Null when no element has this Id; a SectionId that is missing or not valid GUID text
        /// throws while the element is projected.
        /// </summary>
        public PageModuleModel GetById(int id)
        {
            var result = from d in doc.Descendants("PageModule")
                         where (Int32)d.Element("Id") == id
                         select new PageModuleModel
                         {
                             Id = (Int32)d.Element("Id"),
                             PageId = (Int32)d.Element("PageId"),
                             SectionId = new Guid(d.Element("SectionId").Value),
                             ModuleId = (Int32)d.Element("ModuleId"),
                             SubModuleId = (Int32)d.Element("SubModuleId"),
                             DisplayOrder = (Int32)d.Element("DisplayOrder"),
                             RefId = (Int32)d.Element("RefId")
                         };
            return result.FirstOrDefault();
        }

        /// <summary>
        /// Returns the placements in one section of one page in document order; DisplayOrder is
        /// carried along but not used for sorting.
        /// </summary>
        public IEnumerable<PageModuleModel> GetById(int pageId, Guid sectionId)
        {
            var result = from d in doc.Descendants("PageModule")
                         where ((Int32)d.Element("PageId") == pageId && new Guid(d.Element("SectionId").Value) == sectionId)
                         select new PageModuleModel
                         {
                             Id = (Int32)d.Element("Id"),
                             PageId = (Int32)d.Element("PageId"),
                             SectionId = new Guid(d.Element("SectionId").Value),
                             ModuleId = (Int32)d.Element("ModuleId"),
                             SubModuleId = (Int32)d.Element("SubModuleId"),
                             DisplayOrder = (Int32)d.Element("DisplayOrder"),
                             RefId = (Int32)d.Element("RefId")
                         };
            // AsEnumerable keeps the query deferred; nothing is read until the caller enumerates.
            return result.AsEnumerable();
        }

        /// <summary>
        /// Finds other placements that point at the same item, leaving out the placement with the
        /// given Id. Delete uses it to see whether content is shared: if placements 4 and 9 both
        /// have RefId 12 with the same module pair, GetByRefId(12, m, s, 4) yields placement 9.
        /// </summary>
        public IEnumerable<PageModuleModel> GetByRefId(Int32 refId, Int32 ModuleId, Int32 SubModuleId, int Id)
        {
            var result = from d in doc.Descendants("PageModule")
                         where ((Int32)d.Element("RefId") == refId 
                         && (Int32)d.Element("ModuleId") == ModuleId 
                         && (Int32)d.Element("SubModuleId") == SubModuleId
                         && (Int32)d.Element("Id") != Id)
                         select new PageModuleModel
                         {
                             Id = (Int32)d.Element("Id"),
                             PageId = (Int32)d.Element("PageId"),
                             SectionId = new Guid(d.Element("SectionId").Value),
                             ModuleId = (Int32)d.Element("ModuleId"),
                             SubModuleId = (Int32)d.Element("SubModuleId"),
                             DisplayOrder = (Int32)d.Element("DisplayOrder"),
                             RefId = (Int32)d.Element("RefId")
                         };
            return result.AsEnumerable();
        }

        public IEnumerable<PageModuleModel> GetByPageId(Int32 pageId)
        {
            var result = from d in doc.Descendants("PageModule")
                         where (Int32)d.Element("PageId") == pageId
                         select new PageModuleModel
                         {
                             Id = (Int32)d.Element("Id"),
                             PageId = (Int32)d.Element("PageId"),
                             SectionId = new Guid(d.Element("SectionId").Value),
                             ModuleId = (Int32)d.Element("ModuleId"),
                             SubModuleId = (Int32)d.Element("SubModuleId"),
                             DisplayOrder = (Int32)d.Element("DisplayOrder"),
                             RefId = (Int32)d.Element("RefId")
                         };
            return result.AsEnumerable();
        }

        /// <summary>
        /// Every placement using this section across all pages; SectionId is parsed for every
        /// element, so one malformed value makes enumeration throw.
        /// </summary>
        public IEnumerable<PageModuleModel> GetById(Guid sectionId)
        {
            var result = from d in doc.Descendants("PageModule")
                         where new Guid(d.Element("SectionId").Value) == sectionId
                         select new PageModuleModel
                         {
                             Id = (Int32)d.Element("Id"),
                             PageId = (Int32)d.Element("PageId"),
                             SectionId = new Guid(d.Element("SectionId").Value),
                             ModuleId = (Int32)d.Element("ModuleId"),
                             SubModuleId = (Int32)d.Element("SubModuleId"),
                             DisplayOrder = (Int32)d.Element("DisplayOrder"),
                             RefId = (Int32)d.Element("RefId")
                         };
            return result.AsEnumerable();
        }

        public IEnumerable<PageModuleModel> GetAll()
        {
            var result = from d in doc.Descendants("PageModule")
                         select new PageModuleModel
                         {
                             Id = (Int32)d.Element("Id"),
                             PageId = (Int32)d.Element("PageId"),
                             SectionId = new Guid(d.Element("SectionId").Value),
                             ModuleId = (Int32)d.Element("ModuleId"),
                             SubModuleId = (Int32)d.Element("SubModuleId"),
                             DisplayOrder = (Int32)d.Element("DisplayOrder"),
                             RefId = (Int32)d.Element("RefId")
                         };
            return result;
        }

        public void Save(PageModuleModel page)
        {
            // Any incoming Id is ignored: the new Id is one above the current maximum, so with Ids
            // 2 and 5 present it becomes 6, and 1 for an empty file.
            var query =
            from d in doc.Descendants("PageModule")
            select new PageModuleModel
            {
                Id = (Int32)d.Element("Id"),
            };
            if (query.Count() > 0)
                page.Id = query.Max(s => s.Id) + 1;
            else
                page.Id = 1;

            XElement newPage = new XElement(
                                         "PageModule",
                                         new XElement("Id", page.Id),
                                         new XElement("PageId", page.PageId),
                                         new XElement("SectionId", page.SectionId),
                                         new XElement("ModuleId", page.ModuleId),
                                         new XElement("SubModuleId", page.SubModuleId),
                                         new XElement("DisplayOrder", page.DisplayOrder),
                                         new XElement("RefId", page.RefId)
                                         );
            doc.Root.Add(newPage);
            doc.Save(FilePath);
        }

        public void Delete(int id)
        {
            // If no placement has this Id, page is null and the next line throws before anything
            // is removed.
            PageModuleModel page = GetById(id);
            // A RefId above zero links the placement to a content or form record that may need
            // deleting too.
            if (page.RefId > 0)
            {
                Modules mod = new Modules();
                ModuleModel modMod = mod.GetById(page.ModuleId);
                // The module's Code is compared case-sensitively; modules with any other Code
                // leave the referenced record alone.
                if (modMod.Code == "Content")
                {
                    PageContents clsPC = new PageContents();
                    // This second instance reads the file as last saved, which still holds the
                    // placement being deleted; passing page.Id to GetByRefId excludes it.
                    PageModules clsPM = new PageModules();
                    // Content is deleted only when no other placement references it, and
                    // PageContents.Delete removes every language version of that Id.
                    if (clsPM.GetByRefId(page.RefId, page.ModuleId, page.SubModuleId, page.Id).Count() == 0)
                        clsPC.Delete(page.RefId);
                }
                else if (modMod.Code == "Forms")
                {
                    PageForms clsPF = new PageForms();
                    // The form record is deleted with no check for other placements referring to
                    // it.
                    clsPF.Delete(page.RefId);
                }
            }
            // All PageModule elements with this Id are removed, then the whole file is rewritten.
            var result =
            from i in doc.Root.Elements("PageModule")
            where (Int32)i.Element("Id") == id
            select i;
            result.Remove();
            doc.Save(FilePath);
        }

        public void Edit(PageModuleModel page)
        {
            var result = from i in doc.Root.Elements("PageModule")
                         where (Int32)i.Element("Id") == page.Id
                         select i;
            // No match leaves newPage null and the next line throws.
            XElement newPage = result.FirstOrDefault();
            // Only DisplayOrder and RefId change; PageId, SectionId, ModuleId and SubModuleId keep
            // their stored values.
            newPage.SetElementValue("DisplayOrder", page.DisplayOrder);
            newPage.SetElementValue("RefId", page.RefId);
            doc.Save(FilePath);
        }


        public void Dispose()
        {
            // Drops the document, so later calls on this instance throw.
            this.doc = null;
        }

        #endregion Interface Implementation
    }
}
