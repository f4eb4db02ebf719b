/*
 * Checks templates with their section lists. Two stores opened at the same time must keep each
 * other's templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NextCMS.Models;
using Xunit;

namespace NextCMS.Tests
{
    public class TemplatesTests : WebRoot
    {
        [Fact]
        public void SavesReadsEditsAndDeletesTemplates()
        {
            var header = new PageSections { Id = Guid.NewGuid(), Name = "Header", SectionId = 1 };
            var body = new PageSections { Id = Guid.NewGuid(), Name = "Body", SectionId = 2 };
            var footer = new PageSections { Id = Guid.NewGuid(), Name = "Footer", SectionId = 3 };
            ITemplate templates = Open<ITemplate>();
            // The two sections are saved in the order Header, Body.
            int id = templates.Save(new TemplateModel { SiteId = 1, Name = "Plain", WebResourceId = 4, Content = "body", TemplateImageName = "plain.png", lstPageSections = new List<PageSections> { header, body } });

            TemplateModel saved = Open<ITemplate>().GetById(id);
            Assert.Equal(4, saved.WebResourceId);
            // The section Guids and numbers come back in saved order.
            Assert.Equal(new[] { header.Id, body.Id }, saved.lstPageSections.Select(s => s.Id));
            Assert.Equal(new[] { 1, 2 }, saved.lstPageSections.Select(s => s.SectionId));
            Assert.Equal("Plain", templates.GetAllBySiteId(1).Single().Name);

            // Only Footer is passed, and the reread expects Footer alone, so an edit replaces the
            // whole section list.
            templates.Edit(new TemplateModel { Id = id, SiteId = 1, Name = "Edited", WebResourceId = 4, Content = "body", TemplateImageName = "plain.png", lstPageSections = new List<PageSections> { footer } });
            TemplateModel edited = Open<ITemplate>().GetById(id);
            Assert.Equal("Edited", edited.Name);
            Assert.Equal("Footer", edited.lstPageSections.Single().Name);

            templates.Delete(id);
            Assert.Null(Open<ITemplate>().GetById(id));
        }

        [Fact]
        public void StoresOpenedTogetherKeepEachOthersTemplates()
        {
            // Both stores are open before either writes, and later writes must not lose the other
            // store's template.
            ITemplate first = Open<ITemplate>();
            ITemplate second = Open<ITemplate>();
            var plain = new TemplateModel { SiteId = 1, Name = "Plain", Content = "", TemplateImageName = "", lstPageSections = new List<PageSections>() };
            int plainId = first.Save(plain);
            // The second store must hand out a new id, even though it was opened before the first
            // save.
            int wideId = second.Save(new TemplateModel { SiteId = 1, Name = "Wide", Content = "", TemplateImageName = "", lstPageSections = new List<PageSections>() });
            plain.Name = "Edited";
            // This edit runs after Wide was saved, and it must keep Wide.
            first.Edit(plain);

            Assert.NotEqual(plainId, wideId);
            // Both templates are expected in save order, with the edit applied.
            Assert.Equal(new[] { "Edited", "Wide" }, Open<ITemplate>().GetAllBySiteId(1).Select(t => t.Name));
        }
    }
}
