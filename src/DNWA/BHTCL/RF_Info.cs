/*
 * Reads live status of the wireless device through the static-only Info class: a link rate code, a
 * second rate value, the channel, and a string read with the AP_MAC code. Each property makes one
 * native call through one of two GetInfo overloads. The overload is picked by the type of code
 * passed, and it maps every failure to a library exception. Nothing is cached, so each read
 * queries the device again.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace DNWA.BHTCL
{
	public partial class RF
	{

		public class Info
		{
			#region enum ...
			private enum EN_SETTINGS_INT {
				RATE				= 0x00000001,
				CHANNEL				= 0x00000002,
				RATE2				= 0x00000004,
			};

			private enum EN_SETTINGS_STR
			{
				AP_MAC				= 3,
			};

			/// <summary>
			/// 転送率
			/// </summary>
			public	enum EN_RATE
			{
				AUTO				= 0,
				MBPS1				= 1,
				MBPS2				= 2,
				MBPS5_5				= 3,
				MBPS11				= 4,
				NOT_LINK			= 128
			}
			#endregion

			#region 定数

			private const int MAX_STR_LEN		= 256;

			#endregion

			#region WIN32 API
			[DllImportAttribute("bhtlib", EntryPoint="BHT_RF_GetInfoInt", SetLastError=true)]
			extern static private Win32.EN_ERROR BHT_RF_GetInfoInt(
				uint dwType,
				out uint pdwInfo
				);

			[DllImportAttribute("bhtlib", EntryPoint="BHT_RF_GetInfoStr", SetLastError=true)]
			extern static private Win32.EN_ERROR BHT_RF_GetInfoStr(
				uint dwType,
				StringBuilder ptcInfo
				);

			#endregion

			/// <summary>
			/// Private constructor, so Info is used only through its static properties.
			/// </summary>
			private Info() { }

			#region プロパティ

			public static EN_RATE Rate
			{
				get{ return (EN_RATE)GetInfo(EN_SETTINGS_INT.RATE); }
			}

			public static int RateKbps
			{
				// Raw value of the RATE2 code, returned without conversion to EN_RATE.
				get{ return GetInfo(EN_SETTINGS_INT.RATE2); }
			}

			public static int Channel
			{
				get{ return GetInfo(EN_SETTINGS_INT.CHANNEL); }
			}

			public static string APMAC
			{
				get{ return GetInfo(EN_SETTINGS_STR.AP_MAC); }
			}

			#endregion

			/// <summary>
			/// DEV_NOT_EXIST, NOT_READY and NOT_SUPPORTED each get their own exception type. Any
			/// other non-success status becomes SystemException.
			/// </summary>
			static private int GetInfo(EN_SETTINGS_INT type)
			{
				Win32.EN_ERROR enError = Win32.EN_ERROR.SUCCESS;
				uint dwInfo	= 0;

				// The native uint is cast to int on return, so a value above int.MaxValue would
				// come back negative.
				enError = BHT_RF_GetInfoInt((uint)type, out dwInfo);

				if (Win32.EN_ERROR.SUCCESS == enError)
				{
					return (int)dwInfo;
				}
					// Win32 API の戻り値に DEV_NOT_EXIST が設定された場合
				else if ( enError == Win32.EN_ERROR.DEV_NOT_EXIST )
					throw new DNWA.Exception.DeviceNotFoundException("Nic device is not found.");
					// Win32 API の戻り値に NOT_READY が設定された場合
				else if ( enError == Win32.EN_ERROR.NOT_READY )
					throw new DNWA.Exception.DeviceLoadException("Nic device is not ready.");
					// Win32 API の戻り値に NOT_SUPPORTED が設定された場合
				else if ( enError == Win32.EN_ERROR.NOT_SUPPORTED )
					throw new DNWA.Exception.NotSupportedException("The specified function \"" + type.ToString() + "\" is not supported.");
					// Win32 API の戻り値が不明な場合
				else
					throw new System.SystemException();
			}

			static private string GetInfo(EN_SETTINGS_STR type)
			{
				// The native call is given no buffer length, so the 512-character capacity is the
				// only room provided for the returned text.
				StringBuilder sb	= new StringBuilder(512);
				Win32.EN_ERROR enError	= Win32.EN_ERROR.SUCCESS;

				enError = BHT_RF_GetInfoStr((uint)type, sb);

				if (Win32.EN_ERROR.SUCCESS == enError)
				{
					return sb.ToString();
				}
					// Win32 API の戻り値に DEV_NOT_EXIST が設定された場合
				else if ( enError == Win32.EN_ERROR.DEV_NOT_EXIST )
					throw new DNWA.Exception.DeviceNotFoundException("Nic device is not found.");
					// Win32 API の戻り値に NOT_READY が設定された場合
				else if ( enError == Win32.EN_ERROR.NOT_READY )
					throw new DNWA.Exception.DeviceLoadException("Nic device is not ready.");
					// Win32 API の戻り値に NOT_SUPPORTED が設定された場合
				else if ( enError == Win32.EN_ERROR.NOT_SUPPORTED )
					throw new DNWA.Exception.NotSupportedException("The specified function \"" + type.ToString() + "\" is not supported.");
					// Win32 API の戻り値が不明な場合
				else
					throw new SystemException();
			}
		}
	}
}
