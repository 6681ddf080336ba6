/*
 * Pairs a parameter name with its value; both are set only by the constructor and exposed
 * read-only.
 */
namespace SyvaBex.Common
{
	public class DbParam
	{
		private string name;
		private object value;
        public DbParam(string name, object value)
        {
            this.name = name;
            this.value = value;
        }

        public string Name
        {
            get { return name; }
        }

        public object Value
        {
            get { return value; }
        }

        

    }
}
