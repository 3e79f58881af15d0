/*
 * The calendar lists that Calendars concatenates: one calendar per list a region method can build,
 * named in plain words, with the region code kept as it stands.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SOLNOTEC.SDK.HolidayWorkday
{
    public static partial class Holidays
    {
        /// <summary>
        /// One calendar for a list with no region code.
        /// </summary>
        static List<HolidayCalendar> single(string name, string code, Func<int, List<Holiday>> build)
        {
            // Wraps one calendar in a list so that single calendars and regional sets share one
            // return type; build maps a year to that year's holidays.
            return new List<HolidayCalendar> { new HolidayCalendar(name, code, build) };
        }

        /// <summary>
        /// The national calendar, then one calendar per region code, named "country - code".
        /// </summary>
        static List<HolidayCalendar> regions(string country, string code, Func<int, List<Holiday>> national, Func<string, int, List<Holiday>> regional, params string[] codes)
        {
            // The national calendar comes first, so the list holds 1 + codes.Length entries, and
            // with no codes it holds only the national one.
            List<HolidayCalendar> calendars = single(country, code, national);
            // Each regional calendar uses the region code itself as its code and binds that code
            // into its builder. For example, Canada with s169746 gives the name "Canada -
            // s169746", the code s169746 and the builder canada("s169746", year). That name is the
            // form the example host passes as Calendar.
            calendars.AddRange(codes.Select(region => new HolidayCalendar(country + " - " + region, region, year => regional(region, year))));
            return calendars;
        }

        static List<HolidayCalendar> unitedStatesCalendars()
        {
            // The national name is cDefault rather than a literal. The code comes from nameof, so
            // renaming the unitedStates method changes the stored code. unitedStatesState already
            // takes the region and then the year, so it fits regions directly. The 52 codes give
            // 53 calendars.
            return regions(cDefault, nameof(unitedStates), unitedStates, unitedStatesState,
                "s174106", "s174095", "s173925", "s169331", "s173899", "s173989", "s173981", "s158458", "s158418",
                "s158518", "s158507", "s158468", "s158330", "s158317", "s158277", "s158398", "s158354", "s158344",
                "s158208", "s158167", "s158158", "s158246", "s158209", "s158073", "s158036", "s158029", "s172100",
                "s271342", "s158084", "s158970", "s158933", "s158927", "s159017", "s158977", "s158847", "s158811",
                "s264156", "s158912", "s158870", "s158706", "s158699", "s158663", "s158757", "s158721", "s158588",
                "s158575", "s158531", "s158652", "s158612", "s158606", "s159465", "s159428");
        }

        static List<HolidayCalendar> canadaCalendars()
        {
            // One method, canada, builds both lists: it gets a null region for the national
            // calendar and a code for each regional one. The 13 codes give 14 calendars.
            return regions("Canada", nameof(canada), year => canada(null, year), canada,
                "s169746", "s169753", "s169732", "s169739", "s169590", "s169576", "s169597", "s169583", "s169562",
                "s169537", "s169548", "s169651", "s169662");
        }

        /// <summary>
        /// Mexico gets one calendar and no regional ones.
        /// </summary>
        static List<HolidayCalendar> mexicoCalendars() => single("Mexico", nameof(mexico), mexico);

        static List<HolidayCalendar> unitedKingdomCalendars()
        {
            // Two codes give three calendars: United Kingdom, then one for each code.
            return regions("United Kingdom", nameof(unitedKingdom), year => unitedKingdom(null, year), unitedKingdom, "s169647", "s169625");
        }

        static List<HolidayCalendar> irelandCalendars() => single("Ireland", nameof(ireland), ireland);

        static List<HolidayCalendar> australiaCalendars()
        {
            // There is no national entry here: eight calendars, each with its own builder, each
            // coded by its builder's name through nameof.
            return new List<HolidayCalendar>
            {
                new HolidayCalendar("Australia - Australian Capital Territory", nameof(australianCapitalTerritory), australianCapitalTerritory),
                new HolidayCalendar("Australia - New South Wales", nameof(newSouthWales), newSouthWales),
                new HolidayCalendar("Australia - Northern Territory", nameof(northernTerritory), northernTerritory),
                new HolidayCalendar("Australia - Queensland", nameof(queensland), queensland),
                new HolidayCalendar("Australia - South Australia", nameof(southAustralia), southAustralia),
                new HolidayCalendar("Australia - Tasmania", nameof(tasmania), tasmania),
                new HolidayCalendar("Australia - Victoria", nameof(victoria), victoria),
                new HolidayCalendar("Australia - Western Australia", nameof(westernAustralia), westernAustralia)
            };
        }

        static List<HolidayCalendar> newZealandCalendars()
        {
            // newZealand takes the year first, so both lambdas swap their arguments into the
            // (region, year) order that regions expects, and null asks for the national list. The
            // 17 codes give 18 calendars.
            return regions("New Zealand", nameof(newZealand), year => newZealand(year, null), (region, year) => newZealand(year, region),
                "s170183", "s170289", "s170287", "s170081", "s170163", "s170299", "s170277", "s170265", "s170253",
                "s170057", "s170103", "s170091", "s170069", "s170079", "s170173", "s170243", "s170151");
        }

        static List<HolidayCalendar> southAfricaCalendars() => single("South Africa", nameof(southAfrica), southAfrica);

        static List<HolidayCalendar> germanyCalendars()
        {
            // This uses the same argument swap as New Zealand; five codes give six calendars.
            return regions("Germany", nameof(germany), year => germany(year, null), (state, year) => germany(year, state),
                "s169461", "s169419", "s169472", "s169473", "s169512");
        }

        static List<HolidayCalendar> austriaCalendars() => single("Austria", nameof(austria), austria);

        static List<HolidayCalendar> switzerlandCalendars()
        {
            // This uses the same swap; eight codes give nine calendars.
            return regions("Switzerland", nameof(switzerland), year => switzerland(year, null), (canton, year) => switzerland(year, canton),
                "s271342", "s169282", "s169289", "s169396", "s170225", "s169303", "s170222", "s169382");
        }

        static List<HolidayCalendar> franceCalendars()
        {
            // Both calendars come from one builder and differ by a flag. The second code is a
            // literal string, unlike the nameof codes elsewhere.
            return new List<HolidayCalendar>
            {
                new HolidayCalendar("France", nameof(france), year => france(year, false)),
                new HolidayCalendar("France - Alsace-Moselle", "alsaceMoselle", year => france(year, true))
            };
        }

        /// <summary>
        /// From here on, each country has one calendar named in English, with its code taken from
        /// its builder's name, so renaming a builder changes that code.
        /// </summary>
        static List<HolidayCalendar> belgiumCalendars() => single("Belgium", nameof(belgium), belgium);
        static List<HolidayCalendar> netherlandsCalendars() => single("Netherlands", nameof(netherlands), netherlands);
        static List<HolidayCalendar> luxembourgCalendars() => single("Luxembourg", nameof(luxembourg), luxembourg);
        static List<HolidayCalendar> italyCalendars() => single("Italy", nameof(italy), italy);
        static List<HolidayCalendar> spainCalendars() => single("Spain", nameof(spain), spain);
        static List<HolidayCalendar> portugalCalendars() => single("Portugal", nameof(portugal), portugal);
        static List<HolidayCalendar> maltaCalendars() => single("Malta", nameof(malta), malta);
        static List<HolidayCalendar> greeceCalendars() => single("Greece", nameof(greece), greece);
        static List<HolidayCalendar> cyprusCalendars() => single("Cyprus", nameof(cyprus), cyprus);
        static List<HolidayCalendar> denmarkCalendars() => single("Denmark", nameof(denmark), denmark);
        static List<HolidayCalendar> swedenCalendars() => single("Sweden", nameof(sweden), sweden);
        static List<HolidayCalendar> norwayCalendars() => single("Norway", nameof(norway), norway);
        static List<HolidayCalendar> finlandCalendars() => single("Finland", nameof(finland), finland);
        static List<HolidayCalendar> icelandCalendars() => single("Iceland", nameof(iceland), iceland);
        static List<HolidayCalendar> polandCalendars() => single("Poland", nameof(poland), poland);
        static List<HolidayCalendar> czechiaCalendars() => single("Czechia", nameof(czechia), czechia);
        static List<HolidayCalendar> slovakiaCalendars() => single("Slovakia", nameof(slovakia), slovakia);
        static List<HolidayCalendar> hungaryCalendars() => single("Hungary", nameof(hungary), hungary);
        static List<HolidayCalendar> croatiaCalendars() => single("Croatia", nameof(croatia), croatia);
        static List<HolidayCalendar> sloveniaCalendars() => single("Slovenia", nameof(slovenia), slovenia);
        static List<HolidayCalendar> estoniaCalendars() => single("Estonia", nameof(estonia), estonia);
        static List<HolidayCalendar> latviaCalendars() => single("Latvia", nameof(latvia), latvia);
        static List<HolidayCalendar> lithuaniaCalendars() => single("Lithuania", nameof(lithuania), lithuania);
        static List<HolidayCalendar> romaniaCalendars() => single("Romania", nameof(romania), romania);
        static List<HolidayCalendar> bulgariaCalendars() => single("Bulgaria", nameof(bulgaria), bulgaria);
    }
}
