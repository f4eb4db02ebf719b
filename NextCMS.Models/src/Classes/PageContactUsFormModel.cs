/*
 * Maps a contact-us form to and from an XML element. GetById and GetAll read elements into models.
 * SaveElement builds a new element holding only the Id and passes it to EditElement, which writes
 * every other field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace NextCMS.Models.Classes
{
    /// <summary>
    /// The contact-us form, kept as a PageForm element with the same fields that
    /// PageFormModel reads and writes.
    /// </summary>
    public class PageContactUsFormModel : IForm
    {
        public int Id { get; set; }
        public int LanguageId { get; set; }
        public string FormName { get; set; }
        public bool SaveData { get; set; }
        public string SubmitButtonText { get; set; }
        public string CaptchaType { get; set; }

        /// <summary>
        /// Returns null for a null element.
        /// </summary>
        public PageContactUsFormModel GetById(XElement node)
        {
            if (node == null)
                return null;
            // Missing Id, LanguageId or SaveData children make the int and bool casts throw, while
            // missing string children read as null. SaveData must hold text such as true or false.
            return new PageContactUsFormModel
            {
                Id = (int)node.Element("Id"),
                LanguageId = (int)node.Element("LanguageId"),
                FormName = (string)node.Element("FormName"),
                SaveData = (bool)node.Element("SaveData"),
                SubmitButtonText = (string)node.Element("SubmitButtonText"),
                CaptchaType = (string)node.Element("CaptchaType")
            };
        }

        public List<PageContactUsFormModel> GetAll(IEnumerable<XElement> nodes)
        {
            // Keeps the input order. nodes itself must not be null, and a null entry becomes a
            // null item.
            return nodes.Select(GetById).ToList();
        }

        public XElement SaveElement(IForm page)
        {
            return EditElement(page, new XElement("PageForm", new XElement("Id", page.Id)));
        }

        /// <summary>
        /// Changes the given element in place and returns it.
        /// </summary>
        public XElement EditElement(IForm page, XElement node)
        {
            // page must be a PageContactUsFormModel or the cast throws. Id is never written here,
            // so the element keeps its existing Id.
            PageContactUsFormModel form = (PageContactUsFormModel)page;
            // SetElementValue adds a missing child or replaces its value. A null string removes
            // the child, so a null FormName reads back as null.
            node.SetElementValue("LanguageId", form.LanguageId);
            node.SetElementValue("FormName", form.FormName);
            node.SetElementValue("SaveData", form.SaveData);
            node.SetElementValue("SubmitButtonText", form.SubmitButtonText);
            node.SetElementValue("CaptchaType", form.CaptchaType);
            return node;
        }
    }
}
