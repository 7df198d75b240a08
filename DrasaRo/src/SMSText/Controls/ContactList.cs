/*
 * Builds three cached lists of contact tree root nodes, one each for teacher profiles, student
 * profiles and classes allocated in the current academic year, and hands them out by the model
 * type's name. The first call to Get<T> runs the public constructor, which fills the static
 * dictionary through the private per-model constructors. Later calls read the same lists.
 */
using System.Collections.Generic;
using System.Linq;
using DatabaseInterface;
using SelnoNor.Calendar;
using SelnoNor.ClassAllocation;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;

namespace DrasaRo.SMSText.Controls
{
    public class ContactList : List<IContactTreeNode>
    {
        private static ContactList _me;

        /// <summary>
        /// Keys are model type names, so Get&lt;T&gt; finds a list only when typeof(T).Name equals
        /// one of the three keys added in the public constructor.
        /// </summary>
        private static Dictionary<string, ContactList> _dic = new Dictionary<string, ContactList>();

        public ContactList()
        {
            _dic.Add("TeacherProfiles", new ContactList(DatabaseFactory.Model<TeacherProfiles>()));
            _dic.Add("StudentProfiles", new ContactList(DatabaseFactory.Model<StudentProfiles>()));
            _dic.Add("AllocateClasses", new ContactList(DatabaseFactory.Model<AllocateClasses>()));
        }

        private ContactList(TeacherProfiles teacher)
        {
            foreach (IProfile item in teacher.Data)
                Add(new ContactTreeRootNode(item));
        }
        
        private ContactList(StudentProfiles student)
        {
            foreach (IProfile item in student.Data)
                Add(new ContactTreeRootNode(item));
        }

        private ContactList(AllocateClasses allocatedClass)
        {
            // AcademicYearRef is read again for each class tested, and only classes of that year
            // are kept.
            foreach (AllocatedClass item in allocatedClass.Data.Where(x => x.AcademicYear == AcademicYearRef))
                Add(new ContactTreeRootNode(item));
        }

        #region Properties
        public string AcademicYearRef => DatabaseFactory.Model<AcademicYears>().GetCurrentAcademicYear();

        #endregion

        #region Public functions
        public static IEnumerable<IContactTreeNode> Get<T>()
        {
            // The instance is created on first use and exists only to run the constructor that
            // fills the shared dictionary.
            if (_me == null) _me = new ContactList();
            return _me.Get(typeof(T).Name);
        }

        public IEnumerable<IContactTreeNode> Get(string key)
        {
            // An unknown key gives null, not an empty list.
            if (!_dic.ContainsKey(key)) return null;
            return _dic[key];
        }
        #endregion
    }
}
