/*
 * A registration dialog: the constructor sets an empty License and a fixed registration address,
 * focuses the serial-number box and lets the header drag the window. The activate button passes
 * that address to Process.Start, and the accept button closes the dialog with DialogResult true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Net.Http;
using System.Management;
using System.Security.Cryptography;
using ZXing;
using ZXing.Common;

namespace CalneVo
{
    /// <summary>
    /// NewRegisterWindow.xaml 的交互逻辑
    /// </summary>
    public partial class NewRegisterWindow : System.Windows.Window
    {
        /// <summary>
        /// Only the constructor sets this address, and the activate button reads it.
        /// </summary>
        private string _registerURL;

        public string License
        {
            get;
            set;
        }

        public NewRegisterWindow()
        {
            // License starts empty, and nothing in this window assigns it afterwards.
            this.License = "";
            this._registerURL = "http://www.pdf-register.example";

            this.InitializeComponent();
            this.TextBox_SerialNumber.Focus();
            this.WindowHeader.MouseLeftButtonDown += new MouseButtonEventHandler(WindowHeader_MouseLeftButtonDown);
        }


        void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button to be down, which this MouseLeftButtonDown
            // handler guarantees.
            this.DragMove();
        }

        private void Button_AcceptLicense_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog then returns true to the caller; setting DialogResult throws
            // InvalidOperationException if the window was not opened with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }

        private void TextBox_SerialNumber_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void Button_ActivateSerialNumber_Click(object sender, RoutedEventArgs e)
        {
            // An empty address skips the launch.
            if (this._registerURL.Length > 0) {
                System.Diagnostics.Process.Start(this._registerURL);
            }
        }
    }
}
