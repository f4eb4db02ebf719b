/*
 * Takes content through save, reload, edit and delete in two languages. The store is reopened
 * after each write so every check reads stored data.
 */
using System.Linq;
using NextCMS.Models;
using Xunit;

namespace NextCMS.Tests
{
    public class PageContentsTests : WebRoot
    {
        [Fact]
        public void SavesReadsEditsAndDeletesContentInLanguages()
        {
            IPageContent contents = Open<IPageContent>();
            int id = contents.Save(new PageContentModel { LanguageId = 1, Content = "Hello", IsGeneral = true });
            Assert.Equal(1, id);
            // Saving with an existing Id adds a second language under that Id and returns the same
            // Id.
            Assert.Equal(id, contents.Save(new PageContentModel { Id = id, LanguageId = 2, Name = "Hallo", Content = "Hallo" }));
            int side = contents.Save(new PageContentModel { LanguageId = 1, Name = "Side", Content = "Aside" });

            IPageContent reread = Open<IPageContent>();
            // No Name was given for language 1, so the store is expected to fill in Content plus
            // the Id, here Content 1.
            Assert.Equal("Content 1", reread.GetById(id, 1).Name);
            Assert.Equal("Hallo", reread.GetById(id, 2).Content);
            Assert.Equal(new[] { id, side }, reread.GetAll(1).Select(c => c.Id));
            Assert.Equal(id, reread.GetGeneralContents(1).Single().Id);

            reread.Edit(new PageContentModel { Id = id, LanguageId = 2, Name = "Hallo", Content = "Guten Tag" });
            Assert.Equal("Guten Tag", Open<IPageContent>().GetById(id, 2).Content);

            // One delete is expected to drop every language of the content and leave the Side
            // content in place.
            reread.Delete(id);
            IPageContent after = Open<IPageContent>();
            Assert.Null(after.GetById(id, 1));
            Assert.Null(after.GetById(id, 2));
            Assert.Equal(side, after.GetAll(1).Single().Id);
        }
    }
}
