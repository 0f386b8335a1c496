using System;
using DNWA.Exception;

namespace DNWA.BHTCL
{
	#region Beep

	/// <summary>
	/// Options to control the alarm device function for a handy terminal provides.
	/// </summary>
	public class Beep
	{	// Class

		#region Setting

		/// <summary>
		/// The setting of the alarm devices
		/// </summary>
		public class Settings
		{	// Class

			#region Definition.

			/// <summary>
			/// Flags, so both devices can be addressed at once; the indexer accepts only
			/// combinations of these two bits.
			/// </summary>
			[Flags]
			public enum EN_DEVICE : int
			{
				BUZZER		= 0x0001,
				VIBRATOR	= 0x0002
			}

			/// <summary>
			/// Contents of volume
			/// </summary>
			public enum EN_VOLUME : int
			{	/* Volume */
				OFF,		/* Zero */
				LEVEL1,		/* Level 1 */
				LEVEL2,		/* Level 2 */
				LEVEL3,		/* Level 3 */
				LEVEL4,		/* Level 4 */
				LEVEL5		/* Level 5  (Maximum) */
			}

			/// <summary>
			/// On/OFF Switch.
			/// </summary>
			public enum EN_ON_OFF : int
			{	/* Change a state */
				OFF,		/* Off. */
				ON			/* On. */
			}

