using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Owin;

namespace Example
{
    public class Global : HttpApplication
    {
        /// <summary>
        /// Maps the MVC route, then does the OWIN host's part by running the startup.
        /// </summary>
        protected void Application_Start()
        {
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}", new { controller = "Home", action = "Index" });

            new Startup().Configuration(new AppBuilder());
        }
    }
}
