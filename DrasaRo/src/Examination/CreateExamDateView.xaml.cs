/*
 * Window whose code-behind loads its XAML and exposes its data context as a
 * CreateExamDateViewModel, or null when the context is another type.
 */
using SelnoNor.Exams;
using System.Windows;
using System.Windows.Controls;

namespace DrasaRo.Examination
{
    public partial class CreateExamDateView : Window
    {
        public CreateExamDateView()
        {
            InitializeComponent();
        }
        public CreateExamDateViewModel DataModel { get { return DataContext as CreateExamDateViewModel; } }
    }
}
