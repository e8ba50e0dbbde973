using Xamarin.Forms;

namespace Time
{
    /// <summary>The time picker of AddTimeRecord; the platform renderer draws it, the behaviour is TimePicker's.</summary>
    public class MyTimePicker : TimePicker
    {
    }
}
