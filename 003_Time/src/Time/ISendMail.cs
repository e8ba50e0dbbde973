/*
 * Declares mailing a file from a Xamarin.Forms page, given a string-to-string translations
 * dictionary.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Time
{
	public interface ISendMail
	{
		void SendMail(string filePath, Page presentingPage, Dictionary<string, string> translations);
	}
}
