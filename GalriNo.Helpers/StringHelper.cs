using System;
using System.Collections;
using System.Globalization;
using System.Resources;

namespace GalriNo.Helpers
{
	/// <summary>
	/// This class contains various helper functions for strings
	/// </summary>
	public class StringHelper
	{
		private static ILog _log = new ILog("Controller");

		/// <summary>
		/// proxy configuration unhandled
		/// </summary>
		public const int UNHANDLED_PROXY_CONFIGURATION = 1;

		/// <summary>
		/// authentication configuration unhandled
		/// </summary>
		public const int UNHANDLED_AUTHENTICATION_CONFIGURATION = 2;

		/// <summary>
		/// {0} = min {1} = max
		/// </summary>
		public const int REFRESH_INTERVAL_MUST_BE = 3;

		/// <summary>
		/// refresh interval must be integer
		/// </summary>
		public const int REFRESH_INTERVAL_MUST_BE_INTEGER = 4;

		/// <summary>
		/// connection to proxy failed
		/// </summary>
		public const int PROXY_TEST_FAILED = 5;

		/// <summary>
		/// connection to proxy OK
		/// </summary>
		public const int PROXY_TEST_OK = 6;

		/// <summary>
		/// ask to change default folder
		/// </summary>
		public const int ASK_TO_CHANGE_DEFAULT_FOLDER_TO_FEEDS = 7;

		/// <summary>
		/// can't edit feeds while subscribing to new feeds
		/// </summary>
		public const int CAN_NOT_EDIT_FEEDS_WHILE_SUBSCRIBING = 8;

		/// <summary>
		/// this operation can not be done on multiple feeds
		/// </summary>
		public const int THIS_OPERATION_CAN_BE_PERFORMED_ON_ONLY_ONE_FEED = 9;

		/// <summary>
		/// create new folder for each fedd
		/// </summary>
		public const int OPML_CREATE_NEW_FOLDER_FOR_EACH_FEED = 10;

		/// <summary>
		/// are you sure
		/// </summary>
		public const int ARE_YOU_SURE = 11;

		/// <summary>
		/// {0} = min {1} = max
		/// </summary>
		public const int FIRST_REFRESH_INTERVAL_MUST_BE = 12;

		/// <summary>
		/// about caption
		/// </summary>
		public const int STR_MENU_ABOUT = 13;

		/// <summary>
		/// options caption
		/// </summary>
		public const int STR_MENU_OPTIONS = 14;

		/// <summary>
		/// refresh feeds
		/// </summary>
		public const int STR_MENU_REFRESH_FEEDS = 15;

		/// <summary>
		/// edit feeds
		/// </summary>
		public const int STR_MENU_EDIT_FEEDS = 16;

		/// <summary>
		/// exit
		/// </summary>
		public const int STR_MENU_EXIT = 17;

		/// <summary>
		/// OK button caption
		/// </summary>
		public const int STR_BTN_OK = 18;

		/// <summary>
		/// Cancel button caption
		/// </summary>
		public const int STR_BTN_CANCEL = 19;

		/// <summary>
		/// Apply button caption
		/// </summary>
		public const int STR_BTN_APPLY = 20;

		/// <summary>
		/// About window title
		/// </summary>
		public const int STR_WIN_TITLE_ABOUT = 21;

		/// <summary>
		/// Options window title
		/// </summary>
		public const int STR_WIN_OPT_TITLE = 22;

		/// <summary>
		/// Options Miscellaneous group caption
		/// </summary>
		public const int STR_WIN_OPT_MISC = 23;

		/// <summary>
		/// Options Proxy connection group caption
		/// </summary>
		public const int STR_WIN_OPT_PROXY_CONNECTION = 24;

		/// <summary>
		/// Browse button caption
		/// </summary>
		public const int STR_BNT_BROWSE = 25;

		/// <summary>
		/// Options - refresh rate group caption
		/// </summary>
		public const int STR_WIN_OPT_TIME_BEFORE_FIRST_REFRESH = 26;

		/// <summary>
		/// Options - refresh interval caption
		/// </summary>
		public const int STR_WIN_OPT_REFRESH_INTERVAL = 27;

		/// <summary>
		/// Options - default folder caption
		/// </summary>
		public const int STR_WIN_OPT_DEFAULT_FOLDER = 28;

		/// <summary>
		/// Options - stop error reports checkbox
		/// </summary>
		public const int STR_WIN_OPT_DISABLE_ERROR_EMAILS = 29;

		/// <summary>
		/// == Options - do not refresh when offline == 
		/// </summary>
		public const int STR_WIN_OPT_DONT_REFRESH_FEEDS_WHEN_OFFLINE = 30;

		/// <summary>
		/// == STR_WIN_OPT_ADD_FEED_TITLE_TO_DEFAULT_FEED_FOLDER == 
		/// </summary>
		public const int STR_WIN_OPT_ADD_FEED_TITLE_TO_DEFAULT_FEED_FOLDER = 31;

