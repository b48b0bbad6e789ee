/*
 * Removes the Pdr kernel driver service from the local Service Control Manager. Main opens the SCM
 * with full access, opens the service by name and reads its state. If the service is running, Main
 * sends it a stop control, then calls DeleteService and prints the outcome. Before each Win32 call
 * the thread's last-error value is set to zero, so the code read afterwards belongs to that call;
 * errorcodetext turns such codes into readable text. Every exit path waits for Enter so the console
 * output stays visible.
 */
using System;

namespace pdruninstall
{
	/// <summary>
	/// This module will be used for uninstalling the lanvolor packet driver
	/// service from the SCM
	/// </summary>
	class PacketDriverUninstaller
	{
			  ///<summary>Some Constants needed for the Service stuff</summary>
			private const int SERVICE_QUERY_CONFIG = 0x00000001;
			private const int SERVICE_CHANGE_CONFIG = 0x00000002;
			private const int SERVICE_QUERY_STATUS = 0x00000004;
			private const int SERVICE_ENUMERATE_DEPENDENTS = 0x00000008;
			private const int SERVICE_START = 0x00000010;
			private const int SERVICE_STOP = 0x00000020;
			private const int SERVICE_PAUSE_CONTINUE = 0x00000040;
			private const int SERVICE_INTERROGATE = 0x00000080;
			private const int SERVICE_USER_DEFINED_CONTROL = 0x00000100;
			/// <summary>
			/// These two are values of SERVICE_STATUS.dwCurrentState, not access bits, even though
			/// they share numbers with the access flags above.
			/// </summary>
			private const int SERVICE_STOPPED = 0x00000001;
			private const int SERVICE_RUNNING = 0x00000004;
			private const int ERROR_SERVICE_ALREADY_RUNNING = 1056;
			private const int ERROR_ALREADY_EXISTS = 183;
			private const int ERROR_SERVICE_EXISTS = 1073;
			private const int SERVICE_ERROR_NORMAL = 0x00000001;
			private const int SERVICE_DEMAND_START = 0x00000003;
			private const int SERVICE_KERNEL_DRIVER = 0x00000001;

			private const int STANDARD_RIGHTS_REQUIRED = 0x000F0000;
			/// <summary>
			/// 0x000F0000 combined with the nine service bits 0x001 through 0x100 gives 0x000F01FF.
			/// The standard rights include DELETE, so one handle opened with this mask can query,
			/// stop and delete the service.
			/// </summary>
			private const int SERVICE_ALL_ACCESS = 
				(STANDARD_RIGHTS_REQUIRED    |
				SERVICE_QUERY_CONFIG        |
				SERVICE_CHANGE_CONFIG       |
				SERVICE_QUERY_STATUS        |
				SERVICE_ENUMERATE_DEPENDENTS|
				SERVICE_START               |
				SERVICE_STOP                |
				SERVICE_PAUSE_CONTINUE      |
				SERVICE_INTERROGATE         |
				SERVICE_USER_DEFINED_CONTROL);
			
			private const int SC_MANAGER_CONNECT = 0x00000001;
			private const int SC_MANAGER_CREATE_SERVICE = 0x00000002;
			private const int SC_MANAGER_ENUMERATE_SERVICE = 0x00000004;
			private const int SC_MANAGER_LOCK = 0x00000008;
			private const int SC_MANAGER_QUERY_LOCK_STATUS = 0x00000010;
			private const int SC_MANAGER_MODIFY_BOOT_CONFIG = 0x00000020;
			/// <summary>
			/// 0x000F0000 | 0x3F = 0x000F003F, full rights on the SCM database itself.
			/// </summary>
			private const int SC_MANAGER_ALL_ACCESS = 
				(STANDARD_RIGHTS_REQUIRED      |
				SC_MANAGER_CONNECT            |
				SC_MANAGER_CREATE_SERVICE     |
				SC_MANAGER_ENUMERATE_SERVICE  |
				SC_MANAGER_LOCK               |
				SC_MANAGER_QUERY_LOCK_STATUS  |
				SC_MANAGER_MODIFY_BOOT_CONFIG);

