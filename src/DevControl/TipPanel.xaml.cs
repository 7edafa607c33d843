using System.Windows.Controls;

namespace Garmelia.Robot.DevControl
{
    /// <summary>
    /// Shows one tip or error text.
    /// </summary>
    public partial class TipPanel : UserControl
    {
        public TipPanel()
        {
            InitializeComponent();
        }

        public string TipText
        {
            get => TxtTip.Text;
            set => TxtTip.Text = value;
        }
    }
}
