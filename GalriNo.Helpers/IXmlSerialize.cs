using System.Xml;
using System.Runtime.InteropServices;

namespace GalriNo.Helpers
{
    // ****************************************************************************
    // Общие интерфейсы
    // ****************************************************************************

    /// <summary>
    /// Позволяет сохранять и загружать объект из XML.
    /// </summary>
    [ComVisible(false)]
    public interface IXmlSerialize
    {
        /// <summary>
        /// Получает xml на основе объекта.
        /// </summary>
        /// <returns>XmlDocument для сериализации.</returns>
        System.Xml.XmlDocument ToXml();
        /// <summary>
        /// Загружает данные объекта из указанного XmlDocument.
        /// </summary>
        /// <param name="doc">XmlDocument содержащий информацию для загрузки.</param>
        void FromXml(System.Xml.XmlDocument doc);
    }
}
