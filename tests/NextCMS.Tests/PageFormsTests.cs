/*
 * Checks the form store through two kinds of call. The typed calls take a model type and the
 * language calls take a language id. Forms written through one kind are read through the other.
 */
using System.Linq;
using NextCMS.Models;
using NextCMS.Models.Classes;
using Xunit;

namespace NextCMS.Tests
{
    public class PageFormsTests : WebRoot
    {
        [Fact]
        public void SavesReadsEditsAndDeletesTypedForms()
        {
            IPageForm forms = Open<IPageForm>();
            int id = forms.Save(new PageContactUsFormModel { LanguageId = 1, FormName = "Contact", SaveData = true, SubmitButtonText = "Send", CaptchaType = "None" });
            Assert.Equal(1, id);

            IPageForm reread = Open<IPageForm>();
            PageContactUsFormModel form = reread.GetById<PageContactUsFormModel>(id);
            Assert.Equal("Send", form.SubmitButtonText);
            Assert.True(form.SaveData);
            Assert.Equal(id, reread.GetAll<PageContactUsFormModel>().Single().Id);
            // The typed calls are expected to return null and an empty list for PageFormModel,
            // even though a matching form is stored.
            Assert.Null(reread.GetById<PageFormModel>(id));
            Assert.Empty(reread.GetAll<PageFormModel>());

            form.SubmitButtonText = "Go";
            reread.Edit(form);
            Assert.Equal("Go", Open<IPageForm>().GetById<PageContactUsFormModel>(id).SubmitButtonText);

            reread.Delete(id);
            Assert.Null(Open<IPageForm>().GetById<PageContactUsFormModel>(id));
        }

        [Fact]
        public void SavesReadsAndEditsFormsByLanguage()
        {
            IPageForm forms = Open<IPageForm>();
            int id = forms.Save(new PageFormModel { LanguageId = 1, FormName = "Contact", SaveData = true, SubmitButtonText = "Send", CaptchaType = "None" });
            // Saving with an existing Id and LanguageId 2 adds that language under the same Id and
            // returns that Id.
            Assert.Equal(id, forms.Save(new PageFormModel { Id = id, LanguageId = 2, FormName = "Kontakt", SubmitButtonText = "Senden" }));

            IPageForm reread = Open<IPageForm>();
            Assert.Equal("Senden", reread.GetById(id, 2).SubmitButtonText);
            // Language 1 still holds only the first version, so the German save did not overwrite
            // it.
            Assert.Equal("Contact", reread.GetAll(1).Single().FormName);

            reread.Edit(new PageFormModel { Id = id, LanguageId = 2, FormName = "Kontakt", SubmitButtonText = "Los" });
            Assert.Equal("Los", Open<IPageForm>().GetById(id, 2).SubmitButtonText);

            // Each half reads what the other writes.
            Assert.Equal("Contact", reread.GetById<PageContactUsFormModel>(id).FormName);
            // This form is saved through the typed call and then read back through the language
            // call with the same LanguageId 1.
            int typed = reread.Save(new PageContactUsFormModel { LanguageId = 1, FormName = "Typed", SubmitButtonText = "Send", CaptchaType = "None" });
            Assert.Equal("Typed", Open<IPageForm>().GetById(typed, 1).FormName);
        }
    }
}
