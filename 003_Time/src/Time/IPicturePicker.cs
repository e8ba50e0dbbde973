/*
 * Declares asynchronously obtaining an image as a Stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace Time
{
	public interface IPicturePicker
	{
		Task<Stream> GetImageStreamAsync ();
	}
}
