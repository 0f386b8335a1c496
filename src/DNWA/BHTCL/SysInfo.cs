using System;
using System.Text;
using System.Runtime.InteropServices;

namespace DNWA.BHTCL
{
	/// <summary>
	/// Class represents wrapper function for obtaining the static library and the operating system information
	/// </summary>
	public class SysInfo
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public SysInfo()
		{
		}

		/// <summary>
		/// Static class of Environment<br> 
		/// It is a wrapper for static library<br>
		/// </summary>
		public class Settings
		{
			/// <summary>
			/// Specify the type of setting parameter with an integer
			/// </summary>
			private enum EN_SETTINGS_INT
			{
				/// <summary>
				/// Total amount of RAM<br>
				/// Size(Unit : byte)
				/// </summary>
				RAM_SIZE	= 2,
				/// <summary>
				/// ROM size<br>
				/// Size(Unit : byte)
				/// </summary>
				ROM_SIZE	= 3
			};

			/// <summary>
			/// Specify the type of setting parameter with the string
			/// </summary>
			private enum EN_SETTINGS_STR
			{
				/// <summary>
				/// OS build
				/// </summary>
				OS_VERSION = 0,
				/// <summary>
				/// Machine name<br>
				/// Up to 8 octets
				/// </summary>
				MACHINE_NAME = 4,
				/// <summary>
				/// 店番<br>
				/// Up to 16 bytes
				/// </summary>
				MACHINE_NUMBER = 5,
				/// <summary>
				/// Serial No.<br>
				/// Up to 6 octets
				/// </summary>
				SERIAL_NUMBER = 6
			};

			/// <summary>
			/// Only static members are used, and the private constructor stops instances.
			/// </summary>
			private Settings()
			{
				// none to do
			}

			/// <summary>
			/// OS build is a read-only property<br>
			/// </summary>
			public static string OSVersion
			{
				get
				{
					// The enum value is the native setting code, and its name becomes the function
					// name in the NotSupportedException message, so renaming a member changes that
					// text. 5 is the read length passed to the native call.
					return SysSettings.GetSysSettingWCS((uint)EN_SETTINGS_STR.OS_VERSION, EN_SETTINGS_STR.OS_VERSION.ToString(), 5);
				}
			}

			/// <summary>
			/// Machine name is a read-only property<br>
			/// Up to 8 octets
			/// </summary>
			public static string MachineName
			{
				get
				{
					// Read length 8 matches the 8 octet limit of the machine name.
					return SysSettings.GetSysSettingWCS((uint)EN_SETTINGS_STR.MACHINE_NAME, EN_SETTINGS_STR.MACHINE_NAME.ToString(), 8);
				}
			}

			/// <summary>
			/// 店番is a read-only property<br>
			/// Up to 16 bytes
			/// </summary>
			public static string MachineNumber
			{
				get
				{
					// Read length 16 matches the 16 byte limit above.
					return SysSettings.GetSysSettingWCS((uint)EN_SETTINGS_STR.MACHINE_NUMBER, EN_SETTINGS_STR.MACHINE_NUMBER.ToString(), 16);
				}
			}

			/// <summary>
			/// Serial No. is a read/write attribute<br>
			/// Up to 6 octets<br>
			/// You should not to write
			/// </summary>
			public static string SerialNumber
			{
				get
				{
					return SysSettings.GetSysSettingWCS((uint)EN_SETTINGS_STR.SERIAL_NUMBER, EN_SETTINGS_STR.SERIAL_NUMBER.ToString(), 6);
				}
				set
				{
					// The length sent is value.Length in UTF-16 chars. A null value throws
					// NullReferenceException in SetSysSettingWCS before the native call.
					SysSettings.SetSysSettingWCS((uint)EN_SETTINGS_STR.SERIAL_NUMBER, value, EN_SETTINGS_STR.SERIAL_NUMBER.ToString());
				}
			}

			/// <summary>
			/// Total amount of RAM is a read-only property<br>
			/// Size(Unit : byte)
			/// </summary>
			public static int RAMSize
			{
				get
				{
					// The native DWORD is cast to int. In an unchecked context a size above
					// int.MaxValue comes back negative, e.g. 0x80000000 bytes reads as
					// -2147483648.
					return SysSettings.GetSysSettingDW((uint)EN_SETTINGS_INT.RAM_SIZE, EN_SETTINGS_INT.RAM_SIZE.ToString());
				}
			}

			/// <summary>
			/// ROM size is a read-only property<br>
			/// Size(Unit : byte)
			/// </summary>
			public static int ROMSize
			{
				get
				{
					return SysSettings.GetSysSettingDW((uint)EN_SETTINGS_INT.ROM_SIZE, EN_SETTINGS_INT.ROM_SIZE.ToString());
				}
			}

			/// <summary>
			/// Version information of the operating system
			/// </summary>
			internal class OSVersionInfo
			{

				/// <summary>
				/// Constructor of OSVersionInfo class<br>
				/// This class is an internal type of manipulation structure to make a retrieval of the OSVersionInfo<br>
				/// There not to be a way to make equal properties of the structure<br>
				/// Conversion to byte type using BitConverter class from the OSVersioninfo, the operation is performed at the byte level<br>
				/// You may make it possible to equal the structure to class<br>
				/// </summary>
				public OSVersionInfo()
				{
				}

