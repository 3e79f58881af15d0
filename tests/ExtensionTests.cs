/*
 * Runs the holiday driver end to end on the in-memory host. The Host helper creates the driver on
 * a set of resources and feeds settings through the configuration controller's apply handler. The
 * tests then read what the driver published back from those same resources: properties, registered
 * event ids, triggered events, actions and the saved LastAdvancedDate. Dates come from the live
 * clock, so each test builds its expected text from DateTime.Today. The licence check refuses
 * every key, so the driver stays unlicensed throughout.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Crestron.DeviceDrivers.EntityModel.Data;
using Crestron.DeviceDrivers.SDK;
using Crestron.DeviceDrivers.SDK.EntityModel;
using SOLNOTEC.SDK.Extension;
using SOLNOTEC.SDK.HolidayWorkday;
using Xunit;

namespace HolidayWorkday.Tests
{
    /// <summary>
    /// Does the host's part: creates the driver on the stand-in host and applies settings.
    /// </summary>
    class Host : IDisposable
    {
        public readonly DriverImplementationResources Resources;
        public readonly Extension Driver;

        /// <summary>
        /// Passing resources in lets a test preset saved values before the driver exists, or start
        /// a second driver on the same resources to see what survives a restart.
        /// </summary>
        public Host(DriverImplementationResources resources = null)
        {
            Resources = resources ?? new DriverImplementationResources();
            // Only the constructor runs here; no settings are applied until Apply is called, and
            // some tests check the driver's state before that first pass.
            Driver = new Extension(new DriverControllerCreationArgs(), Resources);
        }

        /// <summary>
        /// Each pair becomes one value of the settings step. A null value is still wrapped, so its
        /// key is present with a null Value, and the tests use this to clear a custom holiday.
        /// </summary>
        public Dictionary<string, string> Apply(params (string key, object value)[] values)
        {
            ConfigurationItemErrors errors = Resources.ConfigurationController.Apply(CPLLCSDKExtension.CONFIGURATION_SETTINGS,
                values.ToDictionary(v => v.key, v => (DriverEntityValue?)new DriverEntityValue(v.value)));
            // A null result means no errors, so an empty dictionary is returned and a test can
            // assert that it is empty.
            return errors?.Errors ?? new Dictionary<string, string>();
        }

        /// <summary>
        /// The dictionary indexer throws when the driver never published the property, so the test
        /// fails instead of reading null.
        /// </summary>
        public object this[string property] => Resources.Properties[property];

        /// <summary>
        /// The schedule list is published as one newline-separated string. Splitting it gives lines
        /// that tests index, with the current state at index 0.
        /// </summary>
        public string[] Lines => ((string)this[CPLLCSDKExtensionUITextList.PROP_LINES]).Split('\n');

        /// <summary>
        /// The indexer throws if no date was saved yet, and the cast expects the text form that iso
        /// produces.
        /// </summary>
        public string Saved => (string)Resources.ConfigurationController.SavedValues["LastAdvancedDate"];

        /// <summary>
        /// Disposing the driver is what takes its actions off the resources, as the end of
        /// HostCallsFollowTheConfigurationPass shows.
        /// </summary>
        public void Dispose() => Driver.Dispose();
    }

    public class ExtensionTests
    {
        /// <summary>
        /// Month and day with no year, the form a custom holiday that repeats every year takes; the
        /// tests append a year for a one-off.
        /// </summary>
        static string day(DateTime date) => date.ToString("M/d", CultureInfo.InvariantCulture);

        /// <summary>
        /// Four-digit year, then two-digit month and day, the form the saved last-advanced date is
        /// compared in.
        /// </summary>
        static string iso(DateTime date) => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>
        /// Polls up to 100 times at 20 ms, about two seconds, for work the driver finishes on
        /// another thread. It returns quietly on timeout, so the assert that follows reports the
        /// failure.
        /// </summary>
        static void waitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(20);
        }

        [Fact]
        public void StartDefinesEverySetting()
        {
            // No apply is made, so the definition checked here already exists once the driver has
            // been constructed.
            using (var host = new Host())
            {
                List<ConfigurationItem> items = host.Resources.ConfigurationController.Items;
                ConfigurationItem calendar = items.Single(i => i.Key == "Calendar");
                // The choices must match the holiday calendars in order, so a new calendar changes
                // this setting with no other edit.
                Assert.Equal(Holidays.Calendars.Select(c => c.Name), calendar.Choices);
                Assert.Equal("United States", calendar.Default);
                string[] hours = items.Single(i => i.Key == "ResetHour").Choices;
                // One 12-hour label per hour, with 12 AM at index 0 and 12 PM at index 12, so a
                // choice's index equals its 24-hour clock hour.
                Assert.Equal(24, hours.Length);
                Assert.Equal(new[] { "12 AM", "1 AM", "11 AM", "12 PM", "11 PM" }, new[] { hours[0], hours[1], hours[11], hours[12], hours[23] });
                // The expected defaults line up with the day names in the same order: Monday to
                // Friday are workdays.
                Assert.Equal(new object[] { true, true, true, true, true, false, false },
                    new[] { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" }.Select(d => items.Single(i => i.Key == "Workday" + d).Default));
                // Ten custom holiday slots; the tests use keys numbered from 1.
                Assert.Equal(10, items.Count(i => i.Key.StartsWith("CustomHoliday")));
            }
        }

        [Fact]
        public void AppliedSettingsShapeTheHolidays()
        {
            DateTime today = DateTime.Today;
            using (var host = new Host())
            {
                // Both custom days fall after today, so they show in the upcoming list. The second
                // carries a year, which makes it a one-off.
                Assert.Empty(host.Apply(("Calendar", "United States"), ("IncludeColumbusDay", false),
                    ("CustomHoliday1", "Boss Day|" + day(today.AddDays(1))), ("CustomHoliday2", "Once|" + day(today.AddDays(2)) + "/" + today.AddDays(2).Year)));
                // With IncludeColumbusDay off, this holiday event id must not be registered; once
                // it is turned on, the id must appear.
                Assert.DoesNotContain(host.Resources.Events.Keys, id => id == "Holiday-s161519");
                Assert.Contains(host.Lines, l => l.EndsWith(" - Boss Day"));
                Assert.Contains(host.Lines, l => l.EndsWith(" - Once"));

                // Settings not named keep their earlier values. The excluded list has a leading
                // space and a semicolon separator, and the two event ids and the line checked next
                // must then be absent.
                Assert.Empty(host.Apply(("IncludeColumbusDay", true), ("ExcludedHolidays", " s159222; s165752")));
                Assert.Contains("Holiday-s161519", host.Resources.Events.Keys);
                Assert.DoesNotContain("Holiday-s159366", host.Resources.Events.Keys);
                Assert.DoesNotContain("Holiday-s165895", host.Resources.Events.Keys);
                Assert.DoesNotContain(host.Lines, l => l.EndsWith(" - s159222"));

                // One value has no separator and the other names a day that doesn't exist, so both
                // are reported by key. Mexico raises no error of its own, yet the list still shows
                // United States, so one bad value stops the whole apply from taking effect.
                Dictionary<string, string> errors = host.Apply(("Calendar", "Mexico"), ("CustomHoliday3", "No date"), ("CustomHoliday4", "Bad|2/30"));
                Assert.Equal(new[] { "CustomHoliday3", "CustomHoliday4" }, errors.Keys.OrderBy(k => k));
                Assert.Equal("Calendar: United States", host.Lines[1]);
            }
        }

        [Fact]
        public void ObservedSettingAddsSubstitutes()
        {
            // The calendar whose first observed substitute after today comes soonest.
            DateTime today = DateTime.Today;
            // Looks through this year and next in every calendar for the soonest observed
            // substitute after today, so the test has one to look for whatever the run date.
            var next = Holidays.Calendars
                .Select(c => new { c.Name, Day = new[] { today.Year, today.Year + 1 }.SelectMany(y => Holidays.forYear(c, y, true, false)).FirstOrDefault(d => d.Observed && d.Date > today) })
                .Where(x => x.Day != null)
                .OrderBy(x => x.Day.Date)
                .First();
            // Built in the same "ddd M/d/yyyy - name" form that the schedule list uses.
            string line = next.Day.Date.ToString("ddd M/d/yyyy", CultureInfo.InvariantCulture) + " - " + next.Day.Name;
            using (var host = new Host())
            {
                // Only ObservedFixedDates changes between the two applies, so the appearance and
                // removal of the line come from that setting alone.
                host.Apply(("Calendar", next.Name), ("IncludeColumbusDay", false), ("ObservedFixedDates", true));
                Assert.Contains(line, host.Lines);
                host.Apply(("ObservedFixedDates", false));
                Assert.DoesNotContain(line, host.Lines);
            }
        }

        [Fact]
        public void TodaysStateIsPublishedWithFlagsOffWhileUnlicensed()
        {
            DateTime today = DateTime.Today;
            using (var host = new Host())
            {
                // Two custom holidays on today: CurrentHoliday starts with both names,
                // comma-separated in slot order, and StateSummary repeats it.
                host.Apply(("Calendar", "Iceland"), ("CustomHoliday1", "Test Day|" + day(today)), ("CustomHoliday2", "Second|" + day(today)));
                Assert.False(host.Driver.isLicensed);
                Assert.StartsWith("Test Day, Second", (string)host["CurrentHoliday"]);
                Assert.Equal(host["CurrentHoliday"], host["StateSummary"]);
                Assert.Equal(today.ToString("ddd M/d/yyyy", CultureInfo.InvariantCulture), host["SensorSubtitle"]);
                // Today has holidays, yet every day flag reads false while unlicensed.
                Assert.All(new[] { "HasHoliday", "IsWorkday", "IsNonWorkday", "Is" + today.DayOfWeek }, p => Assert.Equal(false, host[p]));

                // Null clears both custom holidays. Excluding this year's Iceland holiday names
                // and making today a non-workday yields Out of Office Day; making today a workday
                // again yields Workday.
                host.Apply(("CustomHoliday1", null), ("CustomHoliday2", null), ("Workday" + today.DayOfWeek, false),
                    ("ExcludedHolidays", string.Join(",", Holidays.forYear(Holidays.find("Iceland"), today.Year, false, true).Select(d => d.Name))));
                Assert.Equal("Out of Office Day", host["StateSummary"]);
                host.Apply(("Workday" + today.DayOfWeek, true));
                Assert.Equal("Workday", host["StateSummary"]);
            }
        }

        [Fact]
        public void ScheduleListShowsUpcomingHolidaysInOrder()
        {
            DateTime tomorrow = DateTime.Today.AddDays(1);
            using (var host = new Host())
            {
                // A custom holiday tomorrow is sure to be the first dated entry.
                host.Apply(("Calendar", "Germany"), ("CustomHoliday5", "Party|" + day(tomorrow)));
                string[] lines = host.Lines;
                Assert.StartsWith("Current: ", lines[0]);
                // After the current-state line come the calendar name and a heading, then the
                // dated entries.
                Assert.Equal(new[] { "Calendar: Germany", "Upcoming holidays" }, lines.Skip(1).Take(2));
                Assert.Equal(tomorrow.ToString("ddd M/d/yyyy", CultureInfo.InvariantCulture) + " - Party", lines[3]);
                Assert.True(lines.Length <= 30);
                // Parses the date before " - " in each entry; comparing with a sorted copy checks
                // the order.
                DateTime[] dates = lines.Skip(3).Select(l => DateTime.ParseExact(l.Substring(0, l.IndexOf(" - ")), "ddd M/d/yyyy", CultureInfo.InvariantCulture)).ToArray();
                Assert.Equal(dates.OrderBy(d => d), dates);
            }
        }

        [Fact]
        public void EventsAreRebuiltAndNeverRaisedWhileUnlicensed()
        {
            DateTime today = DateTime.Today;
            var resources = new DriverImplementationResources();
            // Yesterday saved as the last advanced date makes the driver advance to today on
            // another thread, hence waitFor below.
            resources.ConfigurationController.SavedValues["LastAdvancedDate"] = iso(today.AddDays(-1));
            using (var host = new Host(resources))
            {
                host.Apply(("CustomHoliday1", "Mine|" + day(today)));
                // Fixed ids are registered alongside per-holiday ones; CustomHoliday-1 belongs to
                // slot 1.
                foreach (string id in new[] { "NewHolidayYear", "HolidayNonWork", "HolidayOutOfOffice", "DayMonday", "DaySunday", "CustomHoliday-1", "Holiday-s165941" })
                    Assert.Contains(id, resources.Events.Keys);
                int changes = resources.DefinitionChanges;
                // Clearing the slot must drop its event and also raise at least one more
                // definition change.
                host.Apply(("CustomHoliday1", null));
                Assert.DoesNotContain("CustomHoliday-1", resources.Events.Keys);
                Assert.True(resources.DefinitionChanges > changes);
                waitFor(() => host.Saved == iso(today));
                Assert.Equal(iso(today), host.Saved);
                // Events are registered but none is triggered while unlicensed.
                Assert.Empty(resources.TriggeredEvents);
            }
            // A second driver on the same resources keeps the saved date rather than resetting it.
            using (var restarted = new Host(resources))
            {
                restarted.Apply();
                Assert.Equal(iso(today), restarted.Saved);
            }

            // The count traced for today's events: a holiday adds the new-year event only on 1/1.
            string ownToday = string.Join(",", Holidays.forYear(Holidays.find("United States"), today.Year, false, false).Where(d => d.Date == today).Select(d => d.Name));
            var counted = new DriverImplementationResources();
            counted.ConfigurationController.SavedValues["LastAdvancedDate"] = iso(today.AddDays(-1));
            var trace = new ConcurrentQueue<string>();
            using (var host = new Host(counted))
            {
                // The console trace is the only place the event count appears, so onConsole is set
                // before the apply that starts the advance.
                host.Driver.onConsole = trace.Enqueue;
                // Excluding today's own holidays, turning observed dates and IncludeColumbusDay
                // off, and making weekends workdays leaves the custom holiday as today's only
                // holiday.
                host.Apply(("ExcludedHolidays", ownToday), ("ObservedFixedDates", false), ("IncludeColumbusDay", false),
                    ("WorkdaySaturday", true), ("WorkdaySunday", true), ("CustomHoliday1", "Mine|" + day(today)));
                Assert.Contains(trace, l => l.Contains("SchedulePostResetAdvance") && l.EndsWith($" with {(today.DayOfYear == 1 ? 3 : 2)} events."));
            }
        }

        [Fact]
        public void EnableSwitchBlanksAndRestoresTheLabels()
        {
            using (var host = new Host())
            {
                // The first apply publishes the labels and registers the toggle action.
                host.Apply();
                host.Resources.InvokeAction(CPLLCSDKExtensionUIEnableDisable.ACTION_TOGGLE);
                Assert.False(host.Driver.isEnabled);
                // While disabled, the three labels read N/A (the title with a leading space), and
                // the UI content has no list.
                Assert.Equal(new object[] { " N/A", "N/A", "N/A" }, new[] { "SensorTitle", "CurrentHoliday", "StateSummary" }.Select(p => host[p]));
                Assert.DoesNotContain("<list", (string)host["UiContent"]);

                host.Resources.InvokeAction(CPLLCSDKExtensionUIEnableDisable.ACTION_TOGGLE);
                Assert.True(host.Driver.isEnabled);
                Assert.NotEqual("N/A", host["StateSummary"]);
                Assert.Contains("<list", (string)host["UiContent"]);
                // A later apply keeps the driver enabled.
                host.Apply();
                Assert.True(host.Driver.isEnabled);
            }
        }

        [Fact]
        public void HostCallsFollowTheConfigurationPass()
        {
            using (var host = new Host())
            {
                // Host calls made before any apply leave the driver uninitialized, with an empty
                // summary.
                host.Driver.licenseStateChanged(true);
                host.Driver.onInitialize();
                Assert.False(host.Driver.isInitialized);
                Assert.Equal(string.Empty, host["StateSummary"]);

                host.Apply();
                Assert.True(host.Driver.isInitialized);
                host.Driver.disableUIDefinition("Paused");
                Assert.DoesNotContain("<list", (string)host["UiContent"]);
                host.Driver.updateUiDefinition();
                Assert.Contains("<list", (string)host["UiContent"]);
                host.Driver.debuggingChanged(false);
            }
            var resources = new DriverImplementationResources();
            // Disposing a separate driver built on the same resources removes the toggle action
            // that the first driver registered.
            new Host(resources).Apply();
            Assert.Contains(CPLLCSDKExtensionUIEnableDisable.ACTION_TOGGLE, resources.Actions.Keys);
            new Extension(new DriverControllerCreationArgs(), resources).Dispose();
            Assert.DoesNotContain(CPLLCSDKExtensionUIEnableDisable.ACTION_TOGGLE, resources.Actions.Keys);
        }

        [Fact]
        public void EffectiveDayStartsAtTheResetHour()
        {
            DateTime now = DateTime.Now;
            // A reset hour one ahead of now has not been reached, so the effective day is
            // yesterday. At 23:xx the next hour wraps to 12 AM, which has passed, so today is
            // shown. For example, at 14:xx the hour is 15, shown as 3 PM, and the subtitle shows
            // yesterday.
            int hour = now.Hour < 23 ? now.Hour + 1 : 0;
            DateTime expected = hour == 0 ? now.Date : now.Date.AddDays(-1);
            using (var host = new Host())
            {
                // Formats the hour as its choice label; for example, 15 gives "3 PM".
                host.Apply(("ResetHour", new DateTime(2000, 1, 1, hour, 0, 0).ToString("h tt", CultureInfo.InvariantCulture)));
                Assert.Equal(expected.ToString("ddd M/d/yyyy", CultureInfo.InvariantCulture), host["SensorSubtitle"]);
            }
        }

        /// <summary>
        /// A value is name|month/day, or with a year added. 2/29 passes yearly, but 2/29/2027
        /// fails. 2999 passes while 1999 and 3000 fail. A blank name, a sign, or missing or extra
        /// parts are refused.
        /// </summary>
        [Theory]
        [InlineData("Leap Day|2/29", true)]
        [InlineData("Once|1/1/2999", true)]
        [InlineData("X|2/30", false)]
        [InlineData("X|4/31", false)]
        [InlineData("X|13/1", false)]
        [InlineData("X|0/1", false)]
        [InlineData("X|+1/1", false)]
        [InlineData("X|1/1/1999", false)]
        [InlineData("X|1/1/3000", false)]
        [InlineData("X|2/29/2027", false)]
        [InlineData("X|1", false)]
        [InlineData("X|1/1/1/1", false)]
        [InlineData(" |1/1", false)]
        [InlineData("X|1/1|Y", false)]
        public void CustomHolidayFormat(string value, bool accepted)
        {
            using (var host = new Host())
            {
                // Accepted means the apply returned no error for this key.
                Assert.Equal(accepted, !host.Apply(("CustomHoliday7", value)).ContainsKey("CustomHoliday7"));
            }
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(1, 1)]
        [InlineData(5, 0)]
        [InlineData(null, 0)]
        public void SavedDateFallsBackToToday(int? daysAhead, int kept)
        {
            DateTime today = DateTime.Today;
            var resources = new DriverImplementationResources();
            // A null offset stores unparsable text instead of a date.
            resources.ConfigurationController.SavedValues["LastAdvancedDate"] = daysAhead == null ? "garbage" : iso(today.AddDays(daysAhead.Value));
            using (var host = new Host(resources))
            {
                host.Apply();
                // Today or tomorrow is kept, while five days ahead or unparsable text falls back
                // to today.
                Assert.Equal(iso(today.AddDays(kept)), host.Saved);
                // A short pause lets any background raise land before the check that nothing was
                // triggered.
                Thread.Sleep(50);
                Assert.Empty(resources.TriggeredEvents);
            }
        }
    }
}
