using System.Windows;
using DatabaseInterface;
using SelnoNor;

namespace CalreNo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {

    }
}
