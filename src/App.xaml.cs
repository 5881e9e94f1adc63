namespace SydeNex {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        
        /// <summary>
        /// Startup is driven by App.xaml, whose StartupUri opens MainWindow.xaml.
        /// </summary>
        public App() {
        }
    }
}