				/// <summary>
				/// Offset values to structure OSVersionInfo
				/// </summary>
				private enum EN_OFFSET_OSVERSIONINFO_STRUCTURE
				{
					/// <summary>
					/// OS Version structure size
					/// </summary>
					OS_VERSION_INFO_SIZE = 0,
					/// <summary>
					/// OS Version structure Major Version number member offset
					/// </summary>
					MAJOR_VERSION = 4,
					/// <summary>
					/// OS Version structure Minor Version number member offset
					/// </summary>
					MINOR_VERSION = 8,
					/// <summary>
					/// OS Version structure Build number member offset
					/// </summary>
					BUILD_NUMBER = 12,
					/// <summary>
					/// OS Version structure Platform Identifier member offset
					/// </summary>
					PLATFORM_ID = 16,
					/// <summary>
					/// OS Version structure Part Of Service Pack Name member offset
					/// </summary>
					CSD_VERSION = 20
				};

				#region extern
				/// <summary>
				/// Contains the specified version information of the operating system
				/// <para>
				/// The OSVERSIONINFO structure is used to specify the version information of the operating system
				/// </para>
				/// <para>
				/// Return value : If function succeded, throw a FAILED Win32 Error(TRUE), else throw a FAILED Win32 Error(FALSE)
				/// </para>
				/// </summary>
				/// <param name="info">to determine the structure of the pointer to the OSVERSIONINFO</param>
				/// <returns></returns>
				[DllImport("coredll", EntryPoint = "GetVersionExW", SetLastError = true)]
				private static extern bool GET_VERSION_EX_W(byte[] info);
				#endregion

				/// <summary>
				/// The major version number of the operating system
				/// </summary>
				internal static uint MajorVersion
				{
					get
					{
						// Reads the cached buffer. The first access through ByteArray fills it.
						return BitConverter.ToUInt32(ByteArray, (int)EN_OFFSET_OSVERSIONINFO_STRUCTURE.MAJOR_VERSION);
					}
				}

				/// <summary>
				/// The minor version number of the operating system
				/// </summary>
				internal static uint MinorVersion
				{
					get
					{
						return BitConverter.ToUInt32(ByteArray, (int)EN_OFFSET_OSVERSIONINFO_STRUCTURE.MINOR_VERSION);
					}
				}

				/// <summary>
				/// The build number of the operating system 
				/// </summary>
				internal static uint BuildNumber
				{
					get
					{
						GET_VERSION_EX_W(m_ByteArray);
						// Offset 12 is the fourth DWORD, after size, major and minor version.
						return BitConverter.ToUInt32(ByteArray, (int)EN_OFFSET_OSVERSIONINFO_STRUCTURE.BUILD_NUMBER);
					}
				}

				/// <summary>
				/// The platform ID of operating system
				/// </summary>
				internal static uint PlatformId
				{
					get
					{
						GET_VERSION_EX_W(m_ByteArray);
						return BitConverter.ToUInt32(ByteArray, (int)EN_OFFSET_OSVERSIONINFO_STRUCTURE.PLATFORM_ID);
					}
				}

				/// <summary>
				/// The name of the latest Service Pack installed on the system
				/// If no Service Pack has been installed, the string is empty
				/// </summary>
				internal static string CSDVersion
				{
					get
					{
						// The CSD field is 256 bytes, that is 128 UTF-16 chars, from offset 20.
						// Splitting at the first NUL drops the padding. An empty field gives an
						// empty string, and a field with no NUL gives all 128 chars.
						return System.Text.Encoding.Unicode.GetString(ByteArray, (int)EN_OFFSET_OSVERSIONINFO_STRUCTURE.CSD_VERSION, m_BytesCSDVersion).Split('\0')[0];
					}
				}

				/// <summary>
				/// Length of CSDVersion
				/// </summary>
				private const int m_BytesCSDVersion = 256;

				/// <summary>
				/// Size of OSVersionInfo in bytes
				/// </summary>
				private const uint m_OSVersionInfoSize =
					m_BytesCSDVersion + (5 * 4);

				/// <summary>
				/// Byte field for obtaining OSVersionInfo structure data
				/// </summary>
				private static byte[] m_ByteArray = null;

				/// <summary>
				/// OSVersionInfo structure array from to convert to bytes <br>
				/// Also, when you call if the structure is not acquired yet, to acquire the structure before you convert to bytes
				/// </summary>
				private static byte[] ByteArray
				{
					get
					{
						// Lazy fill on first access. The buffer is 276 bytes (five 4-byte fields
						// plus 256 bytes of CSD text) and is kept for the rest of the process, so
						// later reads return the same values.
						if (m_ByteArray == null)
						{
							// External get Version (GetVersionExW) loop before the structure is set to be called
							// Provided that the size of the structure is going to stay the same at runtime
							m_ByteArray = new byte[m_OSVersionInfoSize];
							// for information on the OS version
							// Size position retrieval settings out
							byte[] outArray = BitConverter.GetBytes(m_OSVersionInfoSize);
							// GetVersionExW requires the structure size in the first DWORD before
							// the call. Here it writes 276. BitConverter uses the machine byte
							// order, which is the same order the field readers below use.
							Buffer.BlockCopy(outArray, 0,
								m_ByteArray, (int)EN_OFFSET_OSVERSIONINFO_STRUCTURE.OS_VERSION_INFO_SIZE,
								outArray.Length);

							// Get version information for the OS
							GET_VERSION_EX_W(m_ByteArray);
						}
						return m_ByteArray;
					}
				}
			}
		}
	}
}
