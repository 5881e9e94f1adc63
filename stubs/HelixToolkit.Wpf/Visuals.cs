// Stand-in for HelixToolkit.Wpf's visuals: each holds the properties that SydeNex sets and builds
// no geometry of its own, so the toolkit's renderer is not rebuilt here.
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class GridLinesVisual3D : ModelVisual3D
    {
        public Point3D Center { get; set; }
        public Vector3D Normal { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
    }

    public class PointsVisual3D : ModelVisual3D
    {
    }

    /// <summary>
    /// HelixToolkit's BoxVisual3D builds and shows a box mesh from Center, Width, Length, Height
    /// and Material, but this stub only stores those values.
    /// </summary>
    public class BoxVisual3D : ModelVisual3D
    {
        public Material Material { get; set; }
        public Point3D Center { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public double Height { get; set; }
    }

    public class EllipsoidVisual3D : ModelVisual3D
    {
        public Point3D Center { get; set; }
        public Material Material { get; set; }
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
        public double RadiusZ { get; set; }
    }

    public class CoordinateSystemVisual3D : ModelVisual3D
    {
        public double ArrowLengths { get; set; }
    }

    public class BillboardTextItem
    {
        public Point3D Position { get; set; }
        public string Text { get; set; }
    }

    public class BillboardTextGroupVisual3D : ModelVisual3D
    {
        public Brush BorderBrush { get; set; }
        public double FontSize { get; set; }
        public List<BillboardTextItem> Items { get; set; }
        public bool IsEnabled { get; set; }
    }

    public class BillboardTextVisual3D : ModelVisual3D
    {
        public Point3D Position { get; set; }
        public string Text { get; set; }
    }
}
