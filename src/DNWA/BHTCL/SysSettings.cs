using System;
using System.Text;
using DNWA.Exception;

namespace DNWA.BHTCL
{
	/// <summary>
	/// Class wrapping an external function of the System Settings
	/// </summary>
	internal class SysSettings
	{
		/// <summary>
		/// Setting value of characters specified character string length (not more than 256 characters)
		/// </summary>
		private const int MAX_STR_LEN = 256;

		#region extern
		/// <summary>
		/// Specify the integer in character string
		/// </summary>
		/// <param name="uiCode">Number of system configuration information</param>
		/// <param name="uiParam">Setting value</param>
		/// <returns>Return value of BHT_SetSysSettingDW (Win32.EN_ERROR type)</returns>
		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_SetSysSettingDW", SetLastError = true)]
		private static extern Win32.EN_ERROR BHT_SetSysSettingDW(uint uiCode, uint uiParam);
		/// <summary>
		/// Get the integer in character string
		/// </summary>
		/// <param name="uiCode">Number of system configuration information</param>
		/// <param name="puiParam">Setting value</param>
		/// <returns>Return value of BHT_GetSysSettingDW (Win32.EN_ERROR type)</returns>
		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_GetSysSettingDW", SetLastError = true)]
		private static extern Win32.EN_ERROR BHT_GetSysSettingDW(uint uiCode, out uint puiParam);
		/// <summary>
		/// Specify the character string
		/// </summary>
		/// <param name="uiCode">Number of system configuration information</param>
		/// <param name="strParam">Setting value</param>
		/// <param name="uiLen">BHT_SetSysSettingWCS length to specify 256 or less</param>
		/// <returns>Return value of BHT_SetSysSettingWCS (Win32.EN_ERROR type)</returns>
		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_SetSysSettingWCS", SetLastError = true)]
		private static extern Win32.EN_ERROR BHT_SetSysSettingWCS(uint uiCode, string strParam, uint uiLen);
		/// <summary>
		/// Get the character string
		/// </summary>
		/// <param name="uiCode">Number of system configuration information</param>
		/// <param name="strParam">Setting value</param>
		/// <param name="uiLen">BHT_GetSysSettingWCS length specifies the size fixed by the implementation Settings</param>
		/// <param name="puiActualLen">BHT_GetSysSettingWCS These length return the size of the data you read</param>
		/// <returns>Return value of BHT_GetSysSettingWCS (Win32.EN_ERROR type)</returns>
		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_GetSysSettingWCS", SetLastError = true)]
		private static extern Win32.EN_ERROR BHT_GetSysSettingWCS(uint uiCode, StringBuilder strParam, uint uiLen, out uint puiActualLen);

		#endregion

		/// <summary>
		/// Static-only helper, and instances are never created.
		/// </summary>
		private SysSettings()
		{
			// none to do
		}

		/// <summary>
		/// To get the integer in character string
		/// </summary>
		/// <param name="uiCode">Number of system configuration information</param>
		/// <param name="funcName">Function name to want to get results</param>
		/// <returns></returns>
		internal static int GetSysSettingDW(uint uiCode, string funcName)
		{
			// Set by the out parameter. It is only used after SUCCESS.
			uint uiParam;

			// Execution that gets the system settings
			Win32.EN_ERROR result = BHT_GetSysSettingDW(uiCode, out uiParam);
			// Cases where the function succeeds
			if (result == Win32.EN_ERROR.SUCCESS)
			{
				// The cast keeps the bit pattern. In an unchecked context 0xFFFFFFFF returns as
				// -1.
				return (int)uiParam;
			}
				// In the case of unsupported implementation
			else if ((result == Win32.EN_ERROR.GEN_FAILURE)
				|| (result == Win32.EN_ERROR.NOT_SUPPORTED))
			{
				// GEN_FAILURE is handled like NOT_SUPPORTED. Both are reported as the setting not
				// being supported, with funcName in the message.
				throw new DNWA.Exception.NotSupportedException("The specified function \"" + funcName + "\" is not supported.");
			}
				// Otherwise, to abnormally terminate the function
			else
			{
				// Codes other than the ones above give a SystemException with no message.
				throw new SystemException();
			}
		}

