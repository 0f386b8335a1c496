/*
 * Reads and writes numbered device parameters through four native calls, split into integer and
 * string codes, and exposes some of them as static properties. GetParameter and SetParameter are
 * the shared entry points that RF.Controller and every Profile accessor also use. Each turns a
 * non-success native status into a library exception. Authentication and SSID1 check
 * RF.InnerEditMode first: in NIC mode they use the device parameters, in ZEROCONFIG mode
 * RF.InnerSelectedProfile, which throws if no profile is selected.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace DNWA.BHTCL
{
	public partial class RF
	{
		public class Settings
		{
			#region enum ...

			/// <summary>
			/// Integer parameter codes, sent as the first native argument; the string codes below
			/// are numbered separately and go to the string calls.
			/// </summary>
			internal enum EN_SETTINGS_INT
			{
				POWERSAVE		= 0x00000001,
				WEP				= 0x00000002,
				AUTHENTICATION	= 0x00000003,
				DATARATE		= 0x00000004,
				NETWORKTYPE		= 0x00000005,
				SCANMODE		= 0x00000006,
				PROBEDELAY		= 0x00000007,
				INTERNATIONAL	= 0x00000008,
				CHANNEL			= 0x00000009,
				CONTROLLER		= 0x0000000A,
				ENCRYPTION		= 0x0000000B,
				EAP8021X		= 0x0000000C,
				PRIORITY		= 0x0000000D,
				INDEX_KEY		= 0x0000000E,
				TR				= 0x0000000F,
				TC				= 0x00000010,
				TP				= 0x00000011,
				TF				= 0x00000012,
			};

			internal enum EN_SETTINGS_STR
			{
				VERSION				= 	1,
				MACADDRESS			= 	2,
				SSID1				= 	3,
				SSID2				= 	4,
				SSID3				= 	5,
				CLIENTNAME			= 	6,
				DESTMACADDRESS1		= 	7,
				DESTMACADDRESS2		= 	8,
				DESTMACADDRESS3		= 	9,
				DESTMACADDRESS4		= 	10,
				KERBEROS_KDC		= 	11,
				KERBEROS_REALM		= 	12,
				HW_VERSION			= 	13,
				FW_VERSION			= 	14,
				PRESHAREDKEY		= 	15,
				WEPKEY1				= 	16,
			};

			/// <summary>
			/// パワーセーブモード
			/// </summary>
			public	enum EN_POWERSAVE
			{
				FULL				= 0,
				MOST				= 1,
				MORE				= 2,
				MID					= 3,
				LESS				= 4,
				LEAST				= 5,
			}

			/// <summary>
			/// デバイスの認証
			/// </summary>
			public	enum EN_AUTHENTICATION
			{
				/// <summary>
				/// SHARED, WPA and WPAPSK have the same numbers as in Profile.EN_AUTHENTICATION.
				/// The ZEROCONFIG branches of Authentication rely on this when casting between the
				/// two enums.
				/// </summary>
				OPEN				= 0,
				SHARED40			= 1,
				SHARED128			= 2,
				SHARED				= 4,
				WPA					= 5,
				WPAPSK				= 6
			}
			#endregion

			#region WIN32 API
			[DllImportAttribute("bhtlib", EntryPoint="BHT_RF_GetParamInt", SetLastError=true)]
			extern static private Win32.EN_ERROR BHT_RF_GetParamInt(
				uint dwParam,
				out uint pdwData,
				out uint pdwLen
				);

			[DllImportAttribute("bhtlib", EntryPoint="BHT_RF_SetParamInt", SetLastError=true)]
			extern static private Win32.EN_ERROR BHT_RF_SetParamInt(
				uint dwParam,
				ref uint pdwData,
				uint dwLen
				);

			[DllImportAttribute("bhtlib", EntryPoint="BHT_RF_GetParamStr", SetLastError=true)]
			extern static private Win32.EN_ERROR BHT_RF_GetParamStr(
				uint dwParam,
				StringBuilder ptcData,
				out uint pdwLen
				);

			[DllImportAttribute("bhtlib", EntryPoint="BHT_RF_SetParamStr", SetLastError=true)]
			extern static private Win32.EN_ERROR BHT_RF_SetParamStr(
				uint dwParam,
				string ptcData,
				uint dwLen
				);
			#endregion

			/// <summary>
			/// Private constructor, so Settings is used only through its static members.
			/// </summary>
			private Settings() { }
			#region プロパティ

			/// <summary>
			/// PowerSave の値。 
			/// </summary>
			public static EN_POWERSAVE PowerSave
			{
				get{ return (EN_POWERSAVE)GetParameter(EN_SETTINGS_INT.POWERSAVE); }
				set{ SetParameter(EN_SETTINGS_INT.POWERSAVE, (int)value); }
			}

			public static EN_AUTHENTICATION Authentication
			{
				get
				{
					EN_AUTHENTICATION enAuth = EN_AUTHENTICATION.OPEN;
					// In ZEROCONFIG mode the profile value is cast across by number. After setting
					// SHARED40 or SHARED128 this reads back OPEN, because the setter stored OPEN
					// plus WEP encryption in the profile. An edit mode other than the two handled
					// returns OPEN.
					EN_EDIT_MODE enEdit = RF.InnerEditMode;

					if (EN_EDIT_MODE.NIC == enEdit)
					{
						enAuth = (EN_AUTHENTICATION)Settings.GetParameter(EN_SETTINGS_INT.AUTHENTICATION);
					}
					else if (EN_EDIT_MODE.ZEROCONFIG == enEdit)
					{
						enAuth = (EN_AUTHENTICATION)RF.InnerSelectedProfile.Authentication;
					}

					return enAuth;
				}
				set
				{
					EN_EDIT_MODE enEdit = RF.InnerEditMode;

					if (EN_EDIT_MODE.NIC == enEdit)
					{
						Settings.SetParameter(EN_SETTINGS_INT.AUTHENTICATION, (int)value);
						return;
					}
					else if (EN_EDIT_MODE.ZEROCONFIG == enEdit)
					{
						// Profiles have no SHARED40 or SHARED128, so these map to OPEN with WEP
						// encryption, and OPEN clears encryption. SHARED, WPA and WPAPSK are cast
						// by number and leave encryption unchanged.
						if (EN_AUTHENTICATION.SHARED128 == value || EN_AUTHENTICATION.SHARED40 == value)
						{
							RF.InnerSelectedProfile.Authentication	= Profile.EN_AUTHENTICATION.OPEN;
							RF.InnerSelectedProfile.Encryption		= Profile.EN_ENCRYPTION.WEP;
						}
						else if ( EN_AUTHENTICATION.OPEN == value)
						{
							RF.InnerSelectedProfile.Authentication	= Profile.EN_AUTHENTICATION.OPEN;
							RF.InnerSelectedProfile.Encryption		= Profile.EN_ENCRYPTION.DISABLE;
						}
						else
						{
							RF.InnerSelectedProfile.Authentication	= (Profile.EN_AUTHENTICATION)value;
						}
					}
				}
			}

			public static string Version
			{
				get{ return GetParameter(EN_SETTINGS_STR.VERSION); }
			}

			public static string MACAddress
			{
				get{ return GetParameter(EN_SETTINGS_STR.MACADDRESS); }
			}

			public static string SSID1
			{
				get
				{
					// In ZEROCONFIG mode the SSID comes from the selected profile object, not from
					// the device.
					EN_EDIT_MODE enEdit = RF.InnerEditMode;

					if (EN_EDIT_MODE.NIC == enEdit)
					{
						return GetParameter(EN_SETTINGS_STR.SSID1);
					}
					else if (EN_EDIT_MODE.ZEROCONFIG == enEdit)
					{
						return RF.InnerSelectedProfile.SSID;
					}
					return null;
				}
				set
				{
					// Only NIC mode writes. In ZEROCONFIG mode the value is ignored, since a
					// Profile's SSID is fixed when it is constructed.
					EN_EDIT_MODE enEdit = RF.InnerEditMode;

					if (EN_EDIT_MODE.NIC == enEdit)
					{
						SetParameter(EN_SETTINGS_STR.SSID1, value);
					}
				}
			}

			public static string DestMACAddress1
			{
				get{ return GetParameter(EN_SETTINGS_STR.DESTMACADDRESS1); }
				set{ SetParameter(EN_SETTINGS_STR.DESTMACADDRESS1, value); }
			}

			public static string HWVersion
			{
				get{ return GetParameter(EN_SETTINGS_STR.HW_VERSION); }
			}

			public static string FWVersion
			{
				get{ return GetParameter(EN_SETTINGS_STR.FW_VERSION); }
			}

			#endregion

			#region メソッド

			/// <summary>
			/// DEV_NOT_EXIST becomes DeviceNotFoundException, NOT_READY DeviceLoadException, and
			/// NOT_SUPPORTED NotSupportedException naming the code. Anything else becomes
			/// SystemException.
			/// </summary>
			internal static int GetParameter(EN_SETTINGS_INT type)
			{
				Win32.EN_ERROR enError = Win32.EN_ERROR.SUCCESS;
				uint getData			= 0;
				uint len			= 0;

				// The returned length is not used, and the uint is cast to int, so a value above
				// int.MaxValue comes back negative.
				enError = BHT_RF_GetParamInt((uint)type, out getData, out len);

				if (Win32.EN_ERROR.SUCCESS == enError)
				{
					return (int)getData;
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

			internal static string GetParameter(EN_SETTINGS_STR type)
			{
				// Gives the native call 512 characters of room; the reply length it reports is not
				// used.
				StringBuilder sb	= new StringBuilder(512);
				Win32.EN_ERROR enError = Win32.EN_ERROR.SUCCESS;

				uint len = 0;
				enError = BHT_RF_GetParamStr((uint)type, sb, out len);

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
					throw new System.SystemException();
			}

			/// <summary>
			/// INVALID_PARAMETER reports the rejected value, NOT_SUPPORTED the code, and NOT_READY
			/// becomes DeviceLoadException. Any other status, DEV_NOT_EXIST included, becomes
			/// SystemException.
			/// </summary>
			internal static void SetParameter(EN_SETTINGS_INT type, int setValue)
			{
				Win32.EN_ERROR enError = Win32.EN_ERROR.SUCCESS;
				// The int is reinterpreted as uint, so -1 is sent as 4294967295; the length
				// argument is always 4 bytes.
				uint val			= (uint)setValue;

				enError = BHT_RF_SetParamInt((uint)type, ref val, 4);

				// 正常終了した場合
				if (Win32.EN_ERROR.SUCCESS == enError)	return;
					// Win32 API の戻り値に INVALID_PARAMETER が設定された場合
				else if ( enError == Win32.EN_ERROR.INVALID_PARAMETER )
					throw new DNWA.Exception.ArgumentException("The value of the specified parameter \"" + setValue.ToString() + "\" is invalid.");
					// Win32 API の戻り値に NOT_SUPPORTED が設定された場合
				else if ( enError == Win32.EN_ERROR.NOT_SUPPORTED )
					throw new DNWA.Exception.NotSupportedException("The specified function \"" + type.ToString() + "\" is not supported.");
					// Win32 API の戻り値に NOT_READY が設定された場合
				else if ( enError == Win32.EN_ERROR.NOT_READY )
					throw new DNWA.Exception.DeviceLoadException("Nic device is not ready.");
					// Win32 API の戻り値が不明な場合
				else
					throw new System.SystemException();
			}

			internal static void SetParameter(EN_SETTINGS_STR type, string setValue)
			{
				// Null throws before the native call, while an empty string is passed through with
				// length 0. NOT_READY has no separate mapping here and becomes SystemException.
				if (setValue == null)
					throw new DNWA.Exception.ArgumentException("The specified parameter references null.");

				// The length passed is the character count, not a byte count: "ABCDE" sends 5.
				Win32.EN_ERROR enError = BHT_RF_SetParamStr((uint)type, setValue, (uint) setValue.Length);

				// 正常終了した場合
				if (Win32.EN_ERROR.SUCCESS == enError)	return;
					// Win32 API の戻り値に INVALID_PARAMETER が設定された場合
				else if ( enError == Win32.EN_ERROR.INVALID_PARAMETER )
					throw new DNWA.Exception.ArgumentException("The value of the specified parameter \"" + setValue.ToString() + "\" is invalid.");
					// Win32 API の戻り値に NOT_SUPPORTED が設定された場合
				else if ( enError == Win32.EN_ERROR.NOT_SUPPORTED )
					throw new DNWA.Exception.NotSupportedException("The specified function \"" + type.ToString() + "\" is not supported.");
					// Win32 API の戻り値が不明な場合
				else
					throw new System.SystemException();

			}
			#endregion
		}
	}
}
