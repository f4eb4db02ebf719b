/*
 * Places a module on a page. PageId, the section Guid and DisplayOrder locate it, and RefId points
 * at the content or form it shows.
 */
using System;

namespace NextCMS.Models
{
    public class PageModuleModel
    {
        public int Id { get; set; }
        public int PageId { get; set; }
        public Guid SectionId { get; set; }
        public int ModuleId { get; set; }
        public int SubModuleId { get; set; }
        public int DisplayOrder { get; set; }
        public int RefId { get; set; }
    }
}