		/// <summary>
		/// To get the string length
		/// </summary>
		/// <param name="uiCode">Number of system configuration information</param>
		/// <param name="funcName">Function name to want to get results</param>
		/// <param name="uiReadLen">For reading the length</param>
		/// <returns></returns>
		internal static string GetSysSettingWCS(uint uiCode, string funcName, uint uiReadLen)
		{
			uint uiActualLen;
			// Capacity is MAX_STR_LEN * 2 = 512 chars whatever uiReadLen is, so it exceeds every
			// read length the callers pass (at most 16).
			StringBuilder strParam = new StringBuilder(SysSettings.MAX_STR_LEN * 2);

			// Execution that gets the system settings
			Win32.EN_ERROR result = BHT_GetSysSettingWCS(uiCode, strParam, uiReadLen, out uiActualLen);
			// Cases where the function succeeds
			if (result == Win32.EN_ERROR.SUCCESS)
			{
				return strParam.ToString();
			}
				// In the case of unsupported implementation
			else if ((result == Win32.EN_ERROR.GEN_FAILURE)
				|| (result == Win32.EN_ERROR.NOT_SUPPORTED))
			{
				throw new DNWA.Exception.NotSupportedException("The specified function \"" + funcName + "\" is not supported.");
			}
				// Otherwise, to abnormally terminate the function
			else
			{
				throw new SystemException();
			}
		}

		/// <summary>
		/// Specify the integer in character string
		/// </summary>
		/// <param name="uiCode">Number of system configuration information</param>
		/// <param name="setValue">Setting value</param>
		/// <param name="funcName">The function name of the caller edge</param>
		/// <returns></returns>
		internal static void SetSysSettingDW(uint uiCode, int setValue, string funcName)
		{
			// Execution that sets the system settings
			Win32.EN_ERROR result = BHT_SetSysSettingDW(uiCode, (uint)setValue);

			// Cases where the function succeeds
			if (result == Win32.EN_ERROR.SUCCESS)
			{
				return;
			}
				// In the case of unsupported implementation
			else if ((result == Win32.EN_ERROR.GEN_FAILURE)
				|| (result == Win32.EN_ERROR.NOT_SUPPORTED))
			{
				throw new DNWA.Exception.NotSupportedException("The specified function \"" + funcName + "\" is not supported.");
			}
				// If the function failed setting value indicates an illegal
			else if (result == Win32.EN_ERROR.INVALID_PARAMETER)
			{
				// The message shows the signed int the caller gave, not the unsigned value sent.
				// For example, -1 is sent as 0xFFFFFFFF.
				throw new DNWA.Exception.ArgumentException("The setting value \"" + setValue.ToString() + "\" specified to the function \"" + funcName + "\" is invalid.");
			}
				// Otherwise, to abnormally terminate the function
			else
			{
				throw new SystemException();
			}
		}

		/// <summary>
		/// Specify the character string
		/// </summary>
		/// <param name="uiCode">Number of system configuration information</param>
		/// <param name="setValue">Setting value</param>
		/// <param name="funcName">The function name of the caller edge</param>
		internal static void SetSysSettingWCS(uint uiCode, string setValue, string funcName)
		{
			// Execution that sets the system settings
			Win32.EN_ERROR result = BHT_SetSysSettingWCS(uiCode, setValue, (uint)setValue.Length);

			// Cases where the function succeeds
			if (result == Win32.EN_ERROR.SUCCESS)
			{
				return;
			}
				// In the case of unsupported implementation
			else if ((result == Win32.EN_ERROR.GEN_FAILURE)
				|| (result == Win32.EN_ERROR.NOT_SUPPORTED))
			{
				throw new DNWA.Exception.NotSupportedException("The specified function \"" + funcName + "\" is not supported.");
			}
				// If the function failed setting value indicates an illegal
			else if (result == Win32.EN_ERROR.INVALID_PARAMETER)
			{
				// A null setValue already threw at .Length before the native call, so it never
				// reaches here. The 256 character limit is not checked in this method, and any
				// rejection comes from the native call.
				throw new DNWA.Exception.ArgumentException("The setting value \"" + setValue.ToString() + "\" specified to the function \"" + funcName + "\" is invalid.");
			}
				// Otherwise, to abnormally terminate the function
			else
			{
				throw new SystemException();
			}
		}
	}
}
