/*
 * Checks where modules sit on pages. Placements are found by id, by section, by page and by
 * reference, then edited and deleted. Content or a form is removed once the last placement using
 * it is gone.
 */
using System;
using System.Linq;
using NextCMS.Models;
using Xunit;

namespace NextCMS.Tests
{
    public class PageModulesTests : WebRoot
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets two new section Guids.
        /// </summary>
        readonly Guid main = Guid.NewGuid();
        readonly Guid side = Guid.NewGuid();

        [Fact]
        public void SavesReadsEditsAndDeletesPlacements()
        {
            IPageModule modules = Open<IPageModule>();
            modules.Save(new PageModuleModel { PageId = 1, SectionId = main, ModuleId = 1, DisplayOrder = 1 });
            modules.Save(new PageModuleModel { PageId = 1, SectionId = side, ModuleId = 1, DisplayOrder = 2 });
            modules.Save(new PageModuleModel { PageId = 2, SectionId = main, ModuleId = 1, DisplayOrder = 1 });

            IPageModule reread = Open<IPageModule>();
            Assert.Equal(side, reread.GetById(2).SectionId);
            Assert.Equal(new[] { 1 }, reread.GetById(1, main).Select(m => m.Id));
            // A Guid alone is expected to match placements in that section on every page, here ids
            // 1 and 3.
            Assert.Equal(new[] { 1, 3 }, reread.GetById(main).Select(m => m.Id));
            Assert.Equal(new[] { 1, 2 }, reread.GetByPageId(1).Select(m => m.Id));
            Assert.Equal(new[] { 2, 3 }, reread.GetByRefId(0, 1, 0, 1).Select(m => m.Id));
            Assert.Equal(3, reread.GetAll().Count());

            // Edit gets only Id, DisplayOrder and RefId. The reread expects those two values
            // changed and the stored SectionId kept.
            reread.Edit(new PageModuleModel { Id = 2, DisplayOrder = 5, RefId = 9 });
            PageModuleModel edited = Open<IPageModule>().GetById(2);
            Assert.Equal(5, edited.DisplayOrder);
            Assert.Equal(9, edited.RefId);
            Assert.Equal(side, edited.SectionId);

            reread.Delete(1);
            Assert.Null(Open<IPageModule>().GetById(1));
        }

        [Fact]
        public void DeleteRemovesWhatThePlacementAloneRefersTo()
        {
            int content = Open<IPageContent>().Save(new PageContentModel { LanguageId = 1, Content = "Shared" });
            int form = Open<IPageForm>().Save(new PageFormModel { LanguageId = 1, FormName = "Contact" });
            IPageModule modules = Open<IPageModule>();
            // Two placements share one content item. A third, on module 2 sub-module 1, refers to
            // the form.
            modules.Save(new PageModuleModel { PageId = 1, SectionId = main, ModuleId = 1, RefId = content });
            modules.Save(new PageModuleModel { PageId = 2, SectionId = main, ModuleId = 1, RefId = content });
            modules.Save(new PageModuleModel { PageId = 1, SectionId = side, ModuleId = 2, SubModuleId = 1, RefId = form });

            // Deleting placement 1 leaves the content because placement 2 still refers to it.
            // Deleting placement 2 then removes the content.
            modules.Delete(1);
            Assert.NotNull(Open<IPageContent>().GetById(content, 1));
            modules.Delete(2);
            Assert.Null(Open<IPageContent>().GetById(content, 1));

            // Deleting the form's only placement is expected to delete the form too, leaving no
            // placements.
            modules.Delete(3);
            Assert.Null(Open<IPageForm>().GetById(form, 1));
            Assert.Empty(Open<IPageModule>().GetAll());
        }
    }
}
