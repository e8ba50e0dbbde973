/*
 * Declares a ViewCell subclass whose constructor adds nothing to the base cell.
 */
using Xamarin.Forms;

namespace Time
{
    public class MyViewCell : ViewCell
    {
        public MyViewCell()
        {

        }
    }
}
