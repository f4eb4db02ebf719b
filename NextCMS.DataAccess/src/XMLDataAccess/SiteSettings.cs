/*
 * Keeps key/value settings per site in App_Data/SiteSettings.xml, each SiteSetting holding Id,
 * SiteId, Key and Value, so one key can carry a different value for each site. The file is loaded
 * once per instance; lookups filter by Key and SiteId, the one-argument GetByKey fixed to SiteId
 * 0, and return an empty string when nothing matches. Save refuses a duplicate key for the same
 * site, Edit updates the Value or falls back to Save to insert, and every write rewrites the whole
 * file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using NextCMS.Models;
using System.Xml.Linq;
// Filesystem Settings Functionality Changed - Works with sub sites as well

namespace NextCMS.DataAccess.XMLDataAccess
{
    class SiteSettings : ISiteSettings
    {
        /// <summary>
        /// Static, so the path is computed once when the type is first used; that first use must
        /// come during a request with HttpContext.Current set, or the type initializer throws.
        /// </summary>
        static string FilePath = System.Web.HttpContext.Current.Server.MapPath("~") + "/App_Data/SiteSettings.xml";
        XDocument doc = null;

        public SiteSettings()
        {
            doc = XDocument.Load(FilePath);
        }

        public IEnumerable<SiteSettingsModel> GetAll()
        {
            // Deferred query run on each enumeration; every SiteSetting needs all four child
            // elements or the casts and .Value calls throw.
            var result = from d in doc.Descendants("SiteSetting")
                         select new SiteSettingsModel()
                         {
                             Id = (int)d.Element("Id"),
                             SiteId = (int)d.Element("SiteId"),
                             Key = d.Element("Key").Value,
                             Value = d.Element("Value").Value

                         };
            return result;
        }

        public string GetByKey(string Key)
        {
            // Default is to use Siteid 0 - Main Site
            var result = from d in doc.Descendants("SiteSetting")
                         where d.Element("Key").Value == Key && (int)d.Element("SiteId") == 0
                         select new
                         {
                             Value = d.Element("Value").Value
                         };

            // A missing key gives "" rather than null, so an absent key looks like one stored with
            // an empty Value; with duplicates the first in document order is returned.
            if (result.FirstOrDefault() == null)
                return "";
            else
                return result.FirstOrDefault().Value;
        }
        public string GetByKey(string Key, int SiteId)
        {
            var result = from d in doc.Descendants("SiteSetting")
                         where d.Element("Key").Value == Key && (int)d.Element("SiteId") == SiteId
                         select new
                         {
                             Value = d.Element("Value").Value
                         };

            // No fallback to site 0 happens here, e.g. a key stored only for SiteId 0 returns ""
            // when asked for SiteId 3.
            if (result.FirstOrDefault() == null)
                return "";
            else
                return result.FirstOrDefault().Value;
        }

        public int Save(SiteSettingsModel page)
        {
            // Check if key exists
            var results = from d in doc.Descendants("SiteSetting")
                          select new SiteSettingsModel()
                          {
                              Id = (int)d.Element("Id"),
                              SiteId = (int)d.Element("SiteId"),
                              Key = d.Element("Key").Value,
                              Value = d.Element("Value").Value
                          };
            // Returns 0 without writing when the same Key already exists for the same SiteId;
            // issued ids start at 1, so 0 marks a rejected insert.
            if (results.Where(c => c.Key == page.Key && c.SiteId == page.SiteId).FirstOrDefault() != null)
                return 0;

            // Get Entries to generate ID
            if (results.Count() > 0)
                page.Id = results.Max(s => s.Id) + 1;
            else
                page.Id = 1;

            // page.Id was just set to the highest id across all sites plus one, e.g. ids 3 and 5
            // give 6, or 1 for an empty file, and the element uses the four child names the
            // readers parse.
            XElement el = new XElement("SiteSetting",
                 new XElement("Id", page.Id),
                 new XElement("SiteId", page.SiteId),
                 new XElement("Key", page.Key),
                 new XElement("Value", page.Value)
              );

            doc.Root.Add(el);
            doc.Save(FilePath);
            return page.Id;
        }
        public void Delete(int id)
        {
            // Removes every root-level SiteSetting with this id and rewrites the file even when
            // nothing matched.
            doc.Root.Elements("SiteSetting").Where(i => (int)i.Element("Id") == id).Remove();
            doc.Save(FilePath);
        }

        public void Edit(string Key, string Value, int SiteId)
        {
            // Get the element to edit
            XElement el = doc.Root.Elements("SiteSetting").Where(i => i.Element("Key").Value == Key && (int)i.Element("SiteId") == SiteId).FirstOrDefault();
            // With no setting for this Key and SiteId a new one is inserted through Save, which
            // assigns the id and writes the file itself.
            if (el == null)
            {
                // Create Value
                SiteSettingsModel page = new SiteSettingsModel();
                page.Key = Key;
                page.Value = Value;
                page.SiteId = SiteId;
                Save(page);
            }
            else
            {
                // Replaces only the Value child; Id, SiteId and Key stay as they are.
                el.SetElementValue("Value", Value);
                doc.Save(FilePath);
            }
        }

        public void Dispose()
        {
            // Later calls on this instance throw NullReferenceException.
            doc = null;
        }
    }
}
