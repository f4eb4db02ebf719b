/*
 * Reads the modules that exist from the start. It expects Forms as module 2 with one sub-module,
 * and the codes Content and then Forms in that order.
 */
using System.Linq;
using NextCMS.Models;
using Xunit;

namespace NextCMS.Tests
{
    public class ModulesTests : WebRoot
    {
        [Fact]
        public void ReadsTheShippedModules()
        {
            IModules modules = Open<IModules>();
            ModuleModel forms = modules.GetById(2);
            Assert.Equal("Forms", forms.Code);
            Assert.Equal(1, forms.SubModules.Single().Id);
            Assert.Equal(new[] { "Content", "Forms" }, modules.GetAllModules().Select(m => m.Code));
        }
    }
}
