using CefSharp;

namespace Obmevan.Views
{
    /// <summary>
    /// The page is the whole program, so the browser's own context menu is not shown.
    /// </summary>
    public class MenuHandler : IContextMenuHandler
    {
        public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            model.Clear();
        }
    }
}
