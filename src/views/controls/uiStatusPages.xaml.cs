/*
 * Code-behind for a user control that does nothing beyond loading its XAML content when
 * constructed.
 */
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ICSharpCode.SharpZipLib.Zip;
namespace SWATPlusToolbox.views.controls
{
    public partial class uiStatusPages : UserControl
    {
        public uiStatusPages()
        {
            InitializeComponent();
        }
    }
}
