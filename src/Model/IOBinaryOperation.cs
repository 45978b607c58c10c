using System;
using System.IO;

namespace DCS_100.Model
{
    public static class IOBinaryOperation
    {
        public static long fileLength(string path)
        {
            return new FileInfo(path).Length;
        }

        /// <summary>
        /// Reads the first count bytes of the file.
        /// </summary>
        public static byte[] readBinaryFile(string path, int count)
        {
            byte[] data = new byte[count];
            using (FileStream stream = File.OpenRead(path))
            {
                stream.ReadExactly(data, 0, count);
            }
            return data;
        }

        /// <summary>
        /// Writes the bytes as the whole file; false when it cannot be written.
        /// </summary>
        public static bool writeBinaryToFile(string path, byte[] data)
        {
            try
            {
                File.WriteAllBytes(path, data);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
