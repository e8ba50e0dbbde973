/*
 * Subclasses the Xamarin.Forms Entry control without adding any members.
 */
using Xamarin.Forms;

namespace Time
{
    public class MyNumberEntry : Entry
    {
    }
}
