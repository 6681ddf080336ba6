/*
 * Manages the FT table as a queue of documents for SQL Server full-text indexing. Add saves an
 * item's row and properties through the base manager and then its content through
 * FulltextItem.SetFulltext. Schedule marks an item for processing, GetNextScheduled hands each
 * waiting item to one worker, and the Install methods create the table, catalog and index. DocSpec
 * also serves as a state field: empty or .props means waiting, processing means taken, and error
 * marks a failure. Otherwise it holds the document's extension, which the index uses as the
 * document type of FText.
 */
using System;
using SyvaBex.Common;
using SyvaBex.Common.DataAccess;
using System.Data;

namespace SyvaBex.Common.Fulltext
{
    public class FulltextManager:DbDataObjectManager<FulltextItem>
    {
        public FulltextManager(DbConnectionManager dbConnectionManager):base(dbConnectionManager)
        {
        }

        /// <summary>
        /// Lists the parameters in the order their placeholders appear in each command text. Select
        /// needs none because SelectCommand has no placeholders and SelectFilter is empty.
        /// </summary>
        protected override DbParam[] GetDbParamsFor(FulltextItem dataObject, DbOperation operation)
        {
            switch(operation)
            {
                case DbOperation.Select:
                    return new DbParam[0];
                case DbOperation.Insert: return new DbParam[] { new DbParam("@ItemID", dataObject.ItemID), new DbParam("@xProps", dataObject.Properties.ToXml()) };
                case DbOperation.Update: return new DbParam[] { new DbParam("@xProps", dataObject.Properties.ToXml()), new DbParam("@ItemID", dataObject.ItemID) };
                case DbOperation.Delete: return new DbParam[] { new DbParam("@ItemID", dataObject.ItemID) };
                default: throw new System.ArgumentOutOfRangeException("operation");
            }
        }

        protected override CommandType GetCommandTypeFor(DbOperation operation)
        {
            return CommandType.Text;
        }

        /// <summary>
        /// Creates FT only when the schema reader does not report it, so repeated calls leave an
        /// existing table alone. The unique constraint IX_ItemID also serves as the key index that
        /// InstallFulltextIndex names. Any error is rolled back and swallowed.
        /// </summary>
        protected override void Install()
        {
            using (DbExecute dbe = ConnectionManager.CreateDbExecute())
            {
                dbe.BeginTransaction();
                try
                {
                    if (!ConnectionManager.InformationSchema.IsTableExists("FT"))
                    {
                        dbe.ExecuteBatch("create table FT(ItemID int not null constraint IX_ItemID unique nonclustered,DocSpec nvarchar(10) not null, FText varbinary(max) null, xProps xml not null, NFText nvarchar(max) null)");
                    }
                    dbe.CommitTransaction();
                }
                catch
                {
                    dbe.RollbackTransaction();
                }
                finally
                {
                    dbe.EndTransaction();
                }
            }
        }

        protected override string SelectFilter
        {
            get { return ""; }
        }

        protected override string SelectCommand
        {
            get { return "select ItemID,xProps from FT"; }
        }

        protected override string InsertCommand
        {
            // New rows start with an empty DocSpec, which GetNextScheduled treats as waiting.
            get { return "insert into FT(ItemID,DocSpec,xProps)values(@ItemID,'',@xProps)"; }
        }

        protected override string UpdateCommand
        {
            get { return "update FT set xProps=@xProps where ItemID=@ItemID"; }
        }

        protected override string DeleteCommand
        {
            get { return "delete from FT where ItemID=@ItemID"; }
        }

        protected override bool IsInstalled
        {
            get { return false; }
        }

        public override string PrimaryKeyColumn
        {
            get { return "ItemID"; }
        }

        /// <summary>
        /// Gives each item its manager so that SetFulltext can reach the connection.
        /// </summary>
        public override void InitDataObject(FulltextItem dataObject)
        {
            dataObject.Manager = this;
        }

