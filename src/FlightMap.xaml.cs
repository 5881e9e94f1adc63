/*
 * Sets up a GMap.NET map control centred on latitude 23, longitude 113, with an airplane marker
 * placed at that centre and drawn above other markers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsPresentation;

namespace SydeNex
{
    /// <summary>
    /// FlightMap.xaml 的交互逻辑
    /// </summary>
    public partial class FlightMap : UserControl
    {
        GMapMarker airplaneMarker;
        public FlightMap()
        {
            InitializeComponent();
            
            // Tiles come from the AMap provider; ServerAndCache fetches them from the server and
            // keeps a local cache.
            MainMap.MapProvider = AMapProvider.Instance;
            MainMap.Manager.Mode = AccessMode.ServerAndCache;
            MainMap.MinZoom = 2;
            MainMap.MaxZoom = 18;
            MainMap.Zoom = 5;
            MainMap.ShowCenter = false;
            MainMap.DragButton = MouseButton.Left;
            MainMap.Position = new PointLatLng(23, 113);
            // The marker starts at the map's initial centre; the offset of (-15, -15) draws the
            // shape's top-left corner 15 px up and left of that point, and ZIndex int.MaxValue
            // keeps it above markers with a lower ZIndex.
            airplaneMarker = new GMapMarker(MainMap.Position);
            airplaneMarker.Shape = new FlightMapMarker.AirPlaneMarker();
            airplaneMarker.Offset = new Point(-15, -15);
            airplaneMarker.ZIndex = int.MaxValue;
            MainMap.Markers.Add(airplaneMarker); 
        }
    }
}
