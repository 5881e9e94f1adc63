// Stand-in for HelixToolkit.Wpf's viewport: a plain WPF Viewport3D, which does the drawing,
// with the Foreground brush the views set. The toolkit's own camera handling is not rebuilt.
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Media3D;

[assembly: XmlnsDefinition("http://helix-toolkit.org/wpf", "HelixToolkit.Wpf")]

namespace HelixToolkit.Wpf
{
    public class HelixViewport3D : System.Windows.Controls.Viewport3D
    {
        public Brush Foreground { get; set; }
    }

    public static class Vector3DExtensions
    {
        public static Point3D ToPoint3D(this Vector3D vector)
        {
            return new Point3D(vector.X, vector.Y, vector.Z);
        }
    }
}
