/*
 * Static typed wrapper over the cross-platform settings store. Each property reads its value with
 * a fixed default and writes through CrossSettings.Current under its own key, so values persist
 * between launches and nothing is cached here.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace Zalvidex.Mobile.Logic.Helpers
{
    public static class Settings
    {
        /// <summary>
        /// These strings identify stored values, so changing one leaves data saved under the old
        /// key unreachable.
        /// </summary>
        private const string NameKey = "name_key";
        private const string IsBoyKey = "is_boy_key";
        private const string BirthMonthKey = "birth_month_key";
        private const string BirthYearKey = "birth_year_key";
        private const string WeightKey = "weight_key";
        private const string HeightKey = "height_key";
        private const string DiversificationTypeKey = "type_key";

        private static readonly string SettingsDefault = string.Empty;

        /// <summary>
        /// Resolved on every access rather than held in a field.
        /// </summary>
        private static ISettings AppSettings
        {
            get
            {
                return CrossSettings.Current;
            }
        }

        /// <summary>
        /// Returns SettingsDefault when no name has been saved.
        /// </summary>
        public static string Name
        {
            get
            {
                return AppSettings.GetValueOrDefault(NameKey, SettingsDefault);
            }

            set
            {
                AppSettings.AddOrUpdateValue(NameKey, value);
            }
        }

        /// <summary>
        /// Defaults to true when nothing has been stored.
        /// </summary>
        public static bool IsBoy
        {
            get
            {
                return AppSettings.GetValueOrDefault(IsBoyKey, true);
            }

            set
            {
                AppSettings.AddOrUpdateValue(IsBoyKey, value);
            }
        }

        /// <summary>
        /// Birth month and year are stored as text, not numbers, each with a fixed default.
        /// </summary>
        public static string BirthMonth
        {
            get
            {
                return AppSettings.GetValueOrDefault(BirthMonthKey, "Ianuarie");
            }

            set
            {
                AppSettings.AddOrUpdateValue(BirthMonthKey, value);
            }
        }

        public static string BirthYear
        {
            get
            {
                return AppSettings.GetValueOrDefault(BirthYearKey, "2019");
            }

            set
            {
                AppSettings.AddOrUpdateValue(BirthYearKey, value);
            }
        }

        /// <summary>
        /// Stored as an integer; with nothing saved this getter returns 5000, and Height likewise
        /// returns 50.
        /// </summary>
        public static int Weight
        {
            get
            {
                return AppSettings.GetValueOrDefault(WeightKey, 5000);
            }

            set
            {
                AppSettings.AddOrUpdateValue(WeightKey, value);
            }
        }

        public static int Height
        {
            get
            {
                return AppSettings.GetValueOrDefault(HeightKey, 50);
            }

            set
            {
                AppSettings.AddOrUpdateValue(HeightKey, value);
            }
        }

        /// <summary>
        /// Stored under "type_key"; the default label is returned until a value is written.
        /// </summary>
        public static string DiversificationType
        {
            get
            {
                return AppSettings.GetValueOrDefault(DiversificationTypeKey, "Normală");
            }

            set
            {
                AppSettings.AddOrUpdateValue(DiversificationTypeKey, value);
            }
        }
    }
}
