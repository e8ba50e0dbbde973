/*
 * Declares resizing image bytes to a length, or to a height keeping aspect.
 */
namespace Time {
	public interface IPhotoResizer {
		byte[] Resize (byte[] imageBytes, int length);

		byte[] ResizeKeepAspect(byte[] imageBytes, int newHeight);
	}
}
