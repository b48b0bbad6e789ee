/*
 * Registers a kernel-mode driver as an on-demand Windows service through the Service Control
 * Manager, then waits for Enter before exiting. Main opens the SCM database and checks whether a
 * service with the name already exists. Only when that check finds none does it pass its SCM
 * handle to PacketInstallDriver, which calls CreateService and reports the result. Both methods
 * share the static srvHandle and build their own unmanaged UTF-16 copies of the name, display text
 * and binary path, freeing them right after the native call. Failures are printed through
 * errortext or errorcodetext, which turns a Win32 code into readable text.
 */
using System; 
using System.IO;
using System.Runtime.InteropServices;

namespace pdrinstall

{
	class PacketDriverInstaller
	{
		const int SERVICE_QUERY_CONFIG = 0x00000001;
        const int SERVICE_CHANGE_CONFIG = 0x00000002;
        const int SERVICE_QUERY_STATUS = 0x00000004;
        const int SERVICE_ENUMERATE_DEPENDENTS = 0x00000008;
        const int SERVICE_START = 0x00000010;
        const int SERVICE_STOP = 0x00000020;
        const int SERVICE_PAUSE_CONTINUE = 0x00000040;
        const int SERVICE_INTERROGATE = 0x00000080;
        const int SERVICE_USER_DEFINED_CONTROL = 0x00000100;
        const int SERVICE_STOPPED = 0x00000001;
        const int SERVICE_RUNNING = 0x00000004;
        const int ERROR_SERVICE_ALREADY_RUNNING = 0x00000420;
        const int ERROR_ALREADY_EXISTS = 183; // 0xB7
        const int ERROR_SERVICE_EXISTS = 1073; // 0x431
        const int SERVICE_ERROR_NORMAL = 1; // 0x1
        const int SERVICE_DEMAND_START = 3;
        const int SERVICE_KERNEL_DRIVER = 1;
        const int STANDARD_RIGHTS_REQUIRED = 0xF0000;
        const int SC_MANAGER_CONNECT = 1;
        const int SC_MANAGER_CREATE_SERVICE = 2;
        const int SC_MANAGER_ENUMERATE_SERVICE = 4;
        const int SC_MANAGER_LOCK = 8;
        const int SC_MANAGER_QUERY_LOCK_STATUS = 16; // 0x00000010
        const int SC_MANAGER_MODIFY_BOOT_CONFIG = 32; // 0x00000020
        /// <summary>
        /// Equals STANDARD_RIGHTS_REQUIRED 0xF0000 combined with the six SC_MANAGER bits
        /// 1+2+4+8+16+32 = 0x3F.
        /// </summary>
        const int SC_MANAGER_ALL_ACCESS = 983103; //F003F
        /// <summary>
        /// Equals 0xF0000 combined with the nine SERVICE_ bits from 0x1 through 0x100, which sum to
        /// 0x1FF.
        /// </summary>
        const int SERVICE_ALL_ACCESS = 983551; //F01FF
        static string ServiceDesc  = "Lanvolor Packet Driver";
        static string DriverPath = @"c:\windows\system32\drivers\Pdr.sys";
        static string ServiceName = "Pdr";
        /// <summary>
        /// Shared by Main and PacketInstallDriver; each of them overwrites it and closes it before
        /// it returns.
        /// </summary>
        static IntPtr srvHandle;

        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern IntPtr OpenSCManager(IntPtr lpMachineName, IntPtr lpDatabaseName, int dwDesiredAccess);