        /// <summary>
        /// Rights checks are suspended for the whole call and resumed in finally, even when the
        /// call throws. For an existing item, the text is replaced first, and the properties are
        /// replaced and saved only when props is given. For a new item, the row is inserted before
        /// SetFulltext runs, because SetFulltext only updates an existing row.
        /// </summary>
        public FulltextItem Add(int itemID, string fullText, string docSpec, PropertyDictionary props)
        {
            SuspendCheckRights();
            try
            {
                FulltextItem fi = GetObjectByID(itemID);
                if (fi != null)
                {
                    fi.SetFulltext(docSpec,fullText);
                    if (props != null)
                    {
                        fi.Properties.Clear();
                        fi.Properties.CopyFrom(props,true);
                        Update(fi);
                    }
                    return fi;
                }
                else
                {
                    fi = Create();
                    fi.ItemID = itemID;
                    if (props != null)
                        fi.Properties.CopyFrom(props, true);
                    Insert(fi);
                    fi.SetFulltext(docSpec, fullText);
                    return fi;
                }
            }
            finally
            {
                ResumeCheckRights();
            }
        }

        public FulltextItem Add(int itemID, string fullText, string docSpec)
        {
            return Add(itemID, fullText, docSpec, null);
        }

        /// <summary>
        /// Takes the ID from GetNextKey; a null docSpec stores the text under .txt.
        /// </summary>
        public FulltextItem Add(string fullText)
        {
            return Add(GetNextKey(), fullText, null, null);
        }

        public FulltextItem Add(string fullText, string docSpec)
        {
            return Add(GetNextKey(), fullText, docSpec, null);
        }

        /// <summary>
        /// Follows the same flow as the string overload, but stores the data in FText.
        /// </summary>
        public FulltextItem Add(int itemID, byte[] data, string docSpec, PropertyDictionary props)
        {
            SuspendCheckRights();
            try
            {
                FulltextItem fi = GetObjectByID(itemID);
                if (fi != null)
                {
                    fi.SetFulltext(docSpec, data);
                    if (props != null)
                    {
                        fi.Properties.Clear();
                        fi.Properties.CopyFrom(props, true);
                        Update(fi);
                    }
                    return fi;
                }
                else
                {
                    fi = Create();
                    fi.ItemID = itemID;
                    if (props != null)
                        fi.Properties.CopyFrom(props, true);
                    Insert(fi);
                    fi.SetFulltext(docSpec, data);
                    return fi;
                }
            }
            finally
            {
                ResumeCheckRights();
            }
        }

        public FulltextItem Add(int itemID, byte[] data, string docSpec)
        {
            return Add(itemID, data, docSpec, null);
        }

        public FulltextItem Add(int itemID, byte[] data)
        {
            return Add(itemID, data, null);
        }

        public FulltextItem Add(byte[] data)
        {
            return Add(GetNextKey(), data);
        }

        public FulltextItem Add(byte[] data, string docSpec)
        {
            return Add(GetNextKey(), data, docSpec);
        }

