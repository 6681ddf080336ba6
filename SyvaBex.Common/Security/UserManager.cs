/*
 * Stores and looks up user accounts in a Users table through DbDataObjectManager, giving SQL text
 * from resources and the parameters for each operation, and tracks the one logged-on user. Install
 * creates the table or adds missing columns, which are the same columns IsInstalled checks.
 * InitSecurity creates an Admin account when none exists. Logon sets currentUser, ChangePassword
 * edits that user and Logoff clears it. Insert, Update and Delete each call
 * CheckRights(UserRights.Admin) before the base operation.
 */
using System;
using System.Data;
using System.IO;
using System.Data.Common;
using System.Data.SqlClient;
using SyvaBex.Common.DataAccess;
using SyvaBex.Common.Properties;
using System.Security.Cryptography;

namespace SyvaBex.Common.Security
{
	public class UserManager : DbDataObjectManager<User>
	{
		/// <summary>
		/// The logged-on user, or null; set by Logon, briefly by InitSecurity, and cleared by
		/// Logoff or a failed logon.
		/// </summary>
		private User currentUser;

		protected override DbParam[] GetDbParamsFor(User dataObject, DbOperation operation)
		{
			switch(operation)
			{
				case DbOperation.Select:
					return new DbParam[0];

				case DbOperation.Insert:
					// A new key is taken and stored on the object before the parameters are built,
					// so the caller's object holds its UserID after Insert.
					dataObject.UserID = this.GetNextKey();
					// @Rights is filled from Flags, here and in Update.
					return new DbParam[] {
						new DbParam("@UserID", dataObject.UserID), 
						new DbParam("@UserName", dataObject.UserName), 
						new DbParam("@Password", dataObject.Password), 
						new DbParam("@FullName", dataObject.FullName), 
						new DbParam("@Key1", dataObject.Key1), 
						new DbParam("@Email", dataObject.Email), 
						new DbParam("@Rights", dataObject.Flags), 
						new DbParam("@PhoneNumber", dataObject.PhoneNumber), 
						new DbParam("@Department", dataObject.Department), 
						new DbParam("@Description", dataObject.Description), 
						new DbParam("@Key2", dataObject.Key2) 
						};

				case DbOperation.Update:
					// Update sends every column plus UserID, which identifies the row to change.
					return new DbParam[] {
						new DbParam("@UserName", dataObject.UserName), 
						new DbParam("@Password", dataObject.Password), 
						new DbParam("@FullName", dataObject.FullName), 
						new DbParam("@Key1", dataObject.Key1), 
						new DbParam("@Email", dataObject.Email), 
						new DbParam("@Rights", dataObject.Flags), 
						new DbParam("@PhoneNumber", dataObject.PhoneNumber), 
						new DbParam("@Department", dataObject.Department), 
						new DbParam("@Description", dataObject.Description), 
						new DbParam("@Key2", dataObject.Key2), 
						new DbParam("@UserID", dataObject.UserID) 
						};

				case DbOperation.Delete:
					return new DbParam[] {
						new DbParam("@UserID", dataObject.UserID)
						};

				default:
					return new DbParam[0];
			}
		}

		/// <summary>
		/// Every operation runs as plain SQL text, with no stored procedures.
		/// </summary>
		protected override CommandType GetCommandTypeFor(DbOperation operation)
		{
			return CommandType.Text;
		}

		protected override void Install()
		{
            using (DbExecute dbExecute = this.ConnectionManager.CreateDbExecute())
            {
                try
                {
                    // All schema changes share one transaction, so a failure in any batch rolls
                    // back the whole install or upgrade.
                    dbExecute.BeginTransaction();

                    InformationSchemaTable ist = this.ConnectionManager.InformationSchema.GetTable("Users");
                    // A missing table is created from the install script, and an existing one is
                    // only upgraded.
                    if (ist == null)
                        dbExecute.ExecuteBatch(Resources.sql_users_install);
                    else
                    {
                        // PhoneNumber alone decides whether PhoneNumber, Department and
                        // Description are added; each new column defaults to an empty string so
                        // existing rows satisfy not null.
                        if (!ist.IsColumnExists("PhoneNumber"))
                        {
                            dbExecute.ExecuteBatch("alter table Users add PhoneNumber nvarchar(256) not null default ''");
                            dbExecute.ExecuteBatch("alter table Users add Department nvarchar(256) not null default ''");
                            dbExecute.ExecuteBatch("alter table Users add Description nvarchar(256) not null default ''");
                        }
                        if (!ist.IsColumnExists("Key2"))
                        {
                            dbExecute.ExecuteBatch("alter table Users add Key2 nvarchar(256) not null default ''");
                        }
                    }

                    dbExecute.CommitTransaction();
                }
                catch
                {
                    // The error is not rethrown, so Install returns normally after a rollback.
                    dbExecute.RollbackTransaction();
                }
                finally
                {
                    dbExecute.EndTransaction();
                }
            }
		}
        
		protected override string SelectFilter
		{
			get { return ""; }
		}
		protected override string SelectCommand
		{
			get { return Resources.sql_users_select; }
		}
		protected override string InsertCommand
		{
			get { return Resources.sql_users_insert; }
		}
		protected override string UpdateCommand
		{
			get { return Resources.sql_users_update; }
		}
		protected override string DeleteCommand
		{
            get { return Resources.sql_users_delete; }
		}
        protected override bool IsInstalled
        {
            get 
            { 
                // True only when the table exists and has both PhoneNumber and Key2, so an older
                // table without them counts as not installed.
                return this.ConnectionManager.InformationSchema.IsTableExists("Users") && 
                    this.ConnectionManager.InformationSchema.GetTable("Users").IsColumnExists("PhoneNumber") &&
                    this.ConnectionManager.InformationSchema.GetTable("Users").IsColumnExists("Key2");
            }
        }
        
