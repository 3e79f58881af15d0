/*
 * Works out an effective day that rolls over at a configured hour rather than at midnight, then
 * publishes holiday, workday and weekday flags, a status label and an upcoming-holiday list.
 * Settings go through ApplyConfigurationItems and LoadConfiguration into fields guarded by
 * lockState. RebuildManagedEvents then registers one event per holiday over four years, and
 * AdvanceCurrentState evaluates the current day. A scheduler entry at the next reset hour, plus
 * the missed-event and clock-change callbacks, call AdvanceCurrentState again; it reschedules
 * itself and fires the day's events only when the effective date moves past lastAdvancedDate. That
 * date is persisted, so after a restart the events of a newly reached day still fire once, and
 * nothing advances until configuration has been applied.
 */
namespace SOLNOTEC.SDK.HolidayWorkday {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Crestron.DeviceDrivers.EntityModel;
    using Crestron.DeviceDrivers.EntityModel.Data;
    using Crestron.DeviceDrivers.SDK.EntityModel;
    using Crestron.DeviceDrivers.SDK;
    using SOLNOTEC.BaseClass;
    using SOLNOTEC.Support;
    using SOLNOTEC.SDK.Extension;
    using SOLNOTEC.SDK.Host;

    /// <summary>
    /// Determines the effective workday and exposes day, holiday, and upcoming holiday information.
    /// </summary>
    public partial class Extension : CPLLCSDKExtension {
        /// <summary>
        /// Guards the configuration snapshot and the date fields below, which both the
        /// configuration path and the scheduler callbacks read and write.
        /// </summary>
        private readonly object lockState = new object();
        /// <summary>
        /// Holds a single pending entry at the next reset hour; each fire, miss or clock change
        /// routes back to AdvanceCurrentState.
        /// </summary>
        private readonly SOLNOTECScheduler snapshotScheduler;
        private readonly CPLLCSDKExtensionUIScreen uiScreen;
        private readonly CPLLCSDKExtensionUIEnableDisable uiEnable;
        private readonly CPLLCSDKExtensionUITextList uiList;

        /// <summary>
        /// Deferred callback created by SchedulePostResetAdvance; it is replaced on each use, so at
        /// most one deferred advance is pending.
        /// </summary>
        private SOLNOTECTimer updateTimer;
        private HolidayCalendar selectedCalendar;
        private bool includeColumbusDay;
        private bool observedFixedDates;
        private int workdayResetHour;
        private HashSet<string> excludedHolidays = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private HashSet<DayOfWeek> configuredWorkdays = new HashSet<DayOfWeek>();
        private List<CustomHoliday> customHolidays = new List<CustomHoliday>();
        /// <summary>
        /// Maps each holiday event ID created by RebuildManagedEvents to its description, so a
        /// rebuild can tell which events to remove, add or replace; the fixed weekday and status
        /// events are not tracked here.
        /// </summary>
        private Dictionary<string, string> managedEvents = new Dictionary<string, string>();
        /// <summary>
        /// Last effective date computed by AdvanceCurrentState; MinValue means none yet, and
        /// readers then compute it on the spot.
        /// </summary>
        private DateTime currentEffectiveDate = DateTime.MinValue;
        /// <summary>
        /// Last effective date whose events have been raised or queued; it stays MinValue until the
        /// first successful configuration apply, which blocks any event firing before then.
        /// </summary>
        private DateTime lastAdvancedDate = DateTime.MinValue;
        /// <summary>
        /// Effective year that the managed holiday events were built from; a different year on
        /// advance triggers a rebuild.
        /// </summary>
        private int managedEventsYear;

        /// <summary>
        /// Monday-first order used for the settings checkboxes, the weekday properties and the
        /// weekday events, so all three list days in the same order.
        /// </summary>
        private static readonly DayOfWeek[] weekdayOrder = new DayOfWeek[] {
            DayOfWeek.Monday,
            DayOfWeek.Tuesday,
            DayOfWeek.Wednesday,
            DayOfWeek.Thursday,
            DayOfWeek.Friday,
            DayOfWeek.Saturday,
            DayOfWeek.Sunday
        };

        /// <summary>
        /// Reset-hour labels whose array index equals the hour, so IndexOf on the stored label
        /// recovers the hour; index 0 is "12 AM" and index 13 is "1 PM".
        /// </summary>
        private static readonly string[] resetHourChoices = Enumerable.Range(0, 24).Select(FormatResetHour).ToArray();

        /// <summary>
        /// Wires all three scheduler callbacks to the same recompute path, and builds the enable
        /// switch, settings screen and schedule list before defining settings and properties;
        /// failures are reported through onException rather than thrown.
        /// </summary>
        public Extension(DriverControllerCreationArgs args, DriverImplementationResources resources)
        : base(args, resources, GetDeviceDefinition(), GetSettingsDefinition(), SDKNAME) {
            try {
                onConsole?.Invoke($"{SDKNAME}: attempting instantiation. isTesting: {isTesting}");

                snapshotScheduler = new SOLNOTECScheduler();
                snapshotScheduler.onConsole = isTesting ? toConsole : null;
                snapshotScheduler.onException = onException;
                snapshotScheduler.onEventFired = SnapshotEventFired;
                snapshotScheduler.onEventMissed = SnapshotEventMissed;
                snapshotScheduler.onClockChanged = SnapshotClockChanged;

                uiEnable = new CPLLCSDKExtensionUIEnableDisable(this, "Workday logic is enabled", 0);
                uiScreen = new CPLLCSDKExtensionUIScreen(this, Device, Settings, 10);
                uiList = new CPLLCSDKExtensionUITextList(this, "Daily schedule", 100, 30, false, false);

                uiEnable.onConsole = toConsole;
                uiEnable.onException = onException;
                uiEnable.onValueChanged = HandleEnableChanged;

                uiScreen.onConsole = toConsole;
                uiScreen.onException = onException;

                uiList.onConsole = toConsole;
                uiList.onException = onException;
                uiList.Link(isTesting);

                BuildConfigurationUI();
                BuildPropertySet();
            }
            catch (Exception ex) {
                onException("EXTENSION_CONSTRUCTOR_FAILED", ex);
            }
        }

