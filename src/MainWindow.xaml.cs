using System.Windows;

namespace CalneVo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Kept for the program's life: the settings dialog edits this one object on each opening.
        /// </summary>
        COptions _options = new COptions();

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The combo items follow the EConvertionDirection order, so the index opens that tab.
        /// </summary>
        private void Button_Settings_Click(object sender, RoutedEventArgs e)
        {
            SettingsWindow settingsWindow = new SettingsWindow(_options, (EConvertionDirection)CB_OutputDirection.SelectedIndex);
            settingsWindow.Owner = this;
            settingsWindow.ShowDialog();
        }

        private void Button_Register_Click(object sender, RoutedEventArgs e)
        {
            NewRegisterWindow registerWindow = new NewRegisterWindow();
            registerWindow.Owner = this;
            if (registerWindow.ShowDialog() == true)
                TextBlock_License.Text = registerWindow.License;
        }
    }
}
