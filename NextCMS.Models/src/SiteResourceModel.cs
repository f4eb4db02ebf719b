/*
 * Names a site resource and the folder under Templates that holds its files.
 */
namespace NextCMS.Models
{
    public class SiteResourceModel
    {
        public int Id { get; set; }
        public int SiteId { get; set; }
        public string Name { get; set; }
        public string FolderName { get; set; }
    }
}
