/*
 * Maps a requested model interface type to a new XML-backed data access object, choosing by the
 * type's full name string. The result is typed as Object, so callers cast it to the interface they
 * asked for. A type whose full name matches none of the cases yields default(T).
 */
using System;
using NextCMS.Models;

namespace NextCMS.DataAccess
{
    public class Entities
    {
        /// <summary>
        /// Create the instance based on the requested interface type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static Object CreateInstance<T>()
        {
            Type t = typeof(T);
            // Matching is on the exact namespace-qualified name, so any other interface, including
            // one with the same short name in another namespace, falls through to the end.
            switch (t.FullName)
            {
                case "NextCMS.Models.ISite":
                    return new DataAccess.XMLDataAccess.Sites();
                case "NextCMS.Models.ITemplate":
                    return new DataAccess.XMLDataAccess.Templates();
                case "NextCMS.Models.IModules":
                    return new DataAccess.XMLDataAccess.Modules();
                case "NextCMS.Models.IPageContent":
                    return new DataAccess.XMLDataAccess.PageContents();
                case "NextCMS.Models.IPageForm":
                    return new DataAccess.XMLDataAccess.PageForms();
                case "NextCMS.Models.IPage":
                    return new DataAccess.XMLDataAccess.Pages();
                case "NextCMS.Models.IPageModule":
                    return new DataAccess.XMLDataAccess.PageModules();
                case "NextCMS.Models.ISiteSettings":
                    return new DataAccess.XMLDataAccess.SiteSettings();
                case "NextCMS.Models.ISiteLanguage":
                    return new DataAccess.XMLDataAccess.SiteLanguages();
                case "NextCMS.Models.ISiteResource":
                    return new DataAccess.XMLDataAccess.SiteResources();
            }
            // For an interface T this is null.
            return default(T);
        }
    }
}