		/// <summary>
		/// == Options - proxy configuration groupbox == 
		/// </summary>
		public const int STR_WIN_OPT_PROXY_CONFIGURATION = 32;

		/// <summary>
		/// == Options - no proxy == 
		/// </summary>
		public const int STR_WIN_OPT_NO_PROXY = 33;

		/// <summary>
		/// == Options - default IE proxy == 
		/// </summary>
		public const int STR_WIN_OPT_DEFAULT_IE_PROXY = 34;

		/// <summary>
		/// == Common - custom == 
		/// </summary>
		public const int STR_STD_CUSTOM = 35;

		/// <summary>
		/// == Common - address == 
		/// </summary>
		public const int STR_STD_ADDRESS = 36;

		/// <summary>
		/// == Common - port == 
		/// </summary>
		public const int STR_STD_PORT = 37;

		/// <summary>
		/// == OPTIONS - BYPASS PROXY FOR LOCAL ADDRESSES == 
		/// </summary>
		public const int STR_WIN_OPT_BYPASS_PROXY_FOR_LOCAL_ADDRESSES = 38;

		/// <summary>
		/// == STR_WIN_OPT_NONE == none
		/// </summary>
		public const int STR_WIN_OPT_NONE = 39;

		/// <summary>
		/// == STR_STD_CURRENT_USER == 
		/// </summary>
		public const int STR_STD_CURRENT_USER = 40;

		/// <summary>
		/// == STR_STD_USERNAME == 
		/// </summary>
		public const int STR_STD_USERNAME = 41;

		/// <summary>
		/// == STR_STD_PASSWORD == 
		/// </summary>
		public const int STR_STD_PASSWORD = 42;

		/// <summary>
		/// == STR_STD_WARNING_ATTACKER_MAY_RETRIEVE_PASSWORD == 
		/// </summary>
		public const int STR_STD_WARNING_ATTACKER_MAY_RETRIEVE_PASSWORD = 43;

		/// <summary>
		/// == STR_WIN_OPT_TEST_CONNECTION == 
		/// </summary>
		public const int STR_WIN_OPT_TEST_CONNECTION = 44;

		/// <summary>
		/// Replaces all invalid file name characters with blank.
		/// </summary>
		/// <param name="name">Original file name.</param>
		/// <returns></returns>
		public static string ToValidFileName(string name)
		{
			// Each character is removed, not replaced, so "a:b?c" becomes "abc"; a null name
			// throws on the first Replace.
			char[] invalids = { '/', '\\', '<', '>', '|', ':', '*', '?', '\"' };

			// One Replace pass per character; the result never contains any listed character,
			// whatever the input order.
			foreach (char c in invalids) 
				name=name.Replace(String.Format("{0}", c), "");

			return name;
		}

		/// <summary>
		/// Replaces all invalid XML characters with '.'.
		/// </summary>
		/// <param name="str">Original string.</param>
		/// <returns></returns>
		public static string ToValidXMLString(string str)
		{
			// list of invalid characters for a filename is a superset of XML key names
			char[] invalids = { '/', '\\', '<', '>', '|', ':', '*', '?', '\"' };

			// Each listed character becomes '.', so "a/b:c" becomes "a.b.c" and the length stays
			// the same.
			foreach (char c in invalids) 
				str = str.Replace(String.Format("{0}", c), ".");

			return str;
		}

		/// <summary>
		/// Maps each entity text (key) to the character it stands for (value); filled once by
		/// BuildSpecialHtmlLetters.
		/// </summary>
		private static Hashtable _specialLatinHtmlLetters = null;

		/// <summary>
		/// Holds every entry of the letter table plus the symbol entries, so symbol translation
		/// also covers all letters.
		/// </summary>
		private static Hashtable _specialSymbolHtmlLetters = null;

