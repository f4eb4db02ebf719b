/*
 * Checks site resources. Deleting a resource also removes its folder under Templates, and a
 * FolderName outside Templates makes Delete throw and keep the record.
 */
using System;
using System.IO;
using System.Linq;
using NextCMS.Models;
using Xunit;

namespace NextCMS.Tests
{
    public class SiteResourcesTests : WebRoot
    {
        [Fact]
        public void SavesReadsEditsAndDeletesResources()
        {
            ISiteResource resources = Open<ISiteResource>();
            int blue = resources.Save(new SiteResourceModel { SiteId = 1, Name = "Blue", FolderName = "blue" });
            resources.Save(new SiteResourceModel { SiteId = 2, Name = "Red", FolderName = "red" });

            ISiteResource reread = Open<ISiteResource>();
            Assert.Equal("blue", reread.GetById(blue).FolderName);
            Assert.Equal("Red", reread.GetAllBySiteId(2).Single().Name);
            Assert.Equal(2, reread.GetAll().Count());

            reread.Edit(new SiteResourceModel { Id = blue, SiteId = 1, Name = "Navy", FolderName = "navy" });
            Assert.Equal("Navy", Open<ISiteResource>().GetById(blue).Name);

            string folder = Path.Combine(Root, "Templates", "navy");
            // A nested css folder shows that Delete removes a folder together with its contents.
            Directory.CreateDirectory(Path.Combine(folder, "css"));
            reread.Delete(blue);
            Assert.False(Directory.Exists(folder));
            Assert.Null(Open<ISiteResource>().GetById(blue));
        }

        [Fact]
        public void DeleteRefusesAFolderThatIsNotInsideTemplates()
        {
            Directory.CreateDirectory(Path.Combine(Root, "Templates"));
            ISiteResource resources = Open<ISiteResource>();
            // A folder that climbs out with .. must be refused, and so must an empty folder name.
            foreach (string folder in new[] { "../App_Data/Modules", "" })
            {
                int id = resources.Save(new SiteResourceModel { SiteId = 1, Name = "Bad", FolderName = folder });
                Assert.Throws<InvalidOperationException>(() => resources.Delete(id));
                Assert.NotNull(Open<ISiteResource>().GetById(id));
            }
            // Templates must still exist after both refused deletes.
            Assert.True(Directory.Exists(Path.Combine(Root, "Templates")));
        }
    }
}
