using System;
using System.Runtime.InteropServices;

namespace DNWA.BHTCL
{
	#region Backlight

	/// <summary>
	/// Manages a backlight.
	/// </summary>
	public class Backlight
	{	// Class

		#region Property.

		/// <summary>
		/// Gets or sets status.
		/// </summary>
		public static EN_STATUS Status
		{
			// Any failure of the native call, whatever its code, becomes a SystemException.
			get
			{
				Win32.EN_ERROR	en_Err	= Win32.EN_ERROR.SUCCESS;
				UInt32			uiStatus;

				// The Get API.
				en_Err = GetStatus( out uiStatus );
				if ( en_Err != Win32.EN_ERROR.SUCCESS )
				{
					throw new System.SystemException();
				}

				// The raw value is cast without checking, so a status outside EN_STATUS passes
				// through as a bare number.
				return (EN_STATUS)uiStatus;
			}
			set
			{
				Win32.EN_ERROR	en_Err	= Win32.EN_ERROR.SUCCESS;

				// The Set API.
				en_Err = SetStatus( (UInt32)value );

				// Check if API returns error or not.
				if ( en_Err != Win32.EN_ERROR.SUCCESS )
				{
					// Only an invalid-parameter result becomes an ArgumentException naming the
					// value; every other error becomes a SystemException.
					if ( en_Err == Win32.EN_ERROR.INVALID_PARAMETER )
					{
						throw new DNWA.Exception.ArgumentException(
							"The value \"" +
							value.ToString() +
							"\" of the parameter which shows the lighting state of a backlight is invalid."
							);
					}
					else
					{
						throw new System.SystemException();
					}
				}
			}
		}

		#endregion	// Property.

		#region Setting

		/// <summary>
		/// The setting of back lights
		/// </summary>
		public class Settings
		{
			/// <summary>
			/// Numeric IDs of DWORD system settings. Each property also passes the member name as a
			/// string, so renaming a member changes that argument.
			/// </summary>
			private enum EN_SETTINGS_INT 
			{
				ON_TIME_BATT	= 1024,	// ON time of battery operation
				KEY				= 1025,	// Control key
				ON_TIME_AC		= 1027,	// ON time of AC operation
				BRIGHTNESS		= 1028,	// Brightness
				POWERSAVE		= 1029,	// Power save
			}

			/// <summary>
			/// Only static members; no instances are created.
			/// </summary>
			private Settings()
			{
				// Process nothings.
			}

			/// <summary>
			///  ON time of battery operation.
			/// </summary>
			public static int OnTimeBattery
			{
				get
				{
					return SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.ON_TIME_BATT, EN_SETTINGS_INT.ON_TIME_BATT.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.ON_TIME_BATT, value, EN_SETTINGS_INT.ON_TIME_BATT.ToString() );
				}
			}
			/// <summary>
			///  ON time of AC operation.
			/// </summary>
			public static int OnTimeAC
			{
				get
				{
					return SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.ON_TIME_AC, EN_SETTINGS_INT.ON_TIME_AC.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.ON_TIME_AC, value, EN_SETTINGS_INT.ON_TIME_AC.ToString() );
				}
			}
			/// <summary>
			/// Control key.
			/// </summary>
			public static int CtrlKey
			{
				get
				{
					return SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.KEY, EN_SETTINGS_INT.KEY.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.KEY, value, EN_SETTINGS_INT.KEY.ToString() );
				}
			}
			/// <summary>
			/// Brightness
			/// </summary>
			public static int Brightness
			{
				get
				{
					return SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.BRIGHTNESS, EN_SETTINGS_INT.BRIGHTNESS.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.BRIGHTNESS, value, EN_SETTINGS_INT.BRIGHTNESS.ToString() );
				}
			}
			/// <summary>
			/// Administration of a power saving mode.
			/// </summary>
			public static int PowerSave
			{
				get
				{
					return SysSettings.GetSysSettingDW( (uint)EN_SETTINGS_INT.POWERSAVE, EN_SETTINGS_INT.POWERSAVE.ToString() );
				}
				set
				{
					SysSettings.SetSysSettingDW( (uint)EN_SETTINGS_INT.POWERSAVE, value, EN_SETTINGS_INT.POWERSAVE.ToString() );
				}
			}

		}

		#endregion	// Setting

		#region API-Related.

		/// <summary>
		/// Sets status.
		/// </summary>
		/// <param name="uiStatus">status.</param>
		/// <returns>Returns 0 if successful.</returns>
		[DllImport( "bhtlib", EntryPoint = "BHT_SetBltStatus", SetLastError = true )]
		static extern private Win32.EN_ERROR SetStatus( uint uiStatus );

		/// <summary>
		/// Gets status.
		/// </summary>
		/// <param name="puiStatus">Status buffer.</param>
		/// <returns>Returns 0 if successful.</returns>
		[DllImport( "bhtlib", EntryPoint = "BHT_GetBltStatus", SetLastError = true )]
		static extern private Win32.EN_ERROR GetStatus( out uint puiStatus );

		#endregion	// API-Related.

		#region Definition.

		/// <summary>
		///  The lighting state of a backlight.
		/// </summary>
		public enum EN_STATUS
		{
			/// <summary>
			/// These values travel to and from the native calls as plain uint casts.
			/// </summary>
			ENABLE_ON		= 0x0000,	/* Illumination	*/
			ENABLE_OFF		= 0x0001,	/* Extinction	*/
			DISABLE_OFF		= 0x0002	/* Extinction is performed by a power saving function. */
		}

		#endregion	// Definition.

	}	// Class

	#endregion	// Backlight
	
}
