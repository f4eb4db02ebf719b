/*
 * Carries one piece of page content in one language. IsGeneral marks content that the
 * general-content lookup returns.
 */
namespace NextCMS.Models
{
    public class PageContentModel
    {
        public int Id { get; set; }
        public int LanguageId { get; set; }
        public string Name { get; set; }
        public string Content { get; set; }
        public bool IsGeneral { get; set; }
    }
}
