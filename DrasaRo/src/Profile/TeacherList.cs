/*
 * Builds the tree roots for the teacher editor. The constructor loads the TeacherProfiles model
 * and wraps each visible profile in a TeacherTreeRootNode. SetItem and RemoveItem pass edits and
 * deletions straight to that model.
 */
using System.Collections.Generic;
using SelnoNor.Profile;
using SelnoNor.Profile.Common;
using System.Linq;
using DatabaseInterface;

namespace DrasaRo.Profile
{
    public class TeacherList : List<TeacherTreeRootNode>
    {
        public TeacherList()
        {
            Profiles = DatabaseFactory.Model<TeacherProfiles>();
            UpdateList();
        }

        private void UpdateList()
        {
            foreach (var profile in GetProfileList()) Add(new TeacherTreeRootNode(profile));
        }

        private IEnumerable<TeacherProfile> GetProfileList()
        {
            // A user whose AppCode is "Teacher" sees only the profile whose TeacherRef equals
            // their own ProfileRef; any other user sees every profile.
            return DatabaseFactory.SelectedUser.AppCode == "Teacher" ? Profiles.Data.Where(x => x.TeacherRef == DatabaseFactory.SelectedUser.ProfileRef) : Profiles.Data;
        }


        public int SetItem( TeacherProfile profile)
        {
            return Profiles.SetItem(profile);
        }

        public void RemoveItem(IPersonName person)
        {
            Profiles.DeleteItem(person.ID);
        }


        #region Properties  

        public TeacherProfiles Profiles { get; }

        #endregion
    }
}
