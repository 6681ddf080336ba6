/*
 * Wraps an ADO.NET DbDataReader so callers read columns by name and get a default of their choice
 * when the value is DBNull. Each typed getter finds the column with GetOrdinal, tests IsDBNull,
 * and then calls the provider's typed accessor. Two flags can switch the Int32 and String getters
 * to a looser conversion of the raw value. Callers advance with Read or NextResult before reading,
 * and Close or Dispose release the underlying reader.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;

using SyvaBex.Common.DataAccess;

namespace SyvaBex.Common.DataAccess {

   public class DbReader : IDisposable {
      private DbDataReader dbr = null;
      /// <summary>
      /// When true, GetInt32 converts whatever value the column holds instead of needing an Int32
      /// column; the string flag makes GetString use ToString the same way.
      /// </summary>
      private bool forceInt32Conversion = false;
      private bool forceStringConversion = false;

      internal DbReader(DbDataReader dbr) {
         if (dbr == null) {
            throw new ArgumentNullException("dbr");
         }
         this.dbr = dbr;
      }

      /// <summary>
      /// Errors from closing are swallowed, so Close can be called again on a reader that is
      /// already closed.
      /// </summary>
      public void Close() {
         try {
            dbr.Close();
         }
         catch { }
      }

      public bool Read() {
         return dbr.Read();
      }

      public bool NextResult() {
         return dbr.NextResult();
      }

      public int GetInt32(string columnName, int defaultValue) {
         // GetOrdinal throws when the name is absent, so the default covers a NULL value but not a
         // missing column.
         int i = dbr.GetOrdinal(columnName);
         if (dbr.IsDBNull(i)) {
            return defaultValue;
         }
         if (this.forceInt32Conversion) {
            // Convert.ToInt32 rounds a fraction to the nearest even integer, so 2.5 gives 2 and
            // 3.5 gives 4, and it throws OverflowException outside the Int32 range.
            return Convert.ToInt32(dbr.GetValue(i));
         }
         return dbr.GetInt32(i);
      }

      public int GetInt32(string columnName) {
         return GetInt32(columnName, 0);
      }

      public long GetInt64(string columnName, long defaultValue) {
         int i = dbr.GetOrdinal(columnName);
         if (dbr.IsDBNull(i)) {
            return defaultValue;
         }
         return dbr.GetInt64(i);
      }

      public long GetInt64(string columnName) {
         return GetInt64(columnName, 0);
      }

      public DateTime GetDateTime(string columnName, DateTime defaultValue) {
         int i = dbr.GetOrdinal(columnName);
         if (dbr.IsDBNull(i)) {
            return defaultValue;
         }
         return dbr.GetDateTime(i);
      }

      public DateTime GetDateTime(string columnName) {
         return GetDateTime(columnName, new DateTime());
      }

      public string GetString(string columnName, string defaultValue) {
         int i = dbr.GetOrdinal(columnName);
         if (dbr.IsDBNull(i)) {
            return defaultValue;
         }
         if (this.forceStringConversion) {
            return dbr.GetValue(i).ToString();
         }
         return dbr.GetString(i);
      }

      public string GetString(string columnName) {
         return GetString(columnName, "");
      }

      public bool GetBool(string column, bool defaultValue) {
         int i = dbr.GetOrdinal(column);
         if (dbr.IsDBNull(i)) {
            return defaultValue;
         }
         return dbr.GetBoolean(i);
      }

      public bool GetBool(string colum) {
         return GetBool(colum, false);
      }

      public decimal GetDecimal(string column, decimal defaultValue) {
         int i = dbr.GetOrdinal(column);
         if (dbr.IsDBNull(i)) {
            return defaultValue;
         }
         return dbr.GetDecimal(i);
      }

      public decimal GetDecimal(string column) {
         return GetDecimal(column, 0.00m);
      }

      public byte[] GetBytes(string column) {
         int index = dbr.GetOrdinal(column);
         // The value is read in fixed-size chunks, and the loop stops at the first call that
         // returns fewer bytes than the buffer holds. With a buffer of B bytes and a 2.5B value,
         // the calls return B, B and 0.5B. An exact multiple ends with one more call that returns
         // 0 and writes nothing.
         int bufferSize = Utils.MB;

         using (MemoryStream stream = new MemoryStream()) {
            int pos = 0;
            int blockCount = 0;

            do {
               byte[] buffer = new byte[bufferSize];

               blockCount = (int)dbr.GetBytes(index, pos, buffer, 0, bufferSize);

               if (blockCount > 0) {
                  stream.Write(buffer, 0, blockCount);
                  pos += blockCount;
               }
            }
            while (blockCount == bufferSize);

            return stream.ToArray();
         }
      }

      public IDataReader GetDataReaderInterface() {
         return this.dbr;
      }

      public bool ForceInt32Conversion {
         get {
            return this.forceInt32Conversion;
         }
         set {
            this.forceInt32Conversion = value;
         }
      }

      public bool ForceStringConversion {
         get {
            return this.forceStringConversion;
         }
         set {
            this.forceStringConversion = value;
         }
      }

      #region IDisposable Members

      /// <summary>
      /// Close and Dispose are tried separately so a failure in one does not skip the other. The
      /// field is nulled in the finally block, so any member used afterwards dereferences null.
      /// </summary>
      public void Dispose() {
         try {
            try {
               this.dbr.Close();
            }
            catch { }
            try {
               this.dbr.Dispose();
            }
            catch { }
         }
         finally {
            this.dbr = null;
         }
      }

      #endregion
   }
}
