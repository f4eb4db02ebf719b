/*
 * Read-only lookup of modules, by id or as a full list; disposable.
 */
using System;
using System.Collections.Generic;

namespace NextCMS.Models
{
    public interface IModules : IDisposable
    {
        ModuleModel GetById(int id);
        IEnumerable<ModuleModel> GetAllModules();
    }
}
