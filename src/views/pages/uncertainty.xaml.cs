using System.Windows.Controls;

namespace SWATPlusToolbox.views.pages
{
    /// <summary>
    /// Interaction logic for uncertainty.xaml: the run handlers read only its button text.
    /// </summary>
    public partial class uncertainty : UserControl
    {
        public uncertainty()
        {
            InitializeComponent();
        }
    }
}
