using System;
using System.IO;

namespace GalriNo.Helpers
{
    /// <summary>
    /// Позволяет загружать и сохранять объекты в xml-файлы.
    /// </summary>
    public class SerializeHelper
    {
		private static ILog _log = LogManager.GetLogger("SearializeHelper");

        /// <summary>
        /// Загружает объект из указанного xml-файла.
        /// </summary>
        /// <param name="fileName">Имя xml-файла для загрузки данных.</param>
        /// <param name="obj">Объект, в который осуществляется загрузка</param>
        /// <returns>Объект, загруженный из указанного файла или Nothing в противном случае.</returns>
        public static IXmlSerialize Load(string fileName, IXmlSerialize obj)
        {
            if (!File.Exists(fileName))
            {
				_log.Info("File does not exists: " + fileName);
                return null;
            }

            StreamReader file = null;
            try
            {
                file = new StreamReader(fileName);
                System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                xml.Load(file);

                obj.FromXml(xml);
            }
            catch (Exception ex)
            {
				_log.Info("Exception: " + ex.ToString());
                return null;
            }
            finally
            {
                if (file != null)
                    file.Close();
            }

            return obj;
        }

        /// <summary>
        /// Сохраняет указанный объект в xml-файл.
        /// </summary>
        /// <param name="fileName">Имя xml-файла для сохранения данных.</param>
        /// <param name="obj">Объект, содержащий данные для сохранения в файл.</param>
        /// <returns>Результат сохранения.</returns>
        public static bool Store(string fileName, IXmlSerialize obj)
        {
            string fileBackup = fileName + ".bak";

            try
            {
                // удаляем старый резервный файл
                if (File.Exists(fileBackup))
                    File.Delete(fileBackup);

                // создаем резервную копию существующего файла
                // удаляем существующий файл, чтобы была возможность создать новый
                if (File.Exists(fileName))
                {
                    System.Threading.Thread.Sleep(100);
                    File.Move(fileName, fileBackup);
                }

                FileInfo fileInfo = new FileInfo(fileName);
                if (!Directory.Exists(fileInfo.DirectoryName))
                    Directory.CreateDirectory(fileInfo.DirectoryName);
            }
            catch (Exception ex)
            {
				_log.Error("Save, " + ex.ToString());
                return false;
            }

            try
            {
                System.Xml.XmlDocument xml = obj.ToXml();
                xml.Save(fileName);
            }
            catch (Exception ex)
            {
				_log.Error("Save, " + ex.ToString());
                // the previous file comes back from its backup, in place of what was written
                if (File.Exists(fileBackup) && IOHelper.ForceDelete(fileName))
                    File.Move(fileBackup, fileName);
                return false;
            }

            return true;
        }
    }
}
