/*
 * Names of the driver's settings, properties and events.
 */
namespace SOLNOTEC.SDK.HolidayWorkday {
    public partial class Extension {
        private const string SDKNAME = "HolidayWorkday";

        /// <summary>
        /// These are setting keys. Applied values are stored under these strings, and the example
        /// host's Calendar= and ResetHour= arguments must match them exactly. A changed value no
        /// longer receives settings sent under the old string.
        /// </summary>
        private const string ND_CALENDAR = "Calendar";
        private const string ND_INCLUDE_COLUMBUS = "IncludeColumbusDay";
        private const string ND_OBSERVED_FIXED = "ObservedFixedDates";
        private const string ND_EXCLUDED = "ExcludedHolidays";
        private const string ND_RESET_HOUR = "ResetHour";
        private const string ND_WORKDAY_PREFIX = "Workday";
        private const string ND_CUSTOM_PREFIX = "CustomHoliday";
        private const string ND_LAST_DATE = "LastAdvancedDate";

        /// <summary>
        /// These are property names as the host shows them. Go by the string, not the constant's
        /// name: PROP_IS_HOLIDAY publishes IsNonWorkday.
        /// </summary>
        private const string PROP_HAS_HOLIDAY = "HasHoliday";
        private const string PROP_WORKDAY = "IsWorkday";
        private const string PROP_IS_HOLIDAY = "IsNonWorkday";
        private const string PROP_WORKDAY_PREFIX = "Is";
        private const string PROP_CURRENT_HOLIDAY = "CurrentHoliday";
        private const string PROP_STATE_SUMMARY = "StateSummary";

        /// <summary>
        /// These are the ids under which the host lists events and queues triggered ones.
        /// </summary>
        private const string EVT_NEW_HOLIDAY_YEAR = "NewHolidayYear";
        private const string EVT_HOLIDAY_NONWORK = "HolidayNonWork";
        private const string EVT_HOLIDAY_OUT_OF_OFFICE = "HolidayOutOfOffice";
        private const string EVT_DAY_PREFIX = "Day";
        private const string EVT_HOLIDAY_PREFIX = "Holiday-";
        private const string EVT_CUSTOM_HOLIDAY_PREFIX = "CustomHoliday-";
    }
}
