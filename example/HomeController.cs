/*
 * Example MVC controller whose Index action returns a fixed anonymous object as JSON through
 * JsonNetResult and whose Fail action always throws.
 */
using System;
using System.Web.Mvc;
using Jade.Client.Web.Serialization;

namespace Example
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return JsonNetResult.GetResult(new { Name = "Jade", Parts = new[] { "session", "cookie", "error log" } });
        }

        public ActionResult Fail()
        {
            throw new InvalidOperationException("The example action failed.");
        }
    }
}
