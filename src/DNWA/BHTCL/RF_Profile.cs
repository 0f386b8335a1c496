/*
 * Represents a ZEROCONFIG wireless profile, identified by SSID and infrastructure mode, and moves
 * profiles in and out of the device through RF.IoCtl. Constructing a Profile sends its 72-byte
 * packed form with SET_PROFILE. Each instance accessor checks that the edit mode is ZEROCONFIG,
 * sends SET_PROFILE again, then reads or writes the shared RF.Settings parameter, so the Settings
 * call acts on the profile just sent. Registered rebuilds Profile objects from packed records
 * returned by the device, and innerProfile packs and unpacks those records.
 */
using System;

namespace DNWA.BHTCL
{
	public partial class RF
	{
		#region Profile
		public class Profile
		{
			#region enum

			/// <summary>
			/// 認証
			/// </summary>
			public enum EN_AUTHENTICATION
			{
				OPEN			= 0,
				SHARED			= 4,
				WPA				= 5,
				WPAPSK			= 6,
			};

			/// <summary>
			/// 暗号化
			/// </summary>
			public enum EN_ENCRYPTION
			{
				DISABLE			= 0,
				WEP				= 1,
				TKIP			= 2,
				AES				= 3,
			};

			/// <summary>
			/// IEEE802.1x 認証
			/// </summary>
			public enum EN_EAP8021X
			{
				DISABLE			= 0,
				MD5CHALLENGE	= 1,
				PEAP			= 2,
				TLS				= 3,
			};

			/// <summary>
			/// Infrastructure Mode
			/// </summary>
			public enum EN_INFRA_MODE
			{
				INFRASTRUCTURE	= 0,
				ADHOC			= 1,
			};

			#endregion

			#region 定数

			private const int MAX_LENGTH_SSID	= 32;

			#endregion

			#region フィールド

			private readonly string			m_SSID;
			private readonly EN_INFRA_MODE	m_InfraMode;
			private readonly innerProfile	m_InnerProf;
			private readonly byte[]			m_InnerProfArray;

			#endregion

			#region コンストラクタ

			/// <summary>
			/// Throws on a null SSID or one longer than 32 characters, before any native call. If
			/// SET_PROFILE fails no object is created; NOT_ENOUGHT_MEMORY becomes an IOException
			/// about the profile limit inside IoCtl.
			/// </summary>
			public Profile(string ssid, EN_INFRA_MODE infraMode)
			{
				if (ssid == null) 
					throw new DNWA.Exception.ArgumentException("The specified parameter to SSID references null.");
				if (ssid.Length > MAX_LENGTH_SSID)
					throw new DNWA.Exception.ArgumentException("SSID \"" + ssid + "\" is too long.");

				m_InnerProf	= new innerProfile(ssid, infraMode);
				// The packed bytes are kept so every accessor can resend the same record without
				// repacking.
				m_InnerProfArray = m_InnerProf.ToByteArray();
				IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null);

				m_SSID			= string.Copy(ssid);
				m_InfraMode		= infraMode;
			}

			#endregion

			#region プロパティ

			public string SSID { get{ return m_SSID; } }

			public EN_INFRA_MODE InfraMode { get{ return m_InfraMode; } }

