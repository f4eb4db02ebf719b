/*
 * Keeps site resource records in one XML file under App_Data, each a SiteResource element with Id,
 * SiteId, Name and FolderName children. The constructor loads the whole file into memory once. The
 * readers query that copy, while Save, Edit and Delete change it and write the whole document
 * back. Delete also removes the resource's folder under Templates before it drops the record, so a
 * failed folder delete leaves the record in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using NextCMS.Models;

namespace NextCMS.DataAccess.XMLDataAccess
{
    internal class SiteResources:ISiteResource,IDisposable
    {
        /// <summary>
        /// Static, so the path is worked out once, on the type's first use, and that first use must
        /// happen inside a web request because it reads HttpContext.Current.
        /// </summary>
        static string FilePath = HttpContext.Current.Server.MapPath("~") + "/App_Data/SiteResources.xml";
        string Descendants = "SiteResource";
        XDocument doc =null;

        public SiteResources()
        {
            doc = XDocument.Load(FilePath);
        }
        public SiteResourceModel GetById(int Id)
        {
         // An (int) cast on a missing child element throws, so every SiteResource element needs
         // its Id and SiteId children; returns null when no Id matches.
         var model = (from d in doc.Descendants(Descendants)
                     where (int)d.Element("Id") == Id
                     select new SiteResourceModel
                     {
                         Id = (int)d.Element("Id"),
                         SiteId = (int)d.Element("SiteId"),
                         Name = d.Element("Name").Value,
                         FolderName = d.Element("FolderName").Value
                     });

         return model.FirstOrDefault();
        }
        public IEnumerable<SiteResourceModel> GetAllBySiteId(int SiteId)
        {
            // The query is deferred: the XML is walked and the models are built each time the
            // caller enumerates the result, against this instance's document.
            var model = (from d in doc.Descendants(Descendants)
                         where (int)d.Element("SiteId") == SiteId
                         select new SiteResourceModel
                         {
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             Name = d.Element("Name").Value,
                             FolderName = d.Element("FolderName").Value
                         });

            return model;
        }
        public IEnumerable<SiteResourceModel> GetAll()
        {
            var model = (from d in doc.Descendants(Descendants)
                        
                         select new SiteResourceModel
                         {
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             Name = d.Element("Name").Value,
                             FolderName = d.Element("FolderName").Value
                         });

            return model;
        }
        public int Save(SiteResourceModel page)
        {
            var query = (from d in doc.Descendants(Descendants)
                         select new SiteResourceModel
                         {
                             Id = (int)d.Element("Id")
                         });
            // The next Id is the highest stored Id plus one: Ids 3 and 7 give 8, and an empty file
            // gives 1, so deleting the highest record lets its Id be handed out again.
            if (query.Count() > 0)
                page.Id = query.Max(s => s.Id) + 1;
            else
                page.Id = 1;

            XElement el = new XElement(Descendants,
                new XElement("Id",page.Id),
                new XElement("SiteId",page.SiteId),
                new XElement("Name",page.Name),
                new XElement("FolderName",page.FolderName)
                
                
                );
            doc.Root.Add(el);
            doc.Save(FilePath);
            return page.Id;
        }
        public void Delete(int id)
        {
            var data = GetById(id);
            // basePath is made absolute and given exactly one trailing separator, so the prefix
            // test below can't match a sibling folder such as TemplatesOld.
            string basePath = System.IO.Path.GetFullPath(HttpContext.Current.Server.MapPath("~") + "/Templates/");
            basePath = basePath.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            string folderPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(basePath, data.FolderName));
            // With basePath ...\Templates\, FolderName Blue resolves to ...\Templates\Blue and
            // passes. ..\App_Data resolves outside and fails the prefix test. An empty name
            // resolves to basePath itself and fails the length test, so the Templates folder
            // itself is never deleted.
            if (!folderPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) || folderPath.Length <= basePath.Length)
                throw new InvalidOperationException("The resource folder name does not refer to a folder inside the Templates folder.");
            System.IO.Directory.Delete(folderPath,true);
            doc.Root.Elements(Descendants).Where(i => (int)i.Element("Id") == id).Remove();
            doc.Save(FilePath);
        }
        public void Edit(SiteResourceModel page)
        {
            var ele = doc.Root.Elements(Descendants).Where(i => (int)i.Element("Id") == page.Id).FirstOrDefault();
            ele.SetElementValue("SiteId", page.SiteId);
            ele.SetElementValue("Name", page.Name);
            ele.SetElementValue("FolderName", page.FolderName);
            doc.Save(FilePath);
        }
        public void Dispose()
        {
            doc = null;
        }
    }
}
