/*
 * Checks settings keyed by name and site id. GetByKey without a site reads SiteId 0.
 */
using System.Linq;
using NextCMS.Models;
using Xunit;

namespace NextCMS.Tests
{
    public class SiteSettingsTests : WebRoot
    {
        [Fact]
        public void SavesReadsEditsAndDeletesSettings()
        {
            ISiteSettings settings = Open<ISiteSettings>();
            int main = settings.Save(new SiteSettingsModel { SiteId = 0, Key = "Title", Value = "Main" });
            settings.Save(new SiteSettingsModel { SiteId = 2, Key = "Title", Value = "Shop" });

            ISiteSettings reread = Open<ISiteSettings>();
            Assert.Equal(2, reread.GetAll().Count());
            Assert.Equal("Main", reread.GetByKey("Title"));
            Assert.Equal("Shop", reread.GetByKey("Title", 2));

            // Edit takes key, value and site id rather than a model.
            reread.Edit("Title", "Home", 0);
            Assert.Equal("Home", Open<ISiteSettings>().GetByKey("Title"));

            reread.Delete(main);
            Assert.Equal(2, Open<ISiteSettings>().GetAll().Single().SiteId);
        }

        [Fact]
        public void KeyAndSiteMakeOneSetting()
        {
            ISiteSettings settings = Open<ISiteSettings>();
            // A key that was never saved reads as empty text, not null.
            Assert.Equal("", settings.GetByKey("Title"));
            settings.Save(new SiteSettingsModel { SiteId = 0, Key = "Title", Value = "Main" });
            // A second save with the same key and site is expected to return 0 and keep the first
            // value, Main.
            Assert.Equal(0, settings.Save(new SiteSettingsModel { SiteId = 0, Key = "Title", Value = "Other" }));
            Assert.Equal("Main", settings.GetAll().Single().Value);

            // Edit on a key and site with no setting yet is expected to create that setting.
            settings.Edit("Title", "Shop", 2);
            Assert.Equal("Shop", Open<ISiteSettings>().GetByKey("Title", 2));
        }
    }
}
