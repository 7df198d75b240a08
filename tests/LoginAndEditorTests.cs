/*
 * Covers login and the database editor. A login row saved as the default becomes the single stored
 * connection, and a user table is created and edited on it. MadresahDatabaseFactory.Login then
 * opens that connection with DatabaseFactory.SelectedUser already set, and the test checks the
 * role the rest of the program reads. The editor tests run SQL typed into a table's box, copy
 * checked tables into a second compact database, and look at an editor built with no database.
 */
using System.IO;
using System.Linq;
using DatabaseInterface;
using DatabaseInterface.Default;
using DatabaseInterface.Model;
using DatabaseInterface.UIControls;
using DatabaseInterface.Views;
using SelnoNor;
using Xunit;

namespace Tests
{
    /// <summary>The login path behind the application key, the settings list and the database editor.</summary>
    public class LoginAndEditorTests
    {
        [Fact]
        public void AStoredUserOpensTheSchoolWithTheRoleTheRibbonReads()
        {
            // Marking the row selected and saving it through DefaultModel is what makes it the
            // only entry of DefaultLoginList, with the same DataSource, and it makes the default
            // database file exist on disk.
            var login = School.LoginRow(School.Local);
            login.IsSelected = true;
            DatabaseLinks.Content.DefaultModel.SetItem(login);
            var settings = DatabaseLinks.Content.DefaultLoginList.Single();
            Assert.True(File.Exists(DatabaseLinks.Content.DefaultDatabase));
            Assert.Equal(login.DataSource, settings.DataSource);

            // The constructor creates the database file or schema for these settings, and the
            // object is then dropped. The UserLoginModel on the next line needs the tables to
            // exist first.
            new SQLContextCreator(settings);
            var users = new UserLoginModel(settings);
            users.SetItem(new UserLoginDetail { Username = "admin", Password = "secret", AppCode = "Administrator" });
            // Both sides are trimmed before comparing, so padding on stored strings cannot stop a
            // match. The same user with a wrong password must match nothing.
            var user = users.GetItems().FirstOrDefault(x => x.Username.Trim() == "admin" && x.Password.Trim() == "secret");
            Assert.Null(users.GetItems().FirstOrDefault(x => x.Username == "admin" && x.Password == "wrong"));

            // Saving the user object that was read back, with its ID, changes the existing row and
            // does not add a second one.
            user.Password = "changed";
            users.SetItem(user);
            var other = new UserLoginDetail { Username = "teacher", Password = "pw", AppCode = "Teacher" };
            users.SetItem(other);
            // The second user is saved and then deleted by the ID SetItem gave it. A fresh model
            // therefore reads exactly one row: the first user with the changed password.
            users.DeleteItem(other.ID);
            Assert.Equal("changed", new UserLoginModel(settings).GetItems().Single().Password);

            // The user is chosen before Login. The assertions then show Login keeps that user and
            // its AppCode, stores the settings object itself as UserLogin, and leaves the user
            // login model holding one row.
            DatabaseFactory.SelectedUser = user;
            MadresahDatabaseFactory.Login(settings);
            Assert.Equal("Administrator", DatabaseFactory.SelectedUser.AppCode);
            Assert.Same(settings, MadresahDatabaseFactory.UserLogin);
            Assert.Single(DatabaseFactory.Model<UserLoginModel>().Data);
        }

        /// <summary>
        /// Exists only to run CreateDatabase on a new SQLContext from a constructor call.
        /// </summary>
        class SQLContextCreator
        {
            public SQLContextCreator(DefaultLogin login) => new DatabaseInterface.SQLDatabase.SQLContext(login).CreateDatabase();
        }

        /// <summary>
        /// Runs once for each back end named in TableModelTests.BackEnds.
        /// </summary>
        [Theory, MemberData(nameof(TableModelTests.BackEnds), MemberType = typeof(TableModelTests))]
        public void AWrongPasswordFailsToOpen(string backEnd)
        {
            var login = School.Open(backEnd);
            login.Password = "wrong";
            // With a wrong password the context reports the database as absent, and Login throws.
            Assert.False(new DatabaseInterface.SQLDatabase.SQLContext(login).Exist);
            Assert.ThrowsAny<System.Exception>(() => MadresahDatabaseFactory.Login(login));
        }

        [Fact]
        public void TheSqlBoxShowsRowsOrTheErrorAndTablesCopyBetweenDatabases()
        {
            var from = School.Open(School.Local);
            DatabaseFactory.Model<SelnoNor.Rooms.RoomLocations>().SetItem(new SelnoNor.Rooms.RoomLocation { RoomRef = "R1", RoomName = "Hall" });
            var editor = new DatabaseCtrlModel(new DataTableModel(from));
            var rooms = editor.TableList.Single(x => x.TableName == "RoomLocations");
            // Setting SQLMessage runs it as a query and fills TableView. After a failing query,
            // the last line of the message holds the error, which names the unknown column.
            rooms.SQLMessage = "SELECT RoomName FROM RoomLocations";
            Assert.Equal("Hall", ((System.Data.DataView)rooms.TableView)[0]["RoomName"]);
            rooms.SQLMessage = "SELECT Nothing FROM RoomLocations";
            Assert.Contains("Nothing", rooms.SQLMessage.Split('\n').Last());

            // A file named without ".sdf" gets it, and is made once.
            var to = School.LoginRow(School.Local);
            // Passing null to ChangeExtension drops the ".sdf" extension from the path.
            to.DataSource = Path.ChangeExtension(to.DataSource, null);
            new DatabaseInterface.SQLDatabase.SQLContext(to).CreateDatabase();
            new DatabaseInterface.SQLDatabase.SQLContext(to).CreateDatabase();
            var copy = new CopyDataTableViewModel
            {
                FromItem = new TabViewModel { DatabaseContext = editor },
                ToItem = new TabViewModel { DatabaseContext = new DatabaseCtrlModel(new DataTableModel(to)) },
            };
            // Only checked tables are copied. CopyExecute reads from FromItem's editor and writes
            // into ToItem's database.
            rooms.IsChecked = true;
            copy.CopyExecute(null);
            var copied = new DataTableModel(to).DB.ExecuteSQL("SELECT RoomName FROM RoomLocations");
            Assert.Equal("Hall", copied.Rows.Cast<System.Data.DataRow>().Single()["RoomName"]);
            // The target's table list must not contain UserLogins after the copy.
            Assert.DoesNotContain("UserLogins", new DataTableModel(to).TableList);

            // An editor made without a database has an empty table list to check.
            Assert.Empty(new DatabaseCtrlModel { IsAllSelected = true }.TableList);
        }
    }
}