        /// <summary>
        /// Cleans up resources allocated by this object.
        /// </summary>
        public override void Dispose() {
            // Disposes the timer and scheduler before the UI helpers and the base, so no further
            // advance is started from those sources once teardown begins.
            onConsole?.Invoke($"{SDKNAME}: attempting Dispose.");
            updateTimer?.Dispose();
            snapshotScheduler?.Dispose();
            uiList?.Dispose();
            uiScreen?.Dispose();
            uiEnable?.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Handles the change in debugging status.
        /// </summary>
        /// <param name="on">true to turn debugging on, false to turn it off</param>
        public override void debuggingChanged(bool on) {
            // Only the scheduler's console output is toggled here; the UI helpers keep the console
            // delegate they were given at construction.
            onConsole?.Invoke($"{SDKNAME}: attempting debuggingChanged to {on}.");
            if (snapshotScheduler != null) {
                snapshotScheduler.onConsole = on ? toConsole : null;
            }
        }

        private static SOLNOTECBaseDevice GetDeviceDefinition() {
            return new SOLNOTECBaseDevice {
                Name = "Workday Logic",
                URL = string.Empty
            };
        }

        private static CPLLCSDKDeviceSettings GetSettingsDefinition() {
            return new CPLLCSDKDeviceSettings {
                isExtension = true,
                licenseKey = "LICENSE_KEY_PLACEHOLDER",
                licenseBundle = string.Empty,
                hasEnableDisable = true,
                coverType = "DriverName",
                uiTitle = "Workday Logic",
                iconClose = "SOLNOTEC-Medium-Gray",
                promptScreen = true,
                promptPin = false,
                promptClick = false,
                promptTileOnly = false,
                promptTransition = false,
                promptAuto = false,
                promptStop = false,
                promptFields = false,
                promptFeedback = false,
                promptIcons = false,
                promptPolling = false,
                defClick = false,
                defFeedback = false,
                defHome = false,
                defRoom = true,
                defTileOnly = false
            };
        }

        private void BuildConfigurationUI() {
            onConsole?.Invoke($"{SDKNAME}: calling BuildConfigurationUI.");

            this.beginExtension(true, true);
            uiScreen.establishAttributes();

            // The calendar choices come from every known calendar name, and the default is "United
            // States".
            nd.addList(ND_CALENDAR, "Holiday Calendar", "Calendar Selection", Holidays.cDefault, Holidays.Calendars.Select(calendar => calendar.Name).ToArray(), false);
            // Columbus Day is on by default and observed fixed dates are off; both values are
            // passed to the holiday generator for every year.
            nd.addBoolean(ND_INCLUDE_COLUMBUS, "Columbus Day", "Optional Federal Holidays", true, false, false);
            nd.addBoolean(ND_OBSERVED_FIXED, "Observed Fixed Dates", "Optional Federal Holidays", false, false, false);
            // Free-text list of holiday names to drop, split on commas or semicolons in
            // LoadConfiguration.
            nd.addString(ND_EXCLUDED, string.Empty, "Optional Federal Holidays", string.Empty, false, false);
            // The default reset hour is the first choice, "12 AM", so the workday then matches the
            // calendar day.
            nd.addList(ND_RESET_HOUR, "Workday Begins At", "Workday Rules", resetHourChoices[0], resetHourChoices, false);

            foreach (DayOfWeek day in weekdayOrder) {
                // Monday to Friday default to workdays; Saturday and Sunday default to off.
                nd.addBoolean(ND_WORKDAY_PREFIX + day.ToString(), day.ToString() + " is a workday", "Workday Rules", (day != DayOfWeek.Saturday && day != DayOfWeek.Sunday), false, false);
            }

            // Ten fixed custom-holiday slots; the slot number becomes the holiday's Index and part
            // of its event ID.
            for (int index = 1; index <= 10; index++) {
                nd.addString(
                    ND_CUSTOM_PREFIX + index.ToString(),
                    "Custom Holiday " + index.ToString(),
                    "Custom Holidays",
                    string.Empty,
                    false,
                    false
                );
            }

            // Persisted last advanced date, read back by GetSavedAdvancedDate on the first apply.
            nd.addSaved<string>(ND_LAST_DATE, string.Empty);
            uiEnable.establishAttributes();

            // Registers ApplyConfigurationItems as the handler that runs when the settings are
            // saved.
            endExtension(ApplyConfigurationItems);
        }

        private void BuildPropertySet() {
            onConsole?.Invoke($"{SDKNAME}: calling BuildPropertySet.");

            establishPropertiesUI();
            establishPropertiesMain();
            uiEnable.establishProperties();
            uiList.establishProperties();
            establishProperty(PROP_CURRENT_HOLIDAY, "Current holiday", string.Empty);
            establishProperty(PROP_STATE_SUMMARY, "State summary", string.Empty);
            // Three status flags, each set in AdvanceCurrentState and forced false there while
            // unlicensed.
            SetBooleanProperty(PROP_HAS_HOLIDAY, "Today has a holiday");
            SetBooleanProperty(PROP_WORKDAY, "Today is a workday");
            SetBooleanProperty(PROP_IS_HOLIDAY, "Today is a non-workday");

            // One flag per weekday, true only for the effective date's day.
            foreach (DayOfWeek day in weekdayOrder) {
                SetBooleanProperty(PROP_WORKDAY_PREFIX + day.ToString(), "Today is " + day.ToString());
            }
        }

        /// <summary>
        /// Creates a boolean property starting at false, and skips any name that already exists, so
        /// calling it again does not replace a property or its value.
        /// </summary>
        private void SetBooleanProperty(string name, string description) {
            onConsole?.Invoke($"{SDKNAME}: calling SetBooleanProperty for {name}, {description}");

            if (Properties.ContainsKey(name)) {
                return;
            }

            Properties[name] = new SOLNOTECProperty<bool>(
                this,
                name,
                null,
                null,
                null,
                null,
                true,
                false,
                false,
                null,
                null,
                null,
                null,
                description
            ) {
                Value = false
            };
        }

        /// <summary>
        /// Writes only when the value differs, so an unchanged flag is not reassigned; unknown
        /// names are ignored.
        /// </summary>
        private void UpdateBooleanProperty(string name, bool value) {
            onConsole?.Invoke($"{SDKNAME}: calling UpdateBooleanProperty with name: {name}, value: {value}.");

            if (!Properties.ContainsKey(name)) {
                return;
            }

            SOLNOTECProperty<bool> property = (SOLNOTECProperty<bool>)Properties[name];
            if (property.Value != value) {
                property.Value = value;
            }
        }

        /// <summary>
        /// Only the enable switch contributes actions.
        /// </summary>
        private void ApplyConfigurationActions() {
            onConsole?.Invoke($"{SDKNAME}: attempting ApplyConfigurationAction.");
            uiEnable.establishActions();
        }

        /// <summary>
        /// Registers the fixed events, then syncs the per-holiday events with the holidays of the
        /// effective year and the three years after it. It returns true when any holiday event was
        /// added, replaced or removed, so the caller knows to publish a definition change. Must be
        /// called under lockState, since it reads the calendar configuration.
        /// </summary>
        private bool RebuildManagedEvents() {
            onConsole?.Invoke($"{SDKNAME}: attempting RebuildManagedEvents.");

            uiEnable.establishEvents();
            // Fixed events use replace=false, so reapplying configuration keeps the existing
            // registrations.
            SetEvent(EVT_NEW_HOLIDAY_YEAR, "Performs at midnight on 1/1/yyyy", false);
            SetEvent(EVT_HOLIDAY_NONWORK, "Performs at midnight if holiday is not already scheduled", false);
            SetEvent(EVT_HOLIDAY_OUT_OF_OFFICE, "Performs at midnight if out of office day is not already scheduled", false);

            foreach (DayOfWeek day in weekdayOrder) {
                SetEvent(
                    EVT_DAY_PREFIX + day.ToString(),
                    "Performs at midnight if " + day.ToString() + " is not already scheduled",
                    false
                );
            }

            Dictionary<string, string> desiredEvents = new Dictionary<string, string>();

            int firstYear = GetEffectiveDate().Year;
            for (int year = firstYear; year <= firstYear + 3; year++) {
                // Built-in holidays are keyed by their calendar ID and custom ones by slot number,
                // so a holiday that recurs across the four years collapses to one event. The first
                // year's name supplies the description.
                foreach (HolidayDay holiday in GetHolidaysForYear(year).Where(holiday => !string.IsNullOrEmpty(holiday.Id))) {
                    string id = GetHolidayId(holiday);
                    if (!desiredEvents.ContainsKey(id)) {
                        desiredEvents[id] = holiday.Name + " begins at midnight.";
                    }
                }
            }

            bool eventsChanged = false;
            // Holidays that left the calendar, for example after a new exclusion or a cleared
            // custom slot, have their events unregistered and dropped from both maps.
            foreach (string id in managedEvents.Keys.Where(id => !desiredEvents.ContainsKey(id)).ToList()) {
                SOLNOTECEvent.Remove(this, id);
                Events.Remove(id);
                managedEvents.Remove(id);
                eventsChanged = true;
            }

            foreach (KeyValuePair<string, string> desired in desiredEvents) {
                string currentDescription;
                // An event is recreated when it is new, its description changed (such as a renamed
                // custom holiday in the same slot), or it is missing from Events.
                bool staleEvent = !managedEvents.TryGetValue(desired.Key, out currentDescription) ||
                                  currentDescription != desired.Value ||
                                  !Events.ContainsKey(desired.Key);
                if (staleEvent) {
                    SetEvent(desired.Key, desired.Value, true);
                    managedEvents[desired.Key] = desired.Value;
                    eventsChanged = true;
                }
            }

            // Recorded so AdvanceCurrentState rebuilds again only when the effective year changes.
            managedEventsYear = firstYear;
            return eventsChanged;
        }

        /// <summary>
        /// With replace false an existing event is left untouched; otherwise any earlier
        /// registration under the same ID is removed before the new one is stored.
        /// </summary>
        private void SetEvent(string id, string description, bool replace) {
            onConsole?.Invoke($"{SDKNAME}: calling SetEvent with id: {id}, description: {description} and replace: {replace}.");

            if (!replace && Events.ContainsKey(id)) {
                return;
            }

            SOLNOTECEvent.Remove(this, id);
            Events[id] = new SOLNOTECEvent(this, id, description, true);
        }

        private string GetHolidayId(HolidayDay holiday) {
            onConsole?.Invoke($"{SDKNAME}: calling GetHolidayId with holiday: {holiday.Id} and customHoliday: {holiday.Custom}.");
            // Custom is 0 for calendar holidays and the slot number (1 to 10) for custom ones; for
            // example, slot 3 gives the custom prefix followed by "3".
            return holiday.Custom <= 0 ? EVT_HOLIDAY_PREFIX + holiday.Id : EVT_CUSTOM_HOLIDAY_PREFIX + holiday.Custom.ToString();
        }

        /// <summary>
        /// Fires nothing while unlicensed or disabled. Each trigger is isolated, so one failing
        /// event does not stop the rest.
        /// </summary>
        private void RaiseManagedEventsIfEnabled(List<SOLNOTECEvent> triggeredEvents) {
            onConsole?.Invoke($"{SDKNAME}: attempting RaiseManagedEventsIfEnabled for {triggeredEvents.Count} affected events, licensed: {isLicensed}, enabled: {isEnabled}.");
            if (!isLicensed || !isEnabled) {
                return;
            }

            foreach (SOLNOTECEvent @event in triggeredEvents) {
                try {
                    @event.Trigger();
                }
                catch (Exception ex) {
                    onException("EVENT_TRIGGER_FAILED", ex);
                }
            }
        }

        protected override ConfigurationItemErrors ApplyConfigurationItems(
            DataDrivenConfigurationController.ApplyConfigurationAction action,
            string stepId,
            IDictionary<string, DriverEntityValue?> values) {
            try {
                onConsole?.Invoke($"{SDKNAME}: ApplyConfigurationItems {action} {stepId}");
                // The splash step carries no settings to apply.
                if (stepId == CONFIGURATION_SPLASH_SCREEN) {
                    return null;
                }

                base.ApplyConfigurationItems(action, stepId, values);

                // eDict collects validation errors; the settings are loaded only when the base
                // apply left none, and the state is applied only when LoadConfiguration added
                // none.
                if (eDict.Count == 0) {
                    uiScreen.retrieveAttributes();
                    uiEnable.retrieveAttributes();
                    LoadConfiguration();

                    if (eDict.Count == 0) {
                        bool shouldReset;
                        DateTime savedDate;

                        lock (lockState) {
                            // On the first apply, lastAdvancedDate is seeded from the persisted
                            // date. A saved date earlier than today lets AdvanceCurrentState raise
                            // today's events once; a missing or unreadable value means today, so
                            // nothing fires.
                            shouldReset = (lastAdvancedDate == DateTime.MinValue);
                            if (shouldReset) {
                                lastAdvancedDate = GetSavedAdvancedDate(GetEffectiveDate());
                            }

                            // Actions and events are re-established on every apply because the
                            // configuration may have changed the holiday set.
                            ApplyConfigurationActions();
                            RebuildManagedEvents();
                            savedDate = lastAdvancedDate;
                        }

                        if (shouldReset) {
                            // Persisted outside the lock, and only when the seed came from this
                            // apply.
                            StoreSavedAdvancedDate(savedDate);
                        }

                        RaiseDefinitionChangedEvent();
                        // Passes true so the day's events are deferred through
                        // SchedulePostResetAdvance; HandleEnableChanged, which sets isEnabled,
                        // runs a few lines later, before the deferred raise checks it.
                        AdvanceCurrentState(true);
                        // Starts the scheduler after AdvanceCurrentState has queued the next
                        // reset-hour entry.
                        snapshotScheduler.scheduleStart();
                        HandleEnableChanged(uiEnable.State);
                        onEnd();
                    }
                }
            }
            catch (Exception ex) {
                onException("CONFIGURATION_APPLY_FAILED", ex);
            }

            return handleApplyConfigurationItemsReturn();
        }

        /// <summary>
        /// Reads and validates every setting into locals first, and commits them under lockState
        /// only when no errors were recorded, so a bad custom holiday leaves the previous
        /// configuration in force.
        /// </summary>
        private void LoadConfiguration() {
            onConsole?.Invoke($"{SDKNAME}: attempting LoadConfiguration.");

            int updatedResetHour;
            HolidayCalendar updatedCalendar = Holidays.find(nd.getString(ND_CALENDAR) ?? string.Empty);
            HashSet<string> updatedExcludedHolidays = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            string excludedEntries = nd.getString(ND_EXCLUDED) ?? string.Empty;
            // Entries are trimmed and empty pieces skipped; matching is case-insensitive because
            // of the set's comparer.
            foreach (string entry in excludedEntries.Split(new char[] { ',', ';' })) {
                if (entry.Trim().Length > 0) {
                    updatedExcludedHolidays.Add(entry.Trim());
                }
            }

            HashSet<DayOfWeek> updatedWorkdays = new HashSet<DayOfWeek>(weekdayOrder.Where(IsConfiguredWorkday));

            // A label not found in resetHourChoices gives -1, which the commit below turns into
            // hour 0.
            updatedResetHour = Array.IndexOf(resetHourChoices, nd.getString(ND_RESET_HOUR) ?? string.Empty);

            List<CustomHoliday> updatedCustomHolidays = new List<CustomHoliday>();
            for (int index = 1; index <= 10; index++) {
                string customKey = ND_CUSTOM_PREFIX + index.ToString();
                string rawCustom = (nd.getString(customKey) ?? string.Empty).Trim();
                if (rawCustom.Length == 0) {
                    continue;
                }

                CustomHoliday customHoliday = ParseCustomHoliday(index, rawCustom);
                if (customHoliday == null) {
                    // A slot with unparseable text is flagged by its own key, and the rest of the
                    // slots are still checked, so several errors can be reported at once.
                    eDict_Add(customKey, "Use the name|Month/Day or name|Month/Day/Year format.");
                    continue;
                }

                updatedCustomHolidays.Add(customHoliday);
            }

            if (eDict.Count > 0) {
                return;
            }

            lock (lockState) {
                selectedCalendar = updatedCalendar;
                includeColumbusDay = nd.getBool(ND_INCLUDE_COLUMBUS);
                observedFixedDates = nd.getBool(ND_OBSERVED_FIXED);
                excludedHolidays = updatedExcludedHolidays;
                workdayResetHour = updatedResetHour < 0 ? 0 : updatedResetHour;
                configuredWorkdays = updatedWorkdays;
                customHolidays = updatedCustomHolidays;
            }
        }

        /// <summary>
        /// Accepts "name|M/D" for a yearly holiday or "name|M/D/YYYY" for a single year between
        /// 2000 and 2999, and returns null on any other shape. NumberStyles.None rejects signs,
        /// spaces and decimals inside the numbers.
        /// </summary>
        private CustomHoliday ParseCustomHoliday(int index, string value) {
            onConsole?.Invoke($"{SDKNAME}: calling ParseCustomHoliday with index: {index}, and value: {value}.");

            string[] parts = value.Split('|');
            if (parts.Length != 2 || parts[0].Trim().Length == 0) {
                return null;
            }

            string[] dateParts = parts[1].Trim().Split('/');
            // Year stays 0 when no year part is given, which marks the holiday as recurring.
            int year = 0;
            if (dateParts.Length < 2 || dateParts.Length > 3) {
                return null;
            }

            int month;
            if (!int.TryParse(dateParts[0], NumberStyles.None, CultureInfo.InvariantCulture, out month) || month < 1 || month > 12) {
                return null;
            }

            int day;
            if (!int.TryParse(dateParts[1], NumberStyles.None, CultureInfo.InvariantCulture, out day) || day < 1 || day > 31) {
                return null;
            }

            if (dateParts.Length == 3 && (!int.TryParse(dateParts[2], NumberStyles.None, CultureInfo.InvariantCulture, out year) || year < 2000 || year > 2999)) {
                return null;
            }

            // A yearly holiday is checked against 2024, a leap year, so "Leap Day|2/29" is
            // accepted; "Leap Day|2/30" or "X|4/31" is rejected.
            if (day > DateTime.DaysInMonth(year == 0 ? 2024 : year, month)) {
                return null;
            }

            return new CustomHoliday {
                Index = index,
                Name = parts[0].Trim(),
                Month = month,
                Day = day,
                Year = year
            };
        }

        /// <summary>
        /// Keeps only the first message per setting; later ones for the same key are dropped.
        /// </summary>
        private void eDict_Add(string setting, string message) {
            onConsole?.Invoke($"{SDKNAME}: calling eDict_Add for {setting}, {message}");
            if (!eDict.ContainsKey(setting)) {
                eDict.Add(setting, message);
            }
        }

        /// <summary>
        /// Combines the calendar's holidays for the year, minus the excluded names, with the custom
        /// holidays that apply to that year. The full list is rebuilt on every call from the
        /// current configuration.
        /// </summary>
        private List<HolidayDay> GetHolidaysForYear(int year) {
            onConsole?.Invoke($"{SDKNAME}: attempting GetHolidayForYear for year: {year}.");

            List<HolidayDay> holidays = selectedCalendar == null
                ? new List<HolidayDay>()
                : Holidays.forYear(selectedCalendar, year, observedFixedDates, includeColumbusDay);

            holidays = holidays.Where(IsHolidayIncluded).ToList();
            foreach (CustomHoliday custom in customHolidays.Where(custom => custom.Year == 0 || custom.Year == year)) {
                // A yearly Feb 29 holiday is skipped in non-leap years instead of failing in the
                // DateTime constructor.
                if (custom.Day <= DateTime.DaysInMonth(year, custom.Month)) {
                    holidays.Add(new HolidayDay {
                        Id = "Daily-v5-Custom-" + custom.Index.ToString(),
                        Name = custom.Name,
                        Date = new DateTime(year, custom.Month, custom.Day),
                        Custom = custom.Index
                    });
                }
            }

            // Sorted by date; on the same date, custom holidays (Custom > 0, key false) come
            // before calendar holidays because false orders before true.
            return holidays.OrderBy(holiday => holiday.Date).ThenBy(holiday => holiday.Custom <= 0).ToList();
        }

        private List<HolidayDay> GetHolidaysForDate(DateTime value) {
            onConsole?.Invoke($"{SDKNAME}: attempting GetHolidaysForDate for date: {value}.");
            return GetHolidaysForYear(value.Year).Where(holiday => holiday.Date == value.Date).ToList();
        }

        /// <summary>
        /// Before the reset hour the previous calendar day is still the effective day; with a reset
        /// hour of 6, 3:00 on a Tuesday gives Monday, and 6:00 gives Tuesday.
        /// </summary>
        private DateTime GetEffectiveDate() {
            onConsole?.Invoke($"{SDKNAME}: attempting GetEffectiveDate workday reset hour {workdayResetHour}.");

            DateTime now = DateTime.Now;
            return now.Hour >= workdayResetHour ? now.Date : now.Date.AddDays(-1);
        }

        /// <summary>
        /// Parses the persisted yyyy-MM-dd value. A missing or unparseable value, or a date more
        /// than one day after today, falls back to today. For example, if today is Wednesday, a
        /// saved Friday becomes Wednesday while a saved Thursday is kept.
        /// </summary>
        private DateTime GetSavedAdvancedDate(DateTime today) {
            onConsole?.Invoke($"{SDKNAME}: calling GetSavedAdvancedDate with today: {today}.");

            DateTime saved;
            if (!DateTime.TryParseExact(
                nd.getSaved<string>(ND_LAST_DATE, string.Empty) ?? string.Empty,
                "yyyy-MM-dd",
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out saved)) {
                return today;
            }

            return saved > today.AddDays(1) ? today : saved;
        }
        /// <summary>
        /// Written with the invariant yyyy-MM-dd format so GetSavedAdvancedDate can parse it back
        /// exactly.
        /// </summary>
        private void StoreSavedAdvancedDate(DateTime value) {
            onConsole?.Invoke($"{SDKNAME}: calling StoreSavedAdvancedDate with value: {value}.");
            nd.storeSaved<string>(ND_LAST_DATE, value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), ConfigurationController);
        }

