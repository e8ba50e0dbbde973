/*
 * Subclasses the Xamarin.Forms WebView without adding any members.
 */
using Xamarin.Forms;

namespace Time
{
	public class MyWebView : WebView
	{
	}
}
