using System.Diagnostics;
using CefSharp;

namespace Obmevan.Views
{
    /// <summary>
    /// A mailto: link opens the system's mail program; the page itself stays.
    /// </summary>
    public class MailToSchemeHandlerFactory : ISchemeHandlerFactory
    {
        public IResourceHandler Create(IBrowser browser, IFrame frame, string schemeName, IRequest request)
        {
            Process.Start(request.Url);
            return null;
        }
    }
}
