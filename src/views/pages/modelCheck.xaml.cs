using System.Windows.Controls;

namespace SWATPlusToolbox.views.pages
{
    /// <summary>
    /// Interaction logic for modelCheck.xaml: the model check page, one tab per check control.
    /// </summary>
    public partial class modelCheck : UserControl
    {
        public modelCheck()
        {
            InitializeComponent();
        }
    }
}