        /// <summary>
        /// Defers persisting the date and raising the events until the timer fires. Disposing the
        /// previous timer first leaves only the latest deferred batch pending.
        /// </summary>
        private void SchedulePostResetAdvance(DateTime advancedDate, List<SOLNOTECEvent> triggeredEvents) {
            onConsole?.Invoke($"{SDKNAME}: attempting SchedulePostResetAdvance to advanced date {advancedDate} with {triggeredEvents.Count} events.");

            updateTimer?.Dispose();
            updateTimer = new SOLNOTECTimer(
                delegate {
                    StoreSavedAdvancedDate(advancedDate);
                    RaiseManagedEventsIfEnabled(triggeredEvents);
                },
                10,
                false,
                false
            );
        }

        private void SnapshotEventFired(SOLNOTECScheduleEvent @event) {
            onConsole?.Invoke($"{SDKNAME}: calling SnapshotEventFired with event {@event?.name} and missed {@event?.datetime}.");
            AdvanceCurrentState(false);
        }

        /// <summary>
        /// Recomputes the effective day and republishes flags, labels and the schedule list. When
        /// the day has moved past lastAdvancedDate, it collects that day's events and either raises
        /// them now or, with resetBeforeEvents, defers them. Calling it again on the same effective
        /// day republishes state without firing anything a second time.
        /// </summary>
        private void AdvanceCurrentState(bool resetBeforeEvents) {
            onConsole?.Invoke($"{SDKNAME}: attempting AdvanceCurrentState with resetBeforeEvents: {resetBeforeEvents}.");

            try {
                DateTime effectiveDate;
                bool eventsRequireRebuild = false;
                bool resetExpired = false;
                List<SOLNOTECEvent> events = new List<SOLNOTECEvent>();
                List<HolidayDay> todayHolidays;
                bool hasHoliday;
                bool configuredWorkday;

                lock (lockState) {
                    effectiveDate = GetEffectiveDate();

                    currentEffectiveDate = effectiveDate;
                    // Crossing into a new effective year rebuilds the holiday events, so the
                    // four-year window moves forward.
                    if (effectiveDate.Year != managedEventsYear) {
                        eventsRequireRebuild = RebuildManagedEvents();
                    }

                    todayHolidays = GetHolidaysForDate(effectiveDate);
                    hasHoliday = todayHolidays.Count > 0;
                    configuredWorkday = configuredWorkdays.Contains(effectiveDate.DayOfWeek);

                    // Every pass queues the next boundary, which keeps the daily chain alive; it
                    // is not limited to passes that advance.
                    ScheduleNextDailyBoundary();

                    // Moving the clock backward makes effectiveDate not later than
                    // lastAdvancedDate, so no events are replayed; a jump forward of several days
                    // advances once, to the new day only.
                    if (lastAdvancedDate != DateTime.MinValue && effectiveDate > lastAdvancedDate) {
                        lastAdvancedDate = effectiveDate;
                        resetExpired = true;

                        List<string> eventIds = new List<string>();
                        if (effectiveDate.Month == 1 && effectiveDate.Day == 1) {
                            eventIds.Add(EVT_NEW_HOLIDAY_YEAR);
                        }
                        eventIds.AddRange(todayHolidays.Where(holiday => !string.IsNullOrEmpty(holiday.Id)).Select(GetHolidayId));

                        if (configuredWorkday && !hasHoliday) {
                            eventIds.Add(EVT_HOLIDAY_NONWORK);
                        }
                        if (!configuredWorkday) {
                            eventIds.Add(EVT_HOLIDAY_OUT_OF_OFFICE);
                        }
                        eventIds.Add(EVT_DAY_PREFIX + effectiveDate.DayOfWeek.ToString());

                        foreach (string eventId in eventIds) {
                            SOLNOTECEvent @event;
                            // IDs with no registered event are skipped.
                            if (Events.TryGetValue(eventId, out @event)) {
                                events.Add(@event);
                            }
                        }
                    }
                }

                // Published outside the lock, and only when the rebuild actually changed an event.
                if (eventsRequireRebuild) {
                    RaiseDefinitionChangedEvent();
                }

                bool enabled = isLicensed;
                using (PropertyChangeTracker.StartBatchedUpdate(false)) {
                    UpdateBooleanProperty(PROP_HAS_HOLIDAY, enabled && hasHoliday);
                    // A holiday that falls on a configured workday clears the workday flag but
                    // leaves the non-workday flag false, since that flag depends only on the
                    // weekday settings.
                    UpdateBooleanProperty(PROP_WORKDAY, enabled && configuredWorkday && !hasHoliday);
                    UpdateBooleanProperty(PROP_IS_HOLIDAY, enabled && !configuredWorkday);

                    foreach (DayOfWeek day in weekdayOrder) {
                        UpdateBooleanProperty(PROP_WORKDAY_PREFIX + day.ToString(), enabled && day == effectiveDate.DayOfWeek);
                    }
                }

                RefreshDeviceState();
                RefreshDailySchedule();

                // The configuration path defers persisting and raising through the timer;
                // scheduler and license callbacks persist and raise at once.
                if (resetExpired && resetBeforeEvents) {
                    SchedulePostResetAdvance(effectiveDate, events);
                }
                else {
                    if (resetExpired) {
                        StoreSavedAdvancedDate(effectiveDate);
                    }
                    RaiseManagedEventsIfEnabled(events);
                }
            }
            catch (Exception ex) {
                onException("SNAPSHOT_ADVANCE_FAILED", ex);
            }
        }

