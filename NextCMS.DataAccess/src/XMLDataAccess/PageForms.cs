/*
 * Stores page forms as PageForm elements in App_Data/Modules/PageForms.xml, loaded once in the
 * constructor and rewritten in full after every Save, Delete or Edit. Reads pass the raw XElements
 * to PageContactUsFormModel to build typed results, and writes ask the IForm itself to build or
 * update its element, so this class handles only ids, lookup and file I/O. The generic reads serve
 * only a T whose type name equals PageContactUsFormModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using NextCMS.Models;
using NextCMS.Models.Classes;

namespace NextCMS.DataAccess.XMLDataAccess
{
    partial class PageForms : IPageForm
    {
        string FilePath = System.Web.HttpContext.Current.Server.MapPath("~") + "/App_Data/Modules/PageForms.xml";
        XDocument doc = null;

        public PageForms()
        {
            doc = XDocument.Load(FilePath);
        }

        /// <summary>
        /// T is matched by its type Name string; the first PageForm with the id, or null if none,
        /// goes to model.GetById, and any other T gets default(T).
        /// </summary>
        public T GetById<T>(int id)
        {
            var result = from d in doc.Descendants("PageForm")
                         where (int)d.Element("Id") == id
                         select d;
            PageContactUsFormModel model = new PageContactUsFormModel();
            if (typeof(T).Name == model.GetType().Name)
            {
                return (T)(object)model.GetById(result.FirstOrDefault());
            }

            return default(T);
        }

    
        /// <summary>
        /// For any other T the new list stays empty; otherwise each object from model.GetAll is
        /// cast to T and added.
        /// </summary>
        public List<T> GetAll<T>()
        {
            var list = from d in doc.Descendants("PageForm")
                        select d;
            List<T> result = new List<T>();
            PageContactUsFormModel model = new PageContactUsFormModel();
            if (typeof(T).Name == model.GetType().Name)
            {
                foreach (var m in model.GetAll(list))
                {
                    result.Add((T)(object)m);
                }

            }

            return result;
        }

        public int Save(IForm page)
        {
            // Get Entries to generate ID
            var results = from d in doc.Descendants("PageForm")
                          select new PageFormModel()
                          {
                              Id = (int)d.Element("Id"),

                          };
            // Next id is the highest existing id plus one, e.g. ids 1, 2 and 7 give 8, or 1 with
            // no PageForm elements; deleting the highest id lets it be issued again.
            int n = 0;
            if (results.Count() > 0)
                n = results.Max(s => s.Id) + 1;
            else
                n = 1;

            // The id is set on the form before SaveElement is called with it, and the same value
            // is returned to the caller.
            page.Id = n;

           XElement el = page.SaveElement( page);
           

            doc.Root.Add(el);
            doc.Save(FilePath);
            return n;
        }

      
        public void Delete(int id)
        {
            // Removes every root-level PageForm with this id; with no match the file is still
            // rewritten unchanged.
            doc.Root.Elements("PageForm").Where(i => (int)i.Element("Id") == id).Remove();
            doc.Save(FilePath);
        }

         

        public void Edit(IForm page)
        {
            // Get the element to edit
            XElement el = doc.Root.Elements("PageForm").Where(i => (int)i.Element("Id") == page.Id).FirstOrDefault();
  
            // el is null when no root-level PageForm has page.Id and is passed to EditElement as
            // is; the file is saved only after EditElement returns.
            page.EditElement(page, el);
  
            doc.Save(FilePath);
        }

        public void Dispose()
        {
            doc = null;
        }


      

     
    }
}
