namespace GalriNo.Helpers
{
    /// <summary>
    /// Режимы аутентификации.
    /// </summary>
    public enum EAuthenticationMode
    {
        /// <summary>
        /// Аутентификация не используется.
        /// </summary>
        None = 0,
        /// <summary>
        /// Учетные данные текущего пользователя.
        /// </summary>
        Default = 1,
        /// <summary>
        /// Пользовательская аутентификация.
        /// </summary>
        Custom = 2,
        /// <summary>
        /// Использовать глобальные настройки.
        /// </summary>
        UseGlobalSetting = 3
    }
}
