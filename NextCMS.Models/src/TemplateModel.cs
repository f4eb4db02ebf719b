/*
 * Describes a page template, its resource and image, and its ordered sections. Each section has a
 * Guid Id, a name and a numeric SectionId. Section order survives a save, and an edit replaces the
 * whole list.
 */
using System;
using System.Collections.Generic;

namespace NextCMS.Models
{
    public class TemplateModel
    {
        public int Id { get; set; }
        public int SiteId { get; set; }
        public string Name { get; set; }
        public int WebResourceId { get; set; }
        public string Content { get; set; }
        public string TemplateImageName { get; set; }
        public List<PageSections> lstPageSections { get; set; }
    }

    public class PageSections
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int SectionId { get; set; }
    }
}
