/*
 * Login user table named NNLogin. It can be built from a database context or from login details,
 * and adds a lookup by ProfileRef.
 */
using DatabaseInterface.SQLDatabase;
using System.Data.SqlServerCe;
using System.Linq;

namespace DatabaseInterface.Model
{
    public class UserLoginModel : DatabaseModel<UserLoginDetail>
    {
        public UserLoginModel(IDatabaseContext db) : base("NNLogin", db) { }
        public UserLoginModel(ILoginDetail login) : this(new SQLContext(login)) { }

        public UserLoginDetail GetItem(string profileRef)
        {
            // Returns the first row with that exact ProfileRef, or null when none matches.
            return Data.FirstOrDefault(x => x.ProfileRef == profileRef);
        }
        public override int SetItem(UserLoginDetail value)
        {
            return base.SetItem(value);
        }
        protected override bool CreateTable()
        {
            return base.CreateTable();
        }
    }
}
