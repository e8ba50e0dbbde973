/*
 * Enumerates three positions in order: begin, middle and end.
 */
namespace TIME.Winforms.Time
{
    public enum TSRDate { begin, middle, end };
}
