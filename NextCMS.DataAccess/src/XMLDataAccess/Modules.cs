/*
 * Reads module definitions from App_Data/Modules.xml under the site root, loading the file once in
 * the constructor and answering each query from that in-memory XDocument. GetById builds a full
 * ModuleModel with optional Type and Settings and its SubModule list, while GetAllModules fills
 * only Id, Code and Name for every Module element at any depth. Nothing is written back, and
 * Dispose only drops the document reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NextCMS.Models;
using System.Web;

namespace NextCMS.DataAccess.XMLDataAccess
{
    class Modules : IModules
    {
        /// <summary>
        /// Resolved when the instance is created, so construction needs a live HttpContext.Current
        /// and fails outside an ASP.NET request.
        /// </summary>
        string FilePath = System.Web.HttpContext.Current.Server.MapPath("~") + "/App_Data/Modules.xml";
        string Descendants = "Module";
        XDocument doc = null;

        public Modules()
        {
            doc = XDocument.Load(FilePath);
        }

        public ModuleModel GetById(int id)
        {
            // Id, Code and Name are required: a missing Id makes the int cast throw, and a missing
            // Code or Name throws on .Value, while Type and Settings fall back to an empty string.
            var result = from d in doc.Descendants(Descendants)
                         where (int)d.Element("Id") == id
                         select new ModuleModel()
                         {
                             Id = (int)d.Element("Id"),
                             Code = d.Element("Code").Value,
                             Name = d.Element("Name").Value,
                             Type = d.Element("Type") != null ? d.Element("Type").Value : "",
                             Settings = d.Element("Settings") != null ? d.Element("Settings").Value : "",
                             SubModules = d.Elements("SubModules").Elements("SubModule").Select(s => new SubModule()
                             {
                                 Id = (int)s.Element("Id"),
                                 Code = s.Element("Code").Value,
                                 Name = s.Element("Name").Value,
                                 Type = s.Element("Type") != null ? s.Element("Type").Value : "",
                                 Settings = s.Element("Settings") != null ? s.Element("Settings").Value : ""
                             }).ToList()

                         };


            // Returns null when no Module has the id; with duplicate ids the first in document
            // order wins.
            return result.FirstOrDefault();
        }

        public IEnumerable<ModuleModel> GetAllModules()
        {
            // Deferred query that runs again on each enumeration; Type, Settings and SubModules
            // keep their ModuleModel defaults.
            var result = from d in doc.Descendants(Descendants)
                         select new ModuleModel()
                         {
                             Id = (int)d.Element("Id"),
                             Code = d.Element("Code").Value,
                             Name = d.Element("Name").Value
                         };
            return result;
        }

        public void Dispose()
        {
            // Any later query on this instance throws NullReferenceException.
            doc = null;
        }    
    }
}
