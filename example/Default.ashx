<%@ WebHandler Language="C#" Class="SitesHandler" %>

using System.Web;
using NextCMS.DataAccess;
using NextCMS.Models;

/// <summary>
/// Saves a site when the request has a name, then lists every site, one "Id Name" a line.
/// </summary>
public class SitesHandler : IHttpHandler
{
    public bool IsReusable
    {
        get { return false; }
    }

    public void ProcessRequest(HttpContext context)
    {
        ISite sites = (ISite)Entities.CreateInstance<ISite>();
        string name = context.Request["name"];
        if (!string.IsNullOrEmpty(name))
            sites.Save(new SiteModel { Name = name, Description = "" });

        context.Response.ContentType = "text/plain";
        foreach (SiteModel site in sites.GetAll())
            context.Response.Write(site.Id + " " + site.Name + "\n");
    }
}
