using System.Windows;

namespace revitPlugIn
{
    /// <summary>
    /// The window that the settings window's btn3 opens.
    /// </summary>
    public partial class Forge : Window
    {
        public Forge()
        {
            InitializeComponent();
        }
    }
}
