/*
 * Contract for placing modules on pages, where entries are found by their own id, by page, by
 * section Guid, by page and section together, or by a reference id with module, submodule and id.
 */
using System;
using System.Collections.Generic;

namespace NextCMS.Models
{
    public interface IPageModule : IDisposable
    {
        PageModuleModel GetById(int id);
        IEnumerable<PageModuleModel> GetById(int pageId, Guid sectionId);
        IEnumerable<PageModuleModel> GetByRefId(int refId, int ModuleId, int SubModuleId, int Id);
        IEnumerable<PageModuleModel> GetByPageId(int pageId);
        IEnumerable<PageModuleModel> GetById(Guid sectionId);
        IEnumerable<PageModuleModel> GetAll();
        void Save(PageModuleModel page);
        void Delete(int id);
        void Edit(PageModuleModel page);
    }
}
