// A small replacement for the HelixToolkit library (not served by the package registry), with only
// the members AutoLoL calls.
using System.Windows.Media.Media3D;

namespace HelixToolkit
{
    /// <summary>
    /// A visual that shows the model set as its Content.
    /// </summary>
    public class Expander3D : ModelVisual3D
    {
    }
}
