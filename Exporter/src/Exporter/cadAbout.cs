/*
 * Looks up where AutoCAD is installed by reading the Windows registry. Each lookup opens a
 * read-only key under HKLM for an application's open command, reads that key's default value and
 * joins it with an executable name. If the key is missing, the lookup returns null.
 */
using System.IO;
using Microsoft.Win32;

namespace Exporter
{
    public class cadAbout
    {
        public string GetAutoCADKeyName()
        {
            return "AutoCAD Application";
        }

        private string GetAutoCadConsoleLocation()
        {
            var RKName = "AutoCAD.exe";

            using (var RK = GetRegistryKey(RKName))
            {
                if (RK == null)
                    return null;

                // The key name is appended again as the file name, so a default value D gives
                // D\AutoCAD.exe.
                var progPath = Path.Combine(RK.GetValue("").ToString(), RKName);

                return progPath;
            }
        }


        /// <summary>
        /// Opens the key under HKLM read-only. Returns null when the application is not registered,
        /// and callers then return null too.
        /// </summary>
        public RegistryKey GetRegistryKey(string RKName)
        {
            var rk = Registry.LocalMachine.OpenSubKey($@"SOFTWARE\Classes\Applications\{RKName}\shell\Open\command\");

            return rk;
        }

        private string GetAutoCadLocation()
        {
            // The key name is also the file name, giving D\AutoCAD Application.exe for a default
            // value D.
            var RKName = GetAutoCADKeyName();

            // 获取注册表项
            using (var RK = GetRegistryKey(RKName))
            {
                if (RK == null)
                    return null;

                // 获取程序目录
                var progPath = Path.Combine(RK.GetValue("").ToString(), $"{RKName}.exe");

                return progPath;
            }
        }

    }
}
