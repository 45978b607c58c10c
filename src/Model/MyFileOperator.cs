using System;
using System.IO;

namespace DCS_100.Model
{
    public static class MyFileOperator
    {
        /// <summary>
        /// True when the file exists and can be opened for exclusive use (nobody else holds it);
        /// callers go on when it is true.
        /// </summary>
        public static bool CanOpenExclusively(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return true;
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