			/// <summary>
			/// Codes for the dwControl argument of ControlService; Main only ever sends
			/// SERVICE_CONTROL_STOP.
			/// </summary>
			private const int SERVICE_CONTROL_STOP = 0x00000001;
			private const int SERVICE_CONTROL_PAUSE = 0x00000002;
			private const int SERVICE_CONTROL_CONTINUE = 0x00000003;
			private const int SERVICE_CONTROL_INTERROGATE = 0x00000004;
			private const int SERVICE_CONTROL_SHUTDOWN = 0x00000005;
			private const int SERVICE_CONTROL_PARAMCHANGE = 0x00000006;
			private const int SERVICE_CONTROL_NETBINDADD = 0x00000007;
			private const int SERVICE_CONTROL_NETBINDREMOVE = 0x00000008;
			private const int SERVICE_CONTROL_NETBINDENABLE = 0x00000009;
			private const int SERVICE_CONTROL_NETBINDDISABLE = 0x0000000A;
			private const int SERVICE_CONTROL_DEVICEEVENT = 0x0000000B;
			private const int SERVICE_CONTROL_HARDWAREPROFILECHANGE = 0x0000000C;
			private const int SERVICE_CONTROL_POWEREVENT = 0x0000000D;
			private const int SERVICE_CONTROL_SESSIONCHANGE = 0x0000000E;
			/// <summary>The stuct defintion of a service</summary>

			public struct SERVICE_STATUS
			{
				/// <summary>
				/// Seven 32-bit fields in the order of the Win32 SERVICE_STATUS; a C# struct has
				/// sequential layout by default, so the marshaller fills the fields in this order.
				/// </summary>
				public int dwServiceType; //DWORD
				public int dwCurrentState; //DWORD
				public int dwControlsAccepted; //DWORD
				public int dwWin32ExitCode; //DWORD
				public int dwServiceSpecificExitCode; //DWORD
				public int dwCheckPoint;  //DWORD
				public int dwWaitHint;  //DWORD
			}

		/// <summary>
		/// Zero pointers for machine and database select the local machine and its default
		/// database; a zero return means failure, and the handle is kept as an IntPtr.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("Advapi32.dll", SetLastError = true)]
		public static extern IntPtr OpenSCManager(
			IntPtr lpMachineName, 
			IntPtr lpDatabaseName,
			int dwDesiredAccess);

