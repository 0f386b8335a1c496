/*
 * Wraps Windows CE coredll functions so a device can be opened, read, written and closed through a
 * handle, with Win32 error codes turned into exceptions. OpenDevice returns the handle that
 * ReadDevice, WriteDevice and CloseDevice then take, along with a device name used only in
 * exception messages. Each helper checks the native result and, on failure, reads the thread's
 * last Win32 error to choose an exception. The class holds no state; its constants and enums
 * supply the flag and error values passed to or compared with the native calls.
 */
using System;
using System.Runtime.InteropServices;

namespace DNWA
{
    class Win32
    {
        /// <summary>
        /// Private so the class cannot be instantiated; every member is static or a constant.
        /// </summary>
        private Win32()
        {
        }

        #region uncombined pinvoke helper function

        /// <summary>
        /// Returns EventModify's result directly, so a failure shows only as false and no exception
        /// is thrown; the last Win32 error can still be read afterward.
        /// </summary>
        static internal bool _SetEvent(IntPtr handle)
        {
            return EventModify(handle, 3u);
        }

        #endregion

        #region combined pinvoke helper function

        static internal IntPtr OpenDevice(string deviceName)
        {

            IntPtr hPort = new IntPtr(INVALID_HANDLE_VALUE);

            // Opens for read and write with share mode 0, which for CreateFile means no other
            // handle may share the device while this one is open; no security attributes and no
            // template handle are given.
            hPort = Win32.CREATE_FILE(deviceName,
                                Win32.EN_FILE_ACCESS.GENERIC_READ | Win32.EN_FILE_ACCESS.GENERIC_WRITE,
                                (Win32.EN_FILE_SHARED)(0),
                                0,
                                Win32.EN_FILE_MODE.OPEN_EXISTING,
                                (Win32.EN_FILE_ATTRIBUTE)(0),
                                IntPtr.Zero);

            if (hPort == new IntPtr(INVALID_HANDLE_VALUE))
            {
                // Read right after the failing call, before any other interop call can overwrite
                // the thread's last error.
                Win32.EN_ERROR err = (Win32.EN_ERROR)((uint)Marshal.GetLastWin32Error());

                // TOO_MANY_OPEN_FILES is reported as the device already being open, DEV_NOT_EXIST
                // as a missing device, and any other code as a bare SystemException.
                if (err == Win32.EN_ERROR.TOO_MANY_OPEN_FILES)
                {
                    throw new DNWA.Exception.SecurityException(deviceName + " is already opened.");
                }
                else if (err == Win32.EN_ERROR.DEV_NOT_EXIST)
                {
                    throw new DNWA.Exception.DeviceNotFoundException(deviceName + "is not exist");
                }
                else
                {
                    // Unknown Error Happen
                    throw new SystemException();
                }
            }
            return hPort;
        }

        static internal bool CloseDevice(IntPtr hPort, string deviceName)
        {
            bool res = false;

            res = Win32.CLOSE_HANDLE(hPort);

            // A false result always throws, so the method returns true whenever it returns at all.
            if (!res)
            {
                Win32.EN_ERROR err = (Win32.EN_ERROR)((uint)Marshal.GetLastWin32Error());
                
                if(err == Win32.EN_ERROR.INVALID_HANDLE_VALUE)
                {
                    throw new DNWA.Exception.ObjectDisposedException(deviceName + " is not opened");
                }
                else
                {
                    // Unknown Error Happen
                    throw new SystemException();
                }
            }

            return res;
        }

        static internal int ReadDevice(IntPtr hPort, string deviceName, Byte[] buffer, int offset, int len)
        {
            uint res = 0;

            // Example: with a 10-byte buffer, offset 4 and len 6 pass because 10 >= 10, while len
            // 7 throws before any native call is made.
            if ((buffer.Length >= offset + len) == false)
            {
                throw new System.ArgumentException("The invalid range of the buffer is referred to.");
            }

            // Passing buffer[offset] by reference gives the native call the address of that
            // element, so it fills up to len bytes starting there; res receives the count actually
            // read, which can be fewer than len, and the 0 overlapped argument requests
            // synchronous I/O.
            bool readRes = Win32.READ_FILE(hPort, out buffer[offset], (uint)len, out res, 0);
            
            if (!readRes)
            {
                Win32.EN_ERROR err = (Win32.EN_ERROR)((uint)Marshal.GetLastWin32Error());

                if (err == Win32.EN_ERROR.INVALID_HANDLE_VALUE )
                {
                    throw new DNWA.Exception.ObjectDisposedException(deviceName + " is not opened.");
                }
                else
                {
                    // Unknown Error Happen
                    throw new SystemException();
                }
            }
            // The uint byte count is cast back to int for callers.
            return (int)res;
        }

        static internal void WriteDevice(IntPtr hPort, string deviceName, Byte[] buffer, int offset, int len)
        {

            uint res = 0;

            if ((buffer.Length >= offset + len) == false)
            {
                throw new System.ArgumentException("The invalid range of the buffer is referred to.");
            }

            // Uses the same element addressing as ReadDevice; the written count in res is not
            // returned, so callers learn of failure only through the exceptions below.
            bool writeRes = Win32.WRITE_FILE(hPort, ref buffer[offset], (uint)len, out res, IntPtr.Zero);

            if (!writeRes)
            {
                Win32.EN_ERROR err = (Win32.EN_ERROR)((uint)Marshal.GetLastWin32Error());

                if (err == Win32.EN_ERROR.INVALID_HANDLE_VALUE)
                {
                    throw new DNWA.Exception.ObjectDisposedException(deviceName + " is not opened.");
                }
                else
                {
                    // Unknown Error Happen
                    throw new SystemException();
                }
            }
        }