		/// <summary>
		/// Builds the tables of special html letters and symbols. The lock keeps a second thread
		/// waiting until the first has filled both tables.
		/// </summary>
		public static void BuildSpecialHtmlLetters()
		{
			// Both tables are built inside this branch, so once the letter table is non-null the
			// symbol table has been filled as well.
			lock(_dummyLock)
			if (_specialLatinHtmlLetters == null)
			{
				// Hashtable.Add throws ArgumentException on a repeated key, so every entity text
				// added below must be unique.
				_specialLatinHtmlLetters = new Hashtable();

				// "special letters"
				_specialLatinHtmlLetters.Add("&yuml;", "ÿ");
				_specialLatinHtmlLetters.Add("&#220;", "Ü");
				_specialLatinHtmlLetters.Add("&uml;", "¨");
				_specialLatinHtmlLetters.Add("&szlig;", "ß");
				_specialLatinHtmlLetters.Add("&#224;", "à");
				_specialLatinHtmlLetters.Add("&#962;", "ς");
				_specialLatinHtmlLetters.Add("&#382;", "ž");
				_specialLatinHtmlLetters.Add("&#381;", "Ž");
				_specialLatinHtmlLetters.Add("&#380;", "ż");
				_specialLatinHtmlLetters.Add("&#379;", "Ż");
				_specialLatinHtmlLetters.Add("&#378;", "ź");
				_specialLatinHtmlLetters.Add("&#377;", "Ź");
				_specialLatinHtmlLetters.Add("&#376;", "Ÿ");
				_specialLatinHtmlLetters.Add("&#369;", "ű");
				_specialLatinHtmlLetters.Add("&#368;", "Ű");
				_specialLatinHtmlLetters.Add("&#367;", "ů");
				_specialLatinHtmlLetters.Add("&#366;", "Ů");
				_specialLatinHtmlLetters.Add("&#365;", "ŭ");
				_specialLatinHtmlLetters.Add("&#364;", "Ŭ");
				_specialLatinHtmlLetters.Add("&#363;", "ū");
				_specialLatinHtmlLetters.Add("&#362;", "Ū");
				_specialLatinHtmlLetters.Add("&#357;", "ť");
				_specialLatinHtmlLetters.Add("&#356;", "Ť");
				_specialLatinHtmlLetters.Add("&#355;", "ţ");
				_specialLatinHtmlLetters.Add("&#354;", "Ţ");
				_specialLatinHtmlLetters.Add("&#353;", "š");
				_specialLatinHtmlLetters.Add("&#352;", "Š");
				_specialLatinHtmlLetters.Add("&#351;", "ş");
				_specialLatinHtmlLetters.Add("&#350;", "Ş");
				_specialLatinHtmlLetters.Add("&#349;", "ŝ");
				_specialLatinHtmlLetters.Add("&#348;", "Ŝ");
				_specialLatinHtmlLetters.Add("&#347;", "ś");
				_specialLatinHtmlLetters.Add("&#346;", "Ś");
				_specialLatinHtmlLetters.Add("&#345;", "ř");
				_specialLatinHtmlLetters.Add("&#344;", "Ř");
				_specialLatinHtmlLetters.Add("&#343;", "ŗ");
				_specialLatinHtmlLetters.Add("&#342;", "Ŗ");
				_specialLatinHtmlLetters.Add("&#341;", "ŕ");
				_specialLatinHtmlLetters.Add("&#340;", "Ŕ");
				_specialLatinHtmlLetters.Add("&#337;", "ő");
				_specialLatinHtmlLetters.Add("&#336;", "Ő");
				_specialLatinHtmlLetters.Add("&#328;", "ň");
				_specialLatinHtmlLetters.Add("&#327;", "Ň");
				_specialLatinHtmlLetters.Add("&#326;", "ņ");
				_specialLatinHtmlLetters.Add("&#325;", "Ņ");
				_specialLatinHtmlLetters.Add("&#324;", "ń");
				_specialLatinHtmlLetters.Add("&#323;", "Ń");
				_specialLatinHtmlLetters.Add("&#322;", "ł");
				_specialLatinHtmlLetters.Add("&#321;", "Ł");
				_specialLatinHtmlLetters.Add("&#318;", "ľ");
				_specialLatinHtmlLetters.Add("&#317;", "Ľ");
				_specialLatinHtmlLetters.Add("&#316;", "ļ");
				_specialLatinHtmlLetters.Add("&#315;", "Ļ");
				_specialLatinHtmlLetters.Add("&#314;", "ĺ");
				_specialLatinHtmlLetters.Add("&#313;", "Ĺ");
				_specialLatinHtmlLetters.Add("&#311;", "ķ");
				_specialLatinHtmlLetters.Add("&#310;", "Ķ");
				_specialLatinHtmlLetters.Add("&#309;", "ĵ");
				_specialLatinHtmlLetters.Add("&#308;", "Ĵ");
				_specialLatinHtmlLetters.Add("&#305;", "ı");
				_specialLatinHtmlLetters.Add("&#304;", "İ");
				_specialLatinHtmlLetters.Add("&#299;", "ī");
				_specialLatinHtmlLetters.Add("&#298;", "Ī");
				_specialLatinHtmlLetters.Add("&#293;", "ĥ");
				_specialLatinHtmlLetters.Add("&#292;", "Ĥ");
				_specialLatinHtmlLetters.Add("&#291;", "ģ");
				_specialLatinHtmlLetters.Add("&#290;", "Ģ");
				_specialLatinHtmlLetters.Add("&#287;", "ğ");
				_specialLatinHtmlLetters.Add("&#286;", "Ğ");
				_specialLatinHtmlLetters.Add("&#285;", "ĝ");
				_specialLatinHtmlLetters.Add("&#284;", "Ĝ");
				_specialLatinHtmlLetters.Add("&#283;", "ě");
				_specialLatinHtmlLetters.Add("&#282;", "Ě");
				_specialLatinHtmlLetters.Add("&#281;", "ę");
				_specialLatinHtmlLetters.Add("&#280;", "Ę");
				_specialLatinHtmlLetters.Add("&#275;", "ē");
				_specialLatinHtmlLetters.Add("&#274;", "Ē");
				_specialLatinHtmlLetters.Add("&#273;", "đ");
				_specialLatinHtmlLetters.Add("&#272;", "Đ");
				_specialLatinHtmlLetters.Add("&#271;", "ď");
				_specialLatinHtmlLetters.Add("&#270;", "Ď");
				_specialLatinHtmlLetters.Add("&#269;", "č");
				_specialLatinHtmlLetters.Add("&#268;", "Č");
				_specialLatinHtmlLetters.Add("&#265;", "ĉ");
				_specialLatinHtmlLetters.Add("&#264;", "Ĉ");
				_specialLatinHtmlLetters.Add("&#263;", "ć");
				_specialLatinHtmlLetters.Add("&#262;", "Ć");
				_specialLatinHtmlLetters.Add("&#261;", "ą");
				_specialLatinHtmlLetters.Add("&#260;", "Ą");
				_specialLatinHtmlLetters.Add("&#259;", "ă");
				_specialLatinHtmlLetters.Add("&#258;", "Ă");
				_specialLatinHtmlLetters.Add("&#257;", "ā");
				_specialLatinHtmlLetters.Add("&#256;", "Ā");
				_specialLatinHtmlLetters.Add("&#1119;", "џ");
				_specialLatinHtmlLetters.Add("&#1115;", "ћ");
				_specialLatinHtmlLetters.Add("&#1114;", "њ");
				_specialLatinHtmlLetters.Add("&#1113;", "љ");
				_specialLatinHtmlLetters.Add("&#1112;", "ј");
				_specialLatinHtmlLetters.Add("&#1106;", "ђ");
				_specialLatinHtmlLetters.Add("&#1105;", "ё");
				_specialLatinHtmlLetters.Add("&#1103;", "я");
				_specialLatinHtmlLetters.Add("&#1102;", "ю");
				_specialLatinHtmlLetters.Add("&#1101;", "э");
				_specialLatinHtmlLetters.Add("&#1100;", "ь");
				_specialLatinHtmlLetters.Add("&#1099;", "ы");
				_specialLatinHtmlLetters.Add("&#1098;", "ъ");
				_specialLatinHtmlLetters.Add("&#1097;", "щ");
				_specialLatinHtmlLetters.Add("&#1096;", "ш");
				_specialLatinHtmlLetters.Add("&#1095;", "ч");
				_specialLatinHtmlLetters.Add("&#1094;", "ц");
				_specialLatinHtmlLetters.Add("&#1093;", "х");
				_specialLatinHtmlLetters.Add("&#1092;", "ф");
				_specialLatinHtmlLetters.Add("&#1091;", "у");
				_specialLatinHtmlLetters.Add("&#1090;", "т");
				_specialLatinHtmlLetters.Add("&#1089;", "с");
				_specialLatinHtmlLetters.Add("&#1088;", "р");
				_specialLatinHtmlLetters.Add("&#1087;", "п");
				_specialLatinHtmlLetters.Add("&#1086;", "о");
				_specialLatinHtmlLetters.Add("&#1085;", "н");
				_specialLatinHtmlLetters.Add("&#1084;", "м");
				_specialLatinHtmlLetters.Add("&#1083;", "л");
				_specialLatinHtmlLetters.Add("&#1082;", "к");
				_specialLatinHtmlLetters.Add("&#1081;", "й");
				_specialLatinHtmlLetters.Add("&#1080;", "и");
				_specialLatinHtmlLetters.Add("&#1079;", "з");
				_specialLatinHtmlLetters.Add("&#1078;", "ж");
				_specialLatinHtmlLetters.Add("&#1077;", "е");
				_specialLatinHtmlLetters.Add("&#1076;", "д");
				_specialLatinHtmlLetters.Add("&#1075;", "г");
				_specialLatinHtmlLetters.Add("&#1074;", "в");
				_specialLatinHtmlLetters.Add("&#1073;", "б");
				_specialLatinHtmlLetters.Add("&#1072;", "а");
				_specialLatinHtmlLetters.Add("&#1071;", "Я");
				_specialLatinHtmlLetters.Add("&#1070;", "Ю");
				_specialLatinHtmlLetters.Add("&#1069;", "Э");
				_specialLatinHtmlLetters.Add("&#1068;", "Ь");
				_specialLatinHtmlLetters.Add("&#1067;", "Ы");
				_specialLatinHtmlLetters.Add("&#1066;", "Ъ");
				_specialLatinHtmlLetters.Add("&#1065;", "Щ");
				_specialLatinHtmlLetters.Add("&#1064;", "Ш");
				_specialLatinHtmlLetters.Add("&#1063;", "Ч");
				_specialLatinHtmlLetters.Add("&#1062;", "Ц");
				_specialLatinHtmlLetters.Add("&#1061;", "Х");
				_specialLatinHtmlLetters.Add("&#1060;", "Ф");
				_specialLatinHtmlLetters.Add("&#1059;", "У");
				_specialLatinHtmlLetters.Add("&#1058;", "Т");
				_specialLatinHtmlLetters.Add("&#1057;", "С");
				_specialLatinHtmlLetters.Add("&#1056;", "Р");
				_specialLatinHtmlLetters.Add("&#1055;", "П");
				_specialLatinHtmlLetters.Add("&#1054;", "О");
				_specialLatinHtmlLetters.Add("&#1053;", "Н");
				_specialLatinHtmlLetters.Add("&#1052;", "М");
				_specialLatinHtmlLetters.Add("&#1051;", "Л");
				_specialLatinHtmlLetters.Add("&#1050;", "К");
				_specialLatinHtmlLetters.Add("&#1049;", "Й");
				_specialLatinHtmlLetters.Add("&#1048;", "И");
				_specialLatinHtmlLetters.Add("&#1047;", "З");
				_specialLatinHtmlLetters.Add("&#1046;", "Ж");
				_specialLatinHtmlLetters.Add("&#1045;", "Е");
				_specialLatinHtmlLetters.Add("&#1044;", "Д");
				_specialLatinHtmlLetters.Add("&#1043;", "Г");
				_specialLatinHtmlLetters.Add("&#1042;", "В");
				_specialLatinHtmlLetters.Add("&#1041;", "Б");
				_specialLatinHtmlLetters.Add("&#1040;", "А");
				_specialLatinHtmlLetters.Add("&#1039;", "Џ");
				_specialLatinHtmlLetters.Add("&#1035;", "Ћ");
				_specialLatinHtmlLetters.Add("&#1034;", "Њ");
				_specialLatinHtmlLetters.Add("&#1033;", "Љ");
				_specialLatinHtmlLetters.Add("&#1032;", "Ј");
				_specialLatinHtmlLetters.Add("&#1026;", "Ђ");
				_specialLatinHtmlLetters.Add("&#1025;", "Ё");
				_specialLatinHtmlLetters.Add("&Zeta;", "Ζ");
				_specialLatinHtmlLetters.Add("&yacute;", "ý");
				_specialLatinHtmlLetters.Add("&Xi;", "Ξ");
				_specialLatinHtmlLetters.Add("&uuml;", "ü");
				_specialLatinHtmlLetters.Add("&Upsilon;", "Υ");
				_specialLatinHtmlLetters.Add("&ugrave;", "ù");
				_specialLatinHtmlLetters.Add("&ucirc;", "û");
				_specialLatinHtmlLetters.Add("&uacute;", "ú");
				_specialLatinHtmlLetters.Add("&thorn;", "þ");
				_specialLatinHtmlLetters.Add("&Theta;", "Θ");
				_specialLatinHtmlLetters.Add("&Tau;", "Τ");
				_specialLatinHtmlLetters.Add("&Sigma;", "Σ");
				_specialLatinHtmlLetters.Add("&Rho;", "Ρ");
				_specialLatinHtmlLetters.Add("&Psi;", "Ψ");
				_specialLatinHtmlLetters.Add("&Pi;", "Π");
				_specialLatinHtmlLetters.Add("&Phi;", "Φ");
				_specialLatinHtmlLetters.Add("&ouml;", "ö");
				_specialLatinHtmlLetters.Add("&otilde;", "õ");
				_specialLatinHtmlLetters.Add("&oslash;", "ø");
				_specialLatinHtmlLetters.Add("&Omicron;", "Ο");
				_specialLatinHtmlLetters.Add("&Omega;", "Ω");
				_specialLatinHtmlLetters.Add("&ograve;", "ò");
				_specialLatinHtmlLetters.Add("&OElig;", "Œ");
				_specialLatinHtmlLetters.Add("&ocirc;", "ô");
				_specialLatinHtmlLetters.Add("&oacute;", "ó");
				_specialLatinHtmlLetters.Add("&Nu;", "Ν");
				_specialLatinHtmlLetters.Add("&ntilde;", "ñ");
				_specialLatinHtmlLetters.Add("&Mu;", "Μ");
				_specialLatinHtmlLetters.Add("&Lambda;", "Λ");
				_specialLatinHtmlLetters.Add("&Kappa;", "Κ");
				_specialLatinHtmlLetters.Add("&iuml;", "ï");
				_specialLatinHtmlLetters.Add("&Iota;", "Ι");
				_specialLatinHtmlLetters.Add("&igrave;", "ì");
				_specialLatinHtmlLetters.Add("&icirc;", "î");
				_specialLatinHtmlLetters.Add("&iacute;", "í");
				_specialLatinHtmlLetters.Add("&Gamma;", "Γ");
				_specialLatinHtmlLetters.Add("&euml;", "ë");
				_specialLatinHtmlLetters.Add("&eth;", "ð");
				_specialLatinHtmlLetters.Add("&Eta;", "Η");
				_specialLatinHtmlLetters.Add("&Epsilon;", "Ε");
				_specialLatinHtmlLetters.Add("&egrave;", "è");
				_specialLatinHtmlLetters.Add("&ecirc;", "ê");
				_specialLatinHtmlLetters.Add("&eacute;", "é");
				_specialLatinHtmlLetters.Add("&Delta;", "Δ");
				_specialLatinHtmlLetters.Add("&Chi;", "Χ");
				_specialLatinHtmlLetters.Add("&ccedil;", "ç");
				_specialLatinHtmlLetters.Add("&Beta;", "Β");
				_specialLatinHtmlLetters.Add("&auml;", "ä");
				_specialLatinHtmlLetters.Add("&atilde;", "ã");
				_specialLatinHtmlLetters.Add("&aring;", "å");
				_specialLatinHtmlLetters.Add("&Alpha;", "Α");
				_specialLatinHtmlLetters.Add("&agrave;", "à");
				_specialLatinHtmlLetters.Add("&aelig;", "æ");
				_specialLatinHtmlLetters.Add("&acirc;", "â");
				_specialLatinHtmlLetters.Add("&aacute;", "á");
				_specialLatinHtmlLetters.Add("&zeta;", "ζ");
				_specialLatinHtmlLetters.Add("&xi;", "ξ");
				_specialLatinHtmlLetters.Add("&upsilon;", "υ");
				_specialLatinHtmlLetters.Add("&theta;", "θ");
				_specialLatinHtmlLetters.Add("&tau;", "τ");
				_specialLatinHtmlLetters.Add("&sigma;", "σ");
				_specialLatinHtmlLetters.Add("&rho;", "ρ");
				_specialLatinHtmlLetters.Add("&psi;", "ψ");
				_specialLatinHtmlLetters.Add("&pi;", "π");
				_specialLatinHtmlLetters.Add("&phi;", "φ");
				_specialLatinHtmlLetters.Add("&omicron;", "ο");
				_specialLatinHtmlLetters.Add("&omega;", "ω");
				_specialLatinHtmlLetters.Add("&oelig;", "œ");
				_specialLatinHtmlLetters.Add("&nu;", "ν");
				_specialLatinHtmlLetters.Add("&mu;", "μ");
				_specialLatinHtmlLetters.Add("&lambda;", "λ");
				_specialLatinHtmlLetters.Add("&kappa;", "κ");
				_specialLatinHtmlLetters.Add("&iota;", "ι");
				_specialLatinHtmlLetters.Add("&gamma;", "γ");
				_specialLatinHtmlLetters.Add("&eta;", "η");
				_specialLatinHtmlLetters.Add("&epsilon;", "ε");
				_specialLatinHtmlLetters.Add("&delta;", "δ");
				_specialLatinHtmlLetters.Add("&chi;", "χ");
				_specialLatinHtmlLetters.Add("&beta;", "β");
				_specialLatinHtmlLetters.Add("&alpha;", "α");
				_specialLatinHtmlLetters.Add("&Yacute;", "Ý");
				_specialLatinHtmlLetters.Add("&Uuml;", "Ü");
				_specialLatinHtmlLetters.Add("&Ugrave;", "Ù");
				_specialLatinHtmlLetters.Add("&Ucirc;", "Û");
				_specialLatinHtmlLetters.Add("&Uacute;", "Ú");
				_specialLatinHtmlLetters.Add("&THORN;", "Þ");
				_specialLatinHtmlLetters.Add("&Ouml;", "Ö");
				_specialLatinHtmlLetters.Add("&Otilde;", "Õ");
				_specialLatinHtmlLetters.Add("&Oslash;", "Ø");
				_specialLatinHtmlLetters.Add("&Ograve;", "Ò");
				_specialLatinHtmlLetters.Add("&Ocirc;", "Ô");
				_specialLatinHtmlLetters.Add("&Oacute;", "Ó");
				_specialLatinHtmlLetters.Add("&Ntilde;", "Ñ");
				_specialLatinHtmlLetters.Add("&Iuml;", "Ï");
				_specialLatinHtmlLetters.Add("&Igrave;", "Ì");
				_specialLatinHtmlLetters.Add("&Icirc;", "Î");
				_specialLatinHtmlLetters.Add("&Iacute;", "Í");
				_specialLatinHtmlLetters.Add("&Euml;", "Ë");
				_specialLatinHtmlLetters.Add("&ETH;", "Ð");
				_specialLatinHtmlLetters.Add("&Egrave;", "È");
				_specialLatinHtmlLetters.Add("&Ecirc;", "Ê");
				_specialLatinHtmlLetters.Add("&Eacute;", "É");
				_specialLatinHtmlLetters.Add("&Ccedil;", "Ç");
				_specialLatinHtmlLetters.Add("&Auml;", "Ä");
				_specialLatinHtmlLetters.Add("&Atilde;", "Ã");
				_specialLatinHtmlLetters.Add("&Aring;", "Å");
				_specialLatinHtmlLetters.Add("&Agrave;", "À");
				_specialLatinHtmlLetters.Add("&AElig;", "Æ");
				_specialLatinHtmlLetters.Add("&Acirc;", "Â");
				_specialLatinHtmlLetters.Add("&Aacute;", "Á");

				// Created only after the letter table is complete, because its first entries are
				// copied from it.
				_specialSymbolHtmlLetters = new Hashtable();

				// all special latin html letters are also special
				// symbol html letters
				foreach(string inKey in _specialLatinHtmlLetters.Keys)
				{
					// Keys copied here must not reappear among the symbol entries below, or Add
					// throws for the duplicate.
					_specialSymbolHtmlLetters.Add(inKey, 
						_specialLatinHtmlLetters[inKey]);
				}

				// "special symbols"
				_specialSymbolHtmlLetters.Add("&iexcl;", "¡");
				_specialSymbolHtmlLetters.Add("&iquest;", "¿");
				_specialSymbolHtmlLetters.Add("&quot;", "\"");
				_specialSymbolHtmlLetters.Add("&laquo;", "«");
				_specialSymbolHtmlLetters.Add("&raquo;", "»");
				_specialSymbolHtmlLetters.Add("&nbsp;", " ");
				// The ampersand is both a plain symbol and the first character of every key, so
				// the translations handle it apart from the other entries: first when encoding,
				// last when decoding.
				_specialSymbolHtmlLetters.Add("&amp;", "&");
				_specialSymbolHtmlLetters.Add("&cent;", "¢");
				_specialSymbolHtmlLetters.Add("&copy;", "©");
				_specialSymbolHtmlLetters.Add("&divide;", "÷");
				_specialSymbolHtmlLetters.Add("&gt;", ">");
				_specialSymbolHtmlLetters.Add("&lt;", "<");
				_specialSymbolHtmlLetters.Add("&micro;", "µ");
				_specialSymbolHtmlLetters.Add("&middot;", "·");
				_specialSymbolHtmlLetters.Add("&para;", "¶");
				_specialSymbolHtmlLetters.Add("&plusmn;", "±");
				_specialSymbolHtmlLetters.Add("&pound;", "£");
				_specialSymbolHtmlLetters.Add("&reg;", "®");
				_specialSymbolHtmlLetters.Add("&sect;", "§");
				_specialSymbolHtmlLetters.Add("&yen;", "¥");
				_specialSymbolHtmlLetters.Add("&euro;", "€");
			}
		}