		/// <summary>
		/// lpServiceName is an IntPtr, so the caller passes the raw address of an unmanaged string
		/// rather than a managed string.
		/// </summary>
		[ System.Runtime.InteropServices.DllImport("Advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true) ]
		public static extern IntPtr OpenService(
			IntPtr hSCManager,
			IntPtr lpServiceName,
			int dwDesiredAccess);

		/// <summary>
		/// Besides sending the control, the call writes the service's latest status into
		/// lpServiceStatus.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("Advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
		public static extern bool ControlService(
			IntPtr hService,
			int dwControl,
			out SERVICE_STATUS lpServiceStatus);

		 [System.Runtime.InteropServices.DllImport("Advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
		public static extern bool DeleteService(//BOOL
			IntPtr hService);  //SC_HANDLE
				
		 [System.Runtime.InteropServices.DllImport("Advapi32.dll", SetLastError = true)]
		public static extern bool CloseServiceHandle(//BOOL
			IntPtr hSCObject);  //SC_HANDLE
				
		[System.Runtime.InteropServices.DllImport("Advapi32.dll", SetLastError = true)]
		public static extern bool QueryServiceStatus(
			IntPtr hService,  //SC_HANDLE 
			out SERVICE_STATUS lpServiceStatus);  //LPSERVICE_STATUS

		[System.Runtime.InteropServices.DllImport("Advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError=true)]
		public static extern bool StartService(
			IntPtr hService, //SC_HANDLE 
			int dwNumServiceArgs,  //DWORD, 
			[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] string lpServiceArgVectors);

		[System.Runtime.InteropServices.DllImport("Kernel32.dll")]
		public static extern uint GetLastError();
		[System.Runtime.InteropServices.DllImport("Kernel32.dll")]
		public static extern void SetLastError(uint dwErrCode);
		
		[STAThread]
		static void Main(string[] args)
		{
			bool succeeded;
			IntPtr scmHandle=IntPtr.Zero;
			IntPtr serviceHandle=IntPtr.Zero;
			uint errorcode;
			SERVICE_STATUS status;
			System.IO.TextReader reader = Console.In;
			
			// Copies the service name into unmanaged UTF-16 memory; CharSet.Auto picks the
			// wide-character entry point on NT-based Windows, which reads this encoding.
			System.IntPtr pServiceName = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(ServiceName);
			System.IntPtr pServiceDesc = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(ServiceDesc);
			System.IntPtr pDriverPath = System.Runtime.InteropServices.Marshal.StringToCoTaskMemUni(DriverPath);
            
			// The buffer's address is handed to OpenService as its lpServiceName argument.

			scmHandle = OpenSCManager(IntPtr.Zero, IntPtr.Zero, SC_MANAGER_ALL_ACCESS);


			// Nothing else has been opened yet, so Main only reports the failure, waits for Enter
			// and returns.
			if (scmHandle == IntPtr.Zero) 
			{
				errortext("OpenSCManager failed!");
				Console.WriteLine("Hit Enter to continue");
				reader.ReadLine();
				return;
			}

			SetLastError(0);
			errortext("Now opening the Packet Driver");
			// A missing service makes this return 0 with code 1060. errorcodetext then prints
			// "Failure on Opening Packet Driver" followed by the ERROR_SERVICE_DOES_NOT_EXIST
			// text, and the else branch at the end adds "Uninstall failed! Pdr".
			serviceHandle=OpenService(scmHandle,pServiceName,SERVICE_ALL_ACCESS);
			errorcode = (uint)System.Runtime.InteropServices.Marshal.GetLastWin32Error();

			if (serviceHandle==IntPtr.Zero)
			{
				errorcodetext("Failure on Opening Packet Driver",errorcode);
			}

			if (serviceHandle!=IntPtr.Zero) 
			{
				
				succeeded=QueryServiceStatus(serviceHandle,out status);
				errorcode = (uint)System.Runtime.InteropServices.Marshal.GetLastWin32Error();

				if (succeeded==false)
				{
					errorcodetext("Failure on Querying Packet Driver",errorcode);
				}
				
				// Only state 4 (running) triggers a stop; any other state goes straight to
				// deletion.
				if (status.dwCurrentState == SERVICE_RUNNING ) 
				{
					errortext("Packet Driver is running, Now stopping the Packet Driver");
					SetLastError(0);
					succeeded=ControlService(serviceHandle,SERVICE_CONTROL_STOP,out status); 
					errorcode = (uint)System.Runtime.InteropServices.Marshal.GetLastWin32Error();
					// When the stop fails, the SCM handle is closed and Main waits for Enter.
					// Execution then continues to the delete step below.
					if  (succeeded==false) 
					{
						errorcodetext("Service Stop Failed.",errorcode);
						if (scmHandle!=IntPtr.Zero)
						{
							CloseServiceHandle(scmHandle);
							scmHandle=IntPtr.Zero;
						}
						
						Console.WriteLine("Hit Enter to continue");
						reader.ReadLine();
						
					}
				}

				errortext("Now Uninstalling the Packet Driver");
				SetLastError(0);

				succeeded =DeleteService(serviceHandle);
				errorcode = (uint)System.Runtime.InteropServices.Marshal.GetLastWin32Error();

				// For code 1072 the reboot notice is printed first. The general "Service Deletion
				// Failed." line follows with the same code.
				if (succeeded == false)
				{
					if (errorcode == 1072) 
					{
						errorcodetext("Service Marked for Deletion. Please reboot!!!",errorcode);
					}
					errorcodetext("Service Deletion Failed.",errorcode);
					if (scmHandle!=IntPtr.Zero)
					{
						CloseServiceHandle (scmHandle);
					}
				}

				if (succeeded==true)
				{
					errortext ("Service Deleted.");
					if (scmHandle != IntPtr.Zero) 
					{
						CloseServiceHandle (scmHandle);
					}
				}
				
				// The service handle is closed on every path that opened it, whatever the delete
				// result.
				CloseServiceHandle (serviceHandle);
				serviceHandle=IntPtr.Zero;

				Console.WriteLine("Hit Enter to continue");
				reader.ReadLine();
			}
			else
			{
				errortext("Uninstall failed! " + ServiceName);
				CloseServiceHandle (scmHandle);
				Console.WriteLine("Hit Enter to continue");
				reader.ReadLine();
			}
		}
		
		private static void errortext (string message) 
		{
			Console.WriteLine (message);
		}
		
		/// <summary>
		/// Maps a Win32 error code to its symbolic name and description, printing the caller's
		/// heading on one line and that text on the next. Codes not listed fall back to their
		/// decimal value; for example, 5 prints as "5".
		/// </summary>
		private static void errorcodetext (string message, uint error)
		{
			string description;

			if (error==2) 
			{
				description = "ERROR_FILE_NOT_FOUND:The system cannot find the file specified.";
			}
			else if (error==3)
			{
				description = "ERROR_PATH_NOT_FOUND:The system cannot find the path specified.";
			}
			else if (error==6)
			{
				description = "ERROR_INVALID_HANDLE: The handle is invalid.";
			}
			else if (error==9)
			{
				description = "ERROR_INVALID_BLOCK: The storage control block address is invalid.";
			}
			else if (error==31)
			{
				description = "ERROR_GEN_FAILURE:A device attached to the system is not functioning.";
			}
			else if (error==50)
			{
				description = "ERROR_NOT_SUPPORTED:The request is not supported.";
			}
			else if (error==123)
			{
				description = "ERROR_INVALID_NAME: The filename, directory name, or volume label syntax is incorrect.";
			}
			else if (error==126)
			{
				description = "ERROR_MOD_NOT_FOUND: The specified module could not be found.";
			}
			else if (error==127)
			{
				description = "ERROR_PROC_NOT_FOUND: The specified procedure could not be found.";
			}
			else if (error==258)
			{
				description = "WAIT_TIMEOUT: The wait operation timed out.";
			}
			else if (error==997)
			{
				description = "ERROR_IO_PENDING: Overlapped I/O operation is in progress.";
			}
			else if (error==998)
			{
				description = "ERROR_NOACCESS: Invalid access to memory location.";
			}
			else if (error==1060)
			{
				description = "ERROR_SERVICE_DOES_NOT_EXIST: The specified service does not exist as an installed service.";
			}
			else if (error==1078)
			{
				description = "ERROR_DUPLICATE_SERVICE_NAME: The name is already in use as either a service name or a service display name.";
			}
			else 
			{
				description = error.ToString();
			}

			Console.WriteLine (message + "\n" + description);
		}

       /// <summary>
       /// Static initializers run before Main reads these fields. ServiceName is the key passed to
       /// OpenService and echoed on failure; ServiceDesc and DriverPath are only copied to
       /// unmanaged memory at the start of Main.
       /// </summary>
       private static string ServiceDesc="Lanvolor Packet Driver";
       private static string DriverPath =@"c:\windows\system32\drivers\Pdr.sys";
       private static string ServiceName="Pdr";
	}
}
