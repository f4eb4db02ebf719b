using System.Linq;
using NextCMS.DataAccess;
using NextCMS.Models;
using Xunit;

namespace NextCMS.Tests
{
    public class SitesTests : WebRoot
    {
        [Fact]
        public void SavesReadsEditsAndDeletesSites()
        {
            ISite sites = (ISite)Entities.CreateInstance<ISite>();
            Assert.Equal(1, sites.Save(new SiteModel { Name = "Main", Description = "First" }));
            Assert.Equal(2, sites.Save(new SiteModel { Name = "Shop", Description = "Second", SystemDefined = true }));

            Assert.Equal(new[] { "Main", "Shop" }, sites.GetAll().Select(s => s.Name));
            Assert.True(sites.GetById(2).SystemDefined);
            Assert.Equal(2, sites.GetByName("SHOP").Id);

            sites.Edit(new SiteModel { Id = 1, Name = "Home", Description = "Edited" });
            SiteModel edited = ((ISite)Entities.CreateInstance<ISite>()).GetById(1);
            Assert.Equal("Home", edited.Name);
            Assert.Equal("Edited", edited.Description);

            sites.Delete(1);
            Assert.Null(((ISite)Entities.CreateInstance<ISite>()).GetById(1));
            Assert.Single(sites.GetAll());
        }
    }
}
