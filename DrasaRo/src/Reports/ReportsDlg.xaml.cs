/*
 * Shows one of three report forms inside a printer control and lets the user pick, edit, save and
 * preview records. The view model builds all three forms once, keyed by the names of its three
 * report-type flags. Setting a flag to true swaps that form into the printer and reloads the
 * record list from it. The record work (Add, Apply, UpdateView, IsValid) is done by the form's own
 * view model, reached through the printer's first element. Each form remembers its last selection,
 * and the preview builds a new control of the matching type over the same view model.
 */
using DatabaseInterface;
using SelnoNor.RibbonMenu.RibbonTabs;
using DrasaRo.Reports.Control;
using NNPrinter;
using NNViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace DrasaRo.Reports
{
    /// <summary>
    /// Interaction logic for ReportsDlg.xaml
    /// </summary>
    public partial class ReportsDlg : Window
    {

        public ReportsDlg()
        {
            InitializeComponent();

           
        }

        public ReportsDlg(IDatabaseContext db, ViewButton e) : this()
        {
            // Hands the dialog's _ctrl printer control to the view model, which fills it with the
            // report forms.
            this.DataContext = new ReportsDlgViewModel(db, _ctrl);

         }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            // Builds a fresh control of the selected form's type that shares the current form's
            // view model, and shows it in an A4 preview.
            var dialog = new PrintPreview(ViewModel.SelectedDoc,PageLayout.A4,90);

            // Any exception from showing the preview is caught and dropped, and the finally block
            // refreshes _ctrl either way.
            try
            {
                dialog.Owner = this;
                dialog.ShowDialog();
            }
            catch
            {

            }
            finally
            {

                dialog = null;

                _ctrl.Refresh();
            }
              
            
        }

        ReportsDlgViewModel ViewModel => DataContext as ReportsDlgViewModel;

    }

    public class ReportsDlgViewModel : WindowViewModel
    {
        PrinterCtrl _printer = null;
        
        IDatabaseContext _db = null;



        /// <summary>
        /// Maps a flag name to its form and keeps, under the same key in a second dictionary, the
        /// item last selected in that form. _key holds the key last passed to AddDocument or
        /// GetDocument. DataContext and SelectedItem both work through it.
        /// </summary>
        class DocumentList : Dictionary<string, DocumentElement>
        {

            string _key;
            public DocumentElement AddDocument(string key, DocumentElement doc)
            {

                _key = key;

                // A duplicate key keeps the first document and its selection, and the existing
                // document is returned.
                if (!ContainsKey(_key))
                {
                    Add(_key, doc);
                    // The form control itself is the starting selection until a record is chosen.
                    _selectedItem.Add(_key, doc.Element);
                }


                return this[_key];
            }

            public DocumentElement GetDocument(string key)
            {
                _key = key;

                return this[_key];
            }



            public object DataContext
            {
                get
                {
                    return this[_key].DataContext;
                }
            }

            Dictionary<string, Object> _selectedItem = new Dictionary<string, object>();
            public object SelectedItem
            {
                get
                {
                    
                        // The dictionary indexer throws KeyNotFoundException if no document was
                        // stored under _key.
                        return _selectedItem[_key];
                    
                }
                set
                {
                    _selectedItem[_key] = value;

                }
            }

        }

        DocumentList _documentList = new DocumentList();
        public ReportsDlgViewModel()
        {
            AddCommand = new Command(AddExecute);
        }

        public ReportsDlgViewModel(IDatabaseContext db, PrinterCtrl printer) : this()
        { 
            _db = db;

            _printer = printer;

            // After this call _key is "IsComplaintReport", the last key added.
            AddDocumentList();

            // Puts the complaints form into the printer and loads its record list, so the dialog
            // opens on that form.
            IsComplaintReport = true;


        }

        protected override void OnIdle(object sender, EventArgs e)
        {
            base.OnIdle(sender, e);

           
        }

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);

        }

        #region Commands

        public ICommand AddCommand { get; set; }
        protected virtual bool AddCanExecute(object parameter) { return true; }
        protected virtual void AddExecute(object parameter)
        {
            RecordModel.Add();


         }


        protected virtual void AddTeacherExecute(object parameter)
        {
                    


         }

        /// <summary>
        /// Saving needs the same validity that closing does.
        /// </summary>
        protected override bool ApplyCanExecute(object parameter)
        {
            return CloseCanExecute(parameter);
        }

        protected override void ApplyExecute(object parameter)
        {

            // Saves the record first, then rebuilds the list so that it includes the saved record.
            RecordModel.Apply();
            UpdateSelectedItems();
            base.ApplyExecute(parameter);

         }

        protected override bool CloseCanExecute(object parameter)
        {
            // False when no form is loaded or when its view model is not a record view model.
            return RecordModel?.IsValid ?? false;


        }



        #endregion

        /// <summary>
        /// Null when there is no printer, when the printer has no first element, or when that
        /// element's DataContext is not an IRecordViewModel.
        /// </summary>
        IRecordViewModel RecordModel => _printer?.First?.DataContext as IRecordViewModel;

        void AddDocumentList()
        {
            _documentList = new DocumentList();

            _documentList.AddDocument("IsAccidentReport", new DocumentElement(new AccidentReportCtrl(_db)
            {
                Height = _printer.ViewModel.DocumentHeight,
                Width = _printer.ViewModel.DocumentWidth
            }) { Top=10,Left=10});

            _documentList.AddDocument("IsBehaviourReport",new DocumentElement(new BehaviourReportCtrl(_db)
            {
                Height = _printer.ViewModel.DocumentHeight,
                Width = _printer.ViewModel.DocumentWidth,
                
            }) { Top = 10, Left = 10 });

            _documentList.AddDocument("IsComplaintReport", new DocumentElement(new ComplaintsRecordCtrl(_db)
            {
                Height = _printer.ViewModel.DocumentHeight,
                Width = _printer.ViewModel.DocumentWidth
            }) { Top = 10, Left = 10 });


        }

        void AddControl(bool value, string select)
        {
            // Only a true value acts, so when one flag is unchecked and another checked, only the
            // newly checked flag swaps the form.
            if (!value) return;
            
            // Clears the bound selection. The null value skips the setter's UpdateView call.
            SelectedItem = null;

            _printer.Clear();

            // GetDocument also moves _key to this form, so UpdateSelectedItems then reads this
            // form's remembered selection.
            _printer.AddControl(_documentList.GetDocument(select));


            UpdateSelectedItems();
        }

        void UpdateSelectedItems()
        {
            SelectedItems = new ObservableCollection<Object>(RecordModel.SelectedItems);

            // On the first display of a form, the remembered selection is the form control. The
            // setter passes it to UpdateView, which ignores anything that is not a record.
            SelectedItem = _documentList.SelectedItem;

        }


        #region Public Properties

        public DocumentElement SelectedDoc
        {
            get
            {

                // The selection is either a record or, before any record is picked, the form
                // control, so both are tested for each type. Anything else gives an empty
                // DocumentElement.
                if (_documentList.SelectedItem is SelnoNor.Reports.AccidentReport || _documentList.SelectedItem is AccidentReportCtrl)
                {
                    return new DocumentElement(new AccidentReportCtrl()
                    {
                        DataContext = _documentList.DataContext
                    });
                }
                else if (_documentList.SelectedItem is SelnoNor.Reports.BehaviourReport || _documentList.SelectedItem is BehaviourReportCtrl)
                {
                    return new DocumentElement(new BehaviourReportCtrl()
                    {
                        DataContext = _documentList.DataContext
                    });
                }
                else if (_documentList.SelectedItem is SelnoNor.Reports.ComplaintRecord || _documentList.SelectedItem is ComplaintsRecordCtrl)
                {
                    return new DocumentElement(new ComplaintsRecordCtrl()
                    {
                        DataContext = _documentList.DataContext
                    });
                }
                else
                {
                    return new DocumentElement();    
                }
                
            }
        }

        public ObservableCollection<object> SelectedItems
        {
            get { return GetValue<ObservableCollection<object>>(); }
            set { SetValue(value); }
        }

        public object SelectedItem
        {
            get { return GetValue<Object>(); }
            set { SetValue(value);

                // Loads the chosen item into the form and remembers it under the current form's
                // key, so switching back to this form restores it.
                if (value != null)
                {
                    RecordModel.UpdateView(value);

                    _documentList.SelectedItem = value;
                }
                    
            
            }
        }

        public bool IsAccidentReport
        {
            get { return GetValue<bool>(); }
            set
            {
                SetValue(value);

                // nameof gives the same key that AddDocumentList used for this form.
                AddControl(value, nameof(IsAccidentReport));
             }

        }

        public bool IsBehaviourReport
        {
            get { return GetValue<bool>(); }
            set { SetValue(value);
                AddControl(value, nameof(IsBehaviourReport));

            }

        }

        public bool IsComplaintReport
        {
            get { return GetValue<bool>(); }
            set
            {
                SetValue(value);
                AddControl(value, nameof(IsComplaintReport));
             }

        }
        #endregion


    }
}
