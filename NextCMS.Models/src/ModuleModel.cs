/*
 * Plain data holders for a module and its sub-modules. Both carry the same Id, Code, Name, Type
 * and Settings fields, and a module holds its SubModules list.
 */
using System.Collections.Generic;

namespace NextCMS.Models
{
    public class ModuleModel
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Settings { get; set; }
        public List<SubModule> SubModules { get; set; }
    }

    public class SubModule
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Settings { get; set; }
    }
}
