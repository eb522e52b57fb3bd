namespace GalriNo.Helpers
{
    /// <summary>
    /// Режимы использования прокси.
    /// </summary>
    public enum EProxyMode
    {
        /// <summary>
        /// Прокси не используется.
        /// </summary>
        None = 0,
        /// <summary>
        /// Системные настройки прокси.
        /// </summary>
        Default = 1,
        /// <summary>
        /// Пользовательские настройки прокси.
        /// </summary>
        Custom = 2,
        /// <summary>
        /// Использовать глобальные настройки.
        /// </summary>
        UseGlobalSetting = 3,
        /// <summary>
        /// Использовать скрипт автоматической настройки прокси.
        /// </summary>
        AutoConfigURL = 4
    }
}
