/*
 * Carries one language's version of a page form. Its six fields match PageContactUsFormModel, so
 * stored forms read as either type.
 */
namespace NextCMS.Models
{
    public class PageFormModel
    {
        public int Id { get; set; }
        public int LanguageId { get; set; }
        public string FormName { get; set; }
        public bool SaveData { get; set; }
        public string SubmitButtonText { get; set; }
        public string CaptchaType { get; set; }
    }
}
