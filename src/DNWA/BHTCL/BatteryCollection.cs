using System;

namespace DNWA.BHTCL
{
	#region BatteryCollection

	/// <summary>
	/// Manages and provides battery-related information.
	/// </summary>
	public class BatteryCollection
	{	// Class

		#region Fields.' Private

		/// <summary>
		/// This is a storage area for existing batteries.
		/// </summary>
		static private Battery[] _ExistBatteries = new Battery[COUNT];

		#endregion	// Fields.' Private

		#region Fields.' Public

		/// <summary>
		/// Number of batteries.
		/// </summary>
		public const int COUNT		=	2;

		#endregion	// Fields.' Public

		#region Property.

		/// <summary>
		/// Gets an existing battery.
		/// </summary>
		static public Battery[] ExistingBatteries
		{
			// Every read builds new Battery objects for IDs 0 and 1 and stores them in the same
			// shared array, so an array returned earlier also sees the replacements.
			get
			{
				int iID;

				for( iID = 0 ; iID < COUNT; iID++ )
				{
					_ExistBatteries[ iID ] = new Battery( iID );
				}

				return _ExistBatteries;
			}
		}

		#endregion	// Property.

		#region Constructor.

		/// <summary>
		/// </summary>
		private BatteryCollection()
		{
			// Process nothings.
		}

		#endregion	// Constructor.

		#region API-Related.

		/// <summary>
		/// Gets the status of the first battery.
		/// </summary>
		/// <param name="CUOnLine">Receives the AC adapter state.</param>
		/// <param name="BatteryFlag">Receives the level.</param>
		/// <param name="BatteryVoltage">Receives the voltage.</param>
		/// <param name="BatteryChemistry">Receives the chemistry.</param>
		/// <returns>Returns an error value. (0 is normal.)</returns>
		[System.Runtime.InteropServices.DllImport( "bhtlib", EntryPoint = "BHT_GetPowerStatus", SetLastError = true )]
		static extern private Win32.EN_ERROR GetStatus( out UInt16 CUOnLine, out UInt16 BatteryFlag, out UInt16 BatteryVoltage, out UInt16 BatteryChemistry );

		/// <summary>
		/// Gets the status of the second battery.
		/// </summary>
		/// <param name="CUOnLine">Receives the AC adapter state.</param>
		/// <param name="BatteryFlag">Receives the level.</param>
		/// <param name="BatteryVoltage">Receives the voltage.</param>
		/// <param name="BatteryChemistry">Receives the chemistry.</param>
		/// <returns>Returns an error value. (0 is normal.)</returns>
		[System.Runtime.InteropServices.DllImport( "bhtlib", EntryPoint = "BHT_GetPowerStatus2nd", SetLastError = true )]
		static extern private Win32.EN_ERROR GetStatus2nd( out UInt16 CUOnLine, out UInt16 BatteryFlag, out UInt16 BatteryVoltage, out UInt16 BatteryChemistry );

		#endregion	// API-Related.

		#region Nested classes

		#region Battery

		/// <summary>
		/// Managing a battery.
		/// </summary>
		public class Battery
		{
			#region Definition.

			/// <summary>
			/// The power connection state.
			/// </summary>
			public enum EN_CHARGE : short
			{
				/// <summary>
				/// Values are the raw codes from the native status call; the getters cast without
				/// checking, so unlisted codes appear as bare numbers.
				/// </summary>
				OFFLINE			=	0x0000,		/* Offline.		*/
				ONLINE			=	0x0001,		/* Online.	*/
				BACKUP_POWER	=	0x0002,		/* Backup power.			*/
				UNKNOWN			=	(short)0x00FF	/* Unknown.	*/
			}

			/// <summary>
			/// A kind of cell.
			/// </summary>
			public enum EN_CHEMISTRY : short
			{
				ALKALINE		=	0x0001,	/* Alkali.					*/
				NICD			=	0x0002,	/* Ni-Cd.					*/
				NIMH			=	0x0003,	/* Ni-MH.					*/
				LION			=	0x0004,	/* Li-ion.					*/
				LIPOLY			=	0x0005,	/* Lithium polymer	*/
				UNKNOWN			=	(short)0x00FF	/* Unknown.			*/
			}

			/// <summary>
			/// The amount of charge.
			/// </summary>
			public enum EN_LEVEL : short
			{
				HIGH			=	0x0000,	/* High.	*/
				MID				=	0x0001,	/* Middle.		*/
				LOW				=	0x0002,	/* Low.			*/
				WARNING			=	0x0003,	/* Warning.					*/
				CRITICAL		=	0x0004,	/* Critical.	*/
				NO_BATTERY		=	(short)0x0080	/* No battery.	*/
			}