		/// <summary>
		/// Translates latin letters into html format.
		/// </summary>
		/// <param name="str">String.</param>
		/// <returns></returns>
		public static string TranslateLatinLettersToHtml(string str)
		{
			// Called first so the table exists before it is enumerated; after the first call it
			// returns at once.
			BuildSpecialHtmlLetters();

			string strTempValue;

			// Hashtable enumeration does not follow insertion order, so replacements run in an
			// order the code does not fix.
			foreach(string inKey in _specialLatinHtmlLetters.Keys)
			{
				strTempValue=(string)_specialLatinHtmlLetters[inKey];
				// Character to entity; when several keys share one character, whichever key is
				// processed first takes every occurrence and the others find nothing left to
				// replace.
				str=str.Replace(strTempValue, inKey);
			}

			return str;
		}

		/// <summary>
		/// Translates html letters into latin format.
		/// </summary>
		/// <param name="str">String.</param>
		/// <returns></returns>
		public static string TranslateHtmlToLatinLetters(string str)
		{
			// Ensures the tables are built before use.
			BuildSpecialHtmlLetters();

			string strTempValue;

			// Entity to character; each key is searched for literally, so a key is only matched
			// where the text contains exactly that spelling.
			foreach(string inKey in _specialLatinHtmlLetters.Keys)
			{
				strTempValue=(string)_specialLatinHtmlLetters[inKey];
				// Every occurrence of the key is replaced, so "&eacute;&eacute;" becomes "éé".
				str=str.Replace(inKey, strTempValue);
			}

			return str;
		}

