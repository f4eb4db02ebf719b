/*
 * Describes a site by name and description, with a SystemDefined flag.
 */
namespace NextCMS.Models
{
    public class SiteModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool SystemDefined { get; set; }
    }
}
