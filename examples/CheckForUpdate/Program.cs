using System;
using CyvoTor;
using Microsoft.Win32;

namespace CheckForUpdate
{
    /// <summary>
    /// Does a product's part: sets its names and version, checks for an update, and prints the
    /// outcome that the check left in the registry.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 4)
            {
                Console.WriteLine("Usage: CheckForUpdate.exe SHORTNAME VERSION LONGNAME SETUPNAME [CULTURE]");
                return 2;
            }

            IUpdateManager updateManager = new UpdateManager();
            updateManager.ProductShortName = args[0];
            updateManager.ProductVersion = args[1];
            updateManager.ProductLongName = args[2];
            updateManager.ProductSetupName = args[3];
            if (args.Length > 4)
            {
                updateManager.CurrentCulture = args[4];
            }

            updateManager.CheckForUpdate();

            using (var key = Registry.CurrentUser.OpenSubKey(string.Format(@"Software\Talnevel\{0}", args[2])))
            {
                var value = key == null ? null : key.GetValue("UpdateAvailable");
                Console.WriteLine(value == null ? "UpdateAvailable: none" : "UpdateAvailable: " + value);
            }

            return 0;
        }
    }
}
