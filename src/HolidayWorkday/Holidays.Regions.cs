/*
 * Works out the holidays of one region for one year, then turns them into dated, sorted entries
 * with optional weekend substitutes. Each region method creates Holiday records through h from
 * fixed dates, weekday rules (nth, last, onOrAfter, onOrBefore, nearestMonday) and offsets from
 * Western or Orthodox Easter. It then layers region-specific additions, optional flags, renames
 * and Kept dates on top. Calendars gathers HolidayCalendar objects from the per-country lists, and
 * find picks one by name with a fallback. forYear builds the requested year and its two
 * neighbours, expand adds substitutes from a Kept date or the holiday's shift rule, and the result
 * is trimmed to the year and sorted by date. The region methods create new Holiday instances on
 * every call, which is what lets helpers such as require and withKept change them in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLNOTEC.SDK.HolidayWorkday
{
    /// <summary>
    /// Repository of national and regional holidays, including rules for shifting, Easter, and other complicated relationships.
    /// </summary>
    public static partial class Holidays
    {
        /// <summary>
        /// Default calendar name.
        /// </summary>
        public const string cDefault = "United States";
        /// <summary>
        /// Set of calendars: country, state, etc.
        /// </summary>
        public static readonly List<HolidayCalendar> Calendars = new List<HolidayCalendar>()
            .Concat(unitedStatesCalendars())
            .Concat(canadaCalendars())
            .Concat(mexicoCalendars())
            .Concat(unitedKingdomCalendars())
            .Concat(irelandCalendars())
            .Concat(australiaCalendars())
            .Concat(newZealandCalendars())
            .Concat(southAfricaCalendars())
            .Concat(germanyCalendars())
            .Concat(austriaCalendars())
            .Concat(switzerlandCalendars())
            .Concat(franceCalendars())
            .Concat(belgiumCalendars())
            .Concat(netherlandsCalendars())
            .Concat(luxembourgCalendars())
            .Concat(italyCalendars())
            .Concat(spainCalendars())
            .Concat(portugalCalendars())
            .Concat(maltaCalendars())
            .Concat(greeceCalendars())
            .Concat(cyprusCalendars())
            .Concat(denmarkCalendars())
            .Concat(swedenCalendars())
            .Concat(norwayCalendars())
            .Concat(finlandCalendars())
            .Concat(icelandCalendars())
            .Concat(polandCalendars())
            .Concat(czechiaCalendars())
            .Concat(slovakiaCalendars())
            .Concat(hungaryCalendars())
            .Concat(croatiaCalendars())
            .Concat(sloveniaCalendars())
            .Concat(estoniaCalendars())
            .Concat(latviaCalendars())
            .Concat(lithuaniaCalendars())
            .Concat(romaniaCalendars())
            .Concat(bulgariaCalendars())
            .ToList();

        /// <summary>
        /// Month and day pairs, one row per year from 2022 in year order. newZealand reads row year
        /// - 2022, with column 0 as the month and column 1 as the day; for 2025 the row index is 3.
        /// The table has 31 rows, which is why newZealand reads it only for years 2022 through
        /// 2052; any other row index would throw IndexOutOfRangeException.
        /// </summary>
        static readonly int[,] matariki = new int[,]
        {
            { 6, 24 }, // 2022
            { 7, 14 }, // 2023
            { 6, 28 }, // 2024
            { 6, 20 }, // 2025
            { 7, 10 }, // 2026
            { 6, 25 }, // 2027
            { 7, 14 }, // 2028
            { 7, 6 }, // 2029
            { 6, 21 }, // 2030
            { 7, 11 }, // 2031
            { 7, 2 }, // 2032
            { 6, 24 }, // 2033
            { 7, 7 }, // 2034
            { 6, 29 }, // 2035
            { 7, 18 }, // 2036
            { 7, 10 }, // 2037
            { 6, 25 }, // 2038
            { 7, 15 }, // 2039
            { 7, 6 }, // 2040
            { 7, 19 }, // 2041
            { 7, 11 }, // 2042
            { 7, 3 }, // 2043
            { 6, 24 }, // 2044
            { 7, 7 }, // 2045
            { 6, 29 }, // 2046
            { 7, 19 }, // 2047
            { 7, 3 }, // 2048
            { 6, 25 }, // 2049
            { 7, 15 }, // 2050
            { 6, 30 }, // 2051
            { 6, 21 }, // 2052
        };

        /// <summary>
        /// Builds one year's list for the province code passed: five entries that every code
        /// receives, then the additions chosen by the switch. An unmatched code, null included,
        /// matches no case and keeps only the shared five. The same ids recur across cases with
        /// different names and optional flags, so one id can carry different wording depending on
        /// the code.
        /// </summary>
        static List<Holiday> canada(string province, int year)
        {
            // Monday on or before 24 May. In 2024, 24 May is a Friday, so the step back is (5 - 1
            // + 7) % 7 = 4 days and the date is 20 May; when 24 May is itself a Monday the step is
            // 0.
            DateTime victoriaDay = onOrBefore(year, 5, 24, DayOfWeek.Monday);
            // First Monday of August, passed by several cases under different names and sometimes
            // as optional.
            DateTime civicHoliday = nth(year, 8, DayOfWeek.Monday, 1);
            // Third Monday of February, also reused by several cases with different names.
            DateTime familyDay = nth(year, 2, DayOfWeek.Monday, 3);
            // Four codes substitute only a Sunday 1 July, with the Monday after. One code gets no
            // substitute at all. Every other code, unknown ones included, gets NextFree, which
            // also moves a Saturday date forward to the next free weekday.
            HolidayShift canadaDayShift = province == "s169651" || province == "s169537" || province == "s169590" || province == "s169662"
                ? HolidayShift.SundayMonday
                : province == "s169576" ? HolidayShift.None : HolidayShift.NextFree;
            // Six codes move a Sunday 11 November to Monday, and all others get None. Only the
            // cases that pass remembranceShift use this value; cases that add 11 November without
            // a shift argument get None whatever their code.
            HolidayShift remembranceShift = province == "s169746" || province == "s169590" || province == "s169576" || province == "s169537" || province == "s169651" || province == "s169662"
                ? HolidayShift.SundayMonday
                : HolidayShift.None;

            // Entries every code receives: 1 January and 25 December with NextFree, the Friday two
            // days before Easter Sunday, 1 July with the per-code shift, and the first Monday of
            // September.
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.NextFree),
                h("s159357", "s159344", easter(year).AddDays(-2)),
                h("s159298", "s159412", new DateTime(year, 7, 1), canadaDayShift),
                h("s159395", "s159379", nth(year, 9, DayOfWeek.Monday, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.NextFree)
            };

            // Each case only appends to the shared list. The order of the Add calls does not
            // affect the result, because expand sorts by date before it looks for substitutes.
            switch (province)
            {
                case "s169746":
                    holidays.Add(h("s159210", "s159194", familyDay));
                    holidays.Add(h("s159177", "s159290", victoriaDay));
                    holidays.Add(h("s159275", "s159275", nth(year, 10, DayOfWeek.Monday, 2)));
                    holidays.Add(h("s159264", "s159090", new DateTime(year, 11, 11), remembranceShift));
                    // Optional entries are dropped by expand unless forYear is called with
                    // optional set to true.
                    holidays.Add(h("s159080", "s159065", civicHoliday, optional: true));
                    holidays.Add(h("s159054", "s159166", new DateTime(year, 12, 26), optional: true));
                    break;
                case "s169753":
                    holidays.Add(h("s159210", "s159194", familyDay));
                    holidays.Add(h("s159177", "s159290", victoriaDay));
                    holidays.Add(h("s159080", "s159149", civicHoliday));
                    holidays.Add(h("s159275", "s159275", nth(year, 10, DayOfWeek.Monday, 2)));
                    holidays.Add(h("s159264", "s159090", new DateTime(year, 11, 11)));
                    holidays.Add(h("s159054", "s159166", new DateTime(year, 12, 26), optional: true));
                    // 30 September is year-gated: from 2023 for this code, from 2024 for another,
                    // from 2022 for two more. Only some of these cases give it NextFree, so a
                    // weekend 30 September is substituted only where the shift is passed.
                    if (year >= 2023)
                        holidays.Add(h("s159114", "s159972", new DateTime(year, 9, 30), HolidayShift.NextFree));
                    break;
                case "s169732":
                    holidays.Add(h("s159210", "s160052", familyDay));
                    holidays.Add(h("s159177", "s159290", victoriaDay));
                    holidays.Add(h("s159275", "s159275", nth(year, 10, DayOfWeek.Monday, 2)));
                    holidays.Add(h("s159080", "s160039", civicHoliday, optional: true));
                    holidays.Add(h("s159054", "s159166", new DateTime(year, 12, 26), optional: true));
                    if (year >= 2024)
                        holidays.Add(h("s159114", "s159972", new DateTime(year, 9, 30), HolidayShift.NextFree));
                    break;
                case "s169739":
                    holidays.Add(h("s159210", "s159194", familyDay));
                    holidays.Add(h("s159080", "s160027", civicHoliday));
                    holidays.Add(h("s159264", "s159090", new DateTime(year, 11, 11)));
                    // In this case Victoria-style Monday, second Monday of October and 26 December
                    // are all optional, while the first Monday of August and 11 November are
                    // mandatory.
                    holidays.Add(h("s159177", "s159290", victoriaDay, optional: true));
                    holidays.Add(h("s159275", "s159275", nth(year, 10, DayOfWeek.Monday, 2), optional: true));
                    holidays.Add(h("s159054", "s159166", new DateTime(year, 12, 26), optional: true));
                    break;
                case "s169590":
                    holidays.Add(h("s159264", "s159090", new DateTime(year, 11, 11), remembranceShift));
                    holidays.Add(h("s159054", "s159166", new DateTime(year, 12, 26), optional: true));
                    break;
                case "s169576":
                    holidays.Add(h("s159210", "s159065", familyDay));
                    holidays.Add(h("s159264", "s159090", new DateTime(year, 11, 11), remembranceShift));
                    holidays.Add(h("s159080", "s159859", civicHoliday, optional: true));
                    holidays.Add(h("s159054", "s159166", new DateTime(year, 12, 26), optional: true));
                    break;
                // Two codes share one body. They differ only in the single fixed date that each of
                // the two checks below adds.
                case "s169597":
                case "s169583":
                    holidays.Add(h("s159177", "s159290", victoriaDay));
                    holidays.Add(h("s159080", "s159843", civicHoliday));
                    holidays.Add(h("s159275", "s159275", nth(year, 10, DayOfWeek.Monday, 2)));
                    holidays.Add(h("s159264", "s159090", new DateTime(year, 11, 11)));
                    holidays.Add(h("s159054", "s159166", new DateTime(year, 12, 26), optional: true));
                    if (province == "s169597")
                        holidays.Add(h("s159831", "s159823", new DateTime(year, 6, 21)));
                    if (province == "s169583")
                        holidays.Add(h("s159893", "s159880", new DateTime(year, 7, 9)));
                    // 30 September is added here from 2022 with no shift, so a weekend date gets
                    // no substitute.
                    if (year >= 2022)
                        holidays.Add(h("s159114", "s159972", new DateTime(year, 9, 30)));
                    break;
                case "s169562":
                    holidays.Add(h("s159210", "s159194", familyDay));
                    holidays.Add(h("s159177", "s159290", victoriaDay));
                    holidays.Add(h("s159275", "s159275", nth(year, 10, DayOfWeek.Monday, 2)));
                    // Unlike the other cases, 26 December is mandatory here and carries NextFree.
                    // With 25 December also NextFree and both dates in the taken set, a Saturday
                    // Christmas moves to Monday 27 and the Sunday 26 December then moves to
                    // Tuesday 28.
                    holidays.Add(h("s159054", "s159166", new DateTime(year, 12, 26), HolidayShift.NextFree));
                    holidays.Add(h("s159080", "s159843", civicHoliday, optional: true));
                    break;
                case "s169537":
                    holidays.Add(h("s159210", "s159738", familyDay));
                    holidays.Add(h("s159264", "s159090", new DateTime(year, 11, 11), remembranceShift));
                    holidays.Add(h("s159054", "s159166", new DateTime(year, 12, 26), optional: true));
                    if (year >= 2022)
                        holidays.Add(h("s159114", "s159972", new DateTime(year, 9, 30)));
                    break;
                case "s169548":
                    holidays.Add(h("s159177", "s159723", victoriaDay));
                    // 24 June gets a Monday substitute only when it is a Sunday; SundayMonday
                    // leaves a Saturday date without a substitute.
                    holidays.Add(h("s159690", "s159805", new DateTime(year, 6, 24), HolidayShift.SundayMonday));
                    holidays.Add(h("s159275", "s159275", nth(year, 10, DayOfWeek.Monday, 2)));
                    break;
                case "s169651":
                    holidays.Add(h("s159210", "s159194", familyDay));
                    holidays.Add(h("s159177", "s159290", victoriaDay));
                    holidays.Add(h("s159080", "s159771", civicHoliday));
                    holidays.Add(h("s159275", "s159275", nth(year, 10, DayOfWeek.Monday, 2)));
                    holidays.Add(h("s159264", "s159090", new DateTime(year, 11, 11), remembranceShift));
                    holidays.Add(h("s159054", "s159166", new DateTime(year, 12, 26), optional: true));
                    break;
                case "s169662":
                    holidays.Add(h("s159177", "s159290", victoriaDay));
                    holidays.Add(h("s159831", "s159823", new DateTime(year, 6, 21)));
                    // Third Monday of August, unlike the first-Monday civicHoliday used by the
                    // other cases.
                    holidays.Add(h("s159604", "s159589", nth(year, 8, DayOfWeek.Monday, 3)));
                    holidays.Add(h("s159275", "s159275", nth(year, 10, DayOfWeek.Monday, 2)));
                    holidays.Add(h("s159264", "s159090", new DateTime(year, 11, 11), remembranceShift));
                    holidays.Add(h("s159054", "s159166", new DateTime(year, 12, 26), optional: true));
                    if (year >= 2023)
                        holidays.Add(h("s159114", "s159972", new DateTime(year, 9, 30)));
                    break;
            }
            return holidays;
        }

        /// <summary>
        /// National list with no region argument: fixed dates, Mondays picked by nth, and the
        /// Thursday and Friday before Easter Sunday as optional entries. No entry has a shift or a
        /// Kept date, so asking for substitutes adds nothing here.
        /// </summary>
        static List<Holiday> mexico(int year)
        {
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s159577", "s159567", nth(year, 2, DayOfWeek.Monday, 1)),
                h("s159656", "s159641", nth(year, 3, DayOfWeek.Monday, 3)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s159298", "s160483", new DateTime(year, 9, 16)),
                h("s160476", "s160464", nth(year, 11, DayOfWeek.Monday, 3)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s160547", "s160538", easter(year).AddDays(-3), optional: true),
                h("s159357", "s159344", easter(year).AddDays(-2), optional: true)
            };
            // Adds 1 October in 2024 and every sixth year after. For 2030, (2030 - 2024) % 6 = 0
            // and the entry is added; 2027 leaves 3 and is skipped. The first test matters:
            // without it 2018 would also pass, since -6 % 6 is 0.
            if (year >= 2024 && (year - 2024) % 6 == 0)
            {
                holidays.Add(h("s160526", "s160357", new DateTime(year, 10, 1)));
            }
            return holidays;
        }

        /// <summary>
        /// Builds the list for one nation code: six shared entries, then either one code's three
        /// additions or Easter Monday and the last Monday of August, and for a further code two
        /// NextFree fixed dates. 1 January and 25 and 26 December use NextFree, so a weekend
        /// Christmas pair yields Monday and Tuesday substitutes.
        /// </summary>
        static List<Holiday> unitedKingdom(string nation, int year)
        {
            // 2020 uses a fixed 8 May in place of the first Monday in May; every other year calls
            // nth.
            DateTime earlyMay = year == 2020 ? new DateTime(2020, 5, 8) : nth(year, 5, DayOfWeek.Monday, 1);
            // 2022 uses a fixed 2 June in place of the last Monday of May.
            DateTime springBank = year == 2022 ? new DateTime(2022, 6, 2) : last(year, 5, DayOfWeek.Monday);
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.NextFree),
                h("s159357", "s159344", easter(year).AddDays(-2)),
                h("s160506", "s160335", earlyMay),
                h("s160430", "s160413", springBank),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.NextFree),
                h("s159054", "s159166", new DateTime(year, 12, 26), HolidayShift.NextFree)
            };
            // This code gets 2 January with NextFree. When 1 January is a Saturday, as in 2022, 1
            // January moves to Monday 3. The Sunday 2 January then moves to Tuesday 4, because the
            // first substitute joins the taken set before the second is looked for.
            if (nation == "s169647")
            {
                holidays.Add(h("s160247", "s160237", new DateTime(year, 1, 2), HolidayShift.NextFree));
                // Here the summer date is the first Monday of August, against the last Monday used
                // by all other codes.
                holidays.Add(h("s160223", "s160306", nth(year, 8, DayOfWeek.Monday, 1)));
                holidays.Add(h("s160300", "s160281", new DateTime(year, 11, 30), HolidayShift.NextFree));
            }
            else
            {
                // Every code except the one above gets the Monday after Easter Sunday and the last
                // Monday of August.
                holidays.Add(h("s160271", "s160100", easter(year).AddDays(1)));
                holidays.Add(h("s160223", "s160306", last(year, 8, DayOfWeek.Monday)));
            }
            // This test is independent of the if/else above, so its code also receives the entries
            // from the else branch.
            if (nation == "s169625")
            {
                holidays.Add(h("s160088", "s160072", new DateTime(year, 3, 17), HolidayShift.NextFree));
                holidays.Add(h("s160189", "s160150", new DateTime(year, 7, 12), HolidayShift.NextFree));
            }
            return holidays;
        }

        /// <summary>
        /// Fixed and weekday-based entries, none with a shift or Kept date, so asking for
        /// substitutes adds nothing. The Friday before Easter Sunday is optional.
        /// </summary>
        static List<Holiday> ireland(int year)
        {
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s160088", "s160072", new DateTime(year, 3, 17)),
                h("s160271", "s160100", easter(year).AddDays(1)),
                h("s160506", "s160144", nth(year, 5, DayOfWeek.Monday, 1)),
                h("s160997", "s160982", nth(year, 6, DayOfWeek.Monday, 1)),
                h("s160974", "s161085", nth(year, 8, DayOfWeek.Monday, 1)),
                h("s161047", "s161033", last(year, 10, DayOfWeek.Monday)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s160870", new DateTime(year, 12, 26)),
                h("s159357", "s159344", easter(year).AddDays(-2), optional: true)
            };
            // From 2023 a February date is added: 1 February when it is a Friday, otherwise the
            // first Monday of February. In 2030, 1 February is a Friday and is used as is. In 2024
            // it is a Thursday, so the entry falls on Monday 5 February.
            if (year >= 2023)
            {
                DateTime february = new DateTime(year, 2, 1);
                holidays.Add(h("s160859", "s160844", february.DayOfWeek == DayOfWeek.Friday ? february : nth(year, 2, DayOfWeek.Monday, 1)));
            }
            return holidays;
        }

        /// <summary>
        /// Most fixed dates carry SundayMonday: a Sunday date adds the Monday after, and a Saturday
        /// date adds nothing. 25 December has no shift while 26 December has SundayMonday, so a
        /// Sunday 26 December adds Monday 27. SundayMonday does not consult the taken set, so its
        /// Monday is used even when another entry already sits there.
        /// </summary>
        static List<Holiday> southAfrica(int year)
        {
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.SundayMonday),
                h("s160930", "s160916", new DateTime(year, 3, 21), HolidayShift.SundayMonday),
                h("s159357", "s159344", easter(year).AddDays(-2)),
                h("s160271", "s159194", easter(year).AddDays(1)),
                h("s159298", "s160905", new DateTime(year, 4, 27), HolidayShift.SundayMonday),
                h("s160506", "s160763", new DateTime(year, 5, 1), HolidayShift.SundayMonday),
                h("s160752", "s160733", new DateTime(year, 6, 16), HolidayShift.SundayMonday),
                h("s160717", "s160829", new DateTime(year, 8, 9), HolidayShift.SundayMonday),
                h("s160794", "s159065", new DateTime(year, 9, 24), HolidayShift.SundayMonday),
                h("s160780", "s160639", new DateTime(year, 12, 16), HolidayShift.SundayMonday),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s160603", new DateTime(year, 12, 26), HolidayShift.SundayMonday)
            };
        }

        /// <summary>
        /// Tests whether region equals one of the space-separated tokens in codes. Split(' ')
        /// yields whole tokens, so only an exact token matches, never a substring of one. With a
        /// single token in codes this is the same as an equality test.
        /// </summary>
        private static bool listed(string region, string codes)
        {
            return codes.Split(' ').Contains(region);
        }

        /// <summary>
        /// Starts from entries every state receives, built from fixed dates, two optional December
        /// days and Easter Sunday offsets (-2 Friday, +1 Monday, +39 Thursday, +50 Monday).
        /// State-specific entries are then appended. Each test below is independent, so one state
        /// can collect several additions, and an unmatched state keeps just the common list.
        /// </summary>
        static List<Holiday> germany(int year, string state)
        {
            // Easter Sunday is computed once and reused for every offset in this method.
            DateTime sunday = easter(year);
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s160689", "s160673", sunday.AddDays(39)),
                h("s160661", "s160648", sunday.AddDays(50)),
                h("s159298", "s161530", new DateTime(year, 10, 3)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s160870", new DateTime(year, 12, 26)),
                h("s161519", "s161476", new DateTime(year, 12, 24), optional: true),
                h("s161592", "s161578", new DateTime(year, 12, 31), optional: true)
            };
            if (listed(state, "s161565"))
                holidays.Add(h("s161550", "s161550", new DateTime(year, 1, 6)));
            // && binds tighter than ||, so this reads as (first code from 2019) or (second code
            // from 2023); each of the two states has its own start year.
            if (state == "s169461" && year >= 2019 || state == "s169419" && year >= 2023)
                holidays.Add(h("s160717", "s161403", new DateTime(year, 3, 8)));
            // The same code gets Easter Sunday here and the Sunday 49 days later next. Neither has
            // a shift, so neither yields a substitute.
            if (state == "s169472")
                holidays.Add(h("s161371", "s161360", sunday));
            if (state == "s169472")
                holidays.Add(h("s161444", "s161427", sunday.AddDays(49)));
            // The Thursday 60 days after Easter Sunday, for the codes listed in the token string.
            if (listed(state, "s161413"))
                holidays.Add(h("s161277", "s161233", sunday.AddDays(60)));
            if (listed(state, "s161224"))
                holidays.Add(h("s161332", "s161315", new DateTime(year, 8, 15)));
            if (state == "s169473" && year >= 2019)
                holidays.Add(h("s161306", "s161291", new DateTime(year, 9, 20)));
            // Reads as listed(first) || (listed(second) && year >= 2018). Codes in the first set
            // get 31 October in every year, and codes in the second set only from 2018.
            if (listed(state, "s161128") || listed(state, "s161115") && year >= 2018)
                holidays.Add(h("s161101", "s161188", new DateTime(year, 10, 31)));
            if (listed(state, "s161178"))
                holidays.Add(h("s161165", "s162045", new DateTime(year, 11, 1)));
            // Wednesday on or before 22 November, which is always 16 to 22 November. In 2024, 22
            // November is a Friday, so the result is 20 November.
            if (state == "s169512")
                holidays.Add(h("s162003", "s161991", onOrBefore(year, 11, 22, DayOfWeek.Wednesday)));
            return holidays;
        }

        /// <summary>
        /// Single national list with no region argument: Easter Sunday offsets +1, +39, +50 and +60
        /// plus fixed dates, with 24 and 31 December optional. No entry has a shift, so
        /// substitution adds nothing.
        /// </summary>
        static List<Holiday> austria(int year)
        {
            DateTime sunday = easter(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s161550", "s161550", new DateTime(year, 1, 6)),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s160689", "s160673", sunday.AddDays(39)),
                h("s160661", "s160648", sunday.AddDays(50)),
                h("s161277", "s161233", sunday.AddDays(60)),
                h("s161332", "s161315", new DateTime(year, 8, 15)),
                h("s159298", "s162092", new DateTime(year, 10, 26)),
                h("s161165", "s162045", new DateTime(year, 11, 1)),
                h("s162077", "s161914", new DateTime(year, 12, 8)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s160870", new DateTime(year, 12, 26)),
                h("s161519", "s161476", new DateTime(year, 12, 24), optional: true),
                h("s161592", "s161578", new DateTime(year, 12, 31), optional: true)
            };
        }

        /// <summary>
        /// Builds one canton's list from four entries every canton gets, then independent
        /// membership tests that add a day, skip it, or mark it optional. Several movable days are
        /// added unless the canton is listed, so for those the negated tests decide which cantons
        /// lack the day. No entry carries a shift.
        /// </summary>
        static List<Holiday> switzerland(int year, string canton)
        {
            DateTime sunday = easter(year);
            DateTime secondOfJanuary = new DateTime(year, 1, 2);
            DateTime stStephen = new DateTime(year, 12, 26);
            // First Thursday of April, moved a week later when it falls on the Thursday three days
            // before Easter Sunday. In 2026 Easter Sunday is 5 April and the first Thursday of
            // April is 2 April, which equals Easter minus 3, so the date becomes 9 April.
            DateTime firstThursdayOfApril = nth(year, 4, DayOfWeek.Thursday, 1);
            if (firstThursdayOfApril == sunday.AddDays(-3))
            {
                firstThursdayOfApril = firstThursdayOfApril.AddDays(7);
            }

            // Entries every canton receives: 1 January, the Thursday 39 days after Easter Sunday,
            // 1 August and 25 December.
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s160689", "s160673", sunday.AddDays(39)),
                h("s159298", "s161878", new DateTime(year, 8, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25))
            };
            // 2 January is mandatory for codes in the first set, and for one further code only in
            // years when 2 January is a Monday. Otherwise codes in the second set get it as
            // optional. The else keeps the two additions from both applying.
            if (listed(canton, "s161869") || canton == "s271342" && secondOfJanuary.DayOfWeek == DayOfWeek.Monday)
                holidays.Add(h("s160247", "s161957", secondOfJanuary));
            else if (listed(canton, "s161952"))
                holidays.Add(h("s160247", "s161957", secondOfJanuary, optional: true));
            if (listed(canton, "s161791"))
                holidays.Add(h("s161550", "s161550", new DateTime(year, 1, 6)));
            if (canton == "s271342")
                holidays.Add(h("s161776", "s161730", new DateTime(year, 3, 1)));
            if (listed(canton, "s161843"))
                holidays.Add(h("s161834", "s161815", new DateTime(year, 3, 19)));
            if (canton == "s169282")
                holidays.Add(h("s161805", "s161634", firstThursdayOfApril));
            // Negated test: the Friday two days before Easter Sunday is added for every canton
            // except the listed ones. The next test adds an optional entry with the same id and
            // date for one code.
            if (!listed(canton, "s161624"))
                holidays.Add(h("s159357", "s159344", sunday.AddDays(-2)));
            if (canton == "s169289")
                holidays.Add(h("s159357", "s159344", sunday.AddDays(-2), optional: true));
            // The Monday after Easter Sunday is skipped for listed cantons. Its optional flag
            // comes from a second membership test, so cantons in that set get it as optional
            // rather than mandatory; the Monday 50 days after Easter Sunday below follows the same
            // pattern.
            if (!listed(canton, "s161605"))
                holidays.Add(h("s160271", "s160100", sunday.AddDays(1), optional: listed(canton, "s161713")));
            if (listed(canton, "s161704"))
                holidays.Add(h("s160506", "s159379", new DateTime(year, 5, 1)));
            if (!listed(canton, "s161605"))
                holidays.Add(h("s160661", "s160648", sunday.AddDays(50), optional: listed(canton, "s161713")));
            if (listed(canton, "s161671"))
                holidays.Add(h("s161277", "s161233", sunday.AddDays(60)));
            if (canton == "s169396")
                holidays.Add(h("s162513", "s162506", new DateTime(year, 6, 23)));
            if (canton == "s170225")
                holidays.Add(h("s162598", "s162584", new DateTime(year, 6, 29)));
            if (listed(canton, "s162575"))
                holidays.Add(h("s161332", "s161315", new DateTime(year, 8, 15)));
            // Thursday after the first Sunday of September: nth returns that Sunday, which falls
            // on 1 to 7 September, and four days are added.
            if (canton == "s169303")
                holidays.Add(h("s162392", "s162378", nth(year, 9, DayOfWeek.Sunday, 1).AddDays(4)));
            // Monday after the third Sunday of September.
            if (canton == "s170222")
                holidays.Add(h("s162493", "s162480", nth(year, 9, DayOfWeek.Sunday, 3).AddDays(1)));
            if (canton == "s169382")
                holidays.Add(h("s162442", "s162299", new DateTime(year, 9, 25)));
            if (listed(canton, "s162261"))
                holidays.Add(h("s161165", "s162045", new DateTime(year, 11, 1)));
            if (listed(canton, "s162340"))
                holidays.Add(h("s162077", "s161914", new DateTime(year, 12, 8)));
            // Groups as set A, or set B, or (set C when 26 December is neither a Tuesday nor a
            // Saturday), or one code when 26 December is a Monday; inside the parentheses each &&
            // binds before the ||. Cantons in set B get the entry as optional, because the
            // argument repeats that membership test.
            if (listed(canton, "s162312") || listed(canton, "s161713")
                || (listed(canton, "s162131") && stStephen.DayOfWeek != DayOfWeek.Tuesday && stStephen.DayOfWeek != DayOfWeek.Saturday
                    || canton == "s271342" && stStephen.DayOfWeek == DayOfWeek.Monday))
                holidays.Add(h("s159054", "s160870", stStephen, optional: listed(canton, "s161713")));
            // 31 December for a single code, with no shift.
            if (canton == "s169303")
                holidays.Add(h("s162116", "s162231", new DateTime(year, 12, 31)));
            return holidays;
        }

        /// <summary>
        /// Calendar by name, or the default calendar.
        /// </summary>
        public static HolidayCalendar find(string name)
        {
            // Exact, case-sensitive match on Name; an unknown or null name falls back to the
            // calendar named cDefault. Enumerable.First throws InvalidOperationException if no
            // calendar carries that name. If several calendars share a name, the first in the
            // concatenation order of Calendars wins.
            return Calendars.FirstOrDefault(c => c.Name == name)
                ?? Calendars.First(c => c.Name == cDefault);
        }

        /// <summary>
        /// Holidays of a year, with observed substitutes and optional days if requested.
        /// </summary>
        public static List<HolidayDay> forYear(HolidayCalendar calendar, int year, bool substitute, bool optional)
        {
            // Collects expanded entries from three consecutive years before filtering down to one.
            var days = new List<HolidayDay>();
            // The previous and next years are built too, because a substitute can cross the year
            // boundary. Under FridayMonday a Saturday 1 January, as in 2022, is observed on Friday
            // 31 December of the year before, and only the following year's build produces that
            // entry.
            for (int y = year - 1; y <= year + 1; y++)
            {
                // A null result from Build counts as an empty list. Each year is expanded on its
                // own, so a NextFree search in one year's list does not see dates from a
                // neighbouring year's list.
                days.AddRange(expand(calendar.Build(y) ?? new List<Holiday>(), substitute, optional));
            }
            // Only entries dated in the requested year remain. Sorting by date and then by
            // Observed (false before true) puts an actual holiday ahead of a substitute that falls
            // on the same date.
            return days
                .Where(d => d.Date.Year == year)
                .OrderBy(d => d.Date)
                .ThenBy(d => d.Observed)
                .ToList();
        }

        /// <summary>
        /// Turns Holiday records into HolidayDay entries. Every kept holiday yields its own entry,
        /// followed by a substitute entry when its Kept date or shift rule gives a date other than
        /// its own.
        /// </summary>
        static IEnumerable<HolidayDay> expand(List<Holiday> holidays, bool substitute, bool optional)
        {
            // Optional holidays are dropped unless requested. Ordering by date matters: NextFree
            // takes the first free weekday after those already claimed, so earlier holidays claim
            // their substitutes first.
            var ordered = holidays.Where(x => optional || !x.Optional).OrderBy(x => x.Date).ToList();
            // Seeded with every remaining actual date, so a NextFree substitute also skips
            // holidays that come later in the order. Dropped optional dates are not in the set and
            // can therefore receive a substitute.
            var taken = new HashSet<DateTime>(ordered.Select(x => x.Date));
            var days = new List<HolidayDay>();
            foreach (Holiday holiday in ordered)
            {
                // The actual date is always emitted, even on a weekend; substitutes are extra
                // entries, not replacements.
                days.Add(new HolidayDay { Id = holiday.Id, Name = holiday.Name, Date = holiday.Date, Optional = holiday.Optional });
                if (substitute)
                {
                    // A Kept date overrides the shift rule entirely and is used whatever weekday
                    // it is. observedDate returns null when the date needs no move.
                    DateTime? observed = holiday.Kept ?? observedDate(holiday, taken);
                    // A Kept date equal to the holiday's own date adds nothing.
                    if (observed.HasValue && observed.Value != holiday.Date)
                    {
                        // Claiming the substitute date keeps later NextFree holidays from landing
                        // on it.
                        taken.Add(observed.Value);
                        // The substitute keeps the Id and Optional flag of its holiday, gets a
                        // fixed suffix appended to its name, and is marked Observed.
                        days.Add(new HolidayDay { Id = holiday.Id, Name = holiday.Name + "s169792", Date = observed.Value, Observed = true, Optional = holiday.Optional });
                    }
                }
            }
            return days;
        }

        /// <summary>
        /// Chooses a substitute date for a weekend holiday from its Shift. Weekday dates return
        /// null before the rule is read.
        /// </summary>
        static DateTime? observedDate(Holiday holiday, HashSet<DateTime> taken)
        {
            bool saturday = holiday.Date.DayOfWeek == DayOfWeek.Saturday;
            bool sunday = holiday.Date.DayOfWeek == DayOfWeek.Sunday;
            if (!saturday && !sunday)
                return null;

            switch (holiday.Shift)
            {
                // Saturday moves back to Friday and Sunday forward to Monday, without consulting
                // taken. For 4 July 2026, a Saturday, the result is Friday 3 July.
                case HolidayShift.FridayMonday:
                    return saturday ? holiday.Date.AddDays(-1) : holiday.Date.AddDays(1);
                // Only a Sunday moves, to Monday; a Saturday holiday gets no substitute.
                case HolidayShift.SundayMonday:
                    if (!sunday)
                        return null;
                    return holiday.Date.AddDays(1);
                // Either weekend day moves to the first weekday after the date that is not already
                // taken.
                case HolidayShift.NextFree:
                    return nextFreeDay(holiday.Date, taken);
                // Like NextFree, but only Sunday dates move.
                case HolidayShift.SundayNextFree:
                    if (!sunday)
                        return null;
                    return nextFreeDay(holiday.Date, taken);
                // None and any other value leave the holiday without a substitute.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Steps forward one day at a time from the day after date, skipping Saturdays, Sundays and
        /// taken dates. The loop ends because taken is finite and each week has weekdays. From
        /// Saturday 25 December with 26 and 27 free, the first candidate, Sunday 26, is skipped and
        /// Monday 27 is returned.
        /// </summary>
        static DateTime nextFreeDay(DateTime date, HashSet<DateTime> taken)
        {
            DateTime day = date.AddDays(1);
            while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday || taken.Contains(day))
            {
                day = day.AddDays(1);
            }
            return day;
        }

        #region Shortcuts

        /// <summary>
        /// Create holiday. Wrapper for object initializer syntax.
        /// </summary>
        /// <param name="id">Unique slug.</param>
        /// <param name="name">Name of holiday.</param>
        /// <param name="date">Prescribed date.</param>
        /// <param name="shift">Shift means.</param>
        public static Holiday h(string id, string name, DateTime date, HolidayShift shift = HolidayShift.None, bool optional = false)
        {
            // Every region list builds its entries through this factory. Kept is not set here;
            // withKept or a direct assignment sets it later.
            return new Holiday
            {
                Id = id,
                Name = name,
                Date = date,
                Shift = shift,
                Optional = optional

            };

        }
        /// <summary>
        /// Nth day-of-week in month.
        /// </summary>
        /// <param name="year">Year.</param>
        /// <param name="month">Month.</param>
        /// <param name="day">Day-of-week.</param>
        /// <param name="n">Nth instance.</param>
        public static DateTime nth(int year, int month, DayOfWeek day, int n)
        {
            DateTime first = new DateTime(year, month, 1);
            // Days from the 1st to the first wanted weekday, from 0 to 6, plus whole weeks for n
            // above 1. For September 2024 the 1st is a Sunday (0) and Monday is 1, so n = 1 gives
            // 2 September. For Thursday, n = 4 in November 2024, where the 1st is a Friday, the
            // offset is 6 + 21 = 27 days, giving 28 November.
            int daysUntilTarget = ((int)day - (int)first.DayOfWeek + 7) % 7;
            return first.AddDays(daysUntilTarget + (7 * (n - 1)));
        }

        /// <summary>
        /// Last day-of-week in month.
        /// </summary>
        /// <param name="year">Year.</param>
        /// <param name="month">Month.</param>
        /// <param name="day">Day-of-week.</param>
        public static DateTime last(int year, int month, DayOfWeek day)
        {
            DateTime lastDayOfMonth = new DateTime(year, month, DateTime.DaysInMonth(year, month));
            // Steps back from the month's last day by 0 to 6 days. For May 2024, 31 May is a
            // Friday (5) and Monday is 1, so the step is 4 and the result is 27 May.
            int daysUntilTarget = ((int)lastDayOfMonth.DayOfWeek - (int)day + 7) % 7;
            return lastDayOfMonth.AddDays(-daysUntilTarget);
        }

        /// <summary>
        /// The given day of week on or after the requested day of month.
        /// </summary>
        /// <param name="year">Year of date to return.</param>
        /// <param name="month">Month of date to return.</param>
        /// <param name="dayOfMonth">Day in month; specify 1 for the first day that is a Monday.</param>
        /// <param name="day">Day of the week.</param>
        public static DateTime onOrAfter(int year, int month, int dayOfMonth, DayOfWeek day)
        {
            DateTime date = new DateTime(year, month, dayOfMonth);
            // Moves forward 0 to 6 days to the wanted weekday. For 20 June 2024, a Thursday (4),
            // asking for Saturday (6) adds 2 days, giving 22 June; a date already on that weekday
            // is returned unchanged.
            return date.AddDays(((int)day - (int)date.DayOfWeek + 7) % 7);
        }

        /// <summary>
        /// The given day of week on or before the requested day of month.
        /// </summary>
        /// <param name="year">Year of date to return.</param>
        /// <param name="month">Month of date to return.</param>
        /// <param name="dayOfMonth">Day in month; specify 1 for the first day that is a Monday.</param>
        /// <param name="day">Day of the week.</param>
        public static DateTime onOrBefore(int year, int month, int dayOfMonth, DayOfWeek day)
        {
            DateTime date = new DateTime(year, month, dayOfMonth);
            // Mirror of onOrAfter, moving back 0 to 6 days. For 22 November 2024, a Friday (5),
            // asking for Wednesday (3) subtracts 2 days, giving 20 November.
            return date.AddDays(-(((int)date.DayOfWeek - (int)day + 7) % 7));
        }

        /// <summary>
        /// Western Easter Sunday.
        /// </summary>
        /// <param name="year">Year of easter.</param>
        public static DateTime easter(int year)
        {
            // Computes Gregorian Easter Sunday with integer arithmetic only. a is the year's place
            // in the 19-year lunar cycle, b and c split the year into century and year within it,
            // and d, e, f and g are century corrections feeding the full-moon step.
            int a = year % 19;
            int b = year / 100;
            int c = year % 100;
            int d = b / 4;
            int e = b % 4;
            int f = (b + 8) / 25;
            int g = (b - f + 1) / 3;
            // h is the number of days from 21 March to the paschal full moon, from 0 to 29.
            int h = ((19 * a + b - d - g + 15) % 30);
            int i = c / 4;
            int k = c % 4;
            // l is the number of days from that full moon to the following Sunday.
            int l = (32 + 2 * e + 2 * i - h - k) % 7;
            // m is 0 or 1. When it is 1, the date is pulled back a week in the few cases where h
            // and l together would push Easter too late.
            int m = (a + 11 * h + 22 * l) / 451;
            int monthAndDay = h + l - (7 * m) + 114;
            // monthAndDay holds month and day together: monthAndDay / 31 is the month (3 or 4),
            // and monthAndDay % 31 + 1 is the day. For 2024: a = 10, b = 20, c = 24, h = 4, l = 5,
            // m = 0, so monthAndDay = 123, month 3 and day 123 % 31 + 1 = 31, giving 31 March 2024.
            return new DateTime(year, monthAndDay / 31, (monthAndDay % 31) + 1);
        }
        /// <summary>
        /// Easter by the Julian calendar. d counts days from 21 March to the full moon, and e the
        /// further days to the Sunday after it. The Julian date is then shifted by a fixed 13 days
        /// to give a Gregorian DateTime. For 2024: f = 0, g = 1, h = 10, d = 25, e = 6, a = 145,
        /// giving Julian 22 April and so 5 May 2024.
        /// </summary>
        public static DateTime orthodoxEaster(int year)
        {
            int f = year % 4;
            int g = year % 7;
            int h = year % 19;
            int d = (19 * h + 15) % 30;
            int e = (2 * f + 4 * g - d + 34) % 7;
            int a = d + e + 114;
            return new DateTime(year, a / 31, (a % 31) + 1).AddDays(13);
        }
        #endregion

        /// <summary>
        /// National list with Easter Sunday and the Sunday 49 days later as plain entries and no
        /// shifts.
        /// </summary>
        static List<Holiday> poland(int year)
        {
            DateTime sunday = easter(year);
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s161550", "s161550", new DateTime(year, 1, 6)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s159577", "s159567", new DateTime(year, 5, 3)),
                h("s161444", "s161427", sunday.AddDays(49)),
                h("s161277", "s161233", sunday.AddDays(60)),
                h("s161332", "s161315", new DateTime(year, 8, 15)),
                h("s161165", "s162045", new DateTime(year, 11, 1)),
                h("s159298", "s160483", new DateTime(year, 11, 11)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s162201", new DateTime(year, 12, 26))
            };
            // From 2025, 24 December becomes a mandatory entry; earlier years do not have it at
            // all.
            if (year >= 2025)
                holidays.Add(h("s161519", "s161476", new DateTime(year, 12, 24)));
            return holidays;
        }

        /// <summary>
        /// Fixed national list. Only the Friday before and the Monday after Easter Sunday come from
        /// easter, and no entry has a shift or an optional flag.
        /// </summary>
        static List<Holiday> czechia(int year)
        {
            DateTime sunday = easter(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s163063", "s163050", new DateTime(year, 5, 8)),
                h("s163037", "s163124", new DateTime(year, 7, 5)),
                h("s163095", "s163078", new DateTime(year, 7, 6)),
                h("s162936", "s162921", new DateTime(year, 9, 28)),
                h("s159298", "s160483", new DateTime(year, 10, 28)),
                h("s162882", "s162999", new DateTime(year, 11, 17)),
                h("s161519", "s161476", new DateTime(year, 12, 24)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s160870", new DateTime(year, 12, 26))
            };
        }

        /// <summary>
        /// Base list plus year-gated entries: two dates are left out in 2026 only, one is present
        /// up to 2023, and another up to 2024.
        /// </summary>
        static List<Holiday> slovakia(int year)
        {
            DateTime sunday = easter(year);
            var holidays = new List<Holiday>
            {
                h("s159516", "s161730", new DateTime(year, 1, 1)),
                h("s161550", "s161550", new DateTime(year, 1, 6)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s163037", "s163124", new DateTime(year, 7, 5)),
                h("s162967", "s162960", new DateTime(year, 8, 29)),
                h("s161165", "s162045", new DateTime(year, 11, 1)),
                h("s161519", "s161476", new DateTime(year, 12, 24)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s160870", new DateTime(year, 12, 26))
            };
            // Both exclusions apply to 2026 alone; every other year, earlier or later, gets 8 May
            // and 15 September.
            if (year != 2026)
                holidays.Add(h("s163063", "s162769", new DateTime(year, 5, 8)));
            if (year != 2026)
                holidays.Add(h("s162755", "s162876", new DateTime(year, 9, 15)));
            // 1 September is kept only up to 2023, and 17 November below only up to 2024.
            if (year <= 2023)
                holidays.Add(h("s159577", "s159567", new DateTime(year, 9, 1)));
            if (year <= 2024)
                holidays.Add(h("s162882", "s162999", new DateTime(year, 11, 17)));
            return holidays;
        }

        /// <summary>
        /// Adds Easter Sunday and the Sunday 49 days later alongside the Friday and the Mondays.
        /// With no shift and no Kept date, the Sunday entries produce no substitutes.
        /// </summary>
        static List<Holiday> hungary(int year)
        {
            DateTime sunday = easter(year);
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s162838", "s162825", new DateTime(year, 3, 15)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s161444", "s161427", sunday.AddDays(49)),
                h("s160661", "s160648", sunday.AddDays(50)),
                h("s159298", "s160870", new DateTime(year, 8, 20)),
                h("s162670", "s162625", new DateTime(year, 10, 23)),
                h("s161165", "s162045", new DateTime(year, 11, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s162201", new DateTime(year, 12, 26))
            };
            // 24 December joins the list from 2026.
            if (year >= 2026)
                holidays.Add(h("s161519", "s161476", new DateTime(year, 12, 24)));
            return holidays;
        }

        /// <summary>
        /// National list with Easter Sunday and Monday, the Thursday 60 days after Easter Sunday,
        /// and fixed dates. Nothing here shifts, so substitution adds no entries.
        /// </summary>
        static List<Holiday> croatia(int year)
        {
            DateTime sunday = easter(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s161550", "s161550", new DateTime(year, 1, 6)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s159298", "s162726", new DateTime(year, 5, 30)),
                h("s161277", "s161233", sunday.AddDays(60)),
                h("s162714", "s163572", new DateTime(year, 6, 22)),
                h("s163063", "s163540", new DateTime(year, 8, 5)),
                h("s161332", "s161315", new DateTime(year, 8, 15)),
                h("s161165", "s162045", new DateTime(year, 11, 1)),
                h("s159264", "s159090", new DateTime(year, 11, 18)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s160870", new DateTime(year, 12, 26))
            };
        }

        /// <summary>
        /// National list where 1 and 2 January are separate entries, and Easter Sunday and the
        /// Sunday 49 days later are included without shifts.
        /// </summary>
        static List<Holiday> slovenia(int year)
        {
            DateTime sunday = easter(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s160247", "s163648", new DateTime(year, 1, 2)),
                h("s163607", "s163593", new DateTime(year, 2, 8)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s163454", "s163440", new DateTime(year, 4, 27)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s163511", "s163492", new DateTime(year, 5, 2)),
                h("s161444", "s161427", sunday.AddDays(49)),
                h("s159298", "s162726", new DateTime(year, 6, 25)),
                h("s161332", "s161315", new DateTime(year, 8, 15)),
                h("s161101", "s161188", new DateTime(year, 10, 31)),
                h("s161165", "s159090", new DateTime(year, 11, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s163483", "s163313", new DateTime(year, 12, 26))
            };
        }

        /// <summary>
        /// National list built from the Friday before Easter Sunday, Easter Sunday, the Sunday 49
        /// days later and fixed dates; neither region nor year changes it.
        /// </summary>
        static List<Holiday> estonia(int year)
        {
            DateTime sunday = easter(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s159298", "s160483", new DateTime(year, 2, 24)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s161371", "s161360", sunday),
                h("s160506", "s163284", new DateTime(year, 5, 1)),
                h("s161444", "s161427", sunday.AddDays(49)),
                h("s163063", "s162769", new DateTime(year, 6, 23)),
                h("s163267", "s163379", new DateTime(year, 6, 24)),
                h("s162116", "s163367", new DateTime(year, 8, 20)),
                h("s161519", "s161476", new DateTime(year, 12, 24)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s162201", new DateTime(year, 12, 26))
            };
        }

        /// <summary>
        /// Only 4 May and 18 November carry NextFree, so only they can add a substitute: a Saturday
        /// 4 May gives Monday 6 May unless that day is taken. The second Sunday of May comes from
        /// nth with n = 2.
        /// </summary>
        static List<Holiday> latvia(int year)
        {
            DateTime sunday = easter(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s162116", "s163186", new DateTime(year, 5, 4), HolidayShift.NextFree),
                h("s163160", "s163143", nth(year, 5, DayOfWeek.Sunday, 2)),
                h("s161444", "s161427", sunday.AddDays(49)),
                h("s163260", "s163245", new DateTime(year, 6, 23)),
                h("s163267", "s163379", new DateTime(year, 6, 24)),
                h("s159298", "s163201", new DateTime(year, 11, 18), HolidayShift.NextFree),
                h("s161519", "s161476", new DateTime(year, 12, 24)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s162201", new DateTime(year, 12, 26)),
                h("s161592", "s161578", new DateTime(year, 12, 31))
            };
        }

        /// <summary>
        /// Includes the first Sundays of May and June, picked by nth, alongside Easter Sunday and
        /// Monday; none of the entries has a shift.
        /// </summary>
        static List<Holiday> lithuania(int year)
        {
            DateTime sunday = easter(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s164090", "s164079", new DateTime(year, 2, 16)),
                h("s164149", "s163367", new DateTime(year, 3, 11)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s163160", "s163143", nth(year, 5, DayOfWeek.Sunday, 1)),
                h("s164115", "s164102", nth(year, 6, DayOfWeek.Sunday, 1)),
                h("s163267", "s163959", new DateTime(year, 6, 24)),
                h("s159298", "s162726", new DateTime(year, 7, 6)),
                h("s161332", "s161315", new DateTime(year, 8, 15)),
                h("s161165", "s162045", new DateTime(year, 11, 1)),
                h("s163947", "s163932", new DateTime(year, 11, 2)),
                h("s161519", "s161476", new DateTime(year, 12, 24)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s162201", new DateTime(year, 12, 26))
            };
        }

        /// <summary>
        /// Uses orthodoxEaster, so the Friday, Sunday and Monday around Easter and the days 49 and
        /// 50 after it all follow the Julian-computed date.
        /// </summary>
        static List<Holiday> romania(int year)
        {
            DateTime sunday = orthodoxEaster(year);
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s160247", "s163919", new DateTime(year, 1, 2)),
                h("s164016", "s163997", new DateTime(year, 1, 24)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s161306", "s163981", new DateTime(year, 6, 1)),
                h("s161444", "s161427", sunday.AddDays(49)),
                h("s160661", "s160648", sunday.AddDays(50)),
                h("s161332", "s161315", new DateTime(year, 8, 15)),
                h("s160300", "s160281", new DateTime(year, 11, 30)),
                h("s159298", "s162092", new DateTime(year, 12, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s162201", new DateTime(year, 12, 26))
            };
            // 6 and 7 January are both added from 2024; the two tests share the same condition.
            if (year >= 2024)
                holidays.Add(h("s161550", "s161550", new DateTime(year, 1, 6)));
            if (year >= 2024)
                holidays.Add(h("s163812", "s163800", new DateTime(year, 1, 7)));
            return holidays;
        }

        /// <summary>
        /// Orthodox Easter from Friday through Monday, plus fixed dates that all use NextFree. With
        /// 24, 25 and 26 December all taken, a weekend inside that run pushes substitutes past the
        /// block. In 2022, 24 December is a Saturday and 25 a Sunday, so they get Tuesday 27 and
        /// Wednesday 28, because Monday 26 is already a holiday.
        /// </summary>
        static List<Holiday> bulgaria(int year)
        {
            DateTime sunday = orthodoxEaster(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.NextFree),
                h("s159298", "s163050", new DateTime(year, 3, 3), HolidayShift.NextFree),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s163890", "s163875", sunday.AddDays(-1)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1), HolidayShift.NextFree),
                h("s163863", "s163848", new DateTime(year, 5, 6), HolidayShift.NextFree),
                h("s163710", "s163693", new DateTime(year, 5, 24), HolidayShift.NextFree),
                h("s163768", "s163755", new DateTime(year, 9, 6), HolidayShift.NextFree),
                h("s163483", "s160483", new DateTime(year, 9, 22), HolidayShift.NextFree),
                h("s161519", "s161476", new DateTime(year, 12, 24), HolidayShift.NextFree),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.NextFree),
                h("s159054", "s162201", new DateTime(year, 12, 26), HolidayShift.NextFree)
            };
        }

        /// <summary>
        /// National list with Easter Sunday offsets -3, -2, 0, +1, +39, +49 and +50; the three
        /// fixed dates after 26 December in the list are optional.
        /// </summary>
        static List<Holiday> denmark(int year)
        {
            DateTime sunday = easter(year);
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s160547", "s163713", sunday.AddDays(-3)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160689", "s160673", sunday.AddDays(39)),
                h("s161444", "s161427", sunday.AddDays(49)),
                h("s160661", "s160648", sunday.AddDays(50)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s159166", new DateTime(year, 12, 26)),
                h("s159298", "s159567", new DateTime(year, 6, 5), optional: true),
                h("s161519", "s161476", new DateTime(year, 12, 24), optional: true),
                h("s161592", "s161578", new DateTime(year, 12, 31), optional: true)
            };
            // The Friday 26 days after Easter Sunday appears only up to 2023.
            if (year <= 2023)
                holidays.Add(h("s164599", "s164590", sunday.AddDays(26)));
            return holidays;
        }

        /// <summary>
        /// Several entries sit on weekday rules inside fixed windows. onOrAfter picks the Saturday
        /// from 20 to 26 June, the Saturday from 31 October to 6 November, and the optional Friday
        /// from 19 to 25 June.
        /// </summary>
        static List<Holiday> sweden(int year)
        {
            DateTime sunday = easter(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s161550", "s161550", new DateTime(year, 1, 6)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s164547", new DateTime(year, 5, 1)),
                h("s160689", "s160673", sunday.AddDays(39)),
                h("s161444", "s161427", sunday.AddDays(49)),
                h("s159298", "s162092", new DateTime(year, 6, 6)),
                h("s163267", "s163379", onOrAfter(year, 6, 20, DayOfWeek.Saturday)),
                h("s161165", "s162045", onOrAfter(year, 10, 31, DayOfWeek.Saturday)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s159166", new DateTime(year, 12, 26)),
                h("s163260", "s163245", onOrAfter(year, 6, 19, DayOfWeek.Friday), optional: true),
                h("s161519", "s161476", new DateTime(year, 12, 24), optional: true),
                h("s161592", "s161578", new DateTime(year, 12, 31), optional: true)
            };
        }

        /// <summary>
        /// Fixed list with optional 24 and 31 December. 17 May has no shift, so a weekend 17 May
        /// gets no substitute.
        /// </summary>
        static List<Holiday> norway(int year)
        {
            DateTime sunday = easter(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s160547", "s163713", sunday.AddDays(-3)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s159298", "s159567", new DateTime(year, 5, 17)),
                h("s160689", "s160673", sunday.AddDays(39)),
                h("s161444", "s161427", sunday.AddDays(49)),
                h("s160661", "s160648", sunday.AddDays(50)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s159166", new DateTime(year, 12, 26)),
                h("s161519", "s161476", new DateTime(year, 12, 24), optional: true),
                h("s161592", "s161578", new DateTime(year, 12, 31), optional: true)
            };
        }

        /// <summary>
        /// Uses the same June and late-October weekday windows as sweden, but the June Friday is
        /// mandatory here and 24 December is a regular entry.
        /// </summary>
        static List<Holiday> finland(int year)
        {
            DateTime sunday = easter(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s161550", "s161550", new DateTime(year, 1, 6)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s164547", new DateTime(year, 5, 1)),
                h("s160689", "s160673", sunday.AddDays(39)),
                h("s161444", "s161427", sunday.AddDays(49)),
                h("s163260", "s163245", onOrAfter(year, 6, 19, DayOfWeek.Friday)),
                h("s163267", "s163379", onOrAfter(year, 6, 20, DayOfWeek.Saturday)),
                h("s161165", "s162045", onOrAfter(year, 10, 31, DayOfWeek.Saturday)),
                h("s159298", "s160483", new DateTime(year, 12, 6)),
                h("s161519", "s161476", new DateTime(year, 12, 24)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s159166", new DateTime(year, 12, 26))
            };
        }

        /// <summary>
        /// Thursday on or after 19 April, so 19 to 25 April: in 2024, 19 April is a Friday and the
        /// entry falls on Thursday 25 April. The first Monday of August comes from nth.
        /// </summary>
        static List<Holiday> iceland(int year)
        {
            DateTime sunday = easter(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s160547", "s163713", sunday.AddDays(-3)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s164657", "s164650", onOrAfter(year, 4, 19, DayOfWeek.Thursday)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s160689", "s160673", sunday.AddDays(39)),
                h("s161444", "s161427", sunday.AddDays(49)),
                h("s160661", "s160648", sunday.AddDays(50)),
                h("s159298", "s162092", new DateTime(year, 6, 17)),
                h("s164612", "s164470", nth(year, 8, DayOfWeek.Monday, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s159166", new DateTime(year, 12, 26)),
                h("s161519", "s161476", new DateTime(year, 12, 24), optional: true),
                h("s161592", "s161578", new DateTime(year, 12, 31), optional: true)
            };
        }

        /// <summary>
        /// Picks the name for the Monday entry tied to this helper by year: one name before 2023,
        /// another from 2023 on. newZealand uses the same two names with the same cut-off, computed
        /// inline.
        /// </summary>
        static string monarchsBirthdayName(int year)
        {
            if (year < 2023)
                return "s164455";
            return "s164448";
        }

        /// <summary>
        /// Sets Kept on the given instance and returns that same instance, so it can be used inline
        /// inside a list initializer. Passing null leaves the holiday to its Shift rule.
        /// </summary>
        static Holiday withKept(Holiday holiday, DateTime? kept)
        {
            holiday.Kept = kept;
            return holiday;
        }

        /// <summary>
        /// Returns the Monday after a weekend date (Saturday plus 2, Sunday plus 1) and null on
        /// weekdays. Used as a Kept value, null makes expand fall back to the Shift rule, which is
        /// None for every caller in this code.
        /// </summary>
        static DateTime? mondayised(DateTime date)
        {
            if (date.DayOfWeek == DayOfWeek.Saturday)
                return date.AddDays(2);
            if (date.DayOfWeek == DayOfWeek.Sunday)
                return date.AddDays(1);
            return null;
        }

        /// <summary>
        /// Fixed dates mostly use NextFree, while weekday-rule dates need no shift. The 25 April
        /// entry mixes a SundayMonday rule with hard-coded Kept dates.
        /// </summary>
        static List<Holiday> australianCapitalTerritory(int year)
        {
            DateTime sunday = easter(year);
            // 25 April uses SundayMonday, so a Sunday adds Monday 26, while a Saturday on its own
            // gets nothing.
            Holiday anzac = h("s164534", "s164514", new DateTime(year, 4, 25), HolidayShift.SundayMonday);
            // In 2020 and 2026, years when 25 April is a Saturday, Kept forces Monday 27 April,
            // overriding SundayMonday, which would leave the date unsubstituted.
            if (year == 2020 || year == 2026)
            {
                anzac.Kept = new DateTime(year, 4, 27);
            }
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.NextFree),
                h("s164498", "s164483", new DateTime(year, 1, 26), HolidayShift.NextFree),
                h("s164343", "s164329", nth(year, 3, DayOfWeek.Monday, 2)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s163890", "s164318", sunday.AddDays(-1)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s164404", monarchsBirthdayName(year), nth(year, 6, DayOfWeek.Monday, 2)),
                h("s159395", "s159379", nth(year, 10, DayOfWeek.Monday, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.NextFree),
                h("s159054", "s159166", new DateTime(year, 12, 26), HolidayShift.NextFree),
                anzac
            };
            // Monday on or after 27 May, so between 27 May and 2 June, added from 2018.
            if (year >= 2018)
                holidays.Add(h("s164392", "s164384", onOrAfter(year, 5, 27, DayOfWeek.Monday)));
            return holidays;
        }

        /// <summary>
        /// Same structure as australianCapitalTerritory, without the March Monday, the late-May
        /// Monday or a shift on 25 April.
        /// </summary>
        static List<Holiday> newSouthWales(int year)
        {
            DateTime sunday = easter(year);
            Holiday anzac = h("s164534", "s164514", new DateTime(year, 4, 25));
            // For 2026 and 2027 only, 25 April gets a Monday Kept date: 2026 (Saturday) gives 27
            // April and 2027 (Sunday) gives 26 April. Other years have no shift, so a weekend 25
            // April gets no substitute.
            if (year >= 2026 && year <= 2027)
            {
                anzac.Kept = mondayised(anzac.Date);
            }
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.NextFree),
                h("s164498", "s164483", new DateTime(year, 1, 26), HolidayShift.NextFree),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s163890", "s164318", sunday.AddDays(-1)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s164404", monarchsBirthdayName(year), nth(year, 6, DayOfWeek.Monday, 2)),
                h("s159395", "s159379", nth(year, 10, DayOfWeek.Monday, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.NextFree),
                h("s159054", "s159166", new DateTime(year, 12, 26), HolidayShift.NextFree),
                anzac
            };
        }

        /// <summary>
        /// Adds both the first Monday of May and that of August; 25 April uses SundayMonday.
        /// </summary>
        static List<Holiday> northernTerritory(int year)
        {
            DateTime sunday = easter(year);
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.NextFree),
                h("s164498", "s164483", new DateTime(year, 1, 26), HolidayShift.NextFree),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s163890", "s164318", sunday.AddDays(-1)),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s164534", "s164514", new DateTime(year, 4, 25), HolidayShift.SundayMonday),
                h("s159395", "s164547", nth(year, 5, DayOfWeek.Monday, 1)),
                h("s164404", monarchsBirthdayName(year), nth(year, 6, DayOfWeek.Monday, 2)),
                h("s164215", "s164199", nth(year, 8, DayOfWeek.Monday, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.NextFree),
                h("s159054", "s159166", new DateTime(year, 12, 26), HolidayShift.NextFree)
            };
            // Easter Sunday joins from 2024.
            if (year >= 2024)
                holidays.Add(h("s161371", "s161360", sunday));
            return holidays;
        }

        /// <summary>
        /// Here the monarchsBirthdayName entry falls on the first Monday of October, not the second
        /// Monday of June as in the other states.
        /// </summary>
        static List<Holiday> queensland(int year)
        {
            DateTime sunday = easter(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.NextFree),
                h("s164498", "s164483", new DateTime(year, 1, 26), HolidayShift.NextFree),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s163890", "s164318", sunday.AddDays(-1)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s164534", "s164514", new DateTime(year, 4, 25), HolidayShift.SundayMonday),
                h("s159395", "s159379", nth(year, 5, DayOfWeek.Monday, 1)),
                h("s164404", monarchsBirthdayName(year), nth(year, 10, DayOfWeek.Monday, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.NextFree),
                h("s159054", "s159166", new DateTime(year, 12, 26), HolidayShift.NextFree)
            };
        }

        /// <summary>
        /// 25 April uses NextFree up to 2023 and None afterwards. 26 December has NextFree
        /// alongside 25 December, so a weekend Christmas pair gets Monday and Tuesday substitutes.
        /// </summary>
        static List<Holiday> southAustralia(int year)
        {
            DateTime sunday = easter(year);
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.NextFree),
                h("s164498", "s164483", new DateTime(year, 1, 26), HolidayShift.NextFree),
                h("s164186", "s164172", nth(year, 3, DayOfWeek.Monday, 2)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s163890", "s164318", sunday.AddDays(-1)),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s164534", "s164514", new DateTime(year, 4, 25), year <= 2023 ? HolidayShift.NextFree : HolidayShift.None),
                h("s164404", monarchsBirthdayName(year), nth(year, 6, DayOfWeek.Monday, 2)),
                h("s159395", "s159379", nth(year, 10, DayOfWeek.Monday, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.NextFree),
                h("s159054", "s163201", new DateTime(year, 12, 26), HolidayShift.NextFree)
            };
            // Easter Sunday joins from 2024.
            if (year >= 2024)
                holidays.Add(h("s161371", "s161360", sunday));
            return holidays;
        }

        /// <summary>
        /// 25 April has neither a shift nor a Kept date here; the second Monday of March is the
        /// local March entry.
        /// </summary>
        static List<Holiday> tasmania(int year)
        {
            DateTime sunday = easter(year);
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.NextFree),
                h("s164498", "s164483", new DateTime(year, 1, 26), HolidayShift.NextFree),
                h("s159395", "s164257", nth(year, 3, DayOfWeek.Monday, 2)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s164534", "s164514", new DateTime(year, 4, 25)),
                h("s164404", monarchsBirthdayName(year), nth(year, 6, DayOfWeek.Monday, 2)),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.NextFree),
                h("s159054", "s159166", new DateTime(year, 12, 26), HolidayShift.NextFree)
            };
            // Easter Sunday is added from 2027.
            if (year >= 2027)
                holidays.Add(h("s161371", "s161360", sunday));
            return holidays;
        }

        static List<Holiday> victoria(int year)
        {
            DateTime sunday = easter(year);
            // Friday before the last Saturday of September, except 2020, which is pinned to 23
            // October. In 2024 the last Saturday of September is the 28th, giving Friday 27
            // September.
            DateTime grandFinalEve = year == 2020 ? new DateTime(2020, 10, 23) : last(year, 9, DayOfWeek.Saturday).AddDays(-1);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.NextFree),
                h("s164498", "s164483", new DateTime(year, 1, 26), HolidayShift.NextFree),
                h("s159395", "s159379", nth(year, 3, DayOfWeek.Monday, 2)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s163890", "s164318", sunday.AddDays(-1)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s164534", "s164514", new DateTime(year, 4, 25)),
                h("s164404", monarchsBirthdayName(year), nth(year, 6, DayOfWeek.Monday, 2)),
                h("s164247", "s164234", grandFinalEve),
                h("s165074", "s165059", nth(year, 11, DayOfWeek.Tuesday, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.NextFree),
                h("s159054", "s159166", new DateTime(year, 12, 26), HolidayShift.NextFree)
            };
        }

        /// <summary>
        /// The March entry is the first Monday, and a first-Monday-of-June entry is added alongside
        /// the late-September one.
        /// </summary>
        static List<Holiday> westernAustralia(int year)
        {
            DateTime sunday = easter(year);
            DateTime anzacDate = new DateTime(year, 4, 25);
            // Kept comes from mondayised, so a weekend 25 April adds the Monday after when
            // substituting, and a weekday 25 April gets null and no substitute.
            Holiday anzac = withKept(h("s164534", "s164514", anzacDate), mondayised(anzacDate));
            // Last Monday of September, except 2024, which is fixed to 23 September instead of the
            // computed 30 September.
            DateTime monarchsBirthday = year == 2024 ? new DateTime(2024, 9, 23) : last(year, 9, DayOfWeek.Monday);
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.NextFree),
                h("s164498", "s164483", new DateTime(year, 1, 26), HolidayShift.NextFree),
                h("s159395", "s159379", nth(year, 3, DayOfWeek.Monday, 1)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s165179", "s165141", nth(year, 6, DayOfWeek.Monday, 1)),
                h("s164404", monarchsBirthdayName(year), monarchsBirthday),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.NextFree),
                h("s159054", "s159166", new DateTime(year, 12, 26), HolidayShift.NextFree),
                anzac
            };
            // Easter Sunday appears from 2022.
            if (year >= 2022)
                holidays.Add(h("s161371", "s161360", sunday));
            return holidays;
        }

        /// <summary>
        /// Common national entries, a table-driven date for 2022 to 2052, and an anniversary day
        /// chosen by region. 1 and 2 January and 25 and 26 December use NextFree. A Saturday 1
        /// January, as in 2022, therefore gives Monday 3 and Tuesday 4 January as substitutes.
        /// </summary>
        static List<Holiday> newZealand(int year, string region)
        {
            DateTime sunday = easter(year);
            DateTime waitangiDate = new DateTime(year, 2, 6);
            DateTime anzacDate = new DateTime(year, 4, 25);
            // Both dates get a Monday Kept value when they fall on a weekend, via mondayised. On
            // weekdays Kept is null, and with no shift they get no substitute.
            Holiday waitangi = withKept(h("s164977", "s164962", waitangiDate), mondayised(waitangiDate));
            Holiday anzac = withKept(h("s164534", "s164947", anzacDate), mondayised(anzacDate));
            // Same cut-off as monarchsBirthdayName, computed inline.
            string monarchsBirthday = year >= 2023 ? "s164448" : "s164455";
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.NextFree),
                h("s160247", "s163919", new DateTime(year, 1, 2), HolidayShift.NextFree),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s164404", monarchsBirthday, nth(year, 6, DayOfWeek.Monday, 1)),
                h("s159395", "s159379", nth(year, 10, DayOfWeek.Monday, 4)),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.NextFree),
                h("s159054", "s159166", new DateTime(year, 12, 26), HolidayShift.NextFree),
                waitangi,
                anzac
            };
            // The bounds match the 31 rows of matariki; outside them no entry is added.
            if (year >= 2022 && year <= 2052)
            {
                // Row year - 2022 supplies the month, then the day; 2024 reads row 2.
                holidays.Add(h("s164931", "s164931", new DateTime(year, matariki[year - 2022, 0], matariki[year - 2022, 1])));
            }
            // Unknown region codes return null and add nothing.
            Holiday anniversary = anniversaryDay(year, region);
            if (anniversary != null)
            {
                holidays.Add(anniversary);
            }
            return holidays;
        }

        /// <summary>
        /// Maps a region code to one anniversary entry. All entries share one id and carry a
        /// region-specific name. Most rules round a fixed date to its nearest Monday; the others
        /// hang off the fourth Monday of October, the first Tuesday of November, or Easter.
        /// </summary>
        static Holiday anniversaryDay(int year, string region)
        {
            // Fourth Monday of October; two cases derive their dates from it.
            DateTime labourDay = nth(year, 10, DayOfWeek.Monday, 4);
            switch (region)
            {
                case "s170183":
                case "s170289":
                case "s170287":
                case "s170081":
                case "s170163":
                    return h("s165044", "s165031", nearestMonday(new DateTime(year, 1, 29)));
                case "s170299":
                    // First Tuesday of November plus 10 days, which is a Friday between 11 and 17
                    // November.
                    return h("s165044", "s165000", nth(year, 11, DayOfWeek.Tuesday, 1).AddDays(10));
                case "s170277":
                    return h("s165044", "s164839", nearestMonday(new DateTime(year, 11, 30)));
                case "s170265":
                    // Three days before that Monday, the Friday before it.
                    return h("s165044", "s164813", labourDay.AddDays(-3));
                case "s170253":
                    // The Monday one week after it.
                    return h("s165044", "s164911", labourDay.AddDays(7));
                case "s170057":
                case "s170103":
                    return h("s165044", "s164721", nearestMonday(new DateTime(year, 2, 1)));
                case "s170091":
                    return h("s165044", "s164720", otagoAnniversary(year));
                case "s170069":
                    // The Tuesday after Easter Sunday.
                    return h("s165044", "s164684", easter(year).AddDays(2));
                case "s170079":
                    return h("s165044", "s164780", nth(year, 3, DayOfWeek.Monday, 2));
                case "s170173":
                case "s170243":
                    return h("s165044", "s164745", nearestMonday(new DateTime(year, 1, 22)));
                case "s170151":
                    return h("s165044", "s165612", nearestMonday(new DateTime(year, 12, 1)));
                // null for any other code; newZealand checks for it before adding.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Nearest Monday to 23 March, moved to the Tuesday when that Monday is the day after
        /// Easter Sunday. In 2035, 23 March is a Friday, so nearestMonday gives 26 March. Easter
        /// Sunday is 25 March, so the two Mondays match and the result becomes 27 March.
        /// </summary>
        static DateTime otagoAnniversary(int year)
        {
            DateTime monday = nearestMonday(new DateTime(year, 3, 23));
            if (monday == easter(year).AddDays(1))
                return monday.AddDays(1);
            return monday;
        }

        static DateTime nearestMonday(DateTime date)
        {
            int days = (1 - (int)date.DayOfWeek + 7) % 7;
            // days is the forward distance to Monday, from 0 to 6; 4 or more means the previous
            // Monday is closer, at most 3 back. Thursday (4 forward) rounds back 3 days, while
            // Friday (3 forward) rounds forward. For 29 January 2025, a Wednesday, days is 5, so
            // the date moves back 2 to Monday 27 January.
            return date.AddDays(days >= 4 ? days - 7 : days);
        }

        /// <summary>
        /// National list with the first Sunday of November from nth; easter is called for each
        /// Easter-based entry and gives the same date each time.
        /// </summary>
        static List<Holiday> italy(int year)
        {
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s161550", "s161550", new DateTime(year, 1, 6)),
                h("s161371", "s161360", easter(year)),
                h("s160271", "s160100", easter(year).AddDays(1)),
                h("s165579", "s163050", new DateTime(year, 4, 25)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s159298", "s161730", new DateTime(year, 6, 2)),
                h("s161332", "s165695", new DateTime(year, 8, 15)),
                h("s161165", "s162045", new DateTime(year, 11, 1)),
                h("s165650", "s165638", nth(year, 11, DayOfWeek.Sunday, 1)),
                h("s162077", "s161914", new DateTime(year, 12, 8)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s160870", new DateTime(year, 12, 26))
            };
            // 4 October joins the list from 2026.
            if (year >= 2026)
                holidays.Add(h("s165501", "s165485", new DateTime(year, 10, 4)));
            return holidays;
        }

        /// <summary>
        /// National core entries only. The RemoveAll step filters this core through droppedInSpain,
        /// and the optional Thursday is appended afterwards.
        /// </summary>
        static List<Holiday> spain(int year)
        {
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s161550", "s161550", new DateTime(year, 1, 6))
            };
            holidays.Add(h("s159357", "s159344", easter(year).AddDays(-2)));
            holidays.Add(h("s160506", "s159379", new DateTime(year, 5, 1)));
            holidays.Add(h("s161332", "s161315", new DateTime(year, 8, 15)));
            holidays.Add(h("s159298", "s165454", new DateTime(year, 10, 12)));
            holidays.Add(h("s161165", "s162045", new DateTime(year, 11, 1)));
            holidays.Add(h("s159577", "s159567", new DateTime(year, 12, 6)));
            holidays.Add(h("s162077", "s161914", new DateTime(year, 12, 8)));
            holidays.Add(h("s159366", "s159222", new DateTime(year, 12, 25)));
            // Runs after every mandatory entry is in place and before the optional Thursday is
            // added, so that entry is never passed to the predicate.
            holidays.RemoveAll(droppedInSpain);
            holidays.Add(h("s160547", "s163713", easter(year).AddDays(-3), optional: true));
            return holidays;
        }

        /// <summary>
        /// Keeps the national core: optional entries are not part of it.
        /// </summary>
        static bool droppedInSpain(Holiday holiday) => holiday.Optional;

        /// <summary>
        /// Includes Easter Sunday and the Thursday 60 days after it, plus the Tuesday 47 days
        /// before Easter Sunday as an optional entry.
        /// </summary>
        static List<Holiday> portugal(int year)
        {
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s159357", "s159344", easter(year).AddDays(-2)),
                h("s161371", "s161360", easter(year)),
                h("s165546", "s160905", new DateTime(year, 4, 25)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s159298", "s165529", new DateTime(year, 6, 10)),
                h("s161277", "s161233", easter(year).AddDays(60)),
                h("s161332", "s161315", new DateTime(year, 8, 15)),
                h("s161776", "s161730", new DateTime(year, 10, 5)),
                h("s161165", "s162045", new DateTime(year, 11, 1)),
                h("s162116", "s165518", new DateTime(year, 12, 1)),
                h("s162077", "s161914", new DateTime(year, 12, 8)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s165360", "s165316", easter(year).AddDays(-47), optional: true)
            };
        }

        /// <summary>
        /// Fixed dates except the Friday before Easter Sunday; no entry has a shift.
        /// </summary>
        static List<Holiday> malta(int year)
        {
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s165425", "s165418", new DateTime(year, 2, 10)),
                h("s161834", "s161815", new DateTime(year, 3, 19)),
                h("s165546", "s160905", new DateTime(year, 3, 31)),
                h("s159357", "s159344", easter(year).AddDays(-2)),
                h("s160506", "s160763", new DateTime(year, 5, 1)),
                h("s165380", "s165238", new DateTime(year, 6, 7)),
                h("s165223", "s165212", new DateTime(year, 6, 29)),
                h("s161332", "s165312", new DateTime(year, 8, 15)),
                h("s163063", "s162769", new DateTime(year, 9, 8)),
                h("s163483", "s160483", new DateTime(year, 9, 21)),
                h("s162077", "s161914", new DateTime(year, 12, 8)),
                h("s161776", "s161730", new DateTime(year, 12, 13)),
                h("s159366", "s159222", new DateTime(year, 12, 25))
            };
        }

        static List<Holiday> greece(int year)
        {
            DateTime sunday = orthodoxEaster(year);
            // 2024 replaces 1 May with 7 May. The entry carries NextFree, so a weekend date
            // normally moves to the next free weekday.
            Holiday labourDay = h("s160506", "s159379", year == 2024 ? new DateTime(year, 5, 7) : new DateTime(year, 5, 1), HolidayShift.NextFree);
            // When the date equals the Monday after Orthodox Easter, Kept sets the Tuesday after,
            // and expand uses that instead of the shift rule. In 2024 Orthodox Easter is 5 May, so
            // that Monday is 6 May and 7 May does not match.
            if (labourDay.Date == sunday.AddDays(1))
            {
                labourDay.Kept = labourDay.Date.AddDays(1);
            }
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s161550", "s161550", new DateTime(year, 1, 6)),
                h("s165265", "s165251", sunday.AddDays(-48)),
                h("s163483", "s160483", new DateTime(year, 3, 25)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s160271", "s160100", sunday.AddDays(1)),
                labourDay,
                h("s160661", "s160648", sunday.AddDays(50)),
                h("s161332", "s161315", new DateTime(year, 8, 15)),
                h("s166136", "s166115", new DateTime(year, 10, 28)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s166097", new DateTime(year, 12, 26))
            };
        }

        /// <summary>
        /// Orthodox Easter based, with the Monday 48 days before it. The Saturday before and
        /// Tuesday after Easter Sunday are optional, as is 24 December.
        /// </summary>
        static List<Holiday> cyprus(int year)
        {
            DateTime sunday = orthodoxEaster(year);
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s161550", "s161550", new DateTime(year, 1, 6)),
                h("s165265", "s165251", sunday.AddDays(-48)),
                h("s166091", "s166179", new DateTime(year, 3, 25)),
                h("s159298", "s166146", new DateTime(year, 4, 1)),
                h("s159357", "s159344", sunday.AddDays(-2)),
                h("s161371", "s161360", sunday),
                h("s160271", "s160100", sunday.AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s160661", "s160648", sunday.AddDays(50)),
                h("s161332", "s161315", new DateTime(year, 8, 15)),
                h("s163483", "s166012", new DateTime(year, 10, 1)),
                h("s166136", "s166115", new DateTime(year, 10, 28)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s166097", new DateTime(year, 12, 26)),
                h("s163890", "s163875", sunday.AddDays(-1), optional: true),
                h("s165978", "s165966", sunday.AddDays(2), optional: true),
                h("s161519", "s161476", new DateTime(year, 12, 24), optional: true)
            };
        }

        /// <summary>
        /// Federal base list, also the starting point for unitedStatesState. Fixed dates use
        /// FridayMonday, so a Saturday date is observed the Friday before and a Sunday date the
        /// Monday after; weekday-rule entries need no shift. Several days are optional, and state
        /// cases change that with require or makeOptional.
        /// </summary>
        static List<Holiday> unitedStates(int year)
        {
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1), HolidayShift.FridayMonday),
                h("s166049", "s166059", nth(year, 1, DayOfWeek.Monday, 3)),
                h("s166030", "s165885", nth(year, 2, DayOfWeek.Monday, 3)),
                h("s165843", "s165828", last(year, 5, DayOfWeek.Monday)),
                h("s165941", "s160483", new DateTime(year, 7, 4), HolidayShift.FridayMonday),
                h("s165930", "s165911", nth(year, 9, DayOfWeek.Monday, 1)),
                h("s165895", "s165752", nth(year, 10, DayOfWeek.Monday, 2)),
                h("s170129", "s165737", new DateTime(year, 11, 11), HolidayShift.FridayMonday),
                h("s159275", "s159275", nth(year, 11, DayOfWeek.Thursday, 4)),
                h("s159366", "s159222", new DateTime(year, 12, 25), HolidayShift.FridayMonday),
                h("s159357", "s159344", easter(year).AddDays(-2), optional: true),
                h("s160271", "s160100", easter(year).AddDays(1), optional: true),
                h("s165726", "s165815", nth(year, 11, DayOfWeek.Thursday, 4).AddDays(1), optional: true),
                h("s161519", "s161476", new DateTime(year, 12, 24), optional: true),
                h("s161592", "s161578", new DateTime(year, 12, 31), optional: true)
            };
            // 19 June joins from 2021 with FridayMonday.
            if (year >= 2021)
                holidays.Add(h("s165782", "s165782", new DateTime(year, 6, 19), HolidayShift.FridayMonday));
            return holidays;
        }

        /// <summary>
        /// Edits a federal list per state code. require makes an entry mandatory and can rename it.
        /// makeOptional and rename act on matching ids, and some cases append entries or set Kept
        /// dates. An unmatched code returns the federal list unchanged.
        /// </summary>
        static List<Holiday> unitedStatesState(string state, int year)
        {
            // A fresh list on every call, so the in-place edits below do not carry over to other
            // calls.
            List<Holiday> holidays = unitedStates(year);
            // Tuesday after the first Monday of November: for 2024 the first Monday is 4 November,
            // so the result is 5 November.
            DateTime electionDay = nth(year, 11, DayOfWeek.Monday, 1).AddDays(1);
            // Several cases add the election-day entry only in even years, while some add it every
            // year.
            bool evenYear = year % 2 == 0;

            switch (state)
            {
                case "s174106":
                    // Renames the third-Monday-of-January entry and keeps it mandatory; on an
                    // entry that is already mandatory, require changes only the name.
                    require(holidays, "s166049", "s165765");
                    require(holidays, "s166030", "s183007");
                    require(holidays, "s165895", "s183063");
                    holidays.Add(h("s182873", "s182963", nth(year, 4, DayOfWeek.Monday, 4)));
                    holidays.Add(h("s182932", "s182919", nth(year, 6, DayOfWeek.Monday, 1)));
                    break;
                case "s174095":
                    require(holidays, "s165895", "s182759");
                    holidays.Add(h("s182725", "s182840", last(year, 3, DayOfWeek.Monday)));
                    holidays.Add(h("s182825", "s182809", new DateTime(year, 10, 18), HolidayShift.FridayMonday));
                    break;
                case "s173925":
                    require(holidays, "s166049", "s182796");
                    require(holidays, "s166030", "s182620");
                    break;
                case "s169331":
                    require(holidays, "s166030", "s182691");
                    // The second Monday of October becomes optional, so it appears only when
                    // forYear is asked for optional days.
                    makeOptional(holidays, new[] { "s165895" });
                    break;
                case "s173899":
                    {
                        makeOptional(holidays, new[] { "s165895" });
                        // A null name keeps the existing name and only makes the Friday after the
                        // fourth Thursday of November mandatory.
                        require(holidays, "s165726", null);
                        holidays.Add(h("s183521", "s183509", new DateTime(year, 2, 15), optional: true));
                        holidays.Add(h("s183602", "s183588", new DateTime(year, 3, 31), HolidayShift.SundayMonday));
                        // diwali yields dates only for 2026 through 2035, so this entry exists in
                        // those years alone.
                        DateTime? festival = diwali(year);
                        if (festival.HasValue && year >= 2026)
                            holidays.Add(h("s183577", "s183577", festival.Value));
                        break;
                    }
                case "s173989":
                    require(holidays, "s166030", "s183560");
                    makeOptional(holidays, new[] { "s165895" });
                    holidays.Add(h("s183602", "s183588", new DateTime(year, 3, 31)));
                    holidays.Add(h("s183395", "s183377", nth(year, 10, DayOfWeek.Monday, 1)));
                    break;
                case "s173981":
                    // Makes the Friday two days before Easter Sunday mandatory for this code.
                    require(holidays, "s159357", null);
                    holidays.Add(h("s183476", "s183465", new DateTime(year, 2, 12), HolidayShift.FridayMonday));
                    break;
                case "s158458":
                    makeOptional(holidays, new[] { "s166030", "s165895" });
                    require(holidays, "s159357", null);
                    require(holidays, "s165726", null);
                    if (evenYear)
                        holidays.Add(h("s183428", "s183286", electionDay));
                    break;
                case "s158418":
                    require(holidays, "s165895", "s182759");
                    holidays.Add(h("s183271", "s183262", new DateTime(year, 4, 16), HolidayShift.FridayMonday));
                    // Adds 20 January in years where year % 4 == 1, such as 2025 and 2029, moving
                    // a Sunday date to Monday.
                    if (year % 4 == 1)
                        holidays.Add(h("s183347", "s183336", new DateTime(year, 1, 20), HolidayShift.SundayMonday));
                    break;
                case "s158518":
                    makeOptional(holidays, new[] { "s166030", "s165895" });
                    require(holidays, "s165726", "s183325");
                    holidays.Add(h("s183521", "s183509", new DateTime(year, 2, 15), optional: true));
                    break;
                case "s158507":
                    makeOptional(holidays, new[] { "s166030" });
                    // dayNearChristmas gives a weekday next to the Christmas observance. It is a
                    // regular entry, present whether or not substitutes are requested.
                    holidays.Add(h("s183165", "s183127", dayNearChristmas(year)));
                    require(holidays, "s159357", "s183219");
                    require(holidays, "s165726", "s183186");
                    break;
                case "s158468":
                    makeOptional(holidays, new[] { "s165895" });
                    require(holidays, "s159357", null);
                    holidays.Add(h("s183179", "s184055", new DateTime(year, 3, 26), HolidayShift.FridayMonday));
                    holidays.Add(h("s184001", "s184116", new DateTime(year, 6, 11), HolidayShift.FridayMonday));
                    holidays.Add(h("s184103", "s162726", nth(year, 8, DayOfWeek.Friday, 3)));
                    if (evenYear)
                        holidays.Add(h("s183428", "s183286", electionDay));
                    break;
                case "s158330":
                    require(holidays, "s166049", "s184093");
                    break;
                case "s158317":
                    holidays.Add(h("s183476", "s183465", new DateTime(year, 2, 12), HolidayShift.FridayMonday));
                    holidays.Add(h("s183891", "s183873", nth(year, 3, DayOfWeek.Monday, 1)));
                    if (evenYear)
                        holidays.Add(h("s183428", "s183286", electionDay));
                    break;
                case "s158277":
                    makeOptional(holidays, new[] { "s166030" });
                    require(holidays, "s159357", null);
                    require(holidays, "s165726", "s183465");
                    holidays.Add(h("s183165", "s183127", dayNearChristmas(year)));
                    holidays.Add(h("s183995", "s183953", nth(year, 5, DayOfWeek.Monday, 1).AddDays(1)));
                    holidays.Add(h("s183428", "s183286", electionDay));
                    break;
                case "s158398":
                    makeOptional(holidays, new[] { "s165895" });
                    holidays.Add(h("s183476", "s183465", new DateTime(year, 2, 12), HolidayShift.FridayMonday));
                    break;
                case "s158354":
                    makeOptional(holidays, new[] { "s165895" });
                    // require returns the 24 December entry so Kept can be set on it. The Kept
                    // date appears as an extra observed entry only when substitute is true.
                    require(holidays, "s161519", null).Kept = christmasEveKept(year);
                    break;
                case "s158344":
                    makeOptional(holidays, new[] { "s165895" });
                    require(holidays, "s159357", null);
                    // A Saturday 31 December gets Friday 30 as its Kept date. Other weekdays leave
                    // Kept null, and since the entry has no shift it gets no substitute.
                    require(holidays, "s161592", null).Kept = fridayIfSaturday(new DateTime(year, 12, 31));
                    break;
                case "s158208":
                    makeOptional(holidays, new[] { "s165895" });
                    require(holidays, "s159357", null);
                    holidays.Add(h("s165360", "s183950", easter(year).AddDays(-47)));
                    if (evenYear)
                        holidays.Add(h("s183428", "s183286", electionDay));
                    break;
                case "s158167":
                    require(holidays, "s165895", "s182759");
                    holidays.Add(h("s183805", "s183791", nth(year, 4, DayOfWeek.Monday, 3)));
                    break;
                case "s158158":
                    require(holidays, "s165726", "s183747");
                    if (year % 4 == 1)
                        holidays.Add(h("s183347", "s183336", new DateTime(year, 1, 20), HolidayShift.SundayMonday));
                    break;
                case "s158246":
                    // Entries picked by shiftedWithPatriotsDay switch from their federal shift to
                    // SundayMonday, so a Saturday date no longer yields a Friday substitute.
                    foreach (Holiday holiday in holidays.Where(shiftedWithPatriotsDay))
                    {
                        holiday.Shift = HolidayShift.SundayMonday;
                    }
                    holidays.Add(h("s183805", "s183791", nth(year, 4, DayOfWeek.Monday, 3)));
                    break;
                case "s158209":
                    makeOptional(holidays, new[] { "s165895" });
                    require(holidays, "s165726", null);
                    require(holidays, "s161519", null).Kept = christmasEveKept(year);
                    require(holidays, "s161592", null).Kept = fridayIfSaturday(new DateTime(year, 12, 31));
                    if (evenYear)
                        holidays.Add(h("s183428", "s183286", electionDay));
                    break;
                case "s158073":
                    require(holidays, "s166030", "s183848");
                    makeOptional(holidays, new[] { "s165895" });
                    break;
                case "s158036":
                    require(holidays, "s166049", "s183666");
                    makeOptional(holidays, new[] { "s165895" });
                    holidays.Add(h("s182873", "s182963", last(year, 4, DayOfWeek.Monday)));
                    break;
                case "s158029":
                    holidays.Add(h("s183627", "s183739", new DateTime(year, 5, 8), HolidayShift.FridayMonday));
                    break;
                case "s172100":
                    require(holidays, "s166030", "s183726");
                    if (evenYear)
                        holidays.Add(h("s183428", "s183286", electionDay));
                    break;
                case "s271342":
                    require(holidays, "s165895", "s182759");
                    holidays.Add(h("s184567", "s184552", last(year, 4, DayOfWeek.Friday)));
                    break;
                case "s158084":
                    makeOptional(holidays, new[] { "s165895" });
                    require(holidays, "s165726", "s159194");
                    holidays.Add(h("s184536", "s184520", last(year, 10, DayOfWeek.Friday)));
                    break;
                case "s158970":
                    require(holidays, "s166049", "s182796");
                    makeOptional(holidays, new[] { "s165895" });
                    require(holidays, "s165726", null);
                    if (evenYear)
                        holidays.Add(h("s183428", "s183286", electionDay));
                    break;
                case "s158933":
                    require(holidays, "s159357", null);
                    holidays.Add(h("s183476", "s183465", new DateTime(year, 2, 12), HolidayShift.FridayMonday));
                    holidays.Add(h("s183428", "s183286", electionDay));
                    break;
                case "s158927":
                    makeOptional(holidays, new[] { "s166030" });
                    // rename changes every entry with that id and leaves the optional flag set
                    // just before untouched.
                    rename(holidays, "s166030", "s183127");
                    require(holidays, "s165895", "s182759");
                    require(holidays, "s165726", "s165885");
                    break;
                case "s159017":
                    holidays.Add(h("s183476", "s183465", new DateTime(year, 2, 12), HolidayShift.FridayMonday));
                    holidays.Add(h("s183521", "s183509", new DateTime(year, 2, 15), optional: true));
                    holidays.Add(h("s183428", "s183286", electionDay));
                    break;
                case "s158977":
                    makeOptional(holidays, new[] { "s165895" });
                    require(holidays, "s159357", null);
                    require(holidays, "s165726", null);
                    require(holidays, "s161519", null).Kept = christmasEveKept(year);
                    // Adds 26 December with a Kept date that steps around the federal Christmas
                    // observance; see boxingDayKept.
                    holidays.Add(withKept(h("s159054", "s166097", new DateTime(year, 12, 26)), boxingDayKept(year)));
                    break;
                case "s158847":
                    makeOptional(holidays, new[] { "s165895" });
                    break;
                case "s158811":
                    require(holidays, "s166030", "s183560");
                    break;
                case "s264156":
                    makeOptional(holidays, new[] { "s165895" });
                    require(holidays, "s165726", null);
                    break;
                case "s158912":
                    makeOptional(holidays, new[] { "s165895" });
                    break;
                case "s158870":
                    require(holidays, "s165726", null);
                    break;
                case "s158706":
                    require(holidays, "s166030", "s184631");
                    require(holidays, "s159357", null);
                    // Same in-place shift change, for the entries matched by shiftedInPuertoRico;
                    // the fixed dates added below use SundayMonday as well.
                    foreach (Holiday holiday in holidays.Where(shiftedInPuertoRico))
                    {
                        holiday.Shift = HolidayShift.SundayMonday;
                    }
                    holidays.Add(h("s161550", "s161550", new DateTime(year, 1, 6)));
                    holidays.Add(h("s184436", "s183262", new DateTime(year, 3, 22), HolidayShift.SundayMonday));
                    holidays.Add(h("s184423", "s184414", new DateTime(year, 7, 25), HolidayShift.SundayMonday));
                    holidays.Add(h("s184511", "s184466", new DateTime(year, 11, 19), HolidayShift.SundayMonday));
                    break;
                case "s158699":
                    require(holidays, "s165895", "s184306");
                    holidays.Add(h("s184285", "s162769", nth(year, 8, DayOfWeek.Monday, 2)));
                    break;
                case "s158663":
                    // makeOptional ignores ids with no entry, so before 2021, when 19 June is
                    // absent, only the October Monday is affected.
                    makeOptional(holidays, new[] { "s165895", "s165782" });
                    require(holidays, "s165726", null);
                    require(holidays, "s161519", null).Kept = christmasEveKept(year);
                    holidays.Add(h("s182873", "s182963", new DateTime(year, 5, 10), HolidayShift.FridayMonday));
                    holidays.Add(withKept(h("s159054", "s166097", new DateTime(year, 12, 26)), boxingDayKept(year)));
                    break;
                case "s158757":
                    require(holidays, "s165895", "s184370");
                    break;
                case "s158721":
                    makeOptional(holidays, new[] { "s165895" });
                    require(holidays, "s159357", null);
                    break;
                case "s158588":
                    makeOptional(holidays, new[] { "s165895" });
                    // Renames the 19 June entry; before 2021 there is no such entry and nothing
                    // changes.
                    rename(holidays, "s165782", "s184366");
                    require(holidays, "s165726", "s183325");
                    require(holidays, "s161519", null).Kept = christmasEveKept(year);
                    holidays.Add(h("s184185", "s184145", new DateTime(year, 1, 19)));
                    holidays.Add(h("s184144", "s184232", new DateTime(year, 3, 2)));
                    holidays.Add(h("s183602", "s183588", new DateTime(year, 3, 31), optional: true));
                    holidays.Add(h("s184195", "s185078", new DateTime(year, 4, 21)));
                    holidays.Add(h("s185068", "s185047", new DateTime(year, 8, 27)));
                    holidays.Add(h("s159054", "s166097", new DateTime(year, 12, 26)));
                    break;
                case "s158575":
                    require(holidays, "s166030", "s185143");
                    holidays.Add(h("s185114", "s185097", new DateTime(year, 7, 24), HolidayShift.FridayMonday));
                    break;
                case "s158531":
                    makeOptional(holidays, new[] { "s165895" });
                    holidays.Add(h("s184955", "s184941", nth(year, 3, DayOfWeek.Tuesday, 1)));
                    holidays.Add(h("s184902", "s185013", new DateTime(year, 8, 16), HolidayShift.FridayMonday));
                    break;
                case "s158652":
                    require(holidays, "s166030", "s184977");
                    require(holidays, "s165895", "s182759");
                    require(holidays, "s165726", null);
                    holidays.Add(h("s183428", "s183286", electionDay));
                    if (year % 4 == 1)
                        holidays.Add(h("s183347", "s183336", new DateTime(year, 1, 20), HolidayShift.SundayMonday));
                    break;
                case "s158612":
                    makeOptional(holidays, new[] { "s165895" });
                    require(holidays, "s165726", "s184973");
                    break;
                case "s158606":
                    require(holidays, "s165726", null);
                    holidays.Add(h("s184786", "s184776", new DateTime(year, 6, 20), HolidayShift.FridayMonday));
                    if (evenYear)
                        holidays.Add(h("s183428", "s183286", electionDay));
                    break;
                case "s159465":
                    makeOptional(holidays, new[] { "s165895" });
                    require(holidays, "s161519", null).Kept = christmasEveKept(year);
                    require(holidays, "s161592", null).Kept = fridayIfSaturday(new DateTime(year, 12, 31));
                    holidays.Add(h("s183521", "s183509", new DateTime(year, 2, 15), optional: true));
                    break;
                case "s159428":
                    makeOptional(holidays, new[] { "s165895" });
                    break;
            }
            return holidays;
        }

        /// <summary>
        /// Finds the first entry with the id, clears its optional flag and, when name is non-null,
        /// replaces its name. The entry is returned so callers can set Kept on it.
        /// </summary>
        static Holiday require(List<Holiday> holidays, string id, string name)
        {
            // If no entry has the id, a new Holiday that is not in the list is returned, so these
            // changes, and any Kept the caller sets, do not reach the result.
            Holiday holiday = holidays.FirstOrDefault(x => x.Id == id) ?? new Holiday();
            holiday.Optional = false;
            if (name != null)
            {
                holiday.Name = name;
            }
            return holiday;
        }

        /// <summary>
        /// Marks every entry whose id is in ids as optional. Ids with no entry are ignored, and
        /// several entries sharing an id are all marked.
        /// </summary>
        static void makeOptional(List<Holiday> holidays, string[] ids)
        {
            foreach (Holiday holiday in holidays.Where(x => ids.Contains(x.Id)))
            {
                holiday.Optional = true;
            }
        }

        /// <summary>
        /// Sets the name on every entry with the id, leaving dates and flags alone; no match
        /// changes nothing.
        /// </summary>
        static void rename(List<Holiday> holidays, string id, string name)
        {
            foreach (Holiday holiday in holidays.Where(x => x.Id == id))
            {
                holiday.Name = name;
            }
        }

        /// <summary>
        /// The federal entries observed on Friday or Monday, which these states move to Monday only.
        /// </summary>
        static bool shiftedWithPatriotsDay(Holiday holiday) => holiday.Shift == HolidayShift.FridayMonday;

        static bool shiftedInPuertoRico(Holiday holiday) => holiday.Shift == HolidayShift.FridayMonday;

        /// <summary>
        /// Kept date for 24 December, chosen around federal Christmas under FridayMonday. Friday 24
        /// (Christmas Saturday, observed that Friday) moves to Thursday 23. Saturday 24 moves to
        /// Friday 23, and Sunday 24 to Friday 22. Monday to Thursday return null.
        /// </summary>
        static DateTime? christmasEveKept(int year)
        {
            switch (new DateTime(year, 12, 24).DayOfWeek)
            {
                case DayOfWeek.Friday:
                    return new DateTime(year, 12, 23);
                case DayOfWeek.Saturday:
                    return new DateTime(year, 12, 23);
                case DayOfWeek.Sunday:
                    return new DateTime(year, 12, 22);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Kept date for 26 December, chosen around federal Christmas under FridayMonday. Sunday 26
        /// (Christmas Saturday, observed Friday 24) gives Monday 27. Monday 26 (Christmas Sunday,
        /// observed on that Monday) gives Tuesday 27. Saturday 26 gives Monday 28, and Tuesday to
        /// Friday return null.
        /// </summary>
        static DateTime? boxingDayKept(int year)
        {
            switch (new DateTime(year, 12, 26).DayOfWeek)
            {
                case DayOfWeek.Sunday:
                    return new DateTime(year, 12, 27);
                case DayOfWeek.Monday:
                    return new DateTime(year, 12, 27);
                case DayOfWeek.Saturday:
                    return new DateTime(year, 12, 28);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A regular date beside Christmas's observed day under FridayMonday. A Monday Christmas
        /// gives Tuesday 26 and a Thursday gives Friday 26. A Saturday (observed Friday 24) gives
        /// Thursday 23, and a Sunday (observed Monday 26) gives Friday 23. Tuesday, Wednesday or
        /// Friday gives 24 December, the weekday before.
        /// </summary>
        static DateTime dayNearChristmas(int year)
        {
            switch (new DateTime(year, 12, 25).DayOfWeek)
            {
                case DayOfWeek.Monday:
                    return new DateTime(year, 12, 26);
                case DayOfWeek.Thursday:
                    return new DateTime(year, 12, 26);
                case DayOfWeek.Saturday:
                    return new DateTime(year, 12, 23);
                case DayOfWeek.Sunday:
                    return new DateTime(year, 12, 23);
                default:
                    return new DateTime(year, 12, 24);
            }
        }

        /// <summary>
        /// Kept helper: the Friday before a Saturday date, and null for any other day.
        /// </summary>
        static DateTime? fridayIfSaturday(DateTime date)
        {
            if (date.DayOfWeek != DayOfWeek.Saturday)
                return null;
            return date.AddDays(-1);
        }

        /// <summary>
        /// Fixed dates for 2026 through 2035; any other year returns null, and the caller then adds
        /// nothing.
        /// </summary>
        static DateTime? diwali(int year)
        {
            switch (year)
            {
                case 2026: return new DateTime(2026, 11, 8);
                case 2027: return new DateTime(2027, 10, 29);
                case 2028: return new DateTime(2028, 10, 17);
                case 2029: return new DateTime(2029, 11, 5);
                case 2030: return new DateTime(2030, 10, 26);
                case 2031: return new DateTime(2031, 11, 14);
                case 2032: return new DateTime(2032, 11, 2);
                case 2033: return new DateTime(2033, 10, 22);
                case 2034: return new DateTime(2034, 11, 10);
                case 2035: return new DateTime(2035, 10, 30);
                default: return null;
            }
        }

        /// <summary>
        /// National list. The flag adds the Friday before Easter Sunday and 26 December on top of
        /// the same base; no entry has a shift.
        /// </summary>
        static List<Holiday> france(int year, bool alsaceMoselle)
        {
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s160271", "s160100", easter(year).AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s163063", "s184896", new DateTime(year, 5, 8)),
                h("s160689", "s160673", easter(year).AddDays(39)),
                h("s160661", "s160648", easter(year).AddDays(50)),
                h("s159298", "s184860", new DateTime(year, 7, 14)),
                h("s161332", "s161315", new DateTime(year, 8, 15)),
                h("s161165", "s162045", new DateTime(year, 11, 1)),
                h("s184845", "s184701", new DateTime(year, 11, 11)),
                h("s159366", "s159222", new DateTime(year, 12, 25))
            };
            if (alsaceMoselle)
            {
                holidays.Add(h("s159357", "s159344", easter(year).AddDays(-2)));
                holidays.Add(h("s159054", "s160870", new DateTime(year, 12, 26)));
            }
            return holidays;
        }

        /// <summary>
        /// Easter Sunday and the Sunday 49 days later are plain entries, and nothing in the list
        /// shifts.
        /// </summary>
        static List<Holiday> belgium(int year)
        {
            return new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s161371", "s161360", easter(year)),
                h("s160271", "s160100", easter(year).AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s160689", "s160673", easter(year).AddDays(39)),
                h("s161444", "s161427", easter(year).AddDays(49)),
                h("s160661", "s160648", easter(year).AddDays(50)),
                h("s159298", "s184657", new DateTime(year, 7, 21)),
                h("s161332", "s161315", new DateTime(year, 8, 15)),
                h("s161165", "s162045", new DateTime(year, 11, 1)),
                h("s184845", "s184701", new DateTime(year, 11, 11)),
                h("s159366", "s159222", new DateTime(year, 12, 25))
            };
        }

        static List<Holiday> netherlands(int year)
        {
            DateTime kingsDay = new DateTime(year, 4, 27);
            // 27 April moves back to Saturday 26 when it falls on a Sunday; no other weekday is
            // adjusted.
            if (kingsDay.DayOfWeek == DayOfWeek.Sunday)
            {
                kingsDay = kingsDay.AddDays(-1);
            }
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s159357", "s159344", easter(year).AddDays(-2)),
                h("s161371", "s161360", easter(year)),
                h("s160271", "s160100", easter(year).AddDays(1)),
                h("s164404", "s184654", kingsDay),
                h("s160689", "s160673", easter(year).AddDays(39)),
                h("s161444", "s161427", easter(year).AddDays(49)),
                h("s160661", "s160648", easter(year).AddDays(50)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s159166", new DateTime(year, 12, 26))
            };
            // 5 May is added only in years divisible by 5, such as 2025 and 2030.
            if (year % 5 == 0)
                holidays.Add(h("s165579", "s163050", new DateTime(year, 5, 5)));
            return holidays;
        }

        static List<Holiday> luxembourg(int year)
        {
            var holidays = new List<Holiday>
            {
                h("s159516", "s159498", new DateTime(year, 1, 1)),
                h("s160271", "s160100", easter(year).AddDays(1)),
                h("s160506", "s159379", new DateTime(year, 5, 1)),
                h("s160689", "s160673", easter(year).AddDays(39)),
                h("s160661", "s160648", easter(year).AddDays(50)),
                h("s159298", "s162092", new DateTime(year, 6, 23)),
                h("s161332", "s161315", new DateTime(year, 8, 15)),
                h("s161165", "s162045", new DateTime(year, 11, 1)),
                h("s159366", "s159222", new DateTime(year, 12, 25)),
                h("s159054", "s160870", new DateTime(year, 12, 26))
            };
            // From 2019 the list gains 9 May; earlier years return the ten base entries.
            if (year >= 2019)
                holidays.Add(h("s184765", "s184749", new DateTime(year, 5, 9)));
            return holidays;
        }
    }
}
