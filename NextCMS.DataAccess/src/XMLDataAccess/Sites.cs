/*
 * Keeps site records in an XML file under the application's App_Data folder, loading the whole
 * file into memory when an instance is created. Read methods query every "Site" element and map
 * its Id, Name, Description and SystemDefined children into SiteModel objects. Write methods
 * change the in-memory document and then save the whole document back to the file. Each instance
 * holds its own copy, so an instance loaded earlier does not see changes saved through another
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Web;
using NextCMS.Models;

namespace NextCMS.DataAccess.XMLDataAccess
{
    class Sites : ISite, IDisposable
    {
        #region Private Members
        /// <summary>
        /// Loaded document shared by every method of this instance; set by the constructor and
        /// cleared by Dispose.
        /// </summary>
        XDocument doc = null;
        /// <summary>
        /// To Get path to file.
        /// </summary>
        private static string FilePath = HttpContext.Current.Server.MapPath("~") + "/App_Data/Sites.xml";
        #endregion Private Members

        #region Constructor

        /// <summary>
        /// Constructor to initialize XML Document
        /// </summary>
        public Sites()
        {
            doc = XDocument.Load(FilePath);
        }

        #endregion Constructor

        #region Public Methods

        #region GetAllSites
        public IEnumerable<SiteModel> GetAll()
        {
            // The query is deferred: it runs each time the result is enumerated, against whatever
            // the document holds at that time.
            var model = from d in doc.Descendants("Site")
                        select new SiteModel
                        {
                            Id = (int)d.Element("Id"),
                            Name = d.Element("Name").Value,
                            Description = d.Element("Description").Value,
                            SystemDefined = (bool)d.Element("SystemDefined")
                        };
            return model;
        }
        #endregion GetAllSites

        public SiteModel GetById(int Id)
        {
            var model = from d in doc.Descendants("Site")
                        where (int)d.Element("Id") == Id
                        select new SiteModel
                        {
                            Id = (int)d.Element("Id"),
                            Name = d.Element("Name").Value,
                            Description = d.Element("Description").Value,
                            SystemDefined = (bool)d.Element("SystemDefined")
                        };
            // Returns null when no site has the Id; if several share it, the first in document
            // order wins.
            return model.FirstOrDefault();
        }

        #region GetByName()
        /// <summary>
        /// Get a single site by specified Site-Name.
        /// </summary>
        /// <param name="SiteName">Site Name- unique for every site.</param>
        /// <returns>Matching site, or null if none is found.</returns>
        public SiteModel GetByName(string SiteName)
        {
            // Both sides are lower-cased, so "Home" matches "home"; a null SiteName throws once
            // the query runs.
            var model = from d in doc.Descendants("Site")
                        where d.Element("Name").Value.ToLower() == SiteName.ToLower()
                        select new SiteModel
                        {
                            Id = (int)d.Element("Id"),
                            Name = d.Element("Name").Value,
                            Description = d.Element("Description").Value,
                            SystemDefined = (bool)d.Element("SystemDefined")
                        };
            return model.FirstOrDefault();
        }
        #endregion GetByName()

        #region Save()
        /// <summary>
        /// Saves site to XML File
        /// </summary>
        /// <param name="page">Site Model Object</param>
        /// <returns>Returns ID of added site.</returns>
        public int Save(SiteModel page)
        {
            // The new Id is one more than the largest existing Id, not the count: Ids 1, 2 and 5
            // give 6, and a file with no sites gives 1.
            var getId = from d in doc.Descendants("Site")
                        select new SiteModel
                        {
                            Id = (int)d.Element("Id")
                        };

            if(getId.Count() > 0)
                page.Id = getId.Max(s => s.Id) + 1;
            else
                page.Id = 1;

            // The caller's model is changed in place, so it also carries the new Id afterwards.
            var newPage = new XElement("Site", new XElement("Id", page.Id), new XElement("Name", page.Name),
                new XElement("Description", page.Description), new XElement("SystemDefined", page.SystemDefined));

            // The new site is added as a direct child of the root element.
            this.doc.Root.Add(newPage);
            this.doc.Save(FilePath);

            return page.Id;
        }
        #endregion Save()

        #region Delete()
        /// <summary>
        /// Delete site based on Specified Id.
        /// </summary>
        /// <param name="id">ID of site to be deleted.</param>
        public void Delete(int id)
        {
            // Removes every root-level Site with the matching Id; with no match the document is
            // unchanged but is still saved.
            doc.Root.Elements("Site").Where(i => (int)i.Element("Id") == id).Remove();
            doc.Save(FilePath);
        }
        #endregion Delete()

        #region Edit()
        /// <summary>
        /// Save changes in existing site.
        /// </summary>
        /// <param name="page">Site Model</param>
        public void Edit(SiteModel page)
        {
            // With no matching Id, newPage is null and the next line throws before anything is
            // saved.
            XElement newPage = doc.Root.Elements("Site").Where(i => (int)i.Element("Id") == page.Id).FirstOrDefault();

            // SetElementValue replaces the child's value, adds the child if it is missing, or
            // removes it if the value is null; the Id is never changed here.
            newPage.SetElementValue("Name", page.Name);
            newPage.SetElementValue("Description", page.Description);
            newPage.SetElementValue("SystemDefined", page.SystemDefined);
            doc.Save(FilePath);
        }
        #endregion Edit()

        #region Dispose()
        /// <summary>
        /// Set XDocument to null.
        /// </summary>
        public void Dispose()
        {
            // After this, any further call on this instance fails because the document reference
            // is gone.
            this.doc = null;
        }
        #endregion Dispose()

        #endregion Public Methods
    }
}
