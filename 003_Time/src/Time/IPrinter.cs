/*
 * Declares printing a PDF file path with a page count, returning a bool.
 */
namespace Time
{
	public interface IPrinter
	{
		bool PrintPdf(string pdfFilePath, int numberPages);
	}
}
