/*
 * Declares shared types for data-object managers. DbOperation selects which command and parameter
 * set a manager supplies.
 */
namespace SyvaBex.Common
{
    public delegate bool ConsumeResultCallback<T>(T dataObject) where T : DataObject;

    public enum DbDataObjectManagerEventType { Query, InitDbDataObject, Reading, Retrieved, End };

    public enum DbOperation { Select, Insert, Update, Delete };

    public enum DisplayNameSpecification { None, NameValue, ValueOnly };
}
