/*
 * Contract for a manager of one DbDataObject type that creates, selects, finds by property values,
 * inserts, updates, deletes and refreshes objects, and looks them up by database ID.
 */
namespace SyvaBex.Common
{
    public interface IDbDataObjectManager<T> where T : DbDataObject
    {
        T Create();
        T[] Select();
        T[] Find(string[] propNames, object[] propValues, bool like, bool and,bool suspendFilter);
        void Insert(T dataObject);
        void Update(T dataObject);
        void Delete(T dataObject);
        void InitDataObject(T dataObject);
        void Refresh(T dataObject);
        T GetObjectByID(int dbDataObjectID);
        DataObjectView View { get; }
    }
}
