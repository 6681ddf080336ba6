/*
 * Wraps one DbConnection, passed in through Create or the internal constructor, and runs text or
 * stored-procedure commands on it, optionally inside a single transaction held in a field. Every
 * Execute overload ends in PrepareCommand, which builds the command, attaches the current
 * transaction and adds "@"-prefixed parameters. ExecuteBatch splits a script on lines reading "go"
 * and runs each piece in order. BeginTransaction opens the transaction and CommitTransaction or
 * RollbackTransaction finishes it, but only EndTransaction or Dispose releases it; Dispose also
 * closes and disposes the connection.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.IO;

namespace SyvaBex.Common.DataAccess
{
    public class DbExecute : IDisposable
    {
        /// <summary>
        /// This object owns the connection: Dispose closes and disposes it and then sets the field
        /// to null, so any later call that uses it finds null.
        /// </summary>
        private DbConnection connection;

        #region "IDisposable Members"
        public void Dispose()
        {
            // The transaction is disposed first, while its connection is still open.
            this.EndTransaction();
            try
            {
                if (connection != null)
                {
                    // Close and Dispose each swallow their own failures, so Dispose still runs
                    // when Close fails, and the finally clears the field either way.
                    try
                    {
                        if (connection.State != ConnectionState.Closed)
                            connection.Close();
                    }
                    catch
                    {
                    }
                    try
                    {
                        connection.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                connection = null;
            }
        }

        #endregion

        internal DbExecute(DbConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Holds the one open transaction, or null; while it is set, PrepareCommand enlists every
        /// command in it.
        /// </summary>
        private DbTransaction transaction;

        #region "Transaction Management"
        /// <summary>
        /// Only one transaction at a time: a second call throws InvalidOperationException until
        /// EndTransaction clears the field.
        /// </summary>
        public void BeginTransaction(IsolationLevel isolationLevel)
        {
            if (this.transaction != null)
                throw new InvalidOperationException("A transaction was already started");
            this.transaction = this.connection.BeginTransaction(isolationLevel);
        }

        public void BeginTransaction()
        {
            if (this.transaction != null)
                throw new InvalidOperationException("A transaction was already started");
            this.transaction = this.connection.BeginTransaction();
        }

        /// <summary>
        /// Commit leaves the field set, so EndTransaction must follow or the next BeginTransaction
        /// throws.
        /// </summary>
        public void CommitTransaction()
        {
            if (this.transaction == null)
                throw new InvalidOperationException("No transaction was started");
            this.transaction.Commit();
        }

        public void RollbackTransaction()
        {
            if (this.transaction == null)
                throw new InvalidOperationException("No transaction was started");
            this.transaction.Rollback();
        }

        /// <summary>
        /// Does nothing when no transaction is open, which lets Dispose call it unconditionally.
        /// </summary>
        public void EndTransaction()
        {
            if (this.transaction != null)
            {
                this.transaction.Dispose();
                this.transaction = null;
            }
        }
        #endregion

        #region "Prepare Command"
        public DbCommand PrepareCommand(string commandText, CommandType commandType, string[] paramNames, object[] paramValues)
        {
            DbCommand command = connection.CreateCommand();
            // Null when no transaction is open, so the command then runs on its own.
            command.Transaction = this.transaction;
            command.CommandText = commandText;
            command.CommandType = commandType;
            // Parameters are added only when both arrays are non-null and of equal length; a
            // length mismatch yields a command with no parameters, not an error.
            if (paramNames != null && paramValues != null && paramNames.Length == paramValues.Length)
            {
                for (int i = 0; i < paramNames.Length; i++)
                {
                    DbParameter param = command.CreateParameter();
                    // All leading "@" are stripped and one is put back, so "Id", "@Id" and "@@Id"
                    // each become "@Id".
                    string paramName = paramNames[i].TrimStart('@');
                    paramName = "@" + paramName;
                    param.ParameterName = paramName;
                    // A null value becomes DBNull.Value, which ADO.NET sends as SQL NULL.
                    param.Value = paramValues[i] == null ? DBNull.Value : paramValues[i];
                    command.Parameters.Add(param);
                }
            }
            return command;
        }
        #endregion

        #region "ParseBatch - Parse a batch command into separated commands"
        /// <summary>
        /// A line that, once trimmed and lowercased, equals "go" ends the current command, and
        /// every other line is kept with "\r\n" appended. For example, "select 1\nGO\ngo\nselect 2"
        /// yields "select 1\r\n" and "select 2\r\n", so back-to-back separators add no empty entry.
        /// A line such as "go;" doesn't match and stays in the text.
        /// </summary>
        public string[] ParseBatch(string commandText)
        {
            StringReader sr = new StringReader(commandText);
            string line = null;
            string partialCommand = "";
            List<string> commands = new List<string>();
            while ((line = sr.ReadLine()) != null)
            {
                if (line.ToLower().Trim() == "go")
                {
                    if (partialCommand != "")
                    {
                        commands.Add(partialCommand);
                        partialCommand = "";
                    }
                    continue;
                }
                partialCommand += line + "\r\n";
            }
            // Text after the last separator, or a whole script with no separator, becomes the
            // final command.
            if (partialCommand != "")
                commands.Add(partialCommand);
            return commands.ToArray();
        }
        #endregion

        #region "ExecuteNonQuery"
        public int ExecuteNonQuery(string commandText, CommandType commandType, string[] paramNames, object[] paramValues)
        {
            // The command is disposed once the row count has been read.
            using (DbCommand cmd = PrepareCommand(commandText, commandType, paramNames, paramValues))
            {
                int affectedRecords = cmd.ExecuteNonQuery();
                return affectedRecords;
            }
        }

        public int ExecuteNonQuery(string commandText, CommandType commandType)
        {
            return ExecuteNonQuery(commandText, commandType, null, null);
        }

        public int ExecuteNonQuery(string commandText, string[] paramNames, params object[] paramValues)
        {
            return ExecuteNonQuery(commandText, CommandType.Text, paramNames, paramValues);
        }

        public int ExecuteNonQuery(string commandText)
        {
            return ExecuteNonQuery(commandText, CommandType.Text);
        }
        #endregion

        #region "ExecuteScalar"
        public object ExecuteScalar(string commandText, CommandType commandType, string[] paramNames, object[] paramValues)
        {
            using (DbCommand cmd = PrepareCommand(commandText, commandType, paramNames, paramValues))
                return cmd.ExecuteScalar();
        }

        public object ExecuteScalar(string commandText, CommandType commandType)
        {
            return ExecuteScalar(commandText, commandType, null, null);
        }

        public object ExecuteScalar(string commandText, string[] paramNames, params object[] paramValues)
        {
            return ExecuteScalar(commandText, CommandType.Text, paramNames, paramValues);
        }

        public object ExecuteScalar(string commandText)
        {
            return ExecuteScalar(commandText, CommandType.Text);
        }
        #endregion

        #region "ExecuteReader"
        /// <summary>
        /// The caller owns the returned DbReader; the callers in InformationSchema dispose it with
        /// using blocks.
        /// </summary>
        public DbReader ExecuteReader(string commandText, CommandType commandType, CommandBehavior commandBehavior, string[] paramNames, object[] paramValues)
        {
            DbCommand cmd = PrepareCommand(commandText, commandType, paramNames, paramValues);
            return new DbReader(cmd.ExecuteReader(commandBehavior));
        }

        public DbReader ExecuteReader(string commandText, CommandType commandType, string[] paramNames, object[] paramValues)
        {
            return ExecuteReader(commandText, commandType, CommandBehavior.Default, paramNames, paramValues);
        }

        public DbReader ExecuteReader(string commandText, CommandType commandType)
        {
            return ExecuteReader(commandText, commandType, null, null);
        }

        public DbReader ExecuteReader(string commandText)
        {
            return ExecuteReader(commandText, CommandType.Text);
        }

        public DbReader ExecuteReader(string commandText, string[] paramNames, params object[] paramValues)
        {
            return ExecuteReader(commandText, CommandType.Text, paramNames, paramValues);
        }
        #endregion

        #region "ExecuteBatch"
        /// <summary>
        /// Each piece runs as its own parameterless text command, in script order. If one throws,
        /// the later pieces don't run, and the earlier ones stay applied unless a transaction
        /// opened with BeginTransaction is rolled back.
        /// </summary>
        public void ExecuteBatch(string batchCommand)
        {
            string[] lines = this.ParseBatch(batchCommand);
            foreach (string line in lines)
            {
                using (DbCommand cmd = this.PrepareCommand(line, CommandType.Text, null, null))
                    cmd.ExecuteNonQuery();
            }
        }
        #endregion

        public static DbExecute Create(DbConnection dbConnection)
        {
            return new DbExecute(dbConnection);
        }

    }
}
