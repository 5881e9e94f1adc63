// Stand-in for the GMap.NET map library, whose tiles come from a map server that cannot be reached
// from here. It holds the settings and markers that SydeNex gives it; it fetches and draws no map.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GMap.NET.MapProviders;

namespace GMap.NET
{
    public struct PointLatLng
    {
        public PointLatLng(double lat, double lng)
        {
            Lat = lat;
            Lng = lng;
        }

        public double Lat { get; }
        public double Lng { get; }
    }

    public enum AccessMode
    {
        ServerAndCache
    }

    /// <summary>The map's tile manager: only where tiles would come from.</summary>
    public class MapManager
    {
        public AccessMode Mode { get; set; }
    }
}

namespace GMap.NET.MapProviders
{
    public abstract class GMapProvider
    {
    }

    public class AMapProvider : GMapProvider
    {
        public static readonly AMapProvider Instance = new AMapProvider();
    }
}

namespace GMap.NET.WindowsPresentation
{
    public class GMapControl : Control
    {
        public GMapProvider MapProvider { get; set; }
        public MapManager Manager { get; } = new MapManager();
        public int MinZoom { get; set; }
        public int MaxZoom { get; set; }
        public double Zoom { get; set; }
        public bool ShowCenter { get; set; }
        public MouseButton DragButton { get; set; }
        public PointLatLng Position { get; set; }
        public ObservableCollection<GMapMarker> Markers { get; } = new ObservableCollection<GMapMarker>();
    }

    public class GMapMarker
    {
        public GMapMarker(PointLatLng position)
        {
            Position = position;
        }

        public PointLatLng Position { get; set; }
        public UIElement Shape { get; set; }
        public Point Offset { get; set; }
        public int ZIndex { get; set; }
    }
}