			/// <summary>
			/// Selects which of the four native fields GetBatteryInfo returns.
			/// </summary>
			enum EN_INFO
			{
				ON_CU			=	0x0000,	/* AC adapter state. */
				LEVEL			=	0x0001,	/* Level.  */
				VOLTAGE			=	0x0002,	/* Voltage.       */
				CHEMISTRY		=	0x0003	/* Chemistry. */
			}

			#endregion	// Definition.

			#region Field.' Private

			/// <summary>
			/// Battery ID
			/// </summary>
			private	int	m_ID;

			#endregion	// Field.' Private

			#region Constructor.

			/// <summary>
			/// Initializes a new instance of the <see cref="Battery" /> class.
			/// </summary>
			/// <param name="battID">Battery ID</param>
			public Battery( int battID )
			{
				// IDs outside 0..COUNT-1 are rejected here, so GetBatteryInfo normally only sees 0
				// or 1.
				if ( battID >= COUNT || battID < 0 )
					throw new DNWA.Exception.DeviceNotFoundException( "Battery ID is less than " + COUNT.ToString() + "." );

				m_ID = battID;
			}

			#endregion	// Constructor.

			#region Property.

			/// <summary>
			/// Gets ID of the battery.
			/// </summary>
			public int ID
			{
				get
				{
					return m_ID;
				}
			}

			/// <summary>
			/// Gets the connecting state of the AC adapter.
			/// </summary>
			public	EN_CHARGE	OnCU
			{
				get
				{
					return (EN_CHARGE)GetBatteryInfo( m_ID, EN_INFO.ON_CU );
				}
			}

			/// <summary>
			/// Gets the voltage of the battery.
			/// </summary>
			public	Int16	Voltage
			{
				get
				{
					return GetBatteryInfo( m_ID, EN_INFO.VOLTAGE );
				}
			}

			/// <summary>
			/// Gets the level info in the battery.
			/// </summary>
			public	EN_LEVEL	Level
			{
				get
				{
					return (EN_LEVEL)GetBatteryInfo( m_ID, EN_INFO.LEVEL );
				}
			}

			/// <summary>
			/// Gets the type of the battery.
			/// </summary>
			public	EN_CHEMISTRY	Chemistry
			{
				get
				{
					return (EN_CHEMISTRY)GetBatteryInfo( m_ID, EN_INFO.CHEMISTRY );
				}
			}

			#endregion	// Property.

			#region Private method.

			/// <summary>
			/// Each property read calls the native status function afresh and keeps one field, so
			/// reading four properties makes four native calls and their values may come from
			/// different moments.
			/// </summary>
			static private short GetBatteryInfo( int iBattID, EN_INFO infotype )
			{
				ushort	OnCU;
				ushort	Level;
				ushort	Voltage;
				ushort	Chemistry;
				// Starts at 0, so an info type without a case below would return 0.
				ushort	uiValue = 0;

				// ID 0 uses the first-battery entry point and ID 1 the second; any other ID
				// throws.
				if ( iBattID == 0 )
				{	/* 1st battery */
					GetStatus( out OnCU, out Level, out Voltage, out Chemistry );
				}
				else if ( iBattID == 1 )
				{	/* 2nd battery */
					GetStatus2nd( out OnCU, out Level, out Voltage, out Chemistry );
				}
				else
				{	// There is not the index.
					throw new DNWA.Exception.DeviceNotFoundException( "Battery ID is less than " + COUNT.ToString() + "." );
				}

				// returns information.
				switch ( infotype )
				{
					case EN_INFO.ON_CU:
						uiValue =	OnCU;
						break;
					case EN_INFO.LEVEL:
						uiValue =	Level;
						break;
					case EN_INFO.VOLTAGE :
						uiValue	=	Voltage;
						break;
					case EN_INFO.CHEMISTRY :
						uiValue = Chemistry;
						break;
				}

				// The unsigned field is narrowed to short to match the short-based enums; UNKNOWN
				// 0x00FF stays 255 and NO_BATTERY 0x0080 stays 128.
				return (Int16)uiValue;
			}

			#endregion	// Private method.

		}	// class Battery
		
		#endregion	// Battery

		#endregion	// Nested classes

	}	// Class

	#endregion	// BatteryCollection

}
