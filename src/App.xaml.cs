/*
 * Creates the main view model and window, shows the window, and then hands any command-line
 * arguments to the view model. Two arguments are read as a configuration path followed by a
 * document path. A single non-empty argument is read as a document path alone.
 */
using HTControlViewer.ViewModels;
using System.Windows;

namespace HTControlViewer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e)
        {
            var mainVM = new MainViewModel();
            // The DataContext is set before Show so the window's bindings find the view model on
            // first display.
            var window = new MainWindow() { DataContext = mainVM };
            window.Show();

            if (e.Args.Length == 2)
            {
                // A null argument becomes string.Empty, so InitWithArgs always gets non-null
                // strings.
                var configPath = string.IsNullOrEmpty(e.Args[0]) ? string.Empty : e.Args[0];
                var documentPath = string.IsNullOrEmpty(e.Args[1]) ? string.Empty : e.Args[1];
                mainVM.InitWithArgs(configPath, documentPath);
            }
            else if (e.Args.Length == 1 && !string.IsNullOrEmpty(e.Args[0]))
            {
                // InitWithArgs reports a result file it can't read itself, with either count of
                // arguments.
                try
                {
                    mainVM.InitWithArgs(string.Empty, e.Args[0]);
                }
                catch
                {
                    MessageBox.Show("Can't open file!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
    }
}
