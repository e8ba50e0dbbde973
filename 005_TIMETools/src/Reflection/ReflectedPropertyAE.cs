using TIME.DataTypes;
using TIME.Core;
namespace TIME.Tools.Reflection
{
}
