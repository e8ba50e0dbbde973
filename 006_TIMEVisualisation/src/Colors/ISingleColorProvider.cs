using System.Drawing;

namespace TIME.Visualisation.Colors
{
	/// <summary>
	/// Summary description for ISingleColorProvider.
	/// </summary>
  public interface ISingleColorProvider
  {
    Color color { get; }
  }
}
