/*
 * A dialog that collects a new person's details. Both Apply and Close need a first name and a
 * surname, and the Close command is checked again on idle. Only Apply sets DialogResult to true,
 * which tells the caller to add the person.
 */
using System;
using System.Windows;
using NNViewModel;

namespace DrasaRo.Profile
{
    /// <summary>
    /// Asks for a new person's name and contact; true when the person is to be added.
    /// </summary>
    public partial class AddProfileView : Window
    {
        public AddProfileView()
        {
            InitializeComponent();
        }

        public AddProfileViewModel DataModel => DataContext as AddProfileViewModel;
    }

    public class AddProfileViewModel : WindowViewModel
    {
        public AddProfileViewModel()
        {
            // The date of birth starts at today, so the picker is never empty.
            DateOfBirth = DateTime.Today;
        }

        /// <summary>OK needs a first name and a surname.</summary>
        protected override bool ApplyCanExecute(object parameter)
        {
            return !string.IsNullOrEmpty(Firstname) && !string.IsNullOrEmpty(Surname);
        }

        protected override void ApplyExecute(object parameter)
        {
            DialogResult = true;
            base.ApplyExecute(parameter);
        }

        protected override bool CloseCanExecute(object parameter)
        {
            // Close follows the same rule as Apply, so the window cannot be closed through this
            // command until both names are filled.
            return ApplyCanExecute(parameter);
        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);
            // Typing raises no command event, so Close is checked again on idle.
            CloseCommand.RaiseCanExecute();
        }

        public string Firstname { get => Getstring(); set => SetValue(value); }
        public string Surname { get => Getstring(); set => SetValue(value); }
        public DateTime DateOfBirth { get => GetValue<DateTime>(); set => SetValue(value); }
        public string Address { get => Getstring(); set => SetValue(value); }
        public string PostCode { get => Getstring(); set => SetValue(value); }
        public string Telephone { get => Getstring(); set => SetValue(value); }
        public string Mobile { get => Getstring(); set => SetValue(value); }
        public string E_Mail { get => Getstring(); set => SetValue(value); }
    }
}
