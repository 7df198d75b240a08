namespace DrasaRo.Room
{
    using System.Windows;

    /// <summary>Interaction logic for RoomLocationView.xaml</summary>
    /// <seealso cref="Window" />
    /// <seealso cref="System.Windows.Markup.IComponentConnector" />
    public partial class RoomLocationView : Window
    {
        #region Constructors

        /// <summary>Constructor</summary>
        public RoomLocationView()
        {
            // Loads the XAML-defined window content.
            InitializeComponent();
        }

        #endregion //Constructors
    }
}
