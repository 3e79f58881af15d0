/*
 * Plain data holders for a holiday record and a named, coded calendar whose delegate produces that
 * calendar's holidays for a requested year.
 */
namespace SOLNOTEC.SDK.HolidayWorkday
{

	using System;
	using System.Collections.Generic;


	/// <summary>
	/// How a holiday that falls on a weekend is observed.
	/// </summary>
	public enum HolidayShift
	{
		None,
		NextFree,
		SundayMonday,
		FridayMonday,
		SundayNextFree
	}

	public class Holiday
	{
		public string Id;
		public string Name;
		public DateTime Date;
		public HolidayShift Shift;
		public Boolean Optional;
		public DateTime? Kept;
	}

	public class HolidayCalendar
	{
		public string Name;
		public string Code;
		/// <summary>
		/// Called with a year, it returns the holidays for that year.
		/// </summary>
		public Func<int, List<Holiday> > Build;

		public HolidayCalendar(string name, string code, Func<int, List<Holiday>> build)
		{
			Name = name;
			Code = code;
			Build = build;
		}

	}

}
