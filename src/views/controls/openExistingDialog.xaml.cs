/*
 * A modal choice dialog with three buttons. Each button records a distinct string in result and
 * sets DialogResult to false, true or null before closing.
 */
using System.Windows;


namespace SWATPlusToolbox.views.controls
{
    /// <summary>
    /// Interaction logic for openExistingDialog.xaml
    /// </summary>
    public partial class openExistingDialog : Window
    {
        /// <summary>
        /// This value is kept when the window closes without any of the three buttons being used.
        /// </summary>
        public string result = "openLinked";

        public openExistingDialog()
        {
            InitializeComponent();
            // The default WindowChrome lets the window's own content draw over the standard title
            // bar area.
            System.Windows.Shell.WindowChrome.SetWindowChrome(this, new System.Windows.Shell.WindowChrome());
        }

        private void SetUpNew_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult requires the window to have been opened with ShowDialog.
            DialogResult = false;
            this.result = "setUpNew";
            Close();
        }

        private void OpenExisting_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.result = "openExisting";
            Close();
        }

        private void UpdateOpenExisting_Click(object sender, RoutedEventArgs e)
        {
            // A null DialogResult matches the window's default, so callers must read result to
            // tell this choice apart.
            DialogResult = null;
            this.result = "updateOpenExisting";
            Close();
        }
    }
}