        /// <summary>
        /// Queues the next occurrence of the reset hour. With reset hour 6, a call at 7:30
        /// schedules 6:00 tomorrow and a call at 5:00 schedules 6:00 today. scheduleReset first
        /// clears what was queued before.
        /// </summary>
        private void ScheduleNextDailyBoundary() {
            onConsole?.Invoke($"{SDKNAME}: attempting ScheduleNextDailyBoundary at the configured {workdayResetHour} hour.");

            DateTime nextBoundary = DateTime.Today.AddHours(workdayResetHour);
            if (nextBoundary <= DateTime.Now) {
                nextBoundary = nextBoundary.AddDays(1);
            }

            snapshotScheduler.scheduleReset();
            snapshotScheduler.scheduleEvent(ND_RESET_HOUR, nextBoundary);
        }

        /// <summary>
        /// A missed boundary is handled like a fired one; the date comparison in
        /// AdvanceCurrentState prevents duplicate events.
        /// </summary>
        private void SnapshotEventMissed(SOLNOTECScheduleEvent @event) {
            AdvanceCurrentState(false);
        }

        private void SnapshotClockChanged(TimeSpan adjustment) {
            AdvanceCurrentState(false);
        }

        /// <summary>
        /// The fixed date only serves to format the hour; for example, 0 gives "12 AM" and 15 gives
        /// "3 PM".
        /// </summary>
        private static string FormatResetHour(int hour) {
            return new DateTime(2000, 1, 1, hour, 0, 0).ToString("h tt", CultureInfo.InvariantCulture);
        }