		/// <summary>
		/// Translate special symbols to html. that is : str = str.replace(specialchar, key) when key is
		/// from hashtable specialSymbolHtmlLetters, and specialchar is the value of key
		/// </summary>
		/// <param name="str">string</param>
		/// <returns>string</returns>
		public static string TranslateSymbolsToHtml(string str)
		{
			// Ensures the tables are built before use.
			BuildSpecialHtmlLetters();

			string strTempValue;

			str=str.Replace("&", "&amp;");
			// Walks the letter entries and the symbol entries together, in the unfixed Hashtable
			// order.
			foreach(string inKey in _specialSymbolHtmlLetters.Keys)
			{
				if (inKey == "&amp;")
					continue;
				strTempValue=(string)_specialSymbolHtmlLetters[inKey];
				// No character left to replace here occurs in an entity, so no replacement adds
				// text that a later key searches for.
				str=str.Replace(strTempValue, inKey);
			}

			return str;
		}

		/// <summary>
		/// Translate html special symbols to original symbols
		/// </summary>
		/// <param name="str">string</param>
		/// <returns>string</returns>
		public static string TranslateHtmlToSymbols(string str)
		{
			// Ensures the tables are built before use.
			BuildSpecialHtmlLetters();

			string strTempValue;

			// Same unfixed order as the other direction; as no entry but the ampersand, decoded
			// last, gives an '&', output produced by one entry is not matched by a later one.
			foreach(string inKey in _specialSymbolHtmlLetters.Keys)
			{
				if (inKey == "&amp;")
					continue;
				strTempValue=(string)_specialSymbolHtmlLetters[inKey];
				// Entity to character, for example "&lt;b&gt;" becomes "<b>".
				str=str.Replace(inKey, strTempValue);
			}
			str=str.Replace("&amp;", "&");

			return str;
		}