        public override string PrimaryKeyColumn
		{
			get { return "UserID"; }
		}

        public override void InitDataObject(User dataObject)
        {
            // Objects handled by this manager get a back reference to it.
            dataObject.UserManager = this;
        }

        public override void Insert(User dataObject)
        {
            this.CheckRights(UserRights.Admin);

            base.Insert(dataObject);
            dataObject.UserManager = this;
        }

        public override void Update(User dataObject)
        {
            this.CheckRights(UserRights.Admin);

            base.Update(dataObject);
            dataObject.UserManager = this;
        }

        public override void Delete(User dataObject)
        {
            this.CheckRights(UserRights.Admin);

            // The name is lowercased before the comparison, so Admin, ADMIN and admin are all
            // refused.
            if (dataObject.UserName.ToLower() == "admin")
                throw new Exception("The Admin user cannot be deleted");

            base.Delete(dataObject);
        }

        public override bool Validate(User dataObject, bool update, out string errorOrWarningMessage)
        {
            errorOrWarningMessage = "";
            // The lookup runs before the empty-name check. A user found with the same name is a
            // conflict, unless this is an update and the found user is the same record.
            User user = this.GetUserByName(dataObject.UserName);
            if (dataObject.UserName == "")
            {
                errorOrWarningMessage = "Please type in a user name";
                return false;
            }
                
            // Example: updating user 5 to a name held by user 7 fails, while saving user 5 under
            // its own name finds user 5 and passes.
            if (((!update) && (user != null)) || (update && (user != null) && (user.UserID != dataObject.UserID)))
            {
                errorOrWarningMessage = "A user with the specified name already exists";
                return false;
            }
            // An empty Key1 still validates, with the message returned as a warning alongside
            // true.
            if(dataObject.Key1 == "")
                errorOrWarningMessage = "You leaved the key field empty. Do you want to continue?";
            return true;
        }

        public override DataObjectView View
        {
            get 
            {
                return new DataObjectView(
                    new DataObjectViewColumn[] { 
                        new DataObjectViewColumn("UserName", "User Name"), 
                        new DataObjectViewColumn("FullName", "Full Name"), 
                        new DataObjectViewColumn("Email", "Email")
                        },
                    true);
            }
        }

        internal UserManager(DbConnectionManager dbConnectionManager)
            : base(dbConnectionManager)
        {
        }

        internal void InitSecurity()
        {
            // SuspendCheckRights and ResumeCheckRights are paired in try/finally so the resume
            // runs on every exit path.
            SuspendCheckRights();
            try
            {
                User admin = this.GetUserByName("Admin");
                if (admin == null)
                {
                    admin = this.Create();
                    admin.IsAdmin = true;
                    admin.Password = "admin"; 
                    admin.UserName = "Admin";
                    admin.FullName = "ERP System Administrator"; 
                    // The new admin is current only while it is inserted. The inner finally clears
                    // it even if Insert throws, so no user is left logged on.
                    this.currentUser = admin;
                    try
                    {
                        this.Insert(admin);
                    }
                    finally
                    {
                        this.currentUser = null;
                    }
                }
            }
            finally
            {
                ResumeCheckRights();
            }
        }



        public User GetUserByID(int userID)
        {
            return this.FindFirst(new string[] { "UserID" }, new object[] { userID }, false, true, true);
        }


        public User GetUserByName(string userName)
        {
            return this.FindFirst(new string[] { "UserName" }, new object[] { userName }, false, true, true);
        }

        public User GetUserByKey1(string key1)
        {
            return this.FindFirst(new string[] { "Key1" }, new object[] { key1 }, false, true, true);
        }

        public virtual User Logon(string userName, string password)
        {
            SuspendCheckRights();
            try
            {
                // The query matches on both name and password.
                this.currentUser = this.FindFirst(new string[] { "UserName", "Password" }, new object[] { userName, password }, false, true, true);

                // If FindFirst gave null, reading Password throws and the catch returns null. This
                // check compares ordinally, so case must match exactly.
                if (currentUser.Password != password)
                    this.currentUser = null;

                // If the password check has just cleared currentUser, this line throws instead,
                // and the catch again leaves currentUser null.
                if (!currentUser.CanConnect)
                    this.currentUser = null;
                
                return this.currentUser;
            }
            catch
            {
                this.currentUser = null;
                return null;
            }
            finally
            {
                ResumeCheckRights();
            }
        }

        public virtual void Logoff()
        {
            this.currentUser = null;
        }


        public virtual bool ChangePassword(string oldPassword, string newPassword)
        {
            SuspendCheckRights();
            try
            {
                // Only the logged-on user's password can change, and only when oldPassword matches
                // exactly.
                if (this.currentUser == null)
                    return false;

                if (oldPassword != this.currentUser.Password)
                    return false;

                string oldVal = this.currentUser.Password;

                // The new value is set first because Update saves currentUser. If Update throws,
                // the old value is put back so the object matches the stored row.
                this.currentUser.Password = newPassword;
                try
                {
                    this.Update(this.currentUser);
                    return true;
                }
                catch
                {
                    this.currentUser.Password = oldVal;
                    return false;
                }
            }
            finally
            {
                ResumeCheckRights();
            }
        }

        public virtual User CurrentUser
        {
            get { return this.currentUser; }
        }
    }
}
