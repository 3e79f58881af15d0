/*
 * Tests for the holiday calendars: lookup by name with a fallback, the per-year holiday list with
 * its substitute, optional and regional days, how each shift kind picks a substitute date, and the
 * Easter and weekday date helpers. The two helpers below wrap `Holidays.find`, `Holidays.forYear`
 * and a single-date lookup, so most asserts only name a calendar, a year and a date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SOLNOTEC.SDK.HolidayWorkday;
using Xunit;

namespace HolidayWorkday.Tests
{
    public class HolidaysTests
    {
        /// <summary>
        /// Resolves the calendar by name and then builds its list, with substitutes on and optional
        /// days off unless a test says otherwise.
        /// </summary>
        static List<HolidayDay> year(string calendar, int year, bool substitute = true, bool optional = false)
        {
            return Holidays.forYear(Holidays.find(calendar), year, substitute, optional);
        }

        /// <summary>
        /// Gives null when no day falls on the date, which the absence checks rely on;
        /// `SingleOrDefault` throws if two entries share one date.
        /// </summary>
        static HolidayDay on(List<HolidayDay> days, int year, int month, int day)
        {
            return days.SingleOrDefault(d => d.Date == new DateTime(year, month, day));
        }

        [Fact]
        public void CalendarsAreListedOnceEachAndFoundByName()
        {
            Assert.Equal(142, Holidays.Calendars.Count);
            // Every name must be unique, and every calendar must yield at least one day for 2026.
            Assert.Equal(Holidays.Calendars.Count, Holidays.Calendars.Select(c => c.Name).Distinct().Count());
            Assert.All(Holidays.Calendars, c => Assert.NotEmpty(c.Build(2026)));
            Assert.Equal("Canada - s169746", Holidays.find("Canada - s169746").Name);
            Assert.Equal("France - Alsace-Moselle", Holidays.find("France - Alsace-Moselle").Name);
            // An unknown name, an empty one included, falls back to the calendar named by
            // `Holidays.cDefault` instead of failing.
            Assert.Equal(Holidays.cDefault, Holidays.find("Atlantis").Name);
            Assert.Equal(Holidays.cDefault, Holidays.find(string.Empty).Name);
        }

        [Fact]
        public void YearListHasObservedSubstitutesOptionalDaysAndRegionAdditions()
        {
            List<HolidayDay> days = year("United States", 2026);
            // The list must already be sorted by date and hold only days of the requested year.
            Assert.Equal(days.OrderBy(d => d.Date), days);
            Assert.True(days.All(d => d.Date.Year == 2026));
            // 4 July 2026 is a Saturday, so its substitute lands on Friday 3 July and is flagged
            // `Observed`, while the 4 July entry itself is not.
            HolidayDay observed = on(days, 2026, 7, 3);
            Assert.True(observed.Observed);
            Assert.Equal("s160483s169792", observed.Name);
            Assert.False(on(days, 2026, 7, 4).Observed);
            // With substitutes off, the Friday entry is not generated at all.
            Assert.Null(on(year("United States", 2026, substitute: false), 2026, 7, 3));

            Assert.Null(on(days, 2026, 12, 24));
            // 24 December only appears when optional days are asked for, and then carries the
            // `Optional` flag.
            Assert.True(on(year("United States", 2026, optional: true), 2026, 12, 24).Optional);

            Assert.Null(on(days, 2026, 7, 24));
            // 24 July is missing from the base calendar but added by this regional one.
            Assert.Equal("s185114", on(year("United States - s158575", 2026), 2026, 7, 24).Id);
        }

        [Fact]
        public void EachShiftKindPicksItsSubstitute()
        {
            // 2022: 1 January is a Saturday, 2 January a Sunday.
            var calendar = new HolidayCalendar("test", "test", y => new List<Holiday>
            {
                Holidays.h("none", "none", new DateTime(y, 1, 1)),
                Holidays.h("fm", "fm", new DateTime(y, 1, 1), HolidayShift.FridayMonday),
                Holidays.h("smSat", "smSat", new DateTime(y, 1, 1), HolidayShift.SundayMonday),
                Holidays.h("smSun", "smSun", new DateTime(y, 1, 2), HolidayShift.SundayMonday),
                Holidays.h("snfSat", "snfSat", new DateTime(y, 1, 1), HolidayShift.SundayNextFree),
                Holidays.h("nf1", "nf1", new DateTime(y, 1, 8), HolidayShift.NextFree),
                Holidays.h("nf2", "nf2", new DateTime(y, 1, 9), HolidayShift.NextFree),
                Holidays.h("taken", "taken", new DateTime(y, 1, 11)),
                new Holiday { Id = "kept", Name = "kept", Date = new DateTime(y, 1, 16), Shift = HolidayShift.SundayMonday, Kept = new DateTime(y, 1, 14) }
            });
            // Only substitutes are kept, keyed by Id with their day of January 2022. Traced:
            // `none`, `smSat` and `snfSat` stay put on Saturday 1st; `fm` would move to Friday 31
            // December 2021, outside the year; `smSun` moves from Sunday 2nd to Monday 3rd; `nf1`
            // moves from Saturday 8th to Monday 10th; `nf2` on Sunday 9th skips the 10th and the
            // taken 11th to land on the 12th; `kept` uses its `Kept` date, 14th, rather than a
            // computed one.
            var observed = Holidays.forYear(calendar, 2022, true, false).Where(d => d.Observed)
                .ToDictionary(d => d.Id, d => d.Date.Day);
            Assert.Equal(new Dictionary<string, int> { { "smSun", 3 }, { "nf1", 10 }, { "nf2", 12 }, { "kept", 14 } }, observed);
        }

        [Fact]
        public void FederalSaturdaySubstituteCrossesTheYearBoundary()
        {
            // 1 January 2022 is a Saturday, so its Friday substitute falls on 31 December 2021 and
            // shows up in the 2021 list.
            HolidayDay newYear = on(year("United States", 2021), 2021, 12, 31);
            Assert.True(newYear.Observed);
            Assert.Equal("s159516", newYear.Id);
        }

        [Fact]
        public void StatesThatDropFridayObservanceOnlyMoveSundays()
        {
            // These state calendars leave Saturday 4 July 2026 unmoved, but 4 July 2027 is a
            // Sunday, so it still moves to Monday 5 July.
            Assert.Null(on(year("United States - s158246", 2026), 2026, 7, 3));
            Assert.Null(on(year("United States - s158706", 2026), 2026, 7, 3));
            Assert.True(on(year("United States - s158706", 2027), 2027, 7, 5).Observed);
        }

        [Fact]
        public void NextFreeChainsWeekendHolidaysOntoFollowingWeekdays()
        {
            List<HolidayDay> days = year("United Kingdom - s169647", 2022);
            // Saturday 1 January 2022 moves to Monday 3rd, which is then taken, so the next
            // weekend holiday chains on to Tuesday 4th.
            Assert.Equal("s159516", on(days, 2022, 1, 3).Id);
            Assert.Equal("s160247", on(days, 2022, 1, 4).Id);
        }

        [Fact]
        public void YearGatesAddDaysOnlyInTheirYears()
        {
            // An Id gated to certain years must appear in those years only, tested on both sides
            // of each boundary.
            Assert.DoesNotContain(year("United States", 2020), d => d.Id == "s165782");
            Assert.Contains(year("United States", 2021), d => d.Id == "s165782");
            Assert.Contains(year("New Zealand", 2052), d => d.Id == "s164931");
            Assert.DoesNotContain(year("New Zealand", 2053), d => d.Id == "s164931");
        }

        [Fact]
        public void EasterDates()
        {
            // Western and Orthodox Easter are checked in years where they differ by weeks and in
            // one where they fall close together.
            Assert.Equal(new DateTime(2024, 3, 31), Holidays.easter(2024));
            Assert.Equal(new DateTime(2026, 4, 5), Holidays.easter(2026));
            Assert.Equal(new DateTime(2024, 5, 5), Holidays.orthodoxEaster(2024));
            Assert.Equal(new DateTime(2025, 4, 20), Holidays.orthodoxEaster(2025));
        }

        [Fact]
        public void WeekdayRules()
        {
            // `nth` counts matches from the first of the month, and `last` counts back from its
            // end.
            Assert.Equal(new DateTime(2024, 9, 2), Holidays.nth(2024, 9, DayOfWeek.Monday, 1));
            Assert.Equal(new DateTime(2024, 11, 28), Holidays.nth(2024, 11, DayOfWeek.Thursday, 4));
            Assert.Equal(new DateTime(2024, 5, 27), Holidays.last(2024, 5, DayOfWeek.Monday));
            Assert.Equal(new DateTime(2024, 6, 22), Holidays.onOrAfter(2024, 6, 20, DayOfWeek.Saturday));
            // The start day counts when it already matches: 20 June 2024 is a Thursday, so it is
            // returned unchanged, and Friday 24 May 2024 goes back to Monday 20th.
            Assert.Equal(new DateTime(2024, 6, 20), Holidays.onOrAfter(2024, 6, 20, DayOfWeek.Thursday));
            Assert.Equal(new DateTime(2024, 11, 20), Holidays.onOrBefore(2024, 11, 22, DayOfWeek.Wednesday));
            Assert.Equal(new DateTime(2024, 5, 20), Holidays.onOrBefore(2024, 5, 24, DayOfWeek.Monday));
        }
    }
}
