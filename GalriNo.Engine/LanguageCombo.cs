using System.Globalization;

namespace GalriNo.Engine
{
    internal class LanguageCombo
    {
        #region Construction and properties 

        public LanguageCombo(CultureInfo culture)
        {
            _culture = culture;
        }

        private CultureInfo _culture;
        public CultureInfo Culture
        {
            get { return _culture; }
        }

        #endregion

        public override string ToString()
        {
            if (this.Culture == null)
            {
                // A null culture stands for the application default.
                return "(Default)";  //$Translate
            }
            return Culture.NativeName;
        }

        /// <summary>
        /// Compares a culture info with a two letter language name, supports if any is null.
        /// </summary>
        /// <param name="a">The culture to compare, may be null.</param>
        /// <param name="twoLetterISOLanguageName">The two letter language name, may be null.</param>
        /// <returns>True if both are null or the culture has that language name.</returns>
        public static bool EqualCultureInfo(CultureInfo a, string twoLetterISOLanguageName)
        {
            // Two nulls count as equal, so the default entry matches an unset language setting.
            if (a == null && twoLetterISOLanguageName == null)
            {
                return true;
            }
            if (a == null)
            {
                return false;
            }
            if (twoLetterISOLanguageName == null)
            {
                return false;
            }
            // An ordinal, case-sensitive string comparison: "en" matches English, "EN" does not.
            return a.TwoLetterISOLanguageName == twoLetterISOLanguageName;
        }
    }
}