			public int Priority
			{
				// Every accessor below follows the same order: edit-mode check, resend this
				// profile with SET_PROFILE, then read or write the Settings parameter. The
				// Settings call relies on the profile sent just before it.
				get{ CheckEditModeZC(); IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null); return Settings.GetParameter(Settings.EN_SETTINGS_INT.PRIORITY); }
				set{ CheckEditModeZC(); IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null); Settings.SetParameter(Settings.EN_SETTINGS_INT.PRIORITY, value); }
			}

			public EN_AUTHENTICATION Authentication
			{
				get{ CheckEditModeZC(); IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null); return (EN_AUTHENTICATION)Settings.GetParameter(Settings.EN_SETTINGS_INT.AUTHENTICATION); }
				set{ CheckEditModeZC(); IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null); Settings.SetParameter(Settings.EN_SETTINGS_INT.AUTHENTICATION, (int)value);  }
			}

			public EN_ENCRYPTION Encryption
			{
				get{ CheckEditModeZC(); IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null); return (EN_ENCRYPTION)Settings.GetParameter(Settings.EN_SETTINGS_INT.ENCRYPTION); }
				set{ CheckEditModeZC(); IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null); Settings.SetParameter(Settings.EN_SETTINGS_INT.ENCRYPTION, (int)value);  }
			}

			public EN_EAP8021X EAP8021x
			{
				get{ CheckEditModeZC(); IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null); return (EN_EAP8021X)Settings.GetParameter(Settings.EN_SETTINGS_INT.EAP8021X); }
				set{ CheckEditModeZC(); IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null); Settings.SetParameter(Settings.EN_SETTINGS_INT.EAP8021X, (int)value);  }
			}

			/// <summary>
			/// WepKey and PreSharedKey are write-only and write the WEPKEY1 and PRESHAREDKEY string
			/// parameters. A null value throws ArgumentException in Settings.SetParameter.
			/// </summary>
			public string WepKey
			{
				set{ CheckEditModeZC(); IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null); Settings.SetParameter(Settings.EN_SETTINGS_STR.WEPKEY1, value); }
			}

			public string PreSharedKey
			{
				set{ CheckEditModeZC(); IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null); Settings.SetParameter(Settings.EN_SETTINGS_STR.PRESHAREDKEY, value); }
			}

			public int KeyIndex
			{
				get{ CheckEditModeZC(); IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null); return Settings.GetParameter(Settings.EN_SETTINGS_INT.INDEX_KEY); }
				set{ CheckEditModeZC(); IoCtl(EN_IOCONTROL_CODE.SET_PROFILE, m_InnerProfArray, null); Settings.SetParameter(Settings.EN_SETTINGS_INT.INDEX_KEY, value); }
			}

			/// <summary>
			/// リーダー内に登録されているプロファイルの件数を返します。(読み取り専用)
			/// </summary>
			public static int Count
			{
				get
				{
					byte[] outBytes = new byte[4];

					IoCtl(EN_IOCONTROL_CODE.GET_PROFILE_COUNT, null, outBytes);

					// The 4-byte reply is read with BitConverter, so it uses the machine's byte
					// order.
					return BitConverter.ToInt32(outBytes, 0);
				}
			}

			/// <summary>
			/// リーダー内に登録されているプロファイルの配列を返します。(読み取り専用)
			/// </summary>
			public static RF.Profile[] Registered
			{
				get
				{
					int i;
					int nNormal		= Profile.Count;
					Profile[] array	= new Profile[nNormal];
					innerProfile inner;
					byte[] outBytes	= new byte[innerProfile.StructSize];

					for (i=0; i<nNormal; i++)
					{
						// Keys are requested with 1-based indexes; with Count 3 the loop asks for
						// 1, 2 and 3. The output buffer is reused, and each new Profile sends
						// SET_PROFILE again for the record it was built from.
						IoCtl(EN_IOCONTROL_CODE.GET_PROFILE_KEY, BitConverter.GetBytes(i+1), outBytes);
						inner = innerProfile.ConvertTo(outBytes);
						array[i] = new RF.Profile(inner.SSID, inner.infra);
					}
					return array;
				}
			}

			#endregion

			#region メソッド

			public static void Update()
			{
				IoCtl(EN_IOCONTROL_CODE.UPDATE_PROFILE, null, null);
			}

			public static void Commit()
			{
				IoCtl(EN_IOCONTROL_CODE.COMMIT_PROFILE, null, null);
			}

			/// <summary>
			/// Packs the SSID and mode like the constructor and sends them with REMOVE_PROFILE. A
			/// NOT_FOUND status becomes ArgumentException in IoCtl.
			/// </summary>
			public static void Remove(string ssid, EN_INFRA_MODE infra)
			{
				if (ssid == null)
					throw new DNWA.Exception.ArgumentException("The specified parameter to ssid references null.");

				innerProfile inner	= new innerProfile(ssid, infra);
				byte[] removeProf	= inner.ToByteArray();
				IoCtl(EN_IOCONTROL_CODE.REMOVE_PROFILE, removeProf, null);
			}

			/// <summary>
			/// Throws DeviceLoadException for any edit mode other than ZEROCONFIG, using the mode
			/// cached statically in RF.
			/// </summary>
			private void CheckEditModeZC()
			{
				if (EN_EDIT_MODE.ZEROCONFIG != RF.InnerEditMode)
					throw new DNWA.Exception.DeviceLoadException("The current EditMode is NIC.");
			}

			#endregion

			#region 内部クラス

			internal class innerProfile
			{
				/// <summary>
				/// Record layout: the SSID as UTF-16 at byte 0, with room for 32 characters (64
				/// bytes), and the mode as a 4-byte int at byte 68, 72 bytes in all. ToByteArray
				/// leaves bytes 64 to 67 zero.
				/// </summary>
				private enum EN_OFFSET_PROFILE_STRUCTURE
				{
					SSID		= 0,
					INFRA		= 0 + 32*2 + 4,
				};
				private const int SIZE = 0 + 32*2 + 4 + 4;

				private string			m_SSID;
				private	EN_INFRA_MODE	m_infra;
				private byte[]			m_ByteArray;

				internal innerProfile(string SSID, EN_INFRA_MODE infraMode)
				{
					m_SSID		= SSID;
					m_infra		= infraMode;
				}

				internal string SSID		{ get{ return m_SSID; } }
				internal EN_INFRA_MODE	infra { get{ return m_infra; } }

				internal static int StructSize { get{ return SIZE; } }

				internal byte[] ToByteArray()
				{
					// A fresh zeroed array on each call, so unused SSID bytes stay zero; a
					// 32-character SSID fills exactly bytes 0 to 63.
					m_ByteArray				= new byte[SIZE];
					byte[] bytSSID			= System.Text.Encoding.Unicode.GetBytes(m_SSID);
					byte[] bytInfra			= BitConverter.GetBytes((int)m_infra);

					Buffer.BlockCopy(bytSSID,		0, m_ByteArray, 0, 							 bytSSID.Length);
					Buffer.BlockCopy(bytInfra,		0, m_ByteArray, (int)EN_OFFSET_PROFILE_STRUCTURE.INFRA,		bytInfra.Length);

					return m_ByteArray;
				}

				internal static RF.Profile.innerProfile ConvertTo(byte[] profArray)
				{
					// Decodes all 64 SSID bytes and strips trailing NULs: "AP1" stored as 6 bytes
					// plus 58 zero bytes comes back as "AP1".
					string ssid		= System.Text.Encoding.Unicode.GetString(profArray, (int)EN_OFFSET_PROFILE_STRUCTURE.SSID,		MAX_LENGTH_SSID * 2).TrimEnd('\0');
					EN_INFRA_MODE im= (EN_INFRA_MODE)BitConverter.ToInt32(profArray, (int)EN_OFFSET_PROFILE_STRUCTURE.INFRA);
					return new innerProfile(ssid, im);
				}
			}

			#endregion
		}
		#endregion
	}
}
