/*
 * Declares a class with no state and an empty constructor.
 */
namespace TIME.DataTypes.IO
{
    public class XMLNetworkIO
    {
        public XMLNetworkIO()
        {
        }
    }
}
