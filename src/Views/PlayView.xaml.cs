using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

/// <summary>
/// View for the PlayView page.
/// </summary>
namespace MTG_Toolbox_2._0.Views
{
    public partial class PlayView : PhoneApplicationPage
    {
        /// <summary>
        /// This page has no logic of its own.
        /// </summary>
        public PlayView()
        {
            InitializeComponent();
        }
    }
}
