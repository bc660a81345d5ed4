/*
 * Answers the Index action with the view of the same name, by MVC convention.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace Gaia.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
