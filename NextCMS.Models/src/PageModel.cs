/*
 * Joins a page with one language row for it. Id names the page, PageLanguageId names the row
 * holding Title and the meta fields, and MasterPageId holds another page's Id.
 */
namespace NextCMS.Models
{
    public class PageModel
    {
        public int Id { get; set; }
        public int SiteId { get; set; }
        public string FileName { get; set; }
        public int LanguageId { get; set; }
        public int PageLanguageId { get; set; }
        public int MasterPageId { get; set; }
        public string Title { get; set; }
        public string MetaKeywords { get; set; }
        public string MetaDescription { get; set; }
    }
}
