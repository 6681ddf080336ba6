using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;

using SyvaBex.Common.DataAccess;
using SyvaBex.Common.Security;
using SyvaBex.Common.Properties;

namespace SyvaBex.Common {
   /// <summary>
   /// Base class for a <see cref="T:SyvaBex.Common.DbDataObject"/> manager.
   /// </summary>
   /// <typeparam name="T">
   /// The type of the data object to manage; it must be
   /// derived from <see cref="T:SyvaBex.Common.DbDataObject"/>.
   /// </typeparam>
   [DataObject]
   public abstract class DbDataObjectManager<T> : MarshalByRefObject
           , IDbDataObjectManager<T>
           where T : DbDataObject, new() {
      #region Private Fields

      private string bindingFilter = "";
      private event EventHandler<DbDataObjectManagerEventArgs<T>> dbDataObjectManagerEvent;

      private DbConnectionManager dbConnectionManager;
      private int checkRights = 0;

      #endregion

      #region Constructors

      public DbDataObjectManager(DbConnectionManager dbConnectionManager) {
         this.dbConnectionManager = dbConnectionManager;
         if (!IsInstalled)
            Install();
      }

      #endregion

      #region Protected Methods

      protected virtual void OnDbDataObjectManagerEvent(DbDataObjectManagerEventArgs<T> e) {
         if (dbDataObjectManagerEvent != null) {
            dbDataObjectManagerEvent(this, e);
         }
      }

      /// <summary>
      /// Inherited class must implement this method because it 
      /// containes all the database implemenetation stuff that's
      /// we don't want here.
      /// </summary>
      /// <param name="dataObject">The data object to get the <see cref="T:SyvaBex.Common.DataAccess.DbParam"/> from.</param>
      /// <param name="operation">The operation for which the parameters are requested.</param>
      /// <returns></returns>
      protected abstract DbParam[] GetDbParamsFor(T dataObject, DbOperation operation);

      protected abstract CommandType GetCommandTypeFor(DbOperation operation);

      /// <summary>
      /// Installs the required server-side database elements.
      /// </summary>
      protected abstract void Install();

      #endregion

      #region Abstract Properties

      protected abstract string SelectFilter { get; }

      /// <summary>
      /// The command to use (execute) to select data.
      /// </summary>
      protected abstract string SelectCommand { get; }

      /// <summary>
      /// The command to use (execute) to create new data.
      /// </summary>
      protected abstract string InsertCommand { get; }

      /// <summary>
      /// The command to use (execute) to update a data.
      /// </summary>
      protected abstract string UpdateCommand { get; }

      /// <summary>
      /// The command to use (execute) to delete a data.
      /// </summary>
      protected abstract string DeleteCommand { get; }

      /// <summary>
      /// A bool indicating if all objects are installed.
      /// </summary>
      protected abstract bool IsInstalled { get; }

      /// <summary>
      /// The column by which each data object is identified.
      /// </summary>
      public abstract string PrimaryKeyColumn { get; }

      #endregion

      protected internal void SuspendCheckRights() {
         Interlocked.Increment(ref checkRights);
      }

      protected internal void ResumeCheckRights() {
         Interlocked.Decrement(ref checkRights);
      }

      protected internal bool IsCheckRightsSuspended {
         get {
            return (checkRights > 0);
         }
      }
      

      #region IDBDataObjectManager Members

      /// <summary>
      /// An envet fired every time the DBDataObjectManager performs an
      /// action on a DataObject.
      /// </summary>
      public event EventHandler<DbDataObjectManagerEventArgs<T>> DbDataObjectManagerEvent {
         add { dbDataObjectManagerEvent += value; }
         remove { dbDataObjectManagerEvent -= value; }
      }

      public void ImpersonateLoggedOnUser() {
         this.ConnectionManager.ImpersonateLoggedOnUser();
      }

      public void Revert() {
         this.ConnectionManager.Revert();
      }

      /// <summary>
      /// The <see cref="T:DbConnectionManager"/> to use by this data object manager.
      /// </summary>
      public DbConnectionManager ConnectionManager {
         get { return this.dbConnectionManager; }
      }

      public DbKeyManager KeyManager {
         get { return this.ConnectionManager.KeyManager; }
      }

      /// <summary>
      /// Gets or sets a conditional string to attach to all WHERE clauses used to retrieve data.
      /// To reset the effect of the filter, set this string to the empty string.
      /// </summary>
      public string Filter {
         get {
            return this.bindingFilter;
         }
         set {
            this.bindingFilter = value;
         }
      }

      /// <summary>
      /// When implementing new data object managers, use this
      /// method to create new data objects.
      /// </summary>
      /// <returns>
      /// A new data object of type <see cref="T"/>.
      /// </returns>
      public virtual T Create() {
         T t = new T();
         InitDataObject(t);
         return t;
      }

      /// <summary>
      /// When implementing new data object managers, use this
      /// method to get new data ids.
      /// </summary>
      public int GetNextKey() {
         return this.KeyManager.GetNextKey();
      }

      /// <summary>
      /// Locks the specified object.
      /// </summary>
      public void LockObject(int objectID) {
         this.dbConnectionManager.LockedObjects.LockObject(objectID);
      }

      /// <summary>
      /// Unlocks the specified object.
      /// </summary>
      public void UnlockObject(int objectID) {
         this.dbConnectionManager.LockedObjects.UnlockObject(objectID);
      }

      /// <summary>
      /// Locks the specified object.
      /// </summary>
      public void Lock(T obj) {
         this.dbConnectionManager.LockedObjects.LockObject(obj.DbDataObjectID);
      }

      /// <summary>
      /// Unlocks the specified object.
      /// </summary>
      public void Unlock(T obj) {
         this.dbConnectionManager.LockedObjects.UnlockObject(obj.DbDataObjectID);
      }

      /// <summary>
      /// Checks if the specified object is locked.
      /// </summary>
      public bool IsLocked(T obj) {
         return this.dbConnectionManager.LockedObjects.IsLocked(obj.DbDataObjectID);
      }

      /// <summary>
      /// Checks if the specified object is locked by myself.
      /// </summary>
      public bool IsLockedByMe(T obj) {
         return this.dbConnectionManager.LockedObjects.IsLockedByMe(obj.DbDataObjectID);
      }

      /// <summary>
      /// Gets the select command used by this object manager.
      /// </summary>
      public string GetSelectCommand() {
         return this.SelectCommand;
      }
      /// <summary>
      /// Gets the select filter used by this object manager.
      /// </summary>
      public string GetSelectFilter() {
         return this.SelectFilter;
      }

      #endregion

      #region Public Methods

      public abstract void InitDataObject(T dataObject);

      /// <summary>
      /// Returns all avaliable data objects.
      /// </summary>
      /// <param name="consumeResultCallback">
      /// When implementing new data object managers, allows the user to acceppt or
      /// decline specific results without fully instantiating the <see cref="T"/>.
      /// </param>
      /// <returns>
      /// An array of all objects of type <see cref="T"/>.
      /// </returns>
      [DataObjectMethod(DataObjectMethodType.Select)]
      public virtual T[] Select(ConsumeResultCallback<T> consumeResultCallback) {
         try {
            OnDbDataObjectManagerEvent(new DbDataObjectManagerEventArgs<T>(DbDataObjectManagerEventType.Query,
               default(T)
               ));
            using (DbExecute db = this.ConnectionManager.CreateDbExecute()) {
               string cmd = this.SelectCommand;
               if (this.SelectFilter != "") {
                  cmd += " WHERE (" + this.SelectFilter + ")";
               }
               if (this.bindingFilter != "") {
                  if (this.SelectFilter != "") {
                     cmd += " AND (" + this.bindingFilter + ")";
                  }
                  else {
                     cmd += " WHERE (" + this.bindingFilter + ")";
                  }
               }
               using (DbReader dbr = db.ExecuteReader(cmd)) {
                  return this.ConsumeResult(dbr, consumeResultCallback);
               }
            }
         }
         finally {
            OnDbDataObjectManagerEvent(new DbDataObjectManagerEventArgs<T>(DbDataObjectManagerEventType.End,
               default(T)
               ));
         }
      }

      /// <summary>
      /// Returns all avaliable data objects.
      /// </summary>
      /// <param name="sql">
      /// An raw SQL used to retrieve data objects instances.
      /// </param>
      /// <param name="paramNames">
      /// A string array containing the parameter names to use in the query.
      /// </param>
      /// <param name="paramValues">
      /// An objet array containing the parameter values to use in the query.
      /// </param>
      /// <returns>
      /// An arely of all objects of type <see cref="T"/>.
      /// </returns>
      /// <remarks>
      /// This method performs raw SQL execution.
      /// </remarks>
      public virtual T[] SqlSelect(string sql, string[] paramNames, object[] paramValues) {
         try {
            OnDbDataObjectManagerEvent(new DbDataObjectManagerEventArgs<T>(DbDataObjectManagerEventType.Query,
               default(T)
               ));
            using (DbExecute db = this.ConnectionManager.CreateDbExecute()) {
               using (DbReader dbr = db.ExecuteReader(sql, CommandType.Text, paramNames, paramValues)) {
                  return this.ConsumeResult(dbr);
               }
            }
         }
         finally {
            OnDbDataObjectManagerEvent(new DbDataObjectManagerEventArgs<T>(DbDataObjectManagerEventType.End,
               default(T)
               ));
         }
      }

      /// <summary>
      /// Returns all avaliable data objects.
      /// </summary>
      /// <returns>
      /// An array of all objects of type <see cref="T"/>.
      /// </returns>
      public virtual T[] Select() {
         return this.Select(null);
      }

      /// <summary>
      /// Returns all objects that match the specified conditions.
      /// </summary>
      /// <param name="propNames">The names of the columns to search.</param>
      /// <param name="propValues">The values to search for.</param>
      /// <param name="like"><c>true</c> to use the "like" operator, <c>false</c> otherwise.</param>
      /// <param name="and"><c>true</c> to use the "and" operator, <c>false</c> to use the "or" operator.</param>
      /// <returns>An array of all found objects.</returns>
      public virtual T[] Find(string[] propNames, object[] propValues, bool like, bool and, bool suspendFilter, string additionalCondition, bool andAdditional, ConsumeResultCallback<T> consumeResultCallback) {
         return Find(propNames, propValues, like, and, suspendFilter, additionalCondition, andAdditional, consumeResultCallback, null);
      }

      public virtual T[] Find(string[] propNames, object[] propValues, bool like, bool and, bool suspendFilter, string additionalCondition, bool andAdditional, ConsumeResultCallback<T> consumeResultCallback, string newSelectCommand) {
         if ((propNames == null && propValues == null)
              || (propNames.Length == 0 && propValues.Length == 0))
         {
            if (additionalCondition == "") {
               return this.Select(consumeResultCallback);
            }
            propNames = new string[0];
            propValues = new object[0];
         }
         try {
            OnDbDataObjectManagerEvent(new DbDataObjectManagerEventArgs<T>(DbDataObjectManagerEventType.Query,
               default(T)
               ));
            String command;
            if (String.IsNullOrEmpty(newSelectCommand)) {
               command = this.SelectCommand;
            }
            else {
               command = newSelectCommand;
            }
            command += " WHERE (";
            if (!suspendFilter) {
               if (this.SelectFilter != "") {
                  command += "(" + this.SelectFilter + ") AND (";
               }
               if (this.bindingFilter != "") {
                  command += "(" + this.bindingFilter + ") AND (";
               }
            }
            string[] propParams = new string[propNames.Length];

            for (int i = 0; i < propNames.Length; i++) {
               string prmName = "@" + propNames[i];

               if (like && propValues[i] is string) {
                  command += "(" + propNames[i] + " like " + prmName + ")";
               }
               else {
                  command += "(" + propNames[i] + "=" + prmName + ")";
               }
               propParams[i] = prmName;

               if (i < propNames.Length - 1) {
                  command += and ? " AND " : " OR ";
               }
               if (like && propValues[i].GetType() == typeof(string)) {
                  propValues[i] = propValues[i].ToString().Replace("*", "%");
               }
            }

            if (!suspendFilter) {
               if (this.SelectFilter != "") {
                  command += ")";
               }
               if (this.bindingFilter != "") {
                  command += ")";
               }
            }
            if (propNames.Length == 0) {
               command = command.Replace(" AND ()", "");
            }

            if (!command.EndsWith("(")) {
               command += ")";
            }
            else {
               command = command.TrimEnd(new char[] { '(' });
            }
            if (additionalCondition != "") {
               if (command.EndsWith(")")) {
                  command += (andAdditional) ? " AND (" + additionalCondition + ")" : " OR (" + additionalCondition + ")";
               }
               else {
                  command += additionalCondition;
               }
            }
            using (DbExecute db = this.ConnectionManager.CreateDbExecute()) {
               using (DbReader dbr = db.ExecuteReader(command, propParams, propValues)) {
                  return ConsumeResult(dbr, consumeResultCallback);
               }
            }
         }
         finally {
            OnDbDataObjectManagerEvent(new DbDataObjectManagerEventArgs<T>(DbDataObjectManagerEventType.End,
               default(T)
               ));
         }
      }

      public virtual T[] Find(string[] propNames, object[] propValues, bool like, bool and, bool suspendFilter) {
         return Find(propNames, propValues, like, and, suspendFilter, "", false, null);
      }

      public virtual T FindFirst(string[] propNames, object[] propValues, bool like, bool and, bool suspendFilter) {
         T[] result = this.Find(propNames, propValues, like, and, suspendFilter);
         if (result.Length > 0) {
            return result[0];
         }
         return null;
      }

      /// <summary>
      /// Creates a data object.
      /// </summary>
      /// <param name="dataObject">The data object to create.</param>
      public virtual void Insert(T dataObject) {
         this.ExecuteDbOperation(this.InsertCommand, DbOperation.Insert, dataObject);
      }

      /// <summary>
      /// Updates a specified data object.
      /// </summary>
      /// <param name="dataObject">The data object to update.</param>
      public virtual void Update(T dataObject) {
         this.ExecuteDbOperation(this.UpdateCommand, DbOperation.Update, dataObject);
      }

      /// <summary>
      /// Deletes the specified data object.
      /// </summary>
      /// <param name="dataObject">The data object to delete.</param>
      public virtual void Delete(T dataObject) {
         this.ExecuteDbOperation(this.DeleteCommand, DbOperation.Delete, dataObject);
      }

      /// <summary>
      /// Returns the calculated aggregate view of all avaliable objects.
      /// </summary>
      public virtual DataObjectView View {
         get {
            return null;
         }
      }

      /// <summary>
      /// This method provides additional data validation before the data object get saved
      /// in the database.
      /// </summary>
      /// <param name="dataObject">The object to validate.</param>
      /// <returns>
      /// Eventual error messages.
      /// </returns>
      public virtual bool Validate(T dataObject, bool update, out string errorOrWarningMessage) {
         errorOrWarningMessage = "";
         return true;
      }

      /// <summary>
      /// Update the object from the database.
      /// </summary>
      /// <param name="dataObject"></param>
      public virtual void Refresh(T dataObject) {
         using (DbExecute db = this.ConnectionManager.CreateDbExecute()) {
            string command = string.Format("{0} where {1}={2}",
                                             this.SelectCommand,
                                             this.PrimaryKeyColumn,
                                             dataObject.DbDataObjectID);

            using (DbReader dbr = db.ExecuteReader(command)) {
               if (dbr.Read()) {
                  dataObject.FromDbReader(dbr);
               }
            }
         }
      }

      /// <summary>
      /// Returns all avaliable data objects with the specified ID.
      /// </summary>
      /// <returns>
      /// The data object with the specified ID or <c>null</c>.
      /// </returns>
      public virtual T GetObjectByID(int dbDataObjectID) {
         return this.FindFirst(new string[] { this.PrimaryKeyColumn }
                                 , new object[] { dbDataObjectID }
                                 , false
                                 , true
                                 , true);
      }

      public virtual DataTable ToDataTable() {
         return DataTransformation.Transform<T>(this.Select());
      }

      #endregion

      #region Protected Methods

      protected T[] ConsumeResult(DbReader dbr, ConsumeResultCallback<T> consumeResultCallback) {
         List<T> result = new List<T>();

         while (dbr.Read()) {
            T dataObject = new T();
            DbDataObjectManagerEventArgs<T> eArgs = new DbDataObjectManagerEventArgs<T>(DbDataObjectManagerEventType.InitDbDataObject, dataObject);
            
            OnDbDataObjectManagerEvent(eArgs);
            if (eArgs.Cancel) {
               break;
            }
            this.InitDataObject(dataObject);

            eArgs.Type = DbDataObjectManagerEventType.Reading;
            OnDbDataObjectManagerEvent(eArgs);
            if (eArgs.Cancel) {
               break;
            }
            dataObject.FromDbReader(dbr);
            if (consumeResultCallback != null) {
               if (consumeResultCallback(dataObject)) {
                  result.Add(dataObject);
                  eArgs.Type = DbDataObjectManagerEventType.Retrieved;
                  OnDbDataObjectManagerEvent(eArgs);
                  if (eArgs.Cancel) {
                     break;
                  }
               }
            }
            else {
               result.Add(dataObject);
               eArgs.Type = DbDataObjectManagerEventType.Retrieved;
               OnDbDataObjectManagerEvent(eArgs);
               if (eArgs.Cancel) {
                  break;
               }
            }
         }
         return result.ToArray();
      }

      protected T[] ConsumeResult(DbReader dbr) {
         return this.ConsumeResult(dbr, null);
      }

      protected void ExecuteDbOperation(string command, DbOperation operation, T dataObject) {
         using (DbExecute db = this.ConnectionManager.CreateDbExecute()) {
            switch (operation) {
               case DbOperation.Insert :
                  CheckRights(UserRights.Insert);
                  break;
               case DbOperation.Update:
                  CheckRights(UserRights.Update);
                  break;
               case DbOperation.Delete:
                  CheckRights(UserRights.Delete);
                  break;
               case DbOperation.Select:
                  CheckRights(UserRights.Connect);
                  break;
            }

            DbParam[] dbParams = this.GetDbParamsFor(dataObject, operation);
            string[] paramNames = new string[dbParams.Length];
            object[] paramValues = new object[dbParams.Length];

            int i = 0;
            foreach (DbParam p in dbParams) {
               paramNames[i] = p.Name;
               paramValues[i] = p.Value;
               i++;
            }
            db.ExecuteNonQuery(command, this.GetCommandTypeFor(operation), paramNames, paramValues);
         }
      }

      protected void CheckRights(UserRights r) {
         if (this.checkRights > 0)
            return;

         if (this.ConnectionManager.IsImpersonated)
            return;

         if (this.ConnectionManager.CurrentUser == null
            || !this.ConnectionManager.CurrentUser.CheckRights(r)) {
            throw new Exception(Resources.strSecurityException);
         }
      }

      #endregion
   }
}
