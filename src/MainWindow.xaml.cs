using System.Windows;

namespace SydeNex
{
    /// <summary>
    /// The main window: the map and the three 3D views, two by two.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
