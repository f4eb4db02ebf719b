/*
 * Describes one language a site offers: its code, its name and its text Direction, such as ltr or
 * rtl.
 */
namespace NextCMS.Models
{
    public class SiteLanguageModel
    {
        public int Id { get; set; }
        public int SiteId { get; set; }
        public string LangCode { get; set; }
        public string LangName { get; set; }
        public string Direction { get; set; }
    }
}