        [DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr OpenService(IntPtr hSCManager, IntPtr lpServiceName, int dwDesiredAccess);

        [DllImport("Advapi32.dll", SetLastError = true)]
        public static extern bool CloseServiceHandle(IntPtr hSCObject);

        [DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr CreateService(
        IntPtr hSCManager, IntPtr lpServiceName, IntPtr lpDisplayName,
        int dwDesiredAccess, int dwServiceType, int dwStartType,
        int dwErrorControl, IntPtr lpBinaryPathName, IntPtr lpLoadOrderGroup, IntPtr lpdwTagId,
        IntPtr lpDependencies, IntPtr lpServiceStartName, IntPtr lpPassword);

        [DllImport("Advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool StartService(IntPtr hService, int dwNumServiceArgs, [MarshalAs(UnmanagedType.LPTStr)] string lpServiceArgVectors);

        [DllImport("Kernel32.dll")]
        public static extern uint GetLastError();

        [DllImport("Kernel32.dll")]
        public static extern void SetLastError(uint dwErrCode);

        [STAThread]
		static void Main(string[] args)
		{
			bool installed;
			IntPtr ascmHandle=IntPtr.Zero;
			TextReader reader = System.Console.In;
			// Unicode buffers match the wide-character entry points that CharSet.Auto selects on
			// NT-based Windows; each must be freed on every exit path.
			IntPtr pServiceName = Marshal.StringToCoTaskMemUni(ServiceName);
			IntPtr pServiceDesc = Marshal.StringToCoTaskMemUni(ServiceDesc);
			IntPtr pDriverPath  = Marshal.StringToCoTaskMemUni(DriverPath);
			// Null machine and database pointers open the local default database; full access is
			// needed so PacketInstallDriver can create the service.
			ascmHandle=OpenSCManager(IntPtr.Zero,IntPtr.Zero,SC_MANAGER_ALL_ACCESS);
			if(ascmHandle==IntPtr.Zero)
			{
				errortext("PacketDriverStart:OpenSCManager failed!");
				Marshal.FreeCoTaskMem(pServiceName);
				Marshal.FreeCoTaskMem(pServiceDesc);
				Marshal.FreeCoTaskMem(pDriverPath);
				System.Console.WriteLine("Hit Enter to continue");
				reader.ReadLine();
				return;
			}
			// Clears the thread's last error so a stale code is not mistaken for one from
			// OpenService.
			SetLastError(0);
			srvHandle=OpenService(ascmHandle,pServiceName,SERVICE_QUERY_STATUS);
			GetLastError();
			Marshal.FreeCoTaskMem(pServiceName);
			Marshal.FreeCoTaskMem(pServiceDesc);
			Marshal.FreeCoTaskMem(pDriverPath);
			// A non-null handle means a service with this name is already registered, so
			// installation is skipped and both handles are closed here.
			if(srvHandle != IntPtr.Zero)
			{
				errortext("PacketDriverStart:Packet Driver is already Installed");
				installed=true;
				CloseServiceHandle(srvHandle);
				CloseServiceHandle(ascmHandle);
			}
			else
			{
				errortext("PacketDriverStart:Now Installing the Packet Driver");
				// The SCM handle must still be open for this call and is closed only after it
				// returns.
				installed=PacketInstallDriver(ascmHandle);
				CloseServiceHandle(ascmHandle);
				if(!installed)
				{
					System.Console.WriteLine("Hit Enter to continue");
					reader.ReadLine();
					return;
				}
			}
			System.Console.WriteLine("Hit Enter to continue");
			reader.ReadLine();
			return;
		}

		/// <summary>
		/// Returns true both when the service is created and when CreateService reports
		/// ERROR_SERVICE_EXISTS (1073), so a lost race with another installer still counts as
		/// success.
		/// </summary>
		static bool PacketInstallDriver(IntPtr ascmHandle)

        {
			uint dwLastError;
			IntPtr pServiceName = Marshal.StringToCoTaskMemUni(ServiceName);
			IntPtr pServiceDesc = Marshal.StringToCoTaskMemUni(ServiceDesc);
			IntPtr pDriverPath  = Marshal.StringToCoTaskMemUni(DriverPath);
			SetLastError(0);
			// Kernel driver with demand start: the service is registered but is not loaded at
			// boot. Normal error control logs a failed load without stopping startup.
			srvHandle=CreateService(ascmHandle, 
				pServiceName, pServiceDesc, SERVICE_ALL_ACCESS, SERVICE_KERNEL_DRIVER,
				SERVICE_DEMAND_START, SERVICE_ERROR_NORMAL, pDriverPath, 
				IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			// Read at once, because SetLastError = true on the import only guarantees the code
			// until the next interop call, and the frees below could change it.
			dwLastError = (uint)Marshal.GetLastWin32Error();
			Marshal.FreeCoTaskMem(pServiceName);
			Marshal.FreeCoTaskMem(pServiceDesc);
			Marshal.FreeCoTaskMem(pDriverPath);

			if(srvHandle==IntPtr.Zero)
			{
				// Puts the captured code back as the thread's last error after the frees.
				SetLastError(dwLastError);
				if(dwLastError== ERROR_SERVICE_EXISTS)
				{
					errorcodetext("PacketInstallDriver: "+ServiceName+ " already exists.\n",dwLastError);
					return true;
				}
		        errorcodetext("PacketInstallDriver:FAILURE! "+DriverPath, dwLastError);
			    return false;
			}
			// The new service handle is only needed to confirm creation, so it is closed straight
			// away.
			CloseServiceHandle(srvHandle);
			errortext("PacketInstallDriver: "+ServiceName+" was created.\n");            
			return true;
        }

	   static void errortext(string message)

		{
			System.Console.WriteLine(message);
		}

	   /// <summary>
	   /// Maps a handful of Win32 error numbers to names and messages. For any other code the
	   /// decimal value alone is printed, so 1073 appears as "1073". The description goes on its
	   /// own line after the message.
	   /// </summary>
	   static void errorcodetext(string message, uint error)
	   {
		string description;
 
		if(error==2) description="ERROR_FILE_NOT_FOUND:The system cannot find the file specified.";
		else if(error==3) description="ERROR_PATH_NOT_FOUND:The system cannot find the path specified.";
		else if(error==6) description="ERROR_INVALID_HANDLE: The handle is invalid."; 
		else if(error==9) description="ERROR_INVALID_BLOCK: The storage control block address is invalid.";
		else if(error==31) description="ERROR_GEN_FAILURE:A device attached to the system is not functioning.";
		else if(error==50) description="ERROR_NOT_SUPPORTED:The request is not supported.";
		else if(error==123) description="ERROR_INVALID_NAME: The filename, directory name, or volume label syntax is incorrect.";
		else if(error==126) description="ERROR_MOD_NOT_FOUND: The specified module could not be found.";
		else if(error==127) description="ERROR_PROC_NOT_FOUND: The specified procedure could not be found.";
		else if(error==258) description="WAIT_TIMEOUT: The wait operation timed out.";
		else if(error==997) description="ERROR_IO_PENDING: Overlapped I/O operation is in progress.";
		else if(error==998) description="ERROR_NOACCESS: Invalid access to memory location.";
		else if(error==1060) description ="ERROR_SERVICE_DOES_NOT_EXIST: The specified service does not exist as an installed service.";
		else if(error==1078) description ="ERROR_DUPLICATE_SERVICE_NAME: The name is already in use as either a service name or a service display name.";
		else description=error.ToString();
		System.Console.WriteLine(message+"\n"+description);
	   }
	}
}
