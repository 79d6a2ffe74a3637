/*
 * A prompt window whose ResponseText reads and writes its text box. Save or Enter sets
 * DialogResult to true and Cancel sets it to false, which closes a window opened with ShowDialog.
 * The caller can then read ResponseText.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shell;

namespace SWATPlusToolbox.views.controls
{
    /// <summary>
    /// Interaction logic for inputDialog.xaml
    /// </summary>
    public partial class inputDialog : System.Windows.Window
    {
        public inputDialog()
        {
            InitializeComponent();
            WindowChrome.SetWindowChrome(this, new WindowChrome());
            InputTextBox.Focus();
        }

        public String ResponseText
        {
            get { return InputTextBox.Text; }
            set { InputTextBox.Text = value; }
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void saveButtonPressed(object sender, KeyEventArgs e)
        {
            // Only Enter triggers a save; other keys are left alone.
            if (e.Key == Key.Enter)
                SaveButton_Click(sender, e);
        }

    }
}
