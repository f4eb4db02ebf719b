/*
 * Contracts for forms mapped to XML, where each IForm builds its own XElement for saving and
 * updates a given node for editing, while IPageForm reads forms generically by type or per
 * language.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace NextCMS.Models
{
    public interface IForm
    {
        int Id { get; set; }
        XElement SaveElement(IForm page);
        XElement EditElement(IForm page, XElement node);
    }
    public interface IPageForm : IDisposable
    {
        
        T GetById<T>(int id);
        List<T> GetAll<T>();
        int Save(IForm page);
        void Delete(int id);
        void Edit(IForm page);
        PageFormModel GetById(int id, int LanguageId);
        IEnumerable<PageFormModel> GetAll(int LanguageId);
        int Save(PageFormModel page);
        void Edit(PageFormModel page);
    }
}
