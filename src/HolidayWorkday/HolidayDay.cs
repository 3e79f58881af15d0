/*
 * A plain record for one calendar day, with public fields and no logic, so callers fill it in and
 * read it directly.
 */
using System;

namespace SOLNOTEC.SDK.HolidayWorkday
{

	//	A class that represents a single day, which may or may
	//	not be a holiday, and may or may not be observed.

	public class HolidayDay
	{

		//	The id of the holiday, if it is one.
        
		public string Id;

		//	The actual date

		public DateTime Date;

		//	The name of the holiday (or the day of the week
		//	if no holiday).

		public string Name;

		//	Whether or not the day is being observed (if holiday).

		public Boolean Observed;

		//	Whether or not the holiday is optional

		public Boolean Optional;

		/// <summary>
		/// A plain integer with no range check, which is zero when it is not set.
		/// </summary>
		public int Custom;

	}
}
