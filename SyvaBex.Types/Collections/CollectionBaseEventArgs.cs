using System;

namespace SyvaBex.Types.Collections
{
	/// <summary>
	/// CollectionBase で発生するイベントに渡すパラメータを格納するクラスです。
	/// </summary>
	public class CollectionBaseEventArgs: EventArgs
	{
		/// <summary>
		/// クラスのインスタンス化
		/// </summary>
		public CollectionBaseEventArgs()
			: base()
		{
		}
	}
}
