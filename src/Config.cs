/// <summary>
/// Holds app-wide settings as static fields: a flag that makes ContextSingleton.IsUnlockPurchased
/// report true whatever was stored, the app and in-app purchase identifiers, preference key names
/// with the string values stored under them, the page count before a rating prompt, two rating
/// event names and a store rating address. Everything except that address is a mutable static, so
/// it can be changed at run time.
/// </summary>
public class Config {
	public static bool IS_FULL_VERSION_WITHOUT_PURCHASES = false;

	public static string APP_ID = "2lite";

	public static string INAPP_PURCHASE_ID = "coloring2.remove_ads";

	public static string PURCHASED_PREFNAME = "unlock_purchased";
	public static string PURCHASED_KEY = "yes";
	public static string ENABLED = "enabled";
	public static string DISABLED = "disabled";

	public static string MUSIC_PREF = "music";
	public static string OLDICONS_PREF = "use_old_icons";
    public static string ZOOMENABLED_PREF = "zoom";

	public static string PAGES_COLORED_PREFNAME = "pages_colored_count";
	public static string RANDOMPAGES_COLORED_PREFNAME = "random_pages_colored_count";
	public static string RATING_ASKED_PREFNAME = "rating_question_asked";
	public static string RATING_QUESTION_RESPONSE_PREFNAME = "response_to_rating_question";
	public static string YES = "yes";
	public static string NO = "no";
	public static int ASK_FOR_RATING_AFTER_X_PAGES = 10;
	public static string EVENT_POSITIVE_RATING = "RateMe_Positive";
	public static string EVENT_NEGATIVE_RATING = "RateMe_Negative";

	public const string MARKET_RATING_URL = "market://details?id=pl.renvatia.coloringbook2.lite";
}
