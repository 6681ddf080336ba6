/*
 * Holds one user account row and its permission flags, filled from a DbReader by FromDbReader. The
 * rights integer is a bit set of UserRights values. IsAllowed tests bits, Enable sets or clears
 * them, and the Can* and Disabled properties are views over those bits. Admin works as an override
 * in every Can* getter and in CheckRights, which the data object manager's CheckRights calls
 * before an insert, update or delete.
 */
using System;
using System.Text;
using System.Xml;

using SyvaBex.Common.DataAccess;

namespace SyvaBex.Common.Security {
   public class User : DbDataObject {
      private int           userID;
      private string        userName = "";
      private string        password = "";
      private string        fullName = "";
      private string        key1 = "";
      private string        key2 = "";
      private string        email = "";
      /// <summary>
      /// Starts with only bit value 1 set, until FromDbReader or a setter changes it.
      /// </summary>
      private int           rights = 1;

      private string        phoneNumber = "";
      private string        department = "";
      private string        description = "";
      
      private UserManager   userManager;

      public User() {
      }

      public User(UserManager userManager) : this() {
         this.userManager = userManager;
      }

      /// <summary>
      /// Copies field by field, and the UserManager reference is shared with the source user.
      /// </summary>
      public User(User user) {
         this.userID = user.userID;
         this.userName = user.userName;
         this.fullName = user.fullName;
         this.key1 = user.key1;
         this.key2 = user.key2;
         this.email = user.email;
         this.password = user.password;

         this.phoneNumber = user.phoneNumber;
         this.department = user.department;
         this.description = user.description;

         this.rights = user.rights;
         this.userManager = user.userManager;

      }

      #region Class User Members

      public int UserID {
         get { return userID; }
         // Assigns only while the ID is still 0, so setting 5 and then 7 leaves 5. FromDbReader
         // writes the field directly and is not bound by this rule.
         set { if (userID == 0) userID = value; }
      }

      public string UserName {
         get { return userName; }
         set { userName = value; }
      }

      public string FullName {
         get { return fullName; }
         set { fullName = value; }
      }

      public string Key1 {
         get { return key1; }
         set { key1 = value; }
      }

      public string Key2 {
         get { return key2; }
         set { key2 = value; }
      }

      public string Email {
         get { return email; }
         set { email = value; }
      }

      public string Password {
         get { return password; }
         set { password = value; }
      }

      public bool IsAdmin {
         get { return IsAllowed(UserRights.Admin); }
         set { Enable(UserRights.Admin, value);
               if (value) Enable(UserRights.None, false);
         }
      }

      public bool CanConnect {
         get { return IsAdmin || IsAllowed(UserRights.Connect); }
         // Clearing Connect also sets Disabled, which clears the same bit again; setting it to
         // true leaves the other bits alone.
         set { Enable(UserRights.Connect, value); if (value == false) this.Disabled = true;}
      }

      public bool CanInsert {
         get { return IsAdmin || IsAllowed(UserRights.Insert); }
         set { Enable(UserRights.Insert, value); }
      }

      public bool CanUpdate {
         get { return IsAdmin || IsAllowed(UserRights.Update); }
         set { Enable(UserRights.Update, value); }
      }

      public bool CanDelete {
         get { return IsAdmin || IsAllowed(UserRights.Delete); }
         set { Enable(UserRights.Delete, value); }
      }

      public bool Disabled {
         // Checks only the Connect bit, with no Admin override, so an admin whose Connect bit is
         // clear reports Disabled while CanConnect stays true.
         get { return !IsAllowed(UserRights.Connect); }
         set { Enable(UserRights.Connect, !value); }
      }

      public UserManager UserManager {
         get { return this.userManager; }
         set { this.userManager = value; }
      }

      public int Flags {
         get { return this.rights; }
         protected set { this.rights = value; }
      }

      #endregion

      public bool CheckRights(UserRights r) {
         return IsAdmin || IsAllowed(r);
      }
      
      public override string DisplayName {
         get {
            string name = "";
            // A full name of only whitespace falls back to the bare user name; otherwise the form
            // is FullName(UserName), for example "Sales Desk(sales)".
            if (this.fullName.Trim() != "") {
               name = string.Format("{0}({1})", this.fullName, this.userName);
            }
            else {
               name = this.userName;
            }
            return name;
         }
      }

      public override int DbDataObjectID {
         get { return userID; }
      }

      public string PhoneNumber {
         get { return phoneNumber; }
         set { phoneNumber = value; }
      }

      public string Department {
         get { return department; }
         set { department = value; }
      }

      public string Description {
         get { return description; }
         set { description = value; }
      }
      #region Overridden Methods

      public override void FromDbReader(DbReader dbr) {
         this.userID = dbr.GetInt32("UserID");
         this.userName = dbr.GetString("UserName");
         this.password = dbr.GetString("Password");
         this.fullName = dbr.GetString("FullName");
         this.key1 = dbr.GetString("Key1");
         this.email = dbr.GetString("Email");
         // A NULL Rights column gives 0, which clears every flag. NULL text columns become ""
         // through the DbReader defaults, so Trim in DisplayName never sees null.
         this.rights = dbr.GetInt32("Rights");

         this.phoneNumber = dbr.GetString("PhoneNumber");
         this.department = dbr.GetString("Department");
         this.description = dbr.GetString("Description");

         this.key2 = dbr.GetString("Key2");
      }

      public override void ReadFromXml(System.Xml.XmlElement e) {
         throw new Exception("The method or operation is not implemented.");
      }

      public override void WriteToXml(System.Xml.XmlWriter writer, bool writeElement) {
         throw new Exception("The method or operation is not implemented.");
      }
      #endregion

      private bool IsAllowed(UserRights r) {
         UserRights rs = (UserRights)this.rights;
         // Every bit of r must be set: if r combines two flags and only one is present, this
         // returns false.
         return (rs & r) == r;
      }

      private void Enable(UserRights r, bool enable) {
         UserRights ur = (UserRights)this.rights;
         if (enable) {
            // For example, rights 1 with a flag whose bit is 2 enabled becomes 3, and disabling
            // that flag masks it back to 1.
            ur = ur | r;
         }
         else {
            ur = ur & ~r;
         }
         this.rights = (int)ur;
      }

   }
}
