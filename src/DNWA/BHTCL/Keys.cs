namespace DNWA.BHTCL
{
	#region Keys

	/// <summary>
	/// Setting so that the key operation of a portable  terminal is set up  safely.
	/// </summary>
	/// <remarks>
	/// <para>
	/// All the operations treat the key as the code like Windows CE.
	/// </para>
	/// <para>
	/// The key code of keyboard is not treated.
	/// </para>
	/// <para>
	/// M1 to M5, M3h to M5h and ALP are named in this class after the labels in the operation manual.
	/// </para>
	/// </remarks>
	public class Keys
	{	// Class

		#region Setting

		/// <summary>
		/// Operation setting of a key.
		/// </summary>
		public class Settings
		{	// Class

			#region Definition.

			/// <summary>
			/// Modification key operating mode.
			/// </summary>
			public enum EN_SHIFT_MODE : int
			{
				/// <summary>
				/// The numeric values are what ShiftMode stores in and reads from the system
				/// settings, so reordering or inserting members changes the meaning of values
				/// already stored. NON_LOCK is the stored 0.
				/// </summary>
				NON_LOCK = 0,	// The shift key is not locked.
				/// <summary>
				/// ONE_TIME takes the implicit value 1.
				/// </summary>
				ONE_TIME		// The shift key is valid only once.
			}

			/// <summary>
			/// Operational mode of the definition capacity key.
			/// </summary>
			/// <remarks>
			/// <para>
			/// Operation state of a key can be read using GetAsyncKeyState function.
			/// </para>
			/// </remarks>
			public enum EN_MX_MODE : int
			{
				/// <summary>
				/// It is unavailable to use this key.
				/// </summary>
				NONE = 0,	// Negation
				/// <summary>
				/// You use this key instead of a return key.
				/// </summary>
				ENTER,		// Return
				/// <summary>
				///  You use it as a scan key.
				/// </summary>
				TRG,		// Scan key
				/// <summary>
				/// You use it as a shift key.
				/// </summary>
				SHIFT,		// Shift key
				/// <summary>
				/// You use it as backlight exchange key.
				/// </summary>
				BACKLIGHT,	// Backlight exchange (function key)
				/// <summary>
				/// It is used instead of a tab key.
				/// </summary>
				TAB,			// Tab
				/// <summary>
				/// You use it as input method exchange key.
				/// </summary>
				IM,			// Input method
				/// <summary>
				/// You use it as a laser key.
				/// </summary>
				LASER,		// Laser
				/// <summary>
				/// It is used instead of a CTRL key.
				/// </summary>
				CTRL,		// CTRL
				/// <summary>
				/// It is used instead of an ALT key.
				/// </summary>
				ALT,		// ALT
				/// <summary>
				/// It is the code which the user defines.
				/// </summary>
				USER_DEF_CODE = unchecked ( (int)0x80000000 )
			}

			/// <summary>
			/// The method to input
			/// </summary>
			public enum EN_INPUT_METHOD : int
			{
				/// <summary>
				/// It is a numeric keys.
				/// </summary>
				NUMERIC,
				/// <summary>
				/// It is an alphabet key.
				/// </summary>
				ALPHABET
			}


			/// <summary>
			/// IM state  during alert.
			/// </summary>
			public enum EN_CHANGE_IM : int
			{	/* IM */
				/// <summary>
				/// ENABLE is implicitly 0 and DISABLE is 1, so a stored zero means the IM may be
				/// changed during alert. Do not convert this value to or from a bool.
				/// </summary>
				ENABLE,		/* Validity */
				DISABLE		/* Nullification */
			}

			/// <summary>
			/// handle
			/// </summary>
			public enum EN_HANDLE_STATUS : int
			{
				/// <summary>
				/// NONE is implicitly 0 and LOADED is 1. These are the raw values returned by
				/// HandleStatus.
				/// </summary>
				NONE,		// Off
				LOADED		// Recognized
			}

			/// <summary>
			/// Kind of keyboard
			/// </summary>
			public enum EN_KEYBOARD_TYPE : int
			{	/* Keyboard */
				/// <summary>
				/// The values combine two bits: 0x0001 marks the 26 key board and 0x0010 marks the
				/// capital-letter board. For example KEY26P = 0x0011 = KEY26 | KEY30P. The enum is
				/// not marked [Flags], but every combination of the two bits is a named member.
				/// </summary>
				KEY30				= 0x0000,	/* 30 key boards */
				KEY26				= 0x0001,	/* 26 key boards */
				KEY30P				= 0x0010,	/* 30 key boards that can input CAPITAL LETTERS. */
				KEY26P				= 0x0011	/* 26 key boards that can input CAPITAL LETTERS. */
			}

			/// <summary>
			/// Registry value IDs of each setting.
			/// </summary>
			private enum EN_SETTINGS_INT
			{
				/// <summary>
				/// Each accessor passes both the numeric ID and the member name from ToString() to
				/// SysSettings. Renaming a member changes the name argument even when the ID stays
				/// the same.
				/// </summary>
				SHIFT_MODE	= 0x0600,	/* Operational mode setting of a  modifier key.				*/
				M1_MODE		= 0x0601,	/* Setting of the definition capacity key operating mode. 1 */
				M2_MODE		= 0x0602,	/* Setting of the definition capacity  key operating mode.  2		*/
				M3_MODE		= 0x0603,	/* Setting of the definition capacity key operating mode. 3 */
				M4_MODE		= 0x0604,	/* Setting of the definition capacity key operating mode. 4 */
				M5_MODE		= 0x0605,	/* Setting of the definition capacity key operating mode. 5 */
				INPUT_METHOD = 0x0606,	/* Method to input.   */
				PWRDOWN_TIME = 0x0607,	/* Not operate timer under cutoff of power. */
				M3H_MODE	= 0x0608,	/* Setting of the definition capacity  key operating mode.  3h.*/
				M4H_MODE	= 0x0609,	/* Setting of the definition capacity key operating mode. 4h.*/
				M5H_MODE	= 0x060a,	/* Setting of the definition capacity key operating mode. 5h.*/
				SCAN_MODE	= 0x060b,	/* Scan mode */
				/// <summary>
				/// The IDs of ALLOW_CHANGE_IM, KEYBOARD_TYPE and HANDLE_STATUS hold only for OS
				/// major version 5 and above; their properties pick the older IDs by hand. The
				/// older ALLOW_CHANGE_IM ID, 0x060b, is the same number as SCAN_MODE here.
				/// </summary>
				ALLOW_CHANGE_IM	= 0x060c,	// State of IM during alert ( OS major version below 5 uses 0x060B.)
				FUNC_MODE	= 0x060d,	// Function deformation mode.
				KEYBOARD_TYPE	= 0x060e,	/* Keyboard type. ( OS major version below 5 uses 0x060C.)*/
				HANDLE_STATUS	= 0x060f	/* Kind of a handle system ( OS major version below 5 uses 0x060D.)*/
			}

			#endregion	// Definition.

			/// <summary>
			/// Every member is static, so the private constructor keeps the class from being
			/// created.
			/// </summary>
			private Settings()
			{
				// Process nothings.
			}

			/// <summary>
			/// Operational mode of a modifier key
			/// </summary>
			public static EN_SHIFT_MODE ShiftMode
			{
				get
				{
					// The stored DWORD is cast with no range check. A value that matches no member
					// gives an unnamed enum value rather than an exception. The same holds for
					// every enum property below.
					return	(EN_SHIFT_MODE)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.SHIFT_MODE, EN_SETTINGS_INT.SHIFT_MODE.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.SHIFT_MODE, (int)value, EN_SETTINGS_INT.SHIFT_MODE.ToString() );
				}
			}
			/// <summary>
			/// Operational mode of the definition capacity key ( M1)
			/// </summary>
			public  static EN_MX_MODE M1Mode
			{
				get
				{
					return	(EN_MX_MODE)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.M1_MODE, EN_SETTINGS_INT.M1_MODE.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.M1_MODE, (int)value, EN_SETTINGS_INT.M1_MODE.ToString() );
				}
			}
			/// <summary>
			/// Operational mode of the definition capacity key ( M2)
			/// </summary>
			public  static EN_MX_MODE M2Mode
			{
				get
				{
					return	(EN_MX_MODE)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.M2_MODE, EN_SETTINGS_INT.M2_MODE.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.M2_MODE, (int)value, EN_SETTINGS_INT.M2_MODE.ToString() );
				}
			}
			/// <summary>
			/// Operational mode of the definition capacity key ( M3)
			/// </summary>
			public  static EN_MX_MODE M3Mode
			{
				get
				{
					return	(EN_MX_MODE)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.M3_MODE, EN_SETTINGS_INT.M3_MODE.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.M3_MODE, (int)value, EN_SETTINGS_INT.M3_MODE.ToString() );
				}
			}
			/// <summary>
			/// Operational mode of the definition capacity key ( M4)
			/// </summary>
			public  static EN_MX_MODE M4Mode
			{
				get
				{
					return	(EN_MX_MODE)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.M4_MODE, EN_SETTINGS_INT.M4_MODE.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.M4_MODE, (int)value, EN_SETTINGS_INT.M4_MODE.ToString() );
				}
			}
			/// <summary>
			/// Operational mode of the definition capacity key ( M5)
			/// </summary>
			public  static EN_MX_MODE M5Mode
			{
				get
				{
					return	(EN_MX_MODE)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.M5_MODE, EN_SETTINGS_INT.M5_MODE.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.M5_MODE, (int)value, EN_SETTINGS_INT.M5_MODE.ToString() );
				}
			}

			/// <summary>
			/// Operational mode of the definition capacity key ( M3h)
			/// </summary>
			public  static EN_MX_MODE M3HMode
			{
				get
				{
					return	(EN_MX_MODE)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.M3H_MODE, EN_SETTINGS_INT.M3H_MODE.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.M3H_MODE, (int)value, EN_SETTINGS_INT.M3H_MODE.ToString() );
				}
			}
			/// <summary>
			/// Operational mode of the definition capacity key ( M4h)
			/// </summary>
			public  static EN_MX_MODE M4HMode
			{
				get
				{
					return	(EN_MX_MODE)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.M4H_MODE, EN_SETTINGS_INT.M4H_MODE.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.M4H_MODE, (int)value, EN_SETTINGS_INT.M4H_MODE.ToString() );
				}
			}
			/// <summary>
			/// Operational mode of the definition capacity key ( M5h)
			/// </summary>
			public  static EN_MX_MODE M5HMode
			{
				get
				{
					return	(EN_MX_MODE)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.M5H_MODE, EN_SETTINGS_INT.M5H_MODE.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.M5H_MODE, (int)value, EN_SETTINGS_INT.M5H_MODE.ToString() );
				}
			}

			/// <summary>
			/// Method to input.
			/// </summary>
			public static EN_INPUT_METHOD InputMethod
			{
				get
				{
					return	(EN_INPUT_METHOD)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.INPUT_METHOD, EN_SETTINGS_INT.INPUT_METHOD.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.INPUT_METHOD, (int)value, EN_SETTINGS_INT.INPUT_METHOD.ToString() );
				}
			}
			/// <summary>
			/// Not operate timer under cutoff of power.
			/// </summary>
			public  static int PwrDownTime
			{
				get
				{
					return	SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.PWRDOWN_TIME, EN_SETTINGS_INT.PWRDOWN_TIME.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.PWRDOWN_TIME, value, EN_SETTINGS_INT.PWRDOWN_TIME.ToString() );
				}
			}

			/// <summary>
			/// The state of IM during the alert.
			/// </summary>
			public static EN_CHANGE_IM AllowChangeIM
			{
				get
				{
					// The OS version is read on every access. Below major version 5 the ID is
					// hard-coded to 0x060b, but the name string is still taken from
					// ALLOW_CHANGE_IM in both branches.
					uint uiMajorVersion = SysInfo.Settings.OSVersionInfo.MajorVersion;
					if( uiMajorVersion < 5 )
					{
						return	(EN_CHANGE_IM)SysSettings.GetSysSettingDW( 0x060b, EN_SETTINGS_INT.ALLOW_CHANGE_IM.ToString() );
					}
					else
					{
						return	(EN_CHANGE_IM)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.ALLOW_CHANGE_IM, EN_SETTINGS_INT.ALLOW_CHANGE_IM.ToString() );
					}
				}
				set
				{
					// The setter must choose the same ID as the getter, or a written value would
					// not be read back on the same OS.
					uint uiMajorVersion = SysInfo.Settings.OSVersionInfo.MajorVersion;
					if( uiMajorVersion < 5 )
					{
						SysSettings.SetSysSettingDW( 0x060b, (int)value, EN_SETTINGS_INT.ALLOW_CHANGE_IM.ToString() );
					}
					else
					{
						SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.ALLOW_CHANGE_IM, (int)value, EN_SETTINGS_INT.ALLOW_CHANGE_IM.ToString() );
					}
				}
			}

			/// <summary>
			/// Kind of keyboard
			/// </summary>
			public static EN_KEYBOARD_TYPE KeyboardType
			{
				// KeyboardType has no setter. Below major version 5 it reads ID 0x060c instead of
				// 0x060e.
				get
				{
					uint uiMajorVersion = SysInfo.Settings.OSVersionInfo.MajorVersion;
					if( uiMajorVersion < 5 )
					{
						return	(EN_KEYBOARD_TYPE)SysSettings.GetSysSettingDW( 0x060c, EN_SETTINGS_INT.KEYBOARD_TYPE.ToString() );
					}
					else
					{
						return	(EN_KEYBOARD_TYPE)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.KEYBOARD_TYPE, EN_SETTINGS_INT.KEYBOARD_TYPE.ToString() );
					}
				}
			}
			/// <summary>
			/// Gets the condition of handle.
			/// </summary>
			public static EN_HANDLE_STATUS HandleStatus
			{
				// HandleStatus has no setter. Below major version 5 it reads ID 0x060d instead of
				// 0x060f.
				get
				{
					uint uiMajorVersion = SysInfo.Settings.OSVersionInfo.MajorVersion;
					if( uiMajorVersion < 5 )
					{
						return	(EN_HANDLE_STATUS)SysSettings.GetSysSettingDW( 0x060d, EN_SETTINGS_INT.HANDLE_STATUS.ToString() );
					}
					else
					{
						return	(EN_HANDLE_STATUS)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.HANDLE_STATUS, EN_SETTINGS_INT.HANDLE_STATUS.ToString() );
					}
				}
			}
		}	// class Settings

		#endregion	// Setting

		#region Constructor.

		/// <summary>
		/// The instance holds no state; the key codes are constants and the settings live in the
		/// static nested class.
		/// </summary>
		public Keys()
		{
			// Process nothings.
		}

		#endregion	// Constructor.

		#region	Field.' Public constant

		/// <summary>
		/// M1 key.
		/// </summary>
		 public const System.Windows.Forms.Keys M1 = (System.Windows.Forms.Keys)0xC1;
		/// <summary>
		/// M2 key.
		/// </summary>
		 public const System.Windows.Forms.Keys M2 = (System.Windows.Forms.Keys)0xC2;
		/// <summary>
		/// M3 key.
		/// </summary>
		 public const System.Windows.Forms.Keys M3 = (System.Windows.Forms.Keys)0xC3;
		/// <summary>
		/// M4 key.
		/// </summary>
		 public const System.Windows.Forms.Keys M4 = (System.Windows.Forms.Keys)0xC4;
		/// <summary>
		/// M5 key.
		/// </summary>
		 public const System.Windows.Forms.Keys M5 = (System.Windows.Forms.Keys)0xc5;
		/// <summary>
		/// M6 key.
		/// </summary>
		 public const System.Windows.Forms.Keys M6 = (System.Windows.Forms.Keys)0xFF;
		/// <summary>
		/// M7 key.
		/// </summary>
		 public const System.Windows.Forms.Keys M7 = (System.Windows.Forms.Keys)0xFF;
		/// <summary>
		/// M8 key.
		/// </summary>
		 public const System.Windows.Forms.Keys M8 = (System.Windows.Forms.Keys)0xFF;
		/// <summary>
		/// M9 key.
		/// </summary>
		 public const System.Windows.Forms.Keys M9 = (System.Windows.Forms.Keys)0xFF;
		/// <summary>
		/// M10 key.
		/// </summary>
		 public const System.Windows.Forms.Keys M10 = (System.Windows.Forms.Keys)0xFF;
		/// <summary>
		/// M1h key.
		/// </summary>
		 public const System.Windows.Forms.Keys M1H = (System.Windows.Forms.Keys)0xFF;
		/// <summary>
		/// M2h key.
		/// </summary>
		 public const System.Windows.Forms.Keys M2H = (System.Windows.Forms.Keys)0xFF;
		/// <summary>
		/// M3h key.
		/// </summary>
		 public const System.Windows.Forms.Keys M3H = (System.Windows.Forms.Keys)0xC8;
		/// <summary>
		/// M4h key.
		/// </summary>
		 public const System.Windows.Forms.Keys M4H = (System.Windows.Forms.Keys)0xC9;
		/// <summary>
		/// M5h key.
		/// </summary>
		 public const System.Windows.Forms.Keys M5H = (System.Windows.Forms.Keys)0xCa;
		/// <summary>
		/// M6h key.
		/// </summary>
		 public const System.Windows.Forms.Keys M6H = (System.Windows.Forms.Keys)0xFF;
		/// <summary>
		/// M7h key.
		/// </summary>
		 public const System.Windows.Forms.Keys M7H = (System.Windows.Forms.Keys)0xFF;
		/// <summary>
		/// M8h key.
		/// </summary>
		 public const System.Windows.Forms.Keys M8H = (System.Windows.Forms.Keys)0xFF;
		/// <summary>
		/// M9h key.
		/// </summary>
		 public const System.Windows.Forms.Keys M9H = (System.Windows.Forms.Keys)0xFF;
		/// <summary>
		/// M10h key.
		/// </summary>
		 public const System.Windows.Forms.Keys M10H = (System.Windows.Forms.Keys)0xFF;
		/// <summary>
		/// ALP key.
		/// </summary>
		 public const System.Windows.Forms.Keys ALP = (System.Windows.Forms.Keys)0xD0;
		#endregion	// Field.' Public constant

	}	// Class

	#endregion	// Keys
}
