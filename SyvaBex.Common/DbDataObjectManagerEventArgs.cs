using System;

namespace SyvaBex.Common
{
    /// <summary>
    /// Argumentos para manejar eventos del administrador de objetos de datos de base de datos
    /// </summary>
    public class DbDataObjectManagerEventArgs<T> : EventArgs where T : DbDataObject
    {
        private T dbDataObject;
        private DbDataObjectManagerEventType type;
        private bool cancel = false;

        /// <summary>
        /// Inicializa una nueva instancia de la clase <see cref="DbDataObjectManagerEventArgs"/>.
        /// </summary>
        /// <param name="type">Tipo de evento.</param>
        /// <param name="dbDataObject">Objeto de datos relacionado.</param>
        internal DbDataObjectManagerEventArgs(DbDataObjectManagerEventType type, T dbDataObject)
        {
            this.dbDataObject = dbDataObject;
            this.type = type;
        }

        /// <summary>
        /// Obtiene el tipo de evento
        /// </summary>
        /// <value>The type.</value>
        public DbDataObjectManagerEventType Type
        {
            get { return type; }
            internal set { type = value; }
        }

        /// <summary>
        /// Objeto de base de datos relacionado al evento. Null en el caso de un evento getAll.
        /// </summary>
        /// <value>The data object.</value>
        public T DbDataObject
        {
            get { return dbDataObject; }
            internal set { dbDataObject = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DbDataObjectManagerEventArgs"/> is cancel.
        /// </summary>
        /// <value><c>true</c> if cancel; otherwise, <c>false</c>.</value>
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }
    }
}
