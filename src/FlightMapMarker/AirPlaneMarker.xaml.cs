using System.Windows.Controls;

namespace SydeNex.FlightMapMarker
{
    /// <summary>
    /// The aircraft's shape on the map, 30 by 30, centred on its point by the marker's offset.
    /// </summary>
    public partial class AirPlaneMarker : UserControl
    {
        public AirPlaneMarker()
        {
            InitializeComponent();
        }
    }
}
