/// <summary>
/// Writes the current date, time and year to the text window on one line, separated by slashes, and
/// adds a warning when the year is 2020.
/// </summary>
internal sealed class _SmallBasicProgram
{
	internal static void _Main()
	{
		Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
		Microsoft.SmallBasic.Library.TextWindow.Write(("The date is " + Microsoft.SmallBasic.Library.Clock.Date) + " / ");
		Microsoft.SmallBasic.Library.TextWindow.Write(("The time is " + Microsoft.SmallBasic.Library.Clock.Time) + " / ");
		Microsoft.SmallBasic.Library.TextWindow.Write(("The year is " + Microsoft.SmallBasic.Library.Clock.Year) + " / ");
		if (Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean(Microsoft.SmallBasic.Library.Clock.Year == 2020d))
		{
			Microsoft.SmallBasic.Library.TextWindow.Write("Year 2020 Detected! Stay indoors! ");
		}

		// Keeps the printed line readable before EndProgram closes the program.
		Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
		Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
	}
}
