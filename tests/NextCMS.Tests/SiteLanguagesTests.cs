/*
 * Saves three languages across two sites. It then checks lookups by id, by code and by site, one
 * edit and one delete, reopening the store after each write.
 */
using System.Linq;
using NextCMS.Models;
using Xunit;

namespace NextCMS.Tests
{
    public class SiteLanguagesTests : WebRoot
    {
        [Fact]
        public void SavesReadsEditsAndDeletesLanguages()
        {
            ISiteLanguage languages = Open<ISiteLanguage>();
            languages.Save(new SiteLanguageModel { SiteId = 1, LangCode = "en", LangName = "English", Direction = "ltr" });
            int de = languages.Save(new SiteLanguageModel { SiteId = 1, LangCode = "de", LangName = "German", Direction = "ltr" });
            languages.Save(new SiteLanguageModel { SiteId = 2, LangCode = "ar", LangName = "Arabic", Direction = "rtl" });

            ISiteLanguage reread = Open<ISiteLanguage>();
            Assert.Equal(3, reread.GetAll().Count());
            Assert.Equal("de", reread.GetById(de).LangCode);
            // GetByLangCode takes only a code. ar is used once, so the match is the Arabic row.
            Assert.Equal("rtl", reread.GetByLangCode("ar").Direction);
            // A site's languages come back in save order and leave out the other site's.
            Assert.Equal(new[] { "en", "de" }, reread.GetAllBySiteId(1).Select(l => l.LangCode));

            reread.Edit(new SiteLanguageModel { Id = de, SiteId = 1, LangCode = "de", LangName = "Deutsch", Direction = "ltr" });
            Assert.Equal("Deutsch", Open<ISiteLanguage>().GetById(de).LangName);

            reread.Delete(de);
            Assert.Null(Open<ISiteLanguage>().GetById(de));
        }
    }
}
