using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SyvaBex.Common
{
	public class DDEHelper
	{
		// flags
		public const int APPCMD_CLIENTONLY       = 0x00000010;

		// Different codepages
		public const int CP_WINANSI              = 1004;       // default codepage

		// Transaction types
		public const int XTYP_EXECUTE            = 0x4050 | 0x0040; // = 16464

		// callback function
		public delegate IntPtr DdeCallbackDelegate(int type, int fmt, IntPtr hConv, IntPtr h1, IntPtr h2, IntPtr h3, IntPtr h4, IntPtr h5);

		// DDE functions
		[DllImport("User32.dll")]
		public static extern int DdeInitialize (out int id, DdeCallbackDelegate callback, int cmd, int reserver);
		[DllImport("User32.dll")]
		public static extern int DdeUninitialize (int id);
		[DllImport("User32.dll")]
		public static extern IntPtr DdeCreateStringHandle(int id, string str, int codePage);
		[DllImport("User32.dll")]
		public static extern int DdeFreeStringHandle(int id, IntPtr str);
		[DllImport("User32.dll")]
		public static extern IntPtr DdeConnect(int id, IntPtr application, IntPtr topic, IntPtr ctx);
		[DllImport("User32.dll")]
		public static extern IntPtr DdeDisconnect(IntPtr conv);
		[DllImport("User32.dll")]
		public static extern IntPtr DdeClientTransaction(byte[] data, int len, IntPtr conv, IntPtr item, int fmt, int type, int timeout, out int result);
		[DllImport("User32.dll")]
		public static extern int DdeFreeDataHandle(IntPtr data);

		/// <summary>
		/// Returns zero for every notification. The instance is registered with APPCMD_CLIENTONLY,
		/// so it only starts conversations and never serves requests.
		/// </summary>
		public static IntPtr DdeCallback(int type, int fmt, IntPtr hConv, IntPtr h1, IntPtr h2, IntPtr h3, IntPtr h4, IntPtr h5)
		{
			return IntPtr.Zero;
		}


	}

	/// <summary>
	/// Holds one client DDE conversation opened in the constructor. Dispose releases only the
	/// handles that were actually set, so it is also valid after a constructor that got partway.
	/// </summary>
	public class DDEExec : DDEHelper, IDisposable
	{
		int id = 0;
		IntPtr hApp = IntPtr.Zero;
		IntPtr hTopic = IntPtr.Zero;
		IntPtr hConv = IntPtr.Zero;
		static DdeCallbackDelegate callback = new DdeCallbackDelegate(DdeCallback);

		/// <summary>
		/// Throws if DDE cannot start or if no server answers for this application and topic pair;
		/// no conversation is left open then.
		/// </summary>
		public DDEExec(string application, string topic)
		{
			try
			{
				// Initialize DDE
				if (DdeInitialize(out id, callback, APPCMD_CLIENTONLY, 0) != 0 || id == 0)
					throw (new Exception("DDE Initialization failed"));

				// Create string handles for application & topic
				hApp = DdeCreateStringHandle(id, application, CP_WINANSI);
				hTopic = DdeCreateStringHandle(id, topic, CP_WINANSI);

				// Let's connect first
				hConv = DdeConnect(id, hApp, hTopic, IntPtr.Zero);
				if (hConv == IntPtr.Zero)
					throw (new Exception("Failed to connect to the application"));

			}
			catch (Exception ex)
			{
				throw (ex);
			}

		}

		/// <summary>
		/// The command is sent as ASCII bytes, so any non-ASCII character becomes '?'. The timeout
		/// is in milliseconds, and a returned data handle is freed at once. Throws if the server
		/// rejects the command or does not answer in time.
		/// </summary>
		public void DDEExecute(string command, int timeout)
		{
			// send data
			byte[] data = System.Text.Encoding.ASCII.GetBytes(command);

			int nResult = 0;
			IntPtr result = DdeClientTransaction(data, data.Length, hConv, IntPtr.Zero, 0, XTYP_EXECUTE, timeout, out nResult);
			if (result == IntPtr.Zero)
				throw (new Exception("DDE command failed"));
			DdeFreeDataHandle(result);
		}

		#region IDisposable Members

		public void Dispose()
		{
			if (hApp != IntPtr.Zero)
				DdeFreeStringHandle(id, hApp);
			if (hTopic != IntPtr.Zero)
				DdeFreeStringHandle(id, hTopic);
			if (hConv != IntPtr.Zero)
				DdeDisconnect(hConv);
			if (id != 0)
				DdeUninitialize(id);
		}

		#endregion
	}
}
