/*
 * Shows a message box with the given text and the fixed caption "GalriNo", so every caller gets
 * the same window title.
 */
using System.Windows.Forms;

namespace GalriNo.Helpers
{
    /// <summary>
    /// Произодит вспомогательные функции для работы с пользовательским интерфейсом.
    /// </summary>
    public class GuiHelper
    {
        /// <summary>
        /// Отображает стандартное сообщение приложения.
        /// </summary>
        /// <param name="msg">Отображаемое сообщение.</param>
        public static void MessageBox(string msg)
        {
            System.Windows.Forms.MessageBox.Show(msg, "GalriNo");
        }
    }
}
