using SyvaBex.Common.DataAccess;

namespace SyvaBex.Common {
   /// <summary>
   /// Base class for any data object handled by a <see cref="DbDataObjectManager<T>"/>.
   /// </summary>
   public abstract class DbDataObject : DataObject {

      #region Public Methods

      /// <summary>
      /// Used by the data object managers to create a 
      /// data object from a database.
      /// </summary>
      public abstract void FromDbReader(DbReader dbr);

      /// <summary>
      /// The string representation shold be the dispaly name
      /// to be used in user interfaces.
      /// </summary>
      /// <returns></returns>
      public override string ToString() {
         // List controls show an object through ToString, so this returns the display name.
         return this.DisplayName;
      }

      #endregion

      #region Public Properties

      public override int ObjectID {
         get {
            // A database id of 0 means there is no database id, so the base class id is used
            // instead.
            if (this.DbDataObjectID == 0) {
               return base.ObjectID;
            }
            return this.DbDataObjectID;
         }
      }

      /// <summary>
      /// Property used to implement <see cref="Common.DBDataObjectManager<T>"/>.
      /// </summary>
      public abstract int DbDataObjectID { get; }

      /// <summary>
      /// The string to show to the user for any user interface.
      /// </summary>
      public abstract string DisplayName { get; }

      #endregion
   }
}
