namespace DNWA.BHTCL
{
	#region Icon

	/// <summary>
	/// Icon
	/// </summary>
	public class Icon
	{	// Class

		#region Setting

		/// <summary>
		/// Icon
		/// </summary>
		public class Settings
		{	// Class

			#region Definition.

			/// <summary>
			/// Icon disply status.
			/// </summary>
			public enum EN_STATUS : int
			{
				/// <summary>
				/// Hide icon.
				/// </summary>
				DISABLE = 0,
				/// <summary>
				/// Display icon.
				/// </summary>
				ENABLE	= 1	
			}

			/// <summary>
			/// Define colmun for registry.
			/// </summary>
			enum EN_SETTINGS_INT 
			{
				/// <summary>
				/// Turn on/of battery icon.
				/// </summary>
				BATTERY				 = 0x0700,
				/// <summary>
				/// Turn on/off shift icon.
				/// </summary>
				SHIFTKEY			 = 0x0701,
				/// <summary>
				/// Turn on/off stand by icon.
				/// </summary>
				STANDBY				 = 0x0702,
				/// <summary>
				/// Turn on/of wireless lan icon.
				/// </summary>
				WIRELESS			 = 0x0703,
				/// <summary>
				/// Turn on/of sip icon.
				/// </summary>
				SIP					 = 0x0704,
				/// <summary>
				/// Turn on/of alphnumeric keyboard icon.
				/// </summary>
				ALPHABET			 = 0x0705
			}

			#endregion	// Definition.

			/// <summary>
			/// Only static members; no instances are created.
			/// </summary>
			private Settings()
			{
				// Process nothings.
			}

			/// <summary>
			/// Turn on/of battery icon.
			/// </summary>
			public static EN_STATUS Battery
			{
				// The raw DWORD is cast to EN_STATUS without checking, so values other than 0 and
				// 1 pass through as bare numbers.
				get
				{
					return	(EN_STATUS)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.BATTERY, EN_SETTINGS_INT.BATTERY.ToString() );
				}
				set
				{
					// Writes the status under setting ID 0x0700; the member name goes along as a
					// string, so renaming an EN_SETTINGS_INT member changes that argument.
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.BATTERY, (int)value, EN_SETTINGS_INT.BATTERY.ToString() );
				}
			}
			/// <summary>
			/// Turn on/of shiftkey icon.
			/// </summary>
			public static EN_STATUS ShiftKey
			{
				// Same pattern as Battery, with IDs 0x0701 to 0x0705 for this and the following
				// properties.
				get
				{
					return	(EN_STATUS)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.SHIFTKEY, EN_SETTINGS_INT.SHIFTKEY.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.SHIFTKEY, (int)value, EN_SETTINGS_INT.SHIFTKEY.ToString() );
				}
			}
			/// <summary>
			/// Turn on/of stand by icon.
			/// </summary>
			public static EN_STATUS Standby
			{
				get
				{
					return	(EN_STATUS)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.STANDBY, EN_SETTINGS_INT.STANDBY.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.STANDBY, (int)value, EN_SETTINGS_INT.STANDBY.ToString() );
				}
			}
			/// <summary>
			/// Turn on/of wireless lan icon.
			/// </summary>
			public static EN_STATUS Wireless
			{
				get
				{
					return	(EN_STATUS)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.WIRELESS, EN_SETTINGS_INT.WIRELESS.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.WIRELESS, (int)value, EN_SETTINGS_INT.WIRELESS.ToString() );
				}
			}
			/// <summary>
			/// Turn on/of sip icon.
			/// </summary>
			public static EN_STATUS SIP
			{
				get
				{
					return	(EN_STATUS)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.SIP, EN_SETTINGS_INT.SIP.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.SIP, (int)value, EN_SETTINGS_INT.SIP.ToString() );
				}
			}
			/// <summary>
			/// Turn on/of alphnumeric keyboard icon.
			/// </summary>
			public static EN_STATUS Alphabet
			{
				get
				{
					return	(EN_STATUS)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.ALPHABET, EN_SETTINGS_INT.ALPHABET.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.ALPHABET, (int)value, EN_SETTINGS_INT.ALPHABET.ToString() );
				}
			}
		}	// class Settings

		#endregion	// Setting

		#region Constructor.

		/// <summary>
		/// </summary>
		public Icon()
		{
			// Process nothings.
		}

		#endregion	// Constructor.

	}	// Class

	#endregion	// Icon
}
