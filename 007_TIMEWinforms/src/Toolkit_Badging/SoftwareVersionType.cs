/*
 * Enumerates four release stages, from Prototype through Alpha and Beta to Public.
 */
using System.Windows.Forms;

namespace TIME.Winforms.Toolkit_Badging
{
    public enum SoftwareVersionType { Prototype, Alpha, Beta, Public }
}