			/// <summary>
			/// Numeric IDs of the alarm system settings; the member name is also passed as a
			/// string, so renaming one changes that argument.
			/// </summary>
			enum EN_SETTINGS_INT 
			{
				DEVICE					 = 0x0300,	// Alarm device.
				VOLUME					 = 0x0301,	// Volume.
				VOLUME_KEY				 = 0x0302,	// Key operation volume.
				VOLUME_TAP				 = 0x0303,	// Tap volume.
				SWITCH_TRG				 = 0x0304,	// On/Off switch of the TRG key.
				VOLUME_HALFKEY			 = 0x0305,	// Half key volume.
				SWITCH_LASER			 = 0x0306,	// On/Off switch of the laser key.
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
			/// Setup of the type of generating device
			/// </summary>
			public static EN_DEVICE Device
			{
				get
				{
					return	(EN_DEVICE)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.DEVICE, EN_SETTINGS_INT.DEVICE.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.DEVICE, (int)value, EN_SETTINGS_INT.DEVICE.ToString() );
				}
			}
			/// <summary>
			/// Volume setting
			/// </summary>
			public static EN_VOLUME Volume
			{
				get
				{
					return	(EN_VOLUME)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.VOLUME, EN_SETTINGS_INT.VOLUME.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.VOLUME, (int)value, EN_SETTINGS_INT.VOLUME.ToString() );
				}
			}
			/// <summary>
			/// Setting of the volume of a key operation sound.
			/// </summary>
			public static EN_VOLUME VolumeKey
			{
				get
				{
					return	(EN_VOLUME)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.VOLUME_KEY, EN_SETTINGS_INT.VOLUME_KEY.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.VOLUME_KEY, (int)value, EN_SETTINGS_INT.VOLUME_KEY.ToString() );
				}
			}
			/// <summary>
			/// Setting of the volume of the tap sound.
			/// </summary>
			public static EN_VOLUME VolumeTap
			{
				get
				{
					return	(EN_VOLUME)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.VOLUME_TAP, EN_SETTINGS_INT.VOLUME_TAP.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.VOLUME_TAP, (int)value, EN_SETTINGS_INT.VOLUME_TAP.ToString() );
				}
			}
			/// <summary>
			/// The ON/OFF setting of the TRG key.
			/// </summary>
			public static EN_ON_OFF OnOffTrgKey
			{
				get
				{
					return	(EN_ON_OFF)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.SWITCH_TRG, EN_SETTINGS_INT.SWITCH_TRG.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.SWITCH_TRG, (int)value, EN_SETTINGS_INT.SWITCH_TRG.ToString() );
				}
			}
			/// <summary>
			/// Setting of the volume of the sound in the mode which pushed down the half key.
			/// </summary>
			public static EN_VOLUME VolumeHalfKey
			{
				get
				{
					return	(EN_VOLUME)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.VOLUME_HALFKEY, EN_SETTINGS_INT.VOLUME_HALFKEY.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.VOLUME_HALFKEY, (int)value, EN_SETTINGS_INT.VOLUME_HALFKEY.ToString() );
				}
			}
			/// <summary>
			/// The ON/OFF setting of the laser key.
			/// </summary>
			public static EN_ON_OFF OnOffLaserKey
			{
				get
				{
					return	(EN_ON_OFF)SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.SWITCH_LASER, EN_SETTINGS_INT.SWITCH_LASER.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.SWITCH_LASER, (int)value, EN_SETTINGS_INT.SWITCH_LASER.ToString() );
				}
			}

		}	// class Settings

		#endregion	// Setting

		#region Field.' Private

		/// <summary>
		/// Every valid device bit; anything outside this mask is rejected by the indexer.
		/// </summary>
		private const	Settings.EN_DEVICE DEVICE_MASK		= Settings.EN_DEVICE.BUZZER | Settings.EN_DEVICE.VIBRATOR;
        /// <summary>
        /// Per-instance defaults used until the properties are changed; switching the buzzer OFF
        /// also reuses DEFAULT_FREQUENCY.
        /// </summary>
        public const int DEFAULT_ON_TIME = 5;
        public const int DEFAULT_OFF_TIME = 5;
        public const int DEFAULT_COUNT = 1;
        public const int DEFAULT_FREQUENCY = 2;

        private int _OnTime = DEFAULT_ON_TIME;
        private int _OffTime = DEFAULT_OFF_TIME;
        private int _Count = DEFAULT_COUNT;
        private int _Frequency = DEFAULT_FREQUENCY;

		#endregion	// Field.' Private

		#region Definition.

		/// <summary>
		/// On/OFF the operation.
		/// </summary>
		public enum EN_CTRL : int
		{
			OFF,		/* Off */
			ON			/* On */
		}

		#endregion	// Definition.

		#region API-Related.

		/// <summary>
		/// Alarm ON.
		/// </summary>
		/// <param name="uiOnTime">Ringing time.</param>
		/// <param name="uiOffTime">OFF time.</param>
		/// <param name="ushRepCnt">The number of repetitions.</param>
		/// <param name="ushFreq">Frequency.</param>
		/// <returns>Returns 0 if successful.</returns>
		/// <remarks>
		/// Buzzer and the vibrator start simultaneously with this function, if the buzzer and the vibrator are set as the alarm device.
		/// To control them separately, use <see cref="StartBuzzer"/> and <see cref="StartVibration"/>.
		/// </remarks>
		[System.Runtime.InteropServices.DllImport( "bhtlib", EntryPoint = "BHT_StartBeep", SetLastError = true )]
		static extern private Win32.EN_ERROR Start( UInt32 uiOnTime, UInt32 uiOffTime, UInt16 ushRepCnt, UInt16 ushFreq );

		/// <summary>
		/// Alarm ON (buzzer only)
		/// </summary>
		/// <param name="uiOnTime">Ringing time.</param>
		/// <param name="uiOffTime">OFF time.</param>
		/// <param name="ushRepCnt">The number of repetitions.</param>
		/// <param name="ushFreq">Frequency.</param>
		/// <returns>Returns 0 if successful.</returns>
		/// <remarks>
		/// Use it when the alarm devices are switched independently.
		/// The act is disregarded if buzzer is not set as the alarm device.
		/// </remarks>
		[System.Runtime.InteropServices.DllImport( "bhtlib", EntryPoint = "BHT_StartBeeperOnly", SetLastError = true )]
		static extern private Win32.EN_ERROR StartBuzzer( UInt32 uiOnTime, UInt32 uiOffTime, UInt16 ushRepCnt, UInt16 ushFreq );

		/// <summary>
		/// Alarm ON (vibrator only).
		/// </summary>
		/// <param name="uiOnTime">Ringing time.</param>
		/// <param name="uiOffTime">OFF time.</param>
		/// <param name="ushRepCnt">The number of repetitions.</param>
		/// <returns>Returns 0 if successful.</returns>
		/// <remarks>
		/// <para>
		/// Use it when the alarm devices are switched independently.
		/// </para>
		/// <para>
		/// The act is disregarded if vibrator is not set as the alarm device.
		/// </para>
		/// </remarks>
		[System.Runtime.InteropServices.DllImport( "bhtlib", EntryPoint = "BHT_StartVibrationOnly", SetLastError = true )]
		static extern private Win32.EN_ERROR StartVibration( UInt32 uiOnTime, UInt32 uiOffTime, UInt16 ushRepCnt );

		#endregion	// API-Related.

		#region Indexer

		/// <summary>
		/// Please control the alarm device.
		/// </summary>
		/// <param name="Device">Please switch the alarm device.</param>
		public EN_CTRL this[ Settings.EN_DEVICE Device ]
		{
			// Setter only; there is no getter for the current alarm state.
			set
			{
				// Device must be a non-empty combination of BUZZER and VIBRATOR: 1, 2 and 3 pass,
				// 0 or 4 throw before any native call.
				Win32.EN_ERROR	en_Err	= Win32.EN_ERROR.SUCCESS;

				// Check the param.
				if ( (Device & ~DEVICE_MASK) != 0 || Device == 0 )
				{
					throw new DNWA.Exception.ArgumentException(
						"The specified device \"" +
						Device.ToString() +
						"\" is invalid." );
				}
				// Casts such as (EN_CTRL)2 are not defined values and are rejected.
				bool blRet = System.Enum.IsDefined( typeof( EN_CTRL ), value );
				if ( !blRet )
				{
					throw new DNWA.Exception.ArgumentException(
						"The specified value \"" +
						value.ToString() +
						"\" is invalid." );
				}

				// Control the POST API.
				if ( (Device & Settings.EN_DEVICE.BUZZER) != 0 )
				{
					if ( value == EN_CTRL.ON )
					{
						// ON passes the instance timing values unchecked; the native layer judges
						// them and reports INVALID_PARAMETER.
						en_Err = StartBuzzer( (UInt32)_OnTime, (UInt32)_OffTime, (UInt16)_Count, (UInt16)_Frequency );
					}
					else
					{
						// OFF is sent as a start call with zero ringing time, one as off time and
						// zero repetitions.
						en_Err = StartBuzzer( 0, 1, 0, (UInt16)DEFAULT_FREQUENCY );
					}
				}
				// With both bits set, the vibrator is driven only after the buzzer call succeeded.
				// en_Err starts as SUCCESS, so vibrator-only requests also reach this branch.
				if ( en_Err == Win32.EN_ERROR.SUCCESS && (Device & Settings.EN_DEVICE.VIBRATOR) != 0 )
				{
					if ( value == EN_CTRL.ON )
					{
						en_Err = StartVibration( (UInt32)_OnTime, (UInt32)_OffTime, (UInt16)_Count );
					}
					else
					{
						en_Err = StartVibration( 0, 1, 0 );
					}
				}

				// Check if API returns error or not.
				if ( en_Err != Win32.EN_ERROR.SUCCESS )
				{
					// Invalid parameter maps to ArgumentException listing the current timing
					// values; other errors become SystemException.
					if ( en_Err == Win32.EN_ERROR.INVALID_PARAMETER )
					{
						throw new DNWA.Exception.ArgumentException(
							"On Time\"" +
							_OnTime.ToString() +
							"\" or Off Time\"" +
							_OffTime.ToString() +
							"\" or Frequency\"" +
							_Frequency.ToString() +
							"\" or Count\"" +
							_Count.ToString() +
							"\" specification is invalid." );
					}
					else
					{
						throw new System.SystemException();
					}
				}
			}
		}

		#endregion	// Indexer

		#region Instance properties.

		/// <summary>
		/// Gets or sets ringing time. (ms)
		/// </summary>
		public int OnTime
		{
			get
			{
				return _OnTime;
			}
			// Not checked here; the value reaches the native call as UInt32 only when the alarm is
			// switched on.
			set
			{
				_OnTime = value;
			}
		}
		/// <summary>
		/// Gets or sets OFF time. (ms)
		/// </summary>
		public int OffTime
		{
			get
			{
				return _OffTime;
			}
			set
			{
				_OffTime = value;
			}
		}
		/// <summary>
		/// Gets or sets the number of repetitions.
		/// </summary>
		public int Count
		{
			get
			{
				return _Count;
			}
			// Cast to UInt16 when passed to the native call, so only 0..65535 arrive unchanged.
			set
			{
				_Count = value;
			}
		}
		/// <summary>
		/// Gets or sets frequency. (Hz)
		/// </summary>
		public int Frequency
		{
			get
			{
				return _Frequency;
			}
			set
			{
				_Frequency = value;
			}
		}

		#endregion	// Instance properties.

	}	// Class

	#endregion	// Beep

}
