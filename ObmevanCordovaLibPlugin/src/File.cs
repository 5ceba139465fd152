// Stand-in for the Cordova File plugin, the base of the program's file plugins. The page calls none
// of its own actions, so it holds only the constructor its plugins call.
using Obmevan.CordovaLib.Commands;
using Obmevan.Logger;

namespace Obmevan.CordovaLib.Plugin
{
    internal class File : BaseCommand
    {
        public File(ILoggerFactory loggerFactory) : base(loggerFactory)
        {
        }
    }
}
