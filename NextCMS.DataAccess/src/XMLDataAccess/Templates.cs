/*
 * Stores page templates in one XML file under App_Data. Each Template element carries scalar
 * fields plus a Sections list of Section children, each with a Guid Id, a Name and a SectionId.
 * Reads use the copy the constructor loaded and take no lock, so they can lag behind writes made
 * by other instances. Each write first swaps in the root freshly loaded from disk, then applies
 * its change and saves, all under the shared lock, so writers in the same process don't drop each
 * other's records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using NextCMS.Models;

namespace NextCMS.DataAccess.XMLDataAccess
{
    /// <summary>
    /// Reads and writes the template store in App_Data/Templates.xml; each instance loads the whole
    /// file once, and every write reloads it under one lock for all instances, then saves the whole
    /// document back.
    /// </summary>
    internal class Templates :ITemplate,IDisposable
    {
        string FilePath = HttpContext.Current.Server.MapPath("~") + "/App_Data/Templates.xml";
        XDocument doc = null;
        /// <summary>
        /// Static, so writes from all instances in this process are serialized through the same
        /// object.
        /// </summary>
        static readonly object FileLock = new object();
        public Templates()
        {
            doc = XDocument.Load(FilePath);
        }
        public TemplateModel GetById(int id)
        {
            var query =( from d in doc.Descendants("Template")
                         where (int)d.Element("Id") == id
                         select new TemplateModel
                         {
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             Name = d.Element("Name").Value,
                             WebResourceId = (int)d.Element("WebResourceId"),
                             Content = d.Element("Content").Value,
                             TemplateImageName =d.Element("TemplateImageName").Value,
                             lstPageSections = (from s in  d.Elements("Sections").Elements("Section")
                              select new PageSections
                              {
                                 // Section Ids are stored as Guid text, as Save and Edit write
                                 // them, and are parsed back here; the sections come out in
                                 // document order.
                                 Id = new Guid( s.Element("Id").Value),
                                 Name = s.Element("Name").Value,
                                 SectionId =(int)s.Element("SectionId")
                              }).ToList()
                         });
            
            return query.FirstOrDefault();
        }
        public IEnumerable<TemplateModel> GetAllBySiteId(int SiteId)
        {
            // Unlike GetById, this leaves lstPageSections unfilled, and nothing is read until the
            // caller enumerates the result.
            var query = (from d in doc.Descendants("Template")
                         where (int)d.Element("SiteId") == SiteId
                         select new TemplateModel
                         {
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             Name = d.Element("Name").Value,
                             WebResourceId = (int)d.Element("WebResourceId"),
                             Content = d.Element("Content").Value,
                             TemplateImageName = d.Element("TemplateImageName").Value,
                        
                         });
            return query;
        }
        public int Save(TemplateModel page)
        {
            lock (FileLock)
            {
                // Loading the root from disk first means the Max below sees records that other
                // instances saved after this one loaded, so two writers in the process can't hand
                // out the same Id.
                doc.Root.ReplaceWith(XDocument.Load(FilePath).Root);
                var query = (from d in doc.Descendants("Template")
                             select new TemplateModel
                             {
                                 Id =(int)d.Element("Id")
                             });
                if (query.Count() > 0)
                    page.Id = query.Max(s => s.Id) + 1;
                else
                    page.Id = 1;

                // A Sections element is written even when the list is empty, because Edit looks it
                // up with Element("Sections") and adds its sections to it.
                XElement Sections = new XElement("Sections");
                foreach (var item in page.lstPageSections)
                {
                    XElement section = new XElement("Section",
                                     new XElement("Id", item.Id),
                                     new XElement("Name", item.Name),
                                     new XElement("SectionId", item.SectionId)
                                     );
                        Sections.Add(section);
                }
                XElement el = new XElement("Template",
                    new XElement("Id",page.Id),
                    new XElement("SiteId",page.SiteId),
                    new XElement("Name",page.Name),
                    new XElement("WebResourceId",page.WebResourceId),
                    new XElement("Content",page.Content),
                    new XElement("TemplateImageName",page.TemplateImageName),
                                     Sections
                               
                    );
                doc.Root.Add(el);
                // The write goes straight to disk; other open instances read their older in-memory
                // copy until their next write reloads the file.
                doc.Save(FilePath);
                return page.Id;
            }
        }
        public void Delete(int id)
        {
            lock (FileLock)
            {
                doc.Root.ReplaceWith(XDocument.Load(FilePath).Root);
                // Removes every Template element with this Id; an Id with no match still saves the
                // file, but the only changes written are those reloaded from disk.
                doc.Root.Elements("Template").Where(i => (int)i.Element("Id") == id).Remove();
                doc.Save(FilePath);
            }
        }
        public void Edit(TemplateModel page)
        {
            lock (FileLock)
            {
                doc.Root.ReplaceWith(XDocument.Load(FilePath).Root);
                var ele = doc.Root.Elements("Template").Where(i => (int)i.Element("Id") == page.Id).FirstOrDefault();
                // RemoveAll clears all the old sections and any attributes, and the list is then
                // rebuilt from page.lstPageSections, so the saved order follows that list.
                ele.Element("Sections").RemoveAll();

                foreach (var item in page.lstPageSections)
                {
                    XElement el = new XElement("Section", new XElement("Id", item.Id),
                                    new XElement("Name", item.Name),
                                    new XElement("SectionId", item.SectionId)
                                    );
                    ele.Element("Sections").Add(el);
                }
                // SetElementValue replaces each child's text; a null value removes that child
                // element instead.
                ele.SetElementValue("SiteId", page.SiteId);
                ele.SetElementValue("Content", page.Content);
                ele.SetElementValue("Name", page.Name);
                ele.SetElementValue("WebResourceId", page.WebResourceId);
                ele.SetElementValue("TemplateImageName", page.TemplateImageName);
                doc.Save(FilePath);
            }
        }
        public void Dispose()
        {
            // After Dispose the instance has no document, so any later call fails; a new instance
            // must be created to reload the file.
            doc = null;
        }
    }
}
