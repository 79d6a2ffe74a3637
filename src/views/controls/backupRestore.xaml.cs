/*
 * Dialog window where the user picks an entry in projectTimeComboBox and then restores or cancels.
 * The choice is left in selectedProjectIndex for the code that opened the window to read once it
 * closes, with -1 meaning no choice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shell;
using SWATPlusToolbox.modules;

namespace SWATPlusToolbox.views.controls
{
    /// <summary>
    /// Interaction logic for backupRestore.xaml
    /// </summary>
    public partial class backupRestore : Window
    {
        /// <summary>
        /// Reads -1 when nothing is chosen; cancelling writes -1 back before the window closes.
        /// </summary>
        public int selectedProjectIndex = -1;

        public backupRestore()
        {
            InitializeComponent();
            // removes the windows buttons
            WindowChrome.SetWindowChrome(this, new WindowChrome());
            
        }
        public void checkRestore()
        {
            // Enable/disabled restore button according to the selectedProjectIndex
            if (selectedProjectIndex < 0)
            {
                restoreButton.IsEnabled = false;
            }
            else
            {
                restoreButton.IsEnabled = true;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.selectedProjectIndex = -1;
            this.Close();
        }

        private void restoreButton_Click(object sender, RoutedEventArgs e)
        {
            this.selectedProjectIndex = this.projectTimeComboBox.SelectedIndex;
            this.Close();
        }

        /// <summary>
        /// Keeps restoreButton disabled while the combo box has no selection, because SelectedIndex
        /// is then -1.
        /// </summary>
        private void selectedItem(object sender, SelectionChangedEventArgs e)
        {
            selectedProjectIndex = this.projectTimeComboBox.SelectedIndex;
            this.checkRestore();
        }
    }
}
