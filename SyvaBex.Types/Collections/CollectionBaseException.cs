using System;

namespace SyvaBex.Types.Collections
{
	/// <summary>
	/// CollectionBase の例外を表すクラスです。
	/// </summary>
	public class CollectionBaseException: Exception
	{
		/// <summary>
		/// クラスのインスタンス化
		/// </summary>
		public CollectionBaseException()
			: base()
		{
		}


		/// <summary>
		/// クラスのインスタンス化
		/// </summary>
		public CollectionBaseException(string message)
			: base(message)
		{

		}


		/// <summary>
		/// クラスのインスタンス化
		/// </summary>
		public CollectionBaseException(string message, Exception innerException)
			: base(message, innerException)
		{

		}
	}
}
