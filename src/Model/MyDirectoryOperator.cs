using System;
using System.IO;

namespace DCS_100.Model
{
    public static class MyDirectoryOperator
    {
        /// <summary>
        /// Creates the folder in the program folder if needed; returns its path ending in a separator.
        /// </summary>
        public static string CreateDir(string name)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Asks for a *.ext file to write, starting in the folder dir of the program folder; "" when cancelled.
        /// </summary>
        public static string SaveFileDialog(string ext, string dir)
        {
            return ShowDialog(new Microsoft.Win32.SaveFileDialog(), ext, dir);
        }

        /// <summary>
        /// Asks for a *.ext file to read, starting in the folder dir of the program folder; "" when cancelled.
        /// </summary>
        public static string OpenFileDialog(string ext, string dir)
        {
            return ShowDialog(new Microsoft.Win32.OpenFileDialog(), ext, dir);
        }

        private static string ShowDialog(Microsoft.Win32.FileDialog dialog, string ext, string dir)
        {
            dialog.Filter = string.Format("{0} (*.{0})|*.{0}", ext);
            dialog.DefaultExt = ext;
            dialog.InitialDirectory = CreateDir(dir);
            return dialog.ShowDialog() == true ? dialog.FileName : "";
        }
    }
}
