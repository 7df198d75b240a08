/*
 * One tree root per teacher profile. The constructor records the profile and its TeacherRef, finds
 * the teacher's stored login or prepares a new one, and adds five section rows that forward to
 * this node. IsChanged starts true for a profile without a stored ID, and it drives
 * BackgroundColor. GetView maps a section name to the control that edits that section.
 */
using System;
using System.Collections.ObjectModel;
using System.Security.Cryptography;
using System.Windows.Controls;
using DatabaseInterface;
using DatabaseInterface.Model;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using NNServerClientViews.Profiles.Control;
using NNViewModel;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace DrasaRo.Profile
{
    public class TeacherTreeRootNode : ViewModel, ITeacherTreeNode
    {
        #region Constructors

        public TeacherTreeRootNode()
        {
        }

        public TeacherTreeRootNode(TeacherProfile person) : this()
        {
            Person = person;
            Name = Person.ToString();
            TeacherRef = person.TeacherRef;
            SetLogin();
            Rows = new ObservableCollection<TeacherTreeNode>
            {
                new TeacherTreeNode(this, "Contact"),
                new TeacherTreeNode(this, "DBS Details"),
                new TeacherTreeNode(this, "Employment Status"),
                new TeacherTreeNode(this, "Education"),
                new TeacherTreeNode(this, "Class details")
            };
            // An ID below 1 marks a profile not yet saved, so it is shown as changed from the
            // start.
            IsChanged = person.ID < 1;
        }

        #endregion
        #region IViewModel

        protected override void NotifyPropertyChanged(string info)
        {
            base.NotifyPropertyChanged(info);
            // BackgroundColor follows every change of IsChanged, including one made through a
            // section row.
            if (info == "IsChanged") BackgroundColor = IsChanged ? "#e9d4c3" : "Transparent";
        }

        #endregion

        /// <summary>
        /// Any name not listed, including "Contact", gets the contact details control; only the
        /// class list receives the person.
        /// </summary>
        public ContentControl GetView(string view, IPersonName person)
        {
            switch (view)
            {
                case "DBS Details":
                    return new DrasaRo.Profile.Examiners.DBSDetailsCtrl();
                case "Employment Status":
                    return new DrasaRo.Profile.Teachers.TeacherEmploymentCtrl();
                case "Education":
                    return new DrasaRo.Profile.Teachers.TeacherEducationCtrl();
                case "Class details":
                    return new DrasaRo.Profile.Teachers.TeacherSubjectListCtrl(person);
                default:
                    //  Contact Details
                    return new DrasaRo.Profile.Teachers.TeacherContactDetailsCtrl();
            }
        }


        private void SetLogin()
        {
            // The login is looked up by TeacherRef. When none is stored, a User-level "Teacher"
            // login is built whose username joins the surname and TeacherRef and whose ProfileRef
            // is the TeacherRef, the key under which the editor later queues it.
            var login = DatabaseFactory.Model<UserLoginModel>().GetItem(TeacherRef) ??
                        new UserLoginDetail
                        {
                            AppCode = "Teacher", AccessLevel = AccessLevelEnum.User,
                            Username = Person.Surname + TeacherRef, ProfileRef = TeacherRef, Password = NewInitialPassword()
                        };
            Login = login;
        }

        /// <summary>
        /// Fills 12 random bytes from RNGCryptoServiceProvider and Base64-encodes them, which gives
        /// a 16-character string with no padding.
        /// </summary>
        private static string NewInitialPassword()
        {
            var bytes = new byte[12];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }

            return Convert.ToBase64String(bytes);
        }

        #region Properties

        public string BackgroundColor
        {
            get => Getstring();
            set => SetValue(value);
        }

        public bool IsChanged
        {
            get => GetValue<bool>();
            set => SetValue(value);
        }

        public string Name
        {
            get => Getstring();
            set => SetValue(value);
        }

        #endregion

        #region ITeacherTreeNode

        public IPersonName Person { get; }
        public UserLoginDetail Login { get; private set; }
        public string TeacherRef { get; }

        /// <summary>
        /// Unlike a section row, the root builds a new contact control on every read.
        /// </summary>
        public ContentControl View => GetView("Contact", Person);

        public ObservableCollection<TeacherTreeNode> Rows { get; set; }

        #endregion
    }
}
