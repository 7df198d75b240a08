/*
 * Stores DefaultLogin rows in the DatabaseList table through a SQLContext opened with the supplied
 * login.
 */
using DatabaseInterface.SQLDatabase;


namespace DatabaseInterface.Default
{
    public sealed class DefaultLoginModel:DatabaseModel<DefaultLogin>
    {
        public const string TABLENAME = "DatabaseList";


        public DefaultLoginModel(SQLDatabase.ILoginDetail login):base(TABLENAME, new SQLContext(login))
        {     
        }

        protected override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Creates the database first when it is missing, because the table cannot be made without
        /// it.
        /// </summary>
        protected override bool CreateTable()
        {
            if (!DB.Exist)
                DB.CreateDatabase();
            return base.CreateTable();
        }
    }
}
