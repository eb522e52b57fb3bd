/*
 * Holds one HTTP authentication setting (mode, user name, password) and turns it into ICredentials
 * for a request URI. The password is kept decrypted in memory. The Password property encrypts it
 * with SimpleCrypt on read and decrypts it on write, so ToXml stores cipher text and FromXml
 * restores plain text. That round trip only works under the same Windows account name, because
 * SimpleCrypt derives its key from that name. When Mode is UseGlobalSetting, the instance given to
 * SetGlobalAuthntication is consulted instead, and SeperateUsernameDomain splits a combined name
 * so the Digest and Negotiate credentials get user and domain separately.
 */
using System;
using System.Net;

namespace GalriNo.Helpers
{
    /// <summary>
    /// Реализует работу с HTTP аутентификацией.
    /// </summary>
    public class Authentication : System.ICloneable
    {
		/// <summary>
		/// Глобальная аутентификация, которая используются
        /// при режиме аутентификации "Использовать глобальные настройки".
		/// </summary>
		private Authentication _globalAuthentication = null;

		/// <summary>
		/// Режим аутентификации.
		/// </summary>
        private EAuthenticationMode _authMode;
        /// <summary>
        /// Имя пользователя при пользовательской аутентификации.
        /// </summary>
        private string _authUsername;
        /// <summary>
        /// Пароль пользователя при пользовательской аутентификации.
        /// </summary>
        private string _authPassword;

        /// <summary>
        /// Режим аутентификации.
        /// </summary>
        public EAuthenticationMode Mode
        {
            get { return _authMode; }
            set { _authMode = value; }
        }

        /// <summary>
        /// Имя пользователя при пользовательской аутентификации.
        /// </summary>
        public string Username
        {
            get { return _authUsername; }
            set { _authUsername = value; }
        }

        /// <summary>
        /// Пароль пользователя в чистом виде, без шифрфации.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public string PlainTextPassword
        {
            // Returns the field as held, which is the decrypted form whenever the value came in
            // through the Password setter; XmlIgnore keeps this plain text out of XmlSerializer
            // output.
            get { return _authPassword; }
        }

        /// <summary>
        /// Пароль пользователя при пользовательской аутентификации.
        /// </summary>
        /// <remarks>Для безопасности пароль будет храниться в зашифрованном виде.</remarks>
        public string Password
        {
            get
            {
                // Null and empty pass through unchanged, so a missing password stays missing in
                // ToXml instead of becoming an encrypted empty block.
                if (_authPassword == null || _authPassword == "")
                    return _authPassword;

                // A new SimpleCrypt per read derives its key and IV from the current Windows user
                // name, so the same plain text always yields the same Base64 string; Equals relies
                // on this.
                SimpleCrypt crypt = new SimpleCrypt();
                return crypt.Encrypt(_authPassword);
            }
            set
            {
                // если пароль нулл, либо пустой, то его в любом случае не нужно шифровать
                if (value == null || value == "")
                {
                    _authPassword = value;
                    return;
                }

                // The input must be Base64 produced by Encrypt under the same Windows user name,
                // otherwise Convert.FromBase64String or the decryptor throws and _authPassword
                // keeps its previous value.
                SimpleCrypt crypt = new SimpleCrypt();
                _authPassword = crypt.Decrypt(value);
            }
        }

        /// <summary>
        /// Получает объект аутентификации из xml-узла.
        /// </summary>
        /// <param name="node">Xml, содержающий информацию об объекте.</param>
        /// <returns>Объект аутентификации или null, если узел не указан.</returns>
        public static Authentication FromXml(System.Xml.XmlNode node)
        {
            if (node == null)
                return null;

            Authentication result = new Authentication();
            // Enum.Parse accepts either the member name or its numeric value and throws if the
            // text matches neither.
            result.Mode = (EAuthenticationMode)Enum.Parse(typeof(EAuthenticationMode), XmlHelper.GetChildString(node, "Mode"));
            result.Username = XmlHelper.GetChildString(node, "Username");
            // Goes through the Password setter, so the stored cipher text is decrypted here,
            // unlike the constructors, which store the password exactly as given.
            result.Password = XmlHelper.GetChildString(node, "Password");

            return result;
        }

