namespace Zalvidex.Mobile.Resources
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public class Localization {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Localization() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zalvidex.Mobile.Resources.Localization", typeof(Localization).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		public static string About {
			get {
				return ResourceManager.GetString("About", resourceCulture);
			}
		}

		public static string AboutPageFeatures {
			get {
				return ResourceManager.GetString("AboutPageFeatures", resourceCulture);
			}
		}
		
		public static string AboutPageInfoFrom {
			get {
				return ResourceManager.GetString("AboutPageInfoFrom", resourceCulture);
			}
		}
		
		public static string AboutPageInfoFromSourcesText {
			get {
				return ResourceManager.GetString("AboutPageInfoFromSourcesText", resourceCulture);
			}
		}

		public static string AboutPageInfoFromSourcesUrl {
			get {
				return ResourceManager.GetString("AboutPageInfoFromSourcesUrl", resourceCulture);
			}
		}

		public static string AboutPageMoreDetails {
			get {
				return ResourceManager.GetString("AboutPageMoreDetails", resourceCulture);
			}
		}

		public static string AboutPageSystemTitle {
			get {
				return ResourceManager.GetString("AboutPageSystemTitle", resourceCulture);
			}
		}

		public static string AboutPageTagLine {
			get {
				return ResourceManager.GetString("AboutPageTagLine", resourceCulture);
			}
		}

		public static string AboutPageThisAppRunsOn {
			get {
				return ResourceManager.GetString("AboutPageThisAppRunsOn", resourceCulture);
			}
		}

		public static string AppTitle {
			get {
				return ResourceManager.GetString("AppTitle", resourceCulture);
			}
		}

		public static string BasicSettingsChangePassword {
			get {
				return ResourceManager.GetString("BasicSettingsChangePassword", resourceCulture);
			}
		}
		
		public static string BasicSettingsDeleteProfile {
			get {
				return ResourceManager.GetString("BasicSettingsDeleteProfile", resourceCulture);
			}
		}
		
		public static string BasicSettingsLanguage {
			get {
				return ResourceManager.GetString("BasicSettingsLanguage", resourceCulture);
			}
		}
		
		public static string BasicSettingsLogout {
			get {
				return ResourceManager.GetString("BasicSettingsLogout", resourceCulture);
			}
		}
		
		public static string BasicSettingsSaveChanges {
			get {
				return ResourceManager.GetString("BasicSettingsSaveChanges", resourceCulture);
			}
		}
		
		public static string Breakfast {
			get {
				return ResourceManager.GetString("Breakfast", resourceCulture);
			}
		}
		
		public static string DailyPlan {
			get {
				return ResourceManager.GetString("DailyPlan", resourceCulture);
			}
		}
		
		public static string DialogUnderstandButton {
			get {
				return ResourceManager.GetString("DialogUnderstandButton", resourceCulture);
			}
		}
		
		public static string Dinner {
			get {
				return ResourceManager.GetString("Dinner", resourceCulture);
			}
		}
		
		public static string EveningSnack {
			get {
				return ResourceManager.GetString("EveningSnack", resourceCulture);
			}
		}
		
		public static string FavoriteRecipes {
			get {
				return ResourceManager.GetString("FavoriteRecipes", resourceCulture);
			}
		}
		
		public static string ForYourKid {
			get {
				return ResourceManager.GetString("ForYourKid", resourceCulture);
			}
		}
		
		public static string Ingredients {
			get {
				return ResourceManager.GetString("Ingredients", resourceCulture);
			}
		}
		
		public static string Loading {
			get {
				return ResourceManager.GetString("Loading", resourceCulture);
			}
		}
		
		public static string LoadingConfiguration {
			get {
				return ResourceManager.GetString("LoadingConfiguration", resourceCulture);
			}
		}
		
		public static string LoadingTitle {
			get {
				return ResourceManager.GetString("LoadingTitle", resourceCulture);
			}
		}
		
		public static string Lunch {
			get {
				return ResourceManager.GetString("Lunch", resourceCulture);
			}
		}
		
		public static string MorningSnack {
			get {
				return ResourceManager.GetString("MorningSnack", resourceCulture);
			}
		}
		
		public static string No {
			get {
				return ResourceManager.GetString("No", resourceCulture);
			}
		}
		
		public static string OnBoardingBack {
			get {
				return ResourceManager.GetString("OnBoardingBack", resourceCulture);
			}
		}
		
		public static string OnBoardingBasicInfoEnterName {
			get {
				return ResourceManager.GetString("OnBoardingBasicInfoEnterName", resourceCulture);
			}
		}
		
		public static string OnBoardingBasicInfoSubtitle1 {
			get {
				return ResourceManager.GetString("OnBoardingBasicInfoSubtitle1", resourceCulture);
			}
		}

		public static string OnBoardingBasicInfoSubtitle2 {
			get {
				return ResourceManager.GetString("OnBoardingBasicInfoSubtitle2", resourceCulture);
			}
		}
		
		public static string OnBoardingBasicInfoTitle {
			get {
				return ResourceManager.GetString("OnBoardingBasicInfoTitle", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationEggQuestion {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationEggQuestion", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationMilkQuestion {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationMilkQuestion", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationStarted0Days {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationStarted0Days", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationStarted10Days {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationStarted10Days", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationStarted10PlusDays {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationStarted10PlusDays", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationStarted1Days {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationStarted1Days", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationStarted2Days {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationStarted2Days", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationStarted3Days {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationStarted3Days", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationStarted4Days {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationStarted4Days", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationStarted5Days {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationStarted5Days", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationStarted6Days {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationStarted6Days", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationStarted7Days {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationStarted7Days", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationStarted8Days {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationStarted8Days", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationStarted9Days {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationStarted9Days", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationSubtitle {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationSubtitle", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationTitle {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationTitle", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationTooLate {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationTooLate", resourceCulture);
			}
		}
		
		public static string OnBoardingDiversificationTooLateSubtitle {
			get {
				return ResourceManager.GetString("OnBoardingDiversificationTooLateSubtitle", resourceCulture);
			}
		}
		
		public static string OnBoardingNext {
			get {
				return ResourceManager.GetString("OnBoardingNext", resourceCulture);
			}
		}
		
		public static string OnBoardingSelectPlanSubtitle {
			get {
				return ResourceManager.GetString("OnBoardingSelectPlanSubtitle", resourceCulture);
			}
		}
		
		public static string OnBoardingSelectPlanTitle {
			get {
				return ResourceManager.GetString("OnBoardingSelectPlanTitle", resourceCulture);
			}
		}
		
		public static string OnBoardValidationAlert {
			get {
				return ResourceManager.GetString("OnBoardValidationAlert", resourceCulture);
			}
		}
		
		public static string OnBoardValidationAlertTitle {
			get {
				return ResourceManager.GetString("OnBoardValidationAlertTitle", resourceCulture);
			}
		}
		
		public static string OnBoardValidationCommunicationAlert {
			get {
				return ResourceManager.GetString("OnBoardValidationCommunicationAlert", resourceCulture);
			}
		}
		
		public static string PendingLogoutButton {
			get {
				return ResourceManager.GetString("PendingLogoutButton", resourceCulture);
			}
		}
		
		public static string PendingLogoutTagline {
			get {
				return ResourceManager.GetString("PendingLogoutTagline", resourceCulture);
			}
		}
		
		public static string PreparationMode {
			get {
				return ResourceManager.GetString("PreparationMode", resourceCulture);
			}
		}
		
		public static string PreparingMenu {
			get {
				return ResourceManager.GetString("PreparingMenu", resourceCulture);
			}
		}
		
		public static string PreparingPersonalizedDiet {
			get {
				return ResourceManager.GetString("PreparingPersonalizedDiet", resourceCulture);
			}
		}
		
		public static string Profile {
			get {
				return ResourceManager.GetString("Profile", resourceCulture);
			}
		}
		
		public static string ProfileAllowEgg {
			get {
				return ResourceManager.GetString("ProfileAllowEgg", resourceCulture);
			}
		}
		
		public static string ProfileAllowMilk {
			get {
				return ResourceManager.GetString("ProfileAllowMilk", resourceCulture);
			}
		}
		
		public static string ProfileDiversificationType {
			get {
				return ResourceManager.GetString("ProfileDiversificationType", resourceCulture);
			}
		}
		
		public static string ProfileDiversificationTypeBLW {
			get {
				return ResourceManager.GetString("ProfileDiversificationTypeBLW", resourceCulture);
			}
		}
		
		public static string ProfileDiversificationTypeClassic {
			get {
				return ResourceManager.GetString("ProfileDiversificationTypeClassic", resourceCulture);
			}
		}
		
		public static string ProfileGenderHe {
			get {
				return ResourceManager.GetString("ProfileGenderHe", resourceCulture);
			}
		}
		
		public static string ProfileGenderShe {
			get {
				return ResourceManager.GetString("ProfileGenderShe", resourceCulture);
			}
		}
		
		public static string ProfileHeight {
			get {
				return ResourceManager.GetString("ProfileHeight", resourceCulture);
			}
		}
		
		public static string ProfileInfo {
			get {
				return ResourceManager.GetString("ProfileInfo", resourceCulture);
			}
		}
		
		public static string ProfileNameFirstPart {
			get {
				return ResourceManager.GetString("ProfileNameFirstPart", resourceCulture);
			}
		}
		
		public static string ProfileNameSecondPart {
			get {
				return ResourceManager.GetString("ProfileNameSecondPart", resourceCulture);
			}
		}
		
		public static string ProfileResetDetails {
			get {
				return ResourceManager.GetString("ProfileResetDetails", resourceCulture);
			}
		}
		
		public static string ProfileWeight {
			get {
				return ResourceManager.GetString("ProfileWeight", resourceCulture);
			}
		}
		
		public static string RecommendationSources {
			get {
				return ResourceManager.GetString("RecommendationSources", resourceCulture);
			}
		}
		
		public static string Save {
			get {
				return ResourceManager.GetString("Save", resourceCulture);
			}
		}
		
		public static string ShoppingList {
			get {
				return ResourceManager.GetString("ShoppingList", resourceCulture);
			}
		}
		
		public static string ShoppingListFriday {
			get {
				return ResourceManager.GetString("ShoppingListFriday", resourceCulture);
			}
		}
		
		public static string ShoppingListMonday {
			get {
				return ResourceManager.GetString("ShoppingListMonday", resourceCulture);
			}
		}
		
		public static string ShoppingListSaturday {
			get {
				return ResourceManager.GetString("ShoppingListSaturday", resourceCulture);
			}
		}
		
		public static string ShoppingListSunday {
			get {
				return ResourceManager.GetString("ShoppingListSunday", resourceCulture);
			}
		}
		
		public static string ShoppingListThursday {
			get {
				return ResourceManager.GetString("ShoppingListThursday", resourceCulture);
			}
		}
		
		public static string ShoppingListTuesday {
			get {
				return ResourceManager.GetString("ShoppingListTuesday", resourceCulture);
			}
		}
		
		public static string ShoppingListWednesday {
			get {
				return ResourceManager.GetString("ShoppingListWednesday", resourceCulture);
			}
		}
		
		public static string Snack {
			get {
				return ResourceManager.GetString("Snack", resourceCulture);
			}
		}
		
		public static string StartDietMenuButton {
			get {
				return ResourceManager.GetString("StartDietMenuButton", resourceCulture);
			}
		}
		
		public static string StartDietMenuPreparation {
			get {
				return ResourceManager.GetString("StartDietMenuPreparation", resourceCulture);
			}
		}
		
		public static string StartDietMenuPreparationError {
			get {
				return ResourceManager.GetString("StartDietMenuPreparationError", resourceCulture);
			}
		}
		
		public static string StartDietMenuSubtitle {
			get {
				return ResourceManager.GetString("StartDietMenuSubtitle", resourceCulture);
			}
		}
		
		public static string StartDietMenuTitle {
			get {
				return ResourceManager.GetString("StartDietMenuTitle", resourceCulture);
			}
		}
		
		public static string WaitForABit {
			get {
				return ResourceManager.GetString("WaitForABit", resourceCulture);
			}
		}

		public static string Yes {
			get {
				return ResourceManager.GetString("Yes", resourceCulture);
			}
		}
	}
}
