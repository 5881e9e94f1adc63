namespace SydeNex {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        
        /// <summary>
        /// Startup is driven by App.xaml, whose StartupUri opens MainWindow.xaml. Before that, the
        /// constructor registers the DLLs embedded in SydeNex.exe, served when not found beside it.
        /// </summary>
        public App() {
            LoadResourceDLL.RegistDLL();
        }
    }
}
