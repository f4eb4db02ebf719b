/*
 * Checks pages stored with one row per language. It covers the lookups, edits that change both the
 * page and its language row, and deletes that also drop rows from PageInfoByLanguage.xml.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NextCMS.Models;
using Xunit;

namespace NextCMS.Tests
{
    public class PagesTests : WebRoot
    {
        [Fact]
        public void SavesReadsEditsAndDeletesPages()
        {
            IPage pages = Open<IPage>();
            int home = pages.Save(new PageModel { SiteId = 1, FileName = "Home.aspx", LanguageId = 1, Title = "Home", MetaKeywords = "", MetaDescription = "" });
            // About names Home as its master page, which GetByMasterPageId later finds.
            int about = pages.Save(new PageModel { SiteId = 1, FileName = "About.aspx", LanguageId = 1, MasterPageId = home, Title = "About", MetaKeywords = "", MetaDescription = "" });

            IPage reread = Open<IPage>();
            Assert.Equal("About.aspx", reread.GetByPageId(about).FileName);
            PageModel aboutPage = reread.GetByPageIdLanguageId(about, 1);
            Assert.Equal("About", aboutPage.Title);
            // The PageLanguageId from the language lookup leads back to the same page through
            // GetByPageLanguageId.
            Assert.Equal(about, reread.GetByPageLanguageId(aboutPage.PageLanguageId).Id);
            Assert.Equal(about, reread.GetByMasterPageId(home).Single().Id);
            Assert.Equal(new[] { home, about }, reread.GetAllBySiteId(1).Select(p => p.Id));
            Assert.Equal(new[] { "Home", "About" }, reread.GetAllBySiteIdLanguageId(1, 1).Select(p => p.Title));
            // The name lookup ignores case, so home.aspx finds the stored Home.aspx.
            Assert.Equal(home, reread.GetPageByFileName("home.aspx", 1, 1).Id);

            aboutPage.FileName = "AboutUs.aspx";
            aboutPage.Title = "About us";
            // One Edit is expected to change FileName on the page and Title on its language 1 row.
            reread.Edit(aboutPage);
            IPage edited = Open<IPage>();
            Assert.Equal("AboutUs.aspx", edited.GetByPageId(about).FileName);
            Assert.Equal("About us", edited.GetByPageIdLanguageId(about, 1).Title);

            edited.Delete(about);
            Assert.Null(Open<IPage>().GetByPageId(about));
            // Reads the language rows file directly to confirm that only Home's row is left.
            XDocument rows = XDocument.Load(Path.Combine(Root, "App_Data", "PageInfoByLanguage.xml"));
            Assert.Equal(new[] { home }, rows.Root.Elements().Select(r => (int)r.Element("PageId")));
        }

        [Fact]
        public void EditAddsALanguageRowToAPageWithoutOne()
        {
            // Writes Pages.xml by hand with one page and no language row.
            File.WriteAllText(Path.Combine(Root, "App_Data", "Pages.xml"), "<Pages><Page><Id>1</Id><SiteId>1</SiteId><FileName>Bare.aspx</FileName></Page></Pages>");
            IPage pages = Open<IPage>();
            // Language 0 is expected to find the bare page, with PageLanguageId 0 because no row
            // exists.
            PageModel bare = pages.GetAllBySiteIdLanguageId(1, 0).Single();
            Assert.Equal(0, bare.PageLanguageId);

            // Editing with LanguageId 2 is expected to create that language row, so the page then
            // lists under language 2 with Title Bare.
            pages.Edit(new PageModel { Id = 1, FileName = "Bare.aspx", LanguageId = 2, Title = "Bare" });
            Assert.Equal("Bare", Open<IPage>().GetAllBySiteIdLanguageId(1, 2).Single().Title);
        }

        [Fact]
        public void GetPageByFileNameWithAnIdFindsOnlyOtherPages()
        {
            IPage pages = Open<IPage>();
            int home = pages.Save(new PageModel { SiteId = 1, FileName = "Home.aspx", LanguageId = 1, Title = "", MetaKeywords = "", MetaDescription = "" });
            int news = pages.Save(new PageModel { SiteId = 2, FileName = "News.aspx", LanguageId = 1, Title = "", MetaKeywords = "", MetaDescription = "" });
            // Given News's id, the lookup finds Home across sites by a name that differs only in
            // case.
            Assert.Equal(home, pages.GetPageByFileName("HOME.ASPX", news).Id);
            // Given Home's own id, the same name finds nothing, so the id marks a page to skip.
            Assert.Null(pages.GetPageByFileName("Home.aspx", home));
        }
    }
}
