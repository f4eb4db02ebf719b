/*
 * Checks the site store. It covers ids handed out in save order, lookup by id and by name in any
 * case, edit and delete, and the next id after a delete.
 */
using System.Linq;
using NextCMS.Models;
using Xunit;

namespace NextCMS.Tests
{
    public class SitesTests : WebRoot
    {
        [Fact]
        public void SavesReadsEditsAndDeletesSites()
        {
            ISite sites = Open<ISite>();
            // The first site gets Id 1 and the next gets Id 2.
            Assert.Equal(1, sites.Save(new SiteModel { Name = "Main", Description = "First" }));
            Assert.Equal(2, sites.Save(new SiteModel { Name = "Shop", Description = "Second", SystemDefined = true }));

            Assert.Equal(new[] { "Main", "Shop" }, sites.GetAll().Select(s => s.Name));
            Assert.True(sites.GetById(2).SystemDefined);
            // GetByName matches SHOP to Shop, ignoring case.
            Assert.Equal(2, sites.GetByName("SHOP").Id);

            sites.Edit(new SiteModel { Id = 1, Name = "Home", Description = "Edited" });
            SiteModel edited = Open<ISite>().GetById(1);
            Assert.Equal("Home", edited.Name);
            Assert.Equal("Edited", edited.Description);

            sites.Delete(1);
            Assert.Null(Open<ISite>().GetById(1));
            // sites was opened before the delete and still sees the result: one site.
            Assert.Single(sites.GetAll());
        }

        [Fact]
        public void SaveAfterDeletingAMiddleSiteTakesTheHighestIdPlusOne()
        {
            ISite sites = Open<ISite>();
            foreach (string name in new[] { "A", "B", "C" })
                sites.Save(new SiteModel { Name = name, Description = "" });
            sites.Delete(2);
            // Sites 1 and 3 remain, so the next id is the highest, 3, plus 1, which is 4. Id 2 is
            // not reused.
            Assert.Equal(4, sites.Save(new SiteModel { Name = "D", Description = "" }));
        }
    }
}
