/*
 * Stores site language records as SiteLanguage elements in an XML file under App_Data, loading the
 * whole document once per instance in the constructor and answering every query from that
 * in-memory copy. The read methods project each element into a SiteLanguageModel with LINQ to XML.
 * Save, Delete and Edit change the in-memory tree and then write the entire document back to the
 * file. Because the document is read only at construction, changes written to the file by another
 * instance are not seen until a new instance is created.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Web;
using NextCMS.Models;

#endregion

namespace NextCMS.DataAccess.XMLDataAccess
{
    /// <summary>
    /// Data layer class for site languages management
    /// </summary>
    class SiteLanguages : ISiteLanguage, IDisposable
    {
        /// <summary>
        /// Element name used both to find records and to create new ones.
        /// </summary>
        string Descendants = "SiteLanguage";
        /// <summary>
        /// Static, so it is computed once when the type is first used; HttpContext.Current must
        /// exist at that moment, so the class has to be first touched during a web request.
        /// </summary>
        static string FilePath = HttpContext.Current.Server.MapPath("~") + "/App_Data/SiteLanguages.xml";

        /// <summary>
        /// In-memory tree shared by all methods; Dispose sets it to null, after which the instance
        /// cannot be used.
        /// </summary>
        XDocument doc = null;


        /// <summary>
		/// Default contstructor
		/// </summary>
        public SiteLanguages()
        {
            // Reads and parses the whole file; a missing or malformed file makes the constructor
            // throw.
            doc = XDocument.Load(FilePath);
        }

        /// <summary>
        /// Return specific site language by searching id
        /// </summary>
        /// <param name="Id">Site language id</param>
        /// <returns>SiteLanguageModel</returns>
        public SiteLanguageModel GetById(int Id)
        {
            // The explicit int conversion throws if any SiteLanguage element lacks an Id or holds
            // a non-numeric one, so one bad record breaks the whole lookup.
            var items = from d in doc.Descendants(Descendants)
                        where (int)d.Element("Id") == Id
                        select new SiteLanguageModel
                        {
                            // Id, SiteId, LangCode and LangName are required in every element;
                            // Direction is optional and becomes an empty string when absent.
                            Id = (int)d.Element("Id"),
                            SiteId = (int)d.Element("SiteId"),
                            LangCode = d.Element("LangCode").Value,
                            LangName = d.Element("LangName").Value,
                            Direction = (d.Element("Direction") != null ? d.Element("Direction").Value : "")
                        };

            // Returns null when nothing matches; if ids repeat, the first match in document order
            // wins.
            return items.FirstOrDefault<SiteLanguageModel>();

        }

        /// <summary>
        /// Return specific site language by searching specific language code
        /// </summary>
        /// <param name="LangCode">Language Code</param>
        /// <returns>Site langauge object</returns>
        public SiteLanguageModel GetByLangCode(string LangCode)
        {
            // Plain string equality, so the match is exact and case-sensitive.
            var items = from d in doc.Descendants(Descendants)
                        where d.Element("LangCode").Value == LangCode
                        select new SiteLanguageModel
                        {
                            Id = (int)d.Element("Id"),
                            SiteId = (int)d.Element("SiteId"),
                            LangCode = d.Element("LangCode").Value,
                            LangName = d.Element("LangName").Value,
                            Direction = (d.Element("Direction") != null ? d.Element("Direction").Value : "")
                        };

            return items.FirstOrDefault<SiteLanguageModel>();
        }


        /// <summary>
        /// Returns all the languages row for the specific site
        /// </summary>
        /// <param name="SiteId">Site id</param>
        /// <returns>Site languages, which are rows of query</returns>
        public IEnumerable<SiteLanguageModel> GetAllBySiteId(int SiteId)
        {
            var items = from d in doc.Descendants(Descendants)
                        where (int)d.Element("SiteId") == SiteId
                        select new SiteLanguageModel
                        {
                            Id = (int)d.Element("Id"),
                            SiteId = (int)d.Element("SiteId"),
                            LangCode = d.Element("LangCode").Value,
                            LangName = d.Element("LangName").Value,
                            Direction = (d.Element("Direction") != null ? d.Element("Direction").Value : "")
                        };

            // The query is deferred: it runs against the document only when the caller enumerates
            // it, so it reflects edits made before enumeration.
            return items;
        }


        /// <summary>
        /// Return all sitelanguages
        /// </summary>
        /// <returns>Site language object</returns>
        public IEnumerable<SiteLanguageModel> GetAll()
        {
            var items = from d in doc.Descendants(Descendants)

                        select new SiteLanguageModel
                        {
                            Id = (int)d.Element("Id"),
                            SiteId = (int)d.Element("SiteId"),
                            LangCode = d.Element("LangCode").Value,
                            LangName = d.Element("LangName").Value,
                            Direction = (d.Element("Direction") != null ? d.Element("Direction").Value : "")
                        };

            return items;
        }


        /// <summary>
        /// Save site language
        /// </summary>
        /// <param name="page">SiteLanguageModel object</param>
        /// <returns>New site language id</returns>
        public int Save(SiteLanguageModel page)
        {
            var items = from d in doc.Descendants(Descendants)

                        select new SiteLanguageModel
                        {
                            Id = (int)d.Element("Id"),
                        };

            // The new id is the current maximum plus one, e.g. ids 1, 4 and 7 give 8, and an empty
            // file gives 1. Deleting the highest id frees it for reuse: delete 8, save again, and
            // the new record gets 8.
            if (items.Count() > 0) page.Id = items.Max(s => s.Id) + 1;
            else page.Id = 1;

            // create the new SiteLanguage element
            XElement newLanguage = new XElement(Descendants,
                                  new XElement("Id", page.Id),
                                  new XElement("SiteId", page.SiteId),
                                  new XElement("LangCode", page.LangCode),
                                  new XElement("LangName", page.LangName),
                                  new XElement("Direction", page.Direction)
                              );

            // save elemnet
            doc.Root.Add(newLanguage);

            // save file
            doc.Save(FilePath);
            // The assigned id is also written into the caller's model.
            return page.Id;


        }


        /// <summary>
        /// Delete sites language
        /// </summary>
        /// <param name="id">Site language id</param>
        public void Delete(int id)
        {
            // Removes every direct child of the root with this id. The reads use Descendants, so
            // they also find nested elements, which this line does not touch. The file is saved
            // even when nothing matched.
            doc.Root.Elements(Descendants).Where(i => (int)i.Element("Id") == id).Remove();
            doc.Save(FilePath);
        }


        /// <summary>
        /// Edit Site language object
        /// </summary>
        /// <param name="page">Site language object</param>
        public void Edit(SiteLanguageModel page)
        {

            // page.Id must match a direct child of the root; otherwise x is null and the calls
            // below throw.
            XElement x = doc.Root.Elements(Descendants).Where(i => (int)i.Element("Id") == page.Id).FirstOrDefault();

            // SetElementValue adds a missing child and removes the child when the value is null.
            // For example, a null Direction deletes that element, and reads then return an empty
            // string for it.
            x.SetElementValue("SiteId", page.SiteId);
            x.SetElementValue("LangCode", page.LangCode);
            x.SetElementValue("LangName", page.LangName);
            x.SetElementValue("Direction", page.Direction);

            doc.Save(FilePath);

        }

        // dispose xdocuemnt
        public void Dispose()
        {
            // Only drops the reference. XDocument.Load has already read the file, so no file
            // handle is held here.
            doc = null;
        }
    }
}