        /// <summary>
        /// Сохраняет объект аутентификации в Xml.
        /// </summary>
        /// <param name="parentXml">Xml, в который должен быть сохранен объект.</param>
        /// <returns>Xml-узел с информацией об объекте.</returns>
        public System.Xml.XmlNode ToXml(System.Xml.XmlDocument parentXml)
        {
            System.Xml.XmlNode result = parentXml.CreateElement("Authentication");
            // Mode is always written; Username and Password are written only when they are
            // non-null.
            result.AppendChild(XmlHelper.CreateXmlElement(parentXml, "Mode", Mode));
            if (Username != null)
                result.AppendChild(XmlHelper.CreateXmlElement(parentXml, "Username", Username));
            // Reads through the Password getter, so a non-empty password is written as encrypted
            // Base64 rather than as plain text.
            if (Password != null)
                result.AppendChild(XmlHelper.CreateXmlElement(parentXml, "Password", Password));

            return result;
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <remarks>Создает Authentication с параметрами по умолчанию.
        /// Аналогичен вызову <see cref="Authentication(EAuthenticationMode)">New Authentication(EAuthenticationMode.None)</see>
        /// </remarks>
        public Authentication() :
            this(EAuthenticationMode.None)
        {
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="mode">Режим аутентификации.</param>
        /// <remarks>Аналогичен вызову <see cref="Authentication(EAuthenticationMode, string, string)">New Authentication(mode, null, null)</see></remarks>
        public Authentication(EAuthenticationMode mode) :
            this(mode, null, null)
        {
        }

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="mode">Режим аутентификации.</param>
        /// <param name="username">Имя пользователя для авторизации.</param>
        /// <param name="password">Пароль пользователя для авторизации.</param>
        public Authentication(EAuthenticationMode mode, string username, string password)
        {
            Mode = mode;
            Username = username;

            // предварительно расшифровывать пароль для отображения пользователю не нужно
            // делать это пока не понадобится его сохранить
            _authPassword = password;
        }

        private static void SeperateUsernameDomain(string fullUsername, out string username, out string domain)
        {
            username = "";
            domain = "";
            if (fullUsername == null || fullUsername.Length <= 0)
                return;

            string[] parts = fullUsername.Split(@"\@".ToCharArray());
            if (parts.Length == 1)
            {
                username = fullUsername;
                return;
            }
            // IndexOf > 0 tells the two forms apart; only parts[0] and parts[1] are read, so any
            // text after a further separator is dropped.
            if (fullUsername.IndexOf(@"\") > 0)
            {
                // domain\username
                domain = parts[0];
                username = parts[1];
            }
            else
            {
                // username@domain
                domain = parts[1];
                username = parts[0];
            }
        }

        /// <summary>
        /// Получает объект ICredentials для доступа к указанному URI.
        /// </summary>
        /// <param name="uri">Промежуток URI, для которого требуется получить объект авторизации.</param>
        /// <returns>Объект авторизации для указанного URI, с учетом режимов аутентификации.</returns>
        public System.Net.ICredentials GetCredential(string uri)
        {
            // None yields null, so the caller sends no credentials at all.
            switch (Mode)
            {
                case EAuthenticationMode.None:
                    return null;
                case EAuthenticationMode.UseGlobalSetting:
                    // Delegates to the instance given to SetGlobalAuthntication with the same URI;
                    // when none is set, no credentials are returned.
                    return _globalAuthentication == null ? null : _globalAuthentication.GetCredential(uri);
                case EAuthenticationMode.Default:
                    return CredentialCache.DefaultCredentials;
                case EAuthenticationMode.Custom:
                    string username, domain;
                    SeperateUsernameDomain(Username, out username, out domain);

                    // мы не можем предсказать с каким типом аутентификации столкнется серверное приложение
                    // добавляем пользователя во все возможные типы кэшей
                    // при этом нужно использовать правильный формат для имени пользователя
                    // в данном случае username может быть в формате domain\username или в формате username@domain
                    CredentialCache cache = new CredentialCache();
                    cache.Add(new System.Uri(uri), "Basic", new NetworkCredential(Username, PlainTextPassword));

                    cache.Add(new System.Uri(uri), "Digest", new NetworkCredential(username, PlainTextPassword, domain));
                    cache.Add(new System.Uri(uri), "Negotiate", new NetworkCredential(username, PlainTextPassword, domain));

                    return cache;
                default:
                    // Reached only for a value outside the four declared modes, such as one cast
                    // from an unknown integer or parsed from a numeric XML string.
                    throw new Exception("Unhandled authentication mode");
            }
        }

        /// <summary>
        /// Устанавливает аутентификацию, используемую при режиме использовании глобальной аутентификации.
        /// </summary>
        /// <param name="globalAuthentication">Аутентификация по уумолчанию.</param>
        public void SetGlobalAuthntication(Authentication globalAuthentication)
        {
			// Stored by reference, and Clone copies the reference, so later changes to the global
			// object are seen by every instance that points to it.
			_globalAuthentication = globalAuthentication;
        }

        /// <summary>
        /// Проверяет объект аутентификации на эквивалентность.
        /// </summary>
        /// <param name="obj">Объект аутентификации для сравнения.</param>
        /// <returns>true - если объекты эквивалентны, иначе - false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            Authentication auth = obj as Authentication;
            if (auth == null)
                return false;

            // Null and empty user names count as equal, so null compared with "" is a match.
            bool usernameResult = Username == auth.Username ||
                (String.IsNullOrEmpty(Username) && String.IsNullOrEmpty(auth.Username));

            // Compares the Password getter results, which are the encrypted forms; since
            // encryption is deterministic for a given Windows user, equal plain passwords compare
            // equal.
            bool passwordResult = Password == auth.Password ||
                (String.IsNullOrEmpty(Password) && String.IsNullOrEmpty(auth.Password));

            if (Mode == auth.Mode && passwordResult && usernameResult)
                return true;

            return false;
        }

		/// <summary>
		/// Получить уникальное значение объекта.
		/// </summary>
		/// <returns>Уникальное значение объекта.</returns>
		public override int GetHashCode()
		{
			// Uses Mode only, which stays consistent with Equals because equal objects always
			// share a Mode; objects that differ only in user or password share a hash.
			return Mode.GetHashCode ();
		}


		#region ICloneable Members

        /// <summary>
        /// Создает копию текущего объекта.
        /// </summary>
        /// <returns>Копию текущего объекта.</returns>
        public object Clone()
        {
            // Shallow copy: the strings and the _globalAuthentication reference are shared with
            // the original.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
