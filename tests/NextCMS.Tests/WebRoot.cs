using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using NextCMS.DataAccess;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NextCMS.Tests
{
    /// <summary>
    /// A test web root whose App_Data is a fresh copy of the shipped files, with
    /// HttpContext.Current pointing at it. One root serves the whole run, since some
    /// stores fix their file path at first use.
    /// </summary>
    public abstract class WebRoot
    {
        protected static readonly string Root = Path.Combine(Path.GetTempPath(), "NextCMS.Tests." + Guid.NewGuid());

        protected WebRoot()
        {
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            string target = Path.Combine(Root, "App_Data");
            if (Directory.Exists(target))
                Directory.Delete(target, true);
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string copy = target + file.Substring(source.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", Root);
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("", "", new StringWriter()));
        }

        /// <summary>
        /// A store from the factory, loading its files anew.
        /// </summary>
        protected static T Open<T>()
        {
            return (T)Entities.CreateInstance<T>();
        }
    }
}