		/// <summary>
		/// cached table of resource strings
		/// </summary>
		private static Hashtable _resourceStrings = null;

		/// <summary>
		/// dummy lock object for synchronization
		/// </summary>
		private static string _dummyLock = "DummyLock";

		/// <summary>
		/// Gets resource string.
		/// </summary>
		/// <param name="resourceNumber">Resource number.</param>
		/// <returns></returns>
		public static string GetResourceString(int resourceNumber)
		{
			// Only some message numbers have text here; any other number, including zero or a
			// negative one, gets the fallback message.
			switch(resourceNumber)
			{
				case UNHANDLED_PROXY_CONFIGURATION: // unhandled proxy configuration
					return "Unhandled proxy configuration";
				case UNHANDLED_AUTHENTICATION_CONFIGURATION:
					return "Unhandled authentication configuration";
				// Holds {0} and {1} placeholders for the caller to fill, so String.Format with 5
				// and 60 gives "Refresh interval must be 5..60".
				case REFRESH_INTERVAL_MUST_BE:
					return "Refresh interval must be {0}..{1}";
				// Same placeholders as above; the text is returned unformatted.
				case FIRST_REFRESH_INTERVAL_MUST_BE:
					return "Time before refresh must be {0}..{1}";
				case REFRESH_INTERVAL_MUST_BE_INTEGER:
					return "Refresh interval must be an integer number";
				case PROXY_TEST_FAILED:
					return "Proxy Test - FAILED";
				case PROXY_TEST_OK:
					return "Proxy Test - OK";
				case ASK_TO_CHANGE_DEFAULT_FOLDER_TO_FEEDS:
					return "Default destination folder was changed. Move existing feeds to the new folder ?";
				case CAN_NOT_EDIT_FEEDS_WHILE_SUBSCRIBING:
					return "Openning feeds edit window is not allowed at this time";
				case THIS_OPERATION_CAN_BE_PERFORMED_ON_ONLY_ONE_FEED:
					return "Can't perform this operation on multiple feeds";
				case OPML_CREATE_NEW_FOLDER_FOR_EACH_FEED:
					return "Create new folder for each feed?";
				case ARE_YOU_SURE:
					return "Are you sure?";
				case STR_BTN_OK:
					return "OK";
				case STR_WIN_TITLE_ABOUT:
					return "About GalriNo";				
				// Returns a message rather than throwing, so callers always receive a non-null
				// string.
				default:
					return "Failed to find resource string";
			}
		}

		/// <summary>
		/// Gets resource string by name from the strings of this part, read once into the cached
		/// table; an unknown name gets the same fallback text as an unknown number.
		/// </summary>
		/// <param name="resourceName">Resource name.</param>
		/// <returns></returns>
		public static string GetResourceString(string resourceName)
		{
			lock(_dummyLock)
			{
				if (_resourceStrings == null)
				{
					_resourceStrings = new Hashtable();
					ResourceManager manager = new ResourceManager("GalriNo.Helpers.HelpersRes", typeof(StringHelper).Assembly);
					foreach(DictionaryEntry entry in manager.GetResourceSet(CultureInfo.InvariantCulture, true, true))
					{
						_resourceStrings[entry.Key] = entry.Value;
					}
				}
			}
			string text = (string)_resourceStrings[resourceName];
			if (text == null)
			{
				return GetResourceString(0);
			}
			return text;
		}
	}
}