        private string GetCurrentLabel(DateTime effectiveDate) {
            onConsole?.Invoke($"{SDKNAME}: calling GetCurrentLabel for day {effectiveDate}.");
            return effectiveDate.ToString(configurationFormatDay, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Names all holidays on the day, comma-separated; with none, the label comes from the
        /// weekday settings alone.
        /// </summary>
        private string GetCurrentLabel(DateTime effectiveDate, List<HolidayDay> holidays) {
            onConsole?.Invoke($"{SDKNAME}: calling GetCurrentLabel for {effectiveDate} with {holidays.Count} holidays.");
            if (holidays.Count > 0) {
                return string.Join(", ", holidays.Select(holiday => holiday.Name));
            }

            return configuredWorkdays.Contains(effectiveDate.DayOfWeek) ? "Workday" : "Out of Office Day";
        }

        /// <summary>
        /// Does nothing while in error or disabled, so the "N/A" texts set by HandleEnableChanged
        /// stay on screen.
        /// </summary>
        private void RefreshDeviceState() {
            onConsole?.Invoke($"{SDKNAME}: attempting RefreshDeviceState, has error: {_hasError}, enabled: {isEnabled}.");

            if (_hasError || !isEnabled) {
                return;
            }

            DateTime effectiveDate;
            string holidayLabel;
            List<HolidayDay> holidays;
            lock (lockState) {
                // Falls back to a fresh computation before the first advance has stored a date.
                effectiveDate = currentEffectiveDate == DateTime.MinValue ? GetEffectiveDate() : currentEffectiveDate;
                holidays = GetHolidaysForDate(effectiveDate);
            }
            holidayLabel = GetCurrentLabel(effectiveDate, holidays);

            using (PropertyChangeTracker.StartBatchedUpdate(false)) {
                ((SOLNOTECProperty<string>)Properties[PROP_SENSOR_BACKGROUND]).Value = "SOLNOTEC-Medium-Gray";
                ((SOLNOTECProperty<string>)Properties[PROP_SENSOR_TITLE]).Value = string.Empty;
                ((SOLNOTECProperty<string>)Properties[PROP_SENSOR_SUBTITLE]).Value = GetCurrentLabel(effectiveDate);
                ((SOLNOTECProperty<string>)Properties[PROP_CURRENT_HOLIDAY]).Value = holidayLabel;
                ((SOLNOTECProperty<string>)Properties[PROP_STATE_SUMMARY]).Value = holidayLabel;
                ((SOLNOTECProperty<bool>)Properties[PROP_SENSOR_UPDATE]).Value = true;
            }
        }

        /// <summary>
        /// Builds the panel list: three header lines followed by up to 27 holidays strictly after
        /// the effective date, taken from this year and next in date order. Holidays on the
        /// effective day itself show only in the "Current" line.
        /// </summary>
        private void RefreshDailySchedule() {
            onConsole?.Invoke($"{SDKNAME}: attempting RefreshDailySchedule.");

            List<string> lines = new List<string>();

            lock (lockState) {
                DateTime effectiveDate = currentEffectiveDate == DateTime.MinValue ? GetEffectiveDate() : currentEffectiveDate;
                lines.Add("Current: " + GetCurrentLabel(effectiveDate, GetHolidaysForDate(effectiveDate)));
                lines.Add("Calendar: " + (selectedCalendar?.Name ?? Holidays.cDefault));
                lines.Add("Upcoming holidays");
                foreach (HolidayDay holiday in GetHolidaysForYear(effectiveDate.Year)
                    .Concat(GetHolidaysForYear(effectiveDate.Year + 1))
                    .Where(holiday => holiday.Date > effectiveDate)
                    .Take(30 - lines.Count)) {
                    lines.Add(holiday.Date.ToString(configurationFormatDay, CultureInfo.InvariantCulture) + " - " + holiday.Name);
                }
            }

            uiList.setLines(lines);
        }

        /// <summary>
        /// Stores the switch state that RaiseManagedEventsIfEnabled and RefreshDeviceState read,
        /// and swaps the panel content. Disabling blanks the labels to "N/A"; enabling refreshes
        /// them and reinitializes the list.
        /// </summary>
        private void HandleEnableChanged(bool state) {
            onConsole?.Invoke($"{SDKNAME}: calling HandleEnableChanged for {state}.");

            isEnabled = state;

            using (PropertyChangeTracker.StartBatchedUpdate(false)) {
                ((SOLNOTECProperty<string>)Properties[PROP_UI_CONTENT]).Value = state ? GetUiEnabled() : GetUiDisabled();
                if (!state) {
                    ((SOLNOTECProperty<string>)Properties[PROP_SENSOR_TITLE]).Value = " N/A";
                    ((SOLNOTECProperty<string>)Properties[PROP_CURRENT_HOLIDAY]).Value = "N/A";
                    ((SOLNOTECProperty<string>)Properties[PROP_STATE_SUMMARY]).Value = "N/A";
                }
            }

            if (!state) {
                return;
            }

            RefreshDeviceState();
            uiList.initializeUI();
        }

        /// <summary>
        /// The enabled page embeds the schedule list; the disabled page has the same frame but no
        /// list.
        /// </summary>
        private string GetUiEnabled() {
            onConsole?.Invoke($"{SDKNAME}: attempting GetUiEnabled with home: {Settings.hasHome} and room: {Settings.hasRoom}.");

            return CPLLCSDKUIX.uiHeader(Settings.hasHome, Settings.hasRoom, false, false, false) +
                CPLLCSDKUIX.uiPageBegin("Schedule", true) +
                uiList.createUI(12) +
                CPLLCSDKUIX.uiPageEnd() +
                CPLLCSDKUIX.uiFooter(string.Empty);
        }

        private string GetUiDisabled() {
            onConsole?.Invoke($"{SDKNAME}: attempting GetUiDisabled.");

            return CPLLCSDKUIX.uiHeader(Settings.hasHome, Settings.hasRoom) +
                CPLLCSDKUIX.uiPageBegin("Schedule", true) +
                CPLLCSDKUIX.uiPageEnd() +
                CPLLCSDKUIX.uiFooter(string.Empty);
        }

        /// <summary>
        /// Handles the change in licensing from true to false or vice versa.
        /// </summary>
        /// <param name="state">true to turn licensing on, false to turn it off</param>
        public override void licenseStateChanged(bool state) {
            onConsole?.Invoke($"{SDKNAME}: calling licenseStateChanged with state: {state}.");
            // Skipped until configuration has been applied, because advancing earlier would use
            // unloaded settings; once applied, a license change republishes the flags, which are
            // forced false while unlicensed.
            if (lastAdvancedDate != DateTime.MinValue) {
                AdvanceCurrentState(false);
            }
        }

        /// <summary>
        /// Handles the refresh of the UI definitions so a user interface such as Fusion can update the UI.
        /// </summary>
        public override void updateUiDefinition() {
            onConsole?.Invoke($"{SDKNAME}: calling updateUiDefinition.");
            HandleEnableChanged(uiEnable.State);
        }

        /// <summary>
        /// Handles the refresh of the UI during inactivity by the manager to show a Disabled screen.
        /// </summary>
        /// <param name="message">message to show on the Disabled version of the device screen</param>
        /// <param name="click">true to have a click type on the disabled screen</param>
        /// <param name="tile">true to only show the tile on the disabled version of the device screen</param>
        public override void disableUIDefinition(string message = "", bool click = false, bool tile = true) {
            onConsole?.Invoke($"{SDKNAME}: calling disableUIDefinition with message: {message}");
            ((SOLNOTECProperty<string>)Properties[PROP_UI_CONTENT]).Value = GetUiDisabled();
        }

        /// <summary>
        /// Handles the completion of all objects during initialization
        /// </summary>
        public override void onInitialize() {
            onConsole?.Invoke($"{SDKNAME}: calling onInitialize: was error: {_hasError}, was initializing: {initializing}");

            // Does nothing while in error or still initializing, so isInitialized is set only
            // after a clean pass.
            if (_hasError || initializing) {
                return;
            }

            RefreshDeviceState();
            isInitialized = true;
        }

        /// <summary>
        /// Reads the saved setting directly; used only by LoadConfiguration, while the runtime
        /// checks use the configuredWorkdays snapshot.
        /// </summary>
        private bool IsConfiguredWorkday(DayOfWeek day) {
            return nd.getBool(ND_WORKDAY_PREFIX + day.ToString());
        }

        private bool IsHolidayIncluded(HolidayDay holiday) {
            // Excluding a name without its apostrophe also matches the apostrophe form, so "New
            // Years Day" drops "New Year's Day".
            return !excludedHolidays.Contains(holiday.Name) && !excludedHolidays.Contains(holiday.Name.Replace("'", string.Empty));
        }

        /// <summary>
        /// Parsed custom holiday; Year 0 means every year, and Index is the settings slot from 1 to
        /// 10 that also identifies its event.
        /// </summary>
        private class CustomHoliday {
            public int Index;
            public string Name;
            public int Month;
            public int Day;
            public int Year;
        }
    }
}
