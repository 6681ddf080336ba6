/*
 * Wraps the Windows service control manager: raw advapi32 calls delete a service by name, while
 * ServiceController starts and stops one. The manager handle lives in scmHandle. DeleteService
 * opens it on demand and closes it again only if it opened it, so a caller that called
 * OpenSCManager first keeps one handle across several deletions and ends it with CloseSCManager or
 * Dispose.
 */
using System;
using System.ServiceProcess;
using System.Runtime.InteropServices;

namespace SyvaBex.Common.Processes {
	public class ServiceControlManager : IDisposable {
		public const UInt32 SC_MANAGER_ALL_ACCESS = 0xF003F;
		public const UInt32 SERVICE_ALL_ACCESS = 0xF01FF;
		public const UInt32 SERVICE_NO_CHANGE = 0xFFFFFFFF;

		[DllImport( "advapi32.dll" )]
		static extern IntPtr OpenSCManager( string machineName, string databaseName, UInt32 desiredAccess );
		[DllImport( "advapi32.dll" )]
		static extern int CloseServiceHandle( IntPtr serviceHandle );
		[DllImport( "advapi32.dll" )]
		static extern int DeleteService( IntPtr serviceHandle );
		[DllImport( "advapi32.dll" )]
		static extern int ChangeServiceConfig( IntPtr serviceHandle,
			UInt32 serviceType,
			UInt32 startType,
			UInt32 errorControl,
			string binaryPath,
			string loadGroupOrder,
			out UInt32 tagId,
			string dependencies,
			string serviceStartName,
			string password,
			string displayName );

		[DllImport( "advapi32.dll" )]
		static extern IntPtr OpenService( IntPtr scmHandle, string serviceName, UInt32 desiredAccess );

		IntPtr scmHandle = IntPtr.Zero;

		public ServiceControlManager() {
		}

		public bool IsSCManagerOpen {
			get {
				return scmHandle != IntPtr.Zero;
			}
		}

		/// <summary>
		/// Запрашивает доступ к базе данных диспетчера управления службами.
		/// </summary>
		public bool OpenSCManager() {
			if( IsSCManagerOpen ) {
				return true;
			}
			scmHandle = OpenSCManager( null, null, SC_MANAGER_ALL_ACCESS );
			return scmHandle != IntPtr.Zero;
		}

		public bool DeleteService( string serviceName ) {
			// Records whether the handle was already open, so the finally below only closes a
			// handle this call opened.
			bool close = !IsSCManagerOpen;
			try {
				if( OpenSCManager() ) {
					IntPtr serviceHandle = OpenService( scmHandle, serviceName, ServiceControlManager.SERVICE_ALL_ACCESS );
					try {
						if( serviceHandle != IntPtr.Zero ) {
							// The native call returns nonzero on success; an unknown service gives
							// a zero handle and so false.
							return DeleteService( serviceHandle ) != 0;
						}
					}
					finally {
						CloseServiceHandle( serviceHandle );
					}
				}

				return false;
			}
			finally {
				if( close ) {
					CloseSCManager();
				}
			}
		}

		public void CloseSCManager() {
			try {
				if( scmHandle != IntPtr.Zero ) {
					CloseServiceHandle( scmHandle );
				}
			}
			finally {
				// Cleared even if closing throws, so IsSCManagerOpen reports false afterwards.
				scmHandle = IntPtr.Zero;
			}
		}

		#region IDisposable Members

		public void Dispose() {
			CloseSCManager();
		}

		#endregion


		/// <summary>
		/// Issues Start or Stop without waiting for the service to reach the new state; any
		/// exception, such as one for an unknown name, gives false.
		/// </summary>
		bool ControlService( string serviceName, bool stop ) {
			try {
				using( ServiceController control = new ServiceController( serviceName ) ) {
					if( stop ) {
						control.Stop();
					}
					else {
						control.Start();
					}

					return true;
				}
			}
			catch {
				return false;
			}
		}

		public bool StartService( string serviceName ) {
			return ControlService( serviceName, false );
		}

		public bool StopService( string serviceName ) {
			return ControlService( serviceName, true );
		}

		/// <summary>
		/// With force, the stop and process-kill results are ignored and deletion is attempted
		/// anyway.
		/// </summary>
		public bool DeleteService( string serviceName, string processName, bool force ) {
			if( force ) {
				StopService( serviceName );
				ProcessMonitor.Kill( processName );
			}

			return DeleteService( serviceName );
		}
	}
}
