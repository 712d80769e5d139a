// Stand-in for I2 Localization (I2.Loc): the terms that the colouring book reads, in English.
namespace I2.Loc
{
    public static class ScriptLocalization
    {
        /// <summary>
        /// Fixed English here; I2 Localization's generated terms return the current language's
        /// translation.
        /// </summary>
        public static string ZZ_RemoveAds => "Remove all ads?";
        public static string ZZ_NoThanks => "No, thanks";
        public static string ZZ_Yes => "Yes";
        public static string ZZ_No => "No";
        public static string ZZ_Close => "Close";
        public static string ZZ_PurchaseSuccess => "Thank you! The ads are gone.";
        public static string ZZ_PurchaseFailure => "The purchase did not go through.";
        public static string ZZ_OpenRandom => "Open a random page?";
        public static string ZZZ_1_SelectDiff => "Select the difficulty";
        public static string ZZZ_2_SelectCategory => "Select a category";
        public static string ZZZ_3_SelectPage => "Select a page";
    }
}
