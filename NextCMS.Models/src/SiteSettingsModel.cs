/*
 * Holds one key and value setting for a site. A Key and a SiteId together name at most one
 * setting.
 */
namespace NextCMS.Models
{
    public class SiteSettingsModel
    {
        public int Id { get; set; }
        public int SiteId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