        /// <summary>
        /// Normalises the extension like FulltextItem and asks SQL Server whether a full-text
        /// filter exists syvabex; any error, including a null argument, yields false.
        /// </summary>
        public bool IsExtensionSupported(string docSpec)
        {
            try
            {
                int pos = docSpec.LastIndexOf('.');
                if (pos > 0)
                    docSpec = docSpec.Substring(pos);
                else
                    if (pos < 0)
                        docSpec = "." + docSpec;
                docSpec = docSpec.ToLower();

                using (DbExecute dbe = ConnectionManager.CreateDbExecute())
                    return (Convert.ToInt32(dbe.ExecuteScalar("select count(*) from sys.fulltext_document_types where document_type=@type", new string[] { "@type" }, docSpec)) > 0);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// An existing item's DocSpec is set to spec unless the DocSpec read for the item is
        /// processing. A missing item is inserted with the empty DocSpec from InsertCommand, which
        /// makes it waiting whatever spec was passed. Rights checks are suspended as in Add.
        /// </summary>
        public void Schedule(int itemID, string spec)
        {
            SuspendCheckRights();
            try
            {
                FulltextItem fi=GetObjectByID(itemID);
                if (fi != null)
                {
                    if (fi.DocSpec.ToLower() != "processing")
                    {
                        using (DbExecute dbe = ConnectionManager.CreateDbExecute())
                        {
                            dbe.ExecuteNonQuery("update FT set DocSpec=@DocSpec where ItemID=@ItemID", new string[] { "@ItemID", "@DocSpec" }, itemID, spec);
                        }
                    }
                }
                else
                {
                    fi = Create();
                    fi.ItemID = itemID;
                    Insert(fi);
                }
            }
            finally
            {
                ResumeCheckRights();
            }
        }

        /// <summary>
        /// An empty spec marks the item as waiting for GetNextScheduled.
        /// </summary>
        public void Schedule(int itemID)
        {
            Schedule(itemID, "");
        }

        /// <summary>
        /// Marks the item with error, a value that GetNextScheduled does not pick up.
        /// </summary>
        public void SheduleError(int itemID)
        {
            Schedule(itemID, "error");
        }

        /// <summary>
        /// Takes one item whose DocSpec is empty or ".props", marks it "processing" in the same
        /// transaction and returns its ID; 0 means nothing is waiting. The row is locked as it is
        /// read, and rows locked by another worker are skipped, so no two workers take one item.
        /// </summary>
        public int GetNextScheduled()
        {
            SuspendCheckRights();
            try
            {
                using (DbExecute dbe = ConnectionManager.CreateDbExecute())
                {
                    dbe.BeginTransaction();
                    try
                    {
                        object obj = dbe.ExecuteScalar("select top 1 ItemID from FT with (rowlock, updlock, readpast) where DocSpec='' or DocSpec='.props'");
                        // ExecuteScalar yields null when no row matches; the transaction is then
                        // ended without a commit and 0 is returned, so an item with ItemID 0 would
                        // look like an empty queue.
                        if (obj != null)
                        {
                            int itemID = Convert.ToInt32(obj);
                            dbe.ExecuteNonQuery("update FT set DocSpec='processing' where ItemID=@ItemID", new string[] { "@ItemID" }, itemID);
                            dbe.CommitTransaction();
                            return itemID;
                        }
                        return 0;
                    }
                    catch (Exception ex)
                    {
                        dbe.RollbackTransaction();
                        throw ex;
                    }
                    finally
                    {
                        dbe.EndTransaction();
                    }
                }
            }
            finally
            {
                ResumeCheckRights();
            }
        }

        /// <summary>
        /// Names the catalog after the current database plus fti (for example, database Docs gives
        /// [Docsfti]) and places it under rootPath as the default catalog. Only a missing full-text
        /// service throws; any error from the create itself, such as an existing catalog, is
        /// swallowed.
        /// </summary>
        public void InstallFulltextCatalog(string rootPath)
        {
            using (DbExecute dbe = ConnectionManager.CreateDbExecute())
            {
                if (Convert.ToInt32(dbe.ExecuteScalar("select FULLTEXTSERVICEPROPERTY('IsFullTextInstalled')"))!=1)
                    throw new Exception("The fulltext service is not installed");

                try
                {
                    dbe.ExecuteBatch(string.Format("create fulltext catalog {0} in path '{1}' as default", DbConnectionManager.QuoteName(ConnectionManager.GetCurrentSQLDatabaseName() + "fti"), DbConnectionManager.QuoteLiteral(rootPath)));
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Indexes FText, with DocSpec as its document type column, plus NFText and xProps. The
        /// index is keyed on IX_ItemID and uses automatic change tracking, so changed rows are
        /// re-indexed without a manual population. Without an explicit catalog, the index goes into
        /// the default catalog, such as the one InstallFulltextCatalog creates. Errors from the
        /// create, such as an existing index, are swallowed.
        /// </summary>
        public void InstallFulltextIndex()
        {
            using (DbExecute dbe = ConnectionManager.CreateDbExecute())
            {
                if (Convert.ToInt32(dbe.ExecuteScalar("select FULLTEXTSERVICEPROPERTY('IsFullTextInstalled')")) != 1)
                    throw new Exception("The fulltext service is not installed");

                try
                {
                    dbe.ExecuteBatch("create fulltext index on FT(FText type column DocSpec, NFText, xProps) key index IX_ItemID with change_tracking auto");
                }
                catch
                { }
            }
        }
    }
}