        #endregion
        #region pInvoke definition

        /// <summary>
        /// Each import sets SetLastError so that Marshal.GetLastWin32Error reports the native error
        /// after a failed call.
        /// </summary>
        [DllImport("coredll", EntryPoint = "PostMessage", SetLastError = true)]
        static internal extern bool POST_MESSAGE(IntPtr hWnd, uint Msg, uint wParam, uint lParam);

        [DllImport("coredll", EntryPoint = "CreateFileW", SetLastError = true)]
        static internal extern IntPtr CREATE_FILE(
         [MarshalAs(UnmanagedType.LPWStr)] string fileName,
         Win32.EN_FILE_ACCESS desiredAccess,
         Win32.EN_FILE_SHARED shareMode,
         int security,
         Win32.EN_FILE_MODE mode,
         Win32.EN_FILE_ATTRIBUTE flagsAndAttributes,
         IntPtr hTemplateFile);

        [DllImport("coredll", EntryPoint = "ReadFile", SetLastError = true)]
        static internal extern bool READ_FILE(
            IntPtr hFile,
            out byte buffer,
            uint numberOfRead,
            out uint numberOfBytesRead,
            int lpOverlapped
            );

        [DllImport("coredll", EntryPoint = "WriteFile", SetLastError = true)]
        static internal extern bool WRITE_FILE(
            IntPtr hFile,
            ref byte buffer,
            uint numberOfWrite,
            out uint numberOfBytesWrite,
            IntPtr lpOverlapped
            );

        [DllImport("coredll", EntryPoint = "CloseHandle", SetLastError = true)]
        static internal extern bool CLOSE_HANDLE(IntPtr handle);

        [DllImport("coredll", EntryPoint = "CreateEventW", SetLastError = true)]
        static internal extern IntPtr CREATE_EVENT(int lpEventAttributes, 
            bool bManualReset, bool bInitialState, string evtName);

        [DllImport("coredll", EntryPoint = "EventModify", SetLastError = true)]
        static internal extern bool EventModify(IntPtr handle, uint func);

        /// <summary>
        /// Returns the wait result code; INFINITE_TIME may be passed as milliseconds to wait with
        /// no timeout.
        /// </summary>
        [DllImport("coredll", EntryPoint = "WaitForMultipleObjects", SetLastError = true)]
        static internal extern uint WAIT_ANY(uint nCount, IntPtr[] lpHandles, bool fWaitAll, uint milliseconds);

        /// <summary>
        /// Returns the low 32 bits of the file size and writes the high 32 bits to highsize.
        /// </summary>
        [DllImport("coredll", EntryPoint = "GetFileSize", SetLastError = true)]
        static internal extern uint GET_FILE_SIZE(IntPtr hFile, out uint highsize);

        [DllImport("coredll", EntryPoint = "SetFileTime", SetLastError = true)]
        static internal extern bool SET_FILE_TIME(IntPtr hFile, ref Int64 creation, ref Int64 lastw, ref Int64 lasta);

        #endregion

        /// <summary>
        /// As an IntPtr, -1 is the value CreateFileW returns on failure, which OpenDevice compares
        /// against.
        /// </summary>
        internal const int INVALID_HANDLE_VALUE = ((int)-1);

        /// <summary>
        /// Values are compared with GetLastWin32Error results cast to uint; the member
        /// INVALID_HANDLE_VALUE here is an error code, distinct from the handle constant above.
        /// </summary>
        internal enum EN_ERROR : uint
        {
            SUCCESS = 0x00,
            FILE_NOT_FOUND = 0x02,
            TOO_MANY_OPEN_FILES = 0x04,
            INVALID_HANDLE_VALUE = 0x06,
            NOT_ENOUGHT_MEMORY = 0x08,
            NOT_READY = 0x15,
            GEN_FAILURE = 0x1F,
            NOT_SUPPORTED = 0x32,
            DEV_NOT_EXIST = 0x37,
            INVALID_PARAMETER = 0x57,
            NOT_FOUND = 0x490,
            LAST_ERROR = uint.MaxValue
        }
        /// <summary>
        /// Combined with bitwise OR in OpenDevice to request both read and write access.
        /// </summary>
        internal enum EN_FILE_ACCESS : uint
        {
            GENERIC_READ = 0x80000000,
            GENERIC_WRITE = 0x40000000
        }

        internal enum EN_FILE_ATTRIBUTE : uint
        {
            READONLY = 0x00000001,
            HIDDEN = 0x00000002,
            SYSTEM = 0x00000004,
            ARCHIVE = 0x00000020,
            NORMAL = 0x00000080,
            TEMPORARY = 0x00000100
        }

        internal enum EN_FILE_MODE : uint
        {
            CREATE_NEW = 1,
            CREATE_ALWAYS = 2,
            OPEN_EXISTING = 3,
            OPEN_ALWAYS = 4,
            TRUNCATE_EXISTING = 5
        }
        internal enum EN_FILE_SHARED : uint
        { 
            READ = 1,
            WRITE = 2
        }
        /// <summary>
        /// Base for application-defined message numbers sent through POST_MESSAGE.
        /// </summary>
        internal const int WM_USER = 0x0400;

        internal const uint INFINITE_TIME = uint.MaxValue;

    }
}
