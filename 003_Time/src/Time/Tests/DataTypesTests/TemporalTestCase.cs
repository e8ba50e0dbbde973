/*
 * Gives temporal tests a shared set of fixed DateTime values as public static fields. Most fall at
 * midnight, while the Midday fields land inside a day. The set includes a leap day and consecutive
 * days across month and year boundaries, so tests can use exact day spans.
 */
using System;
using TIME.Tests.TestHelpers;

namespace TIME.Tests.DataTypesTests
{
	public abstract class TemporalTestCase:TIMETestCase
	{
		/// <summary>
		/// These fields are static and not readonly, so any assignment a test makes persists for
		/// every later test that reads them.
		/// </summary>
		public static DateTime twentyNineFeb1996 = new DateTime( 1996, 2, 29 );
		public static DateTime twentyEightFeb1997 = new DateTime( 1997, 2, 28 );
		public static DateTime secondJan1999 = new DateTime( 1999, 1, 2 );
		public static DateTime thirdJan1999 = new DateTime( 1999, 1, 3 );
		public static DateTime thirdFeb1999 = new DateTime( 1999, 2, 3 );
		public static DateTime thirdMay1999 = new DateTime( 1999, 5, 3 );
		public static DateTime thirtyFirstMay1999 = new DateTime( 1999, 5, 31 );
		public static DateTime firstJun1999 = new DateTime( 1999, 6, 1 );
		public static DateTime firstJan2000 = new DateTime( 2000, 1, 1 );
		public static DateTime secondJan2000 = new DateTime( 2000, 1, 2 );
		public static DateTime thirdJan2000 = new DateTime( 2000, 1, 3 );
		public static DateTime thirteenthJan2000 = new DateTime( 2000, 1, 13 );
		public static DateTime firstFeb2000 = new DateTime( 2000, 2, 1 );
		public static DateTime firstJul2000 = new DateTime( 2000, 7, 3 );
		public static DateTime firstJan2001 = new DateTime( 2001, 1, 1 );
		public static DateTime thirtyFirstDec2001 = new DateTime( 2001, 12, 31 );
		public static DateTime firstJul2001 = new DateTime( 2001, 7, 3 );
		public static DateTime firstMay2002 = new DateTime( 2002, 5, 1 );
		public static DateTime firstJan2002 = new DateTime( 2002, 1, 1 );
		public static DateTime firstJuly2002 = new DateTime( 2002, 7, 1 );
		public static DateTime firstSeptember2002 = new DateTime( 2002, 9, 1 );
		public static DateTime thirtiethDec2002 = new DateTime( 2002, 12, 30 );
		public static DateTime thirtyFirstDec2002 = new DateTime( 2002, 12, 31 );
		/// <summary>
		/// The six-argument constructor adds hours, minutes and seconds, putting this value twelve
		/// hours after the midnight field above it.
		/// </summary>
		public static DateTime thirtyFirstDec2002Midday = new DateTime( 2002, 12, 31, 12, 0, 0 );
		public static DateTime firstJan2003 = new DateTime( 2003, 1, 1 );
		public static DateTime firstJan2003Midday = new DateTime( 2003, 1, 1, 12, 0, 0 );
		public static DateTime secondJan2003 = new DateTime( 2003, 1, 2 );
		public static DateTime fourthApr2003 = new DateTime( 2003, 4, 4 );
		public static DateTime eleventhApr2003 = new DateTime( 2003, 4, 11 );
		public static DateTime eleventhApr2003Midday = new DateTime( 2003, 4, 11, 12, 0, 0 );
		public static DateTime twelfththApr2003 = new DateTime( 2003, 4, 12 );
		public static DateTime tenthApr2005 = new DateTime( 2005, 4, 10 );
	}
}
