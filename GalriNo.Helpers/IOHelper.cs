/*
 * Static file and stream utilities: forced deletion that clears blocking attributes, reading a
 * stream fully into a byte array, splitting a path string into directory and file name, and
 * inflating GZip or raw Deflate byte arrays in memory. ForceDelete logs its failures through this
 * class's ILog and reports them as false. The other methods let exceptions propagate to the
 * caller.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace GalriNo.Helpers
{
    /// <summary>
    /// Позволяет выполнять операции, необходимые для работы с файлами и потоками.
    /// </summary>
    public class IOHelper
    {
        /// <summary>
        /// Messages go to the shared LogManager under the name "IOHelper".
        /// </summary>
        private static ILog _log = new ILog("IOHelper");

        /// <summary>
        /// Позволяет принудительно удалить указанный файл и все атрибуты, препятствующие удалению.
        /// </summary>
        /// <param name="fileName">Полное имя файла для удаления.</param>
        /// <returns>true - если файл успешно удален или отсутствует, иначе - false.</returns>
        public static bool ForceDelete(string fileName)
        {
            try
            {
                // A missing file counts as success, so callers can use this simply to ensure the
                // file is absent.
                if (!File.Exists(fileName))
                    return true;

                FileInfo info = new FileInfo(fileName);
                // File.Delete fails on read-only files, so resetting the attributes to Normal
                // first clears ReadOnly and the other attributes.
                info.Attributes = FileAttributes.Normal;
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                // Warn carries only the short reason and Debug the full exception text, so the
                // stack appears only when the log level is Debug.
                _log.Warn("Failed to delete file: " + fileName + ", reason: " + ex.Message);
                _log.Debug("Full Exception: " + ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Позволяет полностью считать указанный поток и вернуть его содержимое в виде массива байтов.
        /// </summary>
        /// <param name="stream">Поток, содержимое которого необходимо прочитать.</param>
        /// <returns>Массив байтов, содержащий все данные указанного потока.</returns>
        public static byte[] ReadStreamToEnd(System.IO.Stream stream)
        {
            // Reads in 1024-byte chunks until Read returns 0; for example, a 2500-byte stream may
            // take reads of 1024, 1024, 452 and a final 0. The input is read from its current
            // position and is left open.
            byte[] buffer = new byte[1024];
            int readed = 0;      
            MemoryStream memStream = new MemoryStream();

            readed = stream.Read(buffer, 0, buffer.Length);
            while (readed > 0)
            {
                memStream.Write(buffer, 0, readed);
                readed = stream.Read(buffer, 0, buffer.Length);
            }

            // Rewinds the buffer stream and copies its content out; the array length equals the
            // total bytes written.
            byte[] data = new byte[memStream.Length];
            memStream.Seek(0, SeekOrigin.Begin);
            memStream.Read(data, 0, data.Length);

            return data;
        }

        /// <summary>
        /// Позволяет получить путь из полного имени файла.
        /// </summary>
        /// <param name="fileName">Полное имя файла, содержащее путь к нему.</param>
        /// <returns>Путь к файлу.</returns>
        public static string GetPathFromFileName(string fileName)
        {
            if (fileName == null)
                return null;

            // A forward slash wins, and backslashes are searched only when no '/' exists.
            // "a/b/c.txt" gives "a/b", "dir\file" gives "dir", and a name with no separator gives
            // null.
            int index = fileName.LastIndexOf("/");
            if (index < 0)
                index = fileName.LastIndexOf(@"\");
            if (index < 0)
                return null;

            return fileName.Substring(0, index);
        }

        /// <summary>
        /// Получает имя файла из полного имени файла с указанием пути.
        /// </summary>
        /// <param name="fileName">Имя файла с указанием пути.</param>
        /// <returns>Имя файла без указания пути.</returns>
        /// <remarks>Если полное имя файла не указывает на конкретный файл, то возвращается null.</remarks>
        public static string GetFileNameFromFullFileName(string fileName)
        {
            if (fileName == null)
                return null;

            // A trailing separator means a directory, so null is returned.
            if (fileName.EndsWith("/") || fileName.EndsWith(@"\"))
                return null;

            int index = fileName.LastIndexOf("/");
            if (index < 0)
                index = fileName.LastIndexOf(@"\");
            // A bare name such as "c.txt" has no separator and also yields null, while "a/b/c.txt"
            // yields "c.txt".
            if (index < 0)
                return null;

            return fileName.Substring(index + 1);
        }

        /// <summary>
        /// Inflates a complete GZip byte array in 1024-byte chunks; data that is not valid GZip
        /// makes GZipStream throw InvalidDataException.
        /// </summary>
        public static byte[] DecompressGZip(byte[] input)
        {
            byte[] buffer = new byte[1024];

            using (MemoryStream outStream = new MemoryStream())
            {
                using (MemoryStream inStream = new MemoryStream(input))
                {
                    using (GZipStream gzip = new GZipStream(inStream, CompressionMode.Decompress))
                    {
                        int read;
                        while ((read = gzip.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            outStream.Write(buffer, 0, read);
                        }
                        // ToArray copies only the bytes written, and returning inside the using
                        // blocks still disposes all three streams.
                        return outStream.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Same loop as DecompressGZip, but for raw Deflate data without a GZip header.
        /// </summary>
        public static byte[] DecompressDeflate(byte[] input)
        {
            byte[] buffer = new byte[1024]; 

            using (MemoryStream outStream = new MemoryStream())
            {
                using (MemoryStream inStream = new MemoryStream(input))
                {
                    using (DeflateStream gzip = new DeflateStream(inStream, CompressionMode.Decompress))
                    {
                        int read;
                        while ((read = gzip.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            outStream.Write(buffer, 0, read);
                        }
                        return outStream.ToArray();
                    }
                }
            }
        }
    }
}
