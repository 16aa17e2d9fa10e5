using System.Web;

namespace CeaseFireLibrary
{
    /// <summary>
    /// What the sign-in page keeps in the session for the master screens.
    /// </summary>
    public static class SessionManager
    {
        public static string CompanyName
        {
            get { return HttpContext.Current.Session["CompanyName"] as string; }
            set { HttpContext.Current.Session["CompanyName"] = value; }
        }

        public static string OfficeCode
        {
            get { return HttpContext.Current.Session["OfficeCode"] as string; }
            set { HttpContext.Current.Session["OfficeCode"] = value; }
        }
    }
}
