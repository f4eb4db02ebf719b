/*
 * Implements IPageForm for the SQL Server data access layer, with generic form lookups typed by T
 * and PageFormModel lookups scoped by a language id. Every member, Dispose included, throws
 * NotImplementedException, so any call through this class fails, and a using block around an
 * instance throws when it ends.
 */
using System;
using System.Collections.Generic;
using NextCMS.Models;
using System.Data.SqlClient;

namespace NextCMS.DataAccess.MSSQLDataAccess
{
    class PageForms : IPageForm
    {
        public T GetById<T>(int id)
        {
            throw new NotImplementedException();
        }

        public List<T> GetAll<T>()
        {
            throw new NotImplementedException();
        }

        public int Save(IForm page)
        {
            throw new NotImplementedException();
        }


        public void Delete(int id)
        {
            throw new NotImplementedException();
        }

        public void Edit(IForm page)
        {
            throw new NotImplementedException();
        }

        public PageFormModel GetById(int id, int LanguageId)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<PageFormModel> GetAll(int LanguageId)
        {
            throw new NotImplementedException();
        }

        public int Save(PageFormModel page)
        {
            throw new NotImplementedException();
        }

        public void Edit(PageFormModel page)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
