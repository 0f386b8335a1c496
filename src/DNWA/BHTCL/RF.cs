using System;
using System.Text;
using System.Runtime.InteropServices;

namespace DNWA.BHTCL
{
	/// <summary>
	/// このクラスでは、無線 LAN (RF) デバイスのオープン・クローズと設定を行います。
	/// プロパティ Controller によって、無線 LAN を NIC 自身で制御するか、
	/// ZEROCONFIG (プロファイル管理) で制御するかを指定することができます。
	/// 
	/// プロパティ EditMode によって、設定の反映先を指定します。
	///	EditMode = NIC の場合、設定は NIC に対して直接行われます。
	///	EditMode = ZEROCONFIG の場合、設定は SelectedProfile で選択されたプロファイルに対して行われます。
	/// </summary>
	public partial class RF
	{

		#region WIN32 API ...

		/// <summary>
		/// These are the special timeouts for Synchronize. 0 only checks the link, and -1 waits
		/// until synchronization completes.
		/// </summary>
		public const int SYNC_CHECK = 0;
		public const int SYNC_INFINITE = -1;

		[DllImport("bhtlib",SetLastError=true)]
		static extern Win32.EN_ERROR BHT_RF_Open();
		[DllImport("bhtlib",SetLastError=true)]
		static extern Win32.EN_ERROR BHT_RF_Close();
		[DllImport("bhtlib",SetLastError=true)]
		static extern Win32.EN_ERROR BHT_RF_OpenEx(EN_OPEN_MODE mode);
		[DllImport("bhtlib",SetLastError=true)]
		static extern Win32.EN_ERROR BHT_RF_CloseEx(EN_OPEN_MODE mode);

		[DllImport("bhtlib",SetLastError=true)]
		static extern Win32.EN_ERROR BHT_RF_Synchronize(int dwTimeOut, out int plSync);

		[DllImport("bhtlib",SetLastError=true)]
		static extern Win32.EN_ERROR BHT_RF_SetWepKey(uint dwWepIndex, string ptcWepKey);
		[DllImport("bhtlib",SetLastError=true)]
		static extern Win32.EN_ERROR BHT_RF_GetTransmitWepKey(out uint pdwTransmitKey);
		[DllImport("bhtlib", SetLastError = true)]
		static extern Win32.EN_ERROR BHT_RF_SetTransmitWepKey(uint dwTransmitKey);

		[DllImport("bhtlib",SetLastError=true)]
		static extern Win32.EN_ERROR BHT_RF_IoControl(
			uint dwCtrlCode,
			byte[] lpInBuf,
			uint nInBufSize,
			byte[] lpOutBuf,
			uint nOutBufSize,
			out uint BytesReturned );

		#endregion

		#region フィールド

		/// <summary>
		/// m_Open and m_OpenCnt track opens in NORMAL mode; m_OpenContinuously tracks CONTINUOUSLY
		/// mode and is not counted.
		/// </summary>
		bool m_Open					= false;
		bool m_OpenContinuously		= false;
		int  m_OpenCnt				= 0;
		EN_OPEN_MODE m_OpenMode		= EN_OPEN_MODE.NORMAL;

		/// <summary>
		/// These are static, so the edit mode and the selected profile are shared by every RF
		/// instance. m_Editor starts as NIC without any IoCtl having been sent.
		/// </summary>
		static EN_EDIT_MODE m_Editor	= EN_EDIT_MODE.NIC;
		static Profile m_Prof		= null;

		#endregion

		#region コンストラクタ・デストラクタ

		public RF()
		{
		}

		/// <summary>
		/// This closes once for each counted NORMAL open, forcing OpenMode to NORMAL. CONTINUOUSLY
		/// opens are not closed here.
		/// </summary>
		~RF()
		{
			// The count is copied because each close decrements m_OpenCnt. Example: with 3 opens,
			// looping on the live counter would stop after 2 closes (3→2, 2→1, then i=2 is not
			// below 1).
			int nCnt = m_OpenCnt;
			for (int i = 0; i < nCnt; i++)
			{
				this.OpenMode   =  EN_OPEN_MODE.NORMAL;
				this.Open = false;
			}
		}

		#endregion

		#region プロパティ

		public bool Open
		{
			// The result depends on the current OpenMode, so changing OpenMode changes what Open
			// returns without touching the device.
			get{ return (EN_OPEN_MODE.NORMAL == m_OpenMode) ? m_Open : m_OpenContinuously; }
			set
			{
				Win32.EN_ERROR enError;

				// Open の場合
				if (value)
				{
					// Win32 API のコール
					enError = BHT_RF_OpenEx(m_OpenMode);

					// 正常終了した場合
					if (Win32.EN_ERROR.SUCCESS == enError)
					{
						// Only a successful NORMAL open is counted. Each one must be matched by a
						// close.
						if (EN_OPEN_MODE.NORMAL == m_OpenMode)
						{
							m_Open = value;
							m_OpenCnt ++;
						}
						else
							m_OpenContinuously = value;

						return;
					}
						// Win32 API の戻り値に DEV_NOT_EXIST が設定された場合
					else if( enError == Win32.EN_ERROR.DEV_NOT_EXIST )
						throw new DNWA.Exception.DeviceNotFoundException("Nic device is not found.");
						// Win32 API の戻り値に INVALID_PARAMETER が設定された場合
					else if( enError == Win32.EN_ERROR.INVALID_PARAMETER )
						throw new DNWA.Exception.ArgumentException("The specified value for OpenMode \"" + m_OpenMode.ToString() + "\" is invalid.");
						// Win32 API の戻り値が不明な場合
					else
						throw new SystemException();
				}
				// Close の場合
				else
				{
					// Win32 API のコール
					enError = BHT_RF_CloseEx(m_OpenMode);

					// 正常終了した場合
					if (Win32.EN_ERROR.SUCCESS == enError)
					{
						if (EN_OPEN_MODE.NORMAL == m_OpenMode)
						{
							// The native close runs on every call, but m_Open is cleared only when
							// the count reaches zero. The count is clamped at 0 if there are more
							// closes than opens.
							if ( (-- m_OpenCnt) <= 0)
							{
								m_Open = value;
								m_OpenCnt = 0;
							}
						}
						else
							m_OpenContinuously = value;

						return;
					}
						// Win32 API の戻り値に INVALID_PARAMETER が設定された場合
					else if( enError == Win32.EN_ERROR.INVALID_PARAMETER )
						throw new DNWA.Exception.ArgumentException("The specified value for OpenMode \"" + m_OpenMode.ToString() + " is invalid.");
						// Win32 API の戻り値が不明な場合
					else
						throw new SystemException();
				}
			}
		}

		/// <summary>
		/// The mode only affects later assignments to Open. Changing it between an open and its
		/// close sends the close to the other mode.
		/// </summary>
		public EN_OPEN_MODE OpenMode
		{
			get{ return m_OpenMode; }
			set{ m_OpenMode = value; }
		}

		/// <summary>
		/// Wep キーの参照を返します
		/// </summary>
		public static WepKeyCollection WepKey{ get{ return new WepKeyCollection(); } }

		/// <summary>
		/// Controller の設定および取得を行います。
		/// </summary>
		public static EN_CONTROLLER Controller
		{
			get{ return (EN_CONTROLLER)Settings.GetParameter(Settings.EN_SETTINGS_INT.CONTROLLER); }
			set{ Settings.SetParameter(Settings.EN_SETTINGS_INT.CONTROLLER, (int)value); }
		}

		/// <summary>
		/// RF のエディットモードを指定します。
		/// </summary>
		public static EN_EDIT_MODE EditMode { set{ InnerEditMode = value; } }

		/// <summary>
		/// プロファイルで保存を行う場合、
		/// 事前に選択されたプロファイルに対して内部処理を行います。
		/// </summary>
		public static Profile SelectedProfile
		{
			get{ return m_Prof; }
			set{ m_Prof = value; }
		}

		/// <summary>
		/// Fails when no profile has been selected, so set SelectedProfile before any internal
		/// operation that uses it.
		/// </summary>
		internal static Profile InnerSelectedProfile { get{ if (m_Prof == null) throw new DNWA.Exception.ArgumentException("The profile is not selected."); else return SelectedProfile; } }
		internal static EN_EDIT_MODE InnerEditMode
		{
			get{ return m_Editor; }
			// IoCtl runs first, so if it throws, m_Editor keeps its old value and stays in step
			// with the driver. The mode is sent as the 4 bytes of an int.
			set{ IoCtl(EN_IOCONTROL_CODE.SET_EDIT_MODE, BitConverter.GetBytes((int)value), null); m_Editor = value; }
		}

		#endregion

		#region メソッド

		/// <summary>
		/// リンクカードとの同期を行います。
		/// 指定した時間(1/1000 sec.)を待機します。
		/// 引数に -1 を指定した場合は同期が完了するまで待機します。
		/// 0 の場合はデバイスのリンクを確認します。
		/// </summary>
		/// <param name="TimeOut">タイムアウト時間</param>
		/// <returns>同期が完了した場合は 正の値、同期が完了しなかった場合は 0 が返ります。</returns>
		public static int Synchronize(int TimeOut)
		{
			Win32.EN_ERROR enError = Win32.EN_ERROR.SUCCESS;
			int nSync = 0;

			// Win32 API を呼び出す
			enError = BHT_RF_Synchronize(TimeOut, out nSync);

			if (Win32.EN_ERROR.SUCCESS == enError)
			{
				return nSync;
			}
				// Win32 API の戻り値に DEV_NOT_EXIST が設定された場合
			else if ( enError == Win32.EN_ERROR.DEV_NOT_EXIST )
				throw new DNWA.Exception.DeviceNotFoundException("Nic device is not found.");
				// Win32 API の戻り値に NOT_READY が設定された場合
			else if ( enError == Win32.EN_ERROR.NOT_READY )
				throw new DNWA.Exception.DeviceLoadException("Nic device is not ready.");
				// Win32 API の戻り値に INVALID_PARAMETER が設定された場合
			else if ( enError == Win32.EN_ERROR.INVALID_PARAMETER )
				throw new DNWA.Exception.ArgumentException("Specified timeout value \"" + TimeOut.ToString() + "\" is invalid.");
				// Win32 API の戻り値が不明な場合
			else
				throw new SystemException();
		}

		/// <summary>
		/// Win32 API IoControl のインターフェース
		/// </summary>
		/// <param name="code">コードタイプ：詳しくは 列挙型 EN_IOCONTROL_CODE を参照のこと</param>
		/// <param name="lpInBuf">入力バッファ (null 可)</param>
		/// <param name="lpOutBuf">出力バッファ (null 可)</param>
		internal static void IoCtl(RF.EN_IOCONTROL_CODE code, byte[] lpInBuf, byte[] lpOutBuf)
		{
			// Out of memory is mapped to IOException only for SET_PROFILE. The same code from
			// other calls ends as SystemException.
			Win32.EN_ERROR enError;
			uint retByte;
			uint nInBufSize = 0;
			uint nOutBufSize = 0;

			// A null buffer is passed with size 0.
			if (lpInBuf  != null) nInBufSize  = (uint)lpInBuf.Length;
			if (lpOutBuf != null) nOutBufSize = (uint)lpOutBuf.Length;

			// Win32API の呼び出し
			enError = BHT_RF_IoControl((uint)code, lpInBuf, nInBufSize, lpOutBuf, nOutBufSize, out retByte);

			// 正常終了した場合
			if (Win32.EN_ERROR.SUCCESS == enError)
			{
			}
				// Win32 API の戻り値に NOT_SUPPORTED が設定された場合
			else if ( Win32.EN_ERROR.NOT_SUPPORTED == enError )
				throw new DNWA.Exception.NotSupportedException("Specified function " + code.ToString() + " is not supported.");
				// Win32 API の戻り値に INVALID_PARAMETER が設定された場合
			else if ( Win32.EN_ERROR.INVALID_PARAMETER == enError )
				throw new DNWA.Exception.ArgumentException("Specified parameter is invalid.");
				// Win32 API の戻り値に NOT_FOUND が設定された場合
			else if ( Win32.EN_ERROR.NOT_FOUND == enError )
				throw new DNWA.Exception.ArgumentException("Profile is not found.");
				// Win32 API の戻り値に FILE_NOT_FOUND が設定された場合
			else if ( Win32.EN_ERROR.FILE_NOT_FOUND == enError )
				throw new System.IO.FileNotFoundException("Specified file is not found.");
				// Win32 API の戻り値に NOT_READY が設定された場合
			else if ( Win32.EN_ERROR.NOT_READY == enError )
				throw new DNWA.Exception.DeviceLoadException("Nic device is not ready.");
				// プロファイルの数が最大数を超えた場合
			else if ( Win32.EN_ERROR.NOT_ENOUGHT_MEMORY == enError && EN_IOCONTROL_CODE.SET_PROFILE == code)
				throw new System.IO.IOException("The number of profiles has exceeded the maximum.Please remove unnecessary profiles.");
				// Win32 API の戻り値が不明な場合
			else
				throw new SystemException();
		}

		#endregion

		#region enum

		/// <summary>
		/// 無線 LAN の制御方法
		/// </summary>
		public enum EN_CONTROLLER
		{
			/// <summary>
			/// This is the int stored through Settings for Controller; ZEROCONFIG is 0.
			/// </summary>
			ZEROCONFIG		= 0,
			NIC				= 1,
		}

		/// <summary>
		/// 設定の反映先
		/// </summary>
		public enum EN_EDIT_MODE
		{
			/// <summary>
			/// EN_EDIT_MODE starts at 1, so default(EN_EDIT_MODE) is no member. ZEROCONFIG is 2
			/// here but 0 in EN_CONTROLLER, so do not cast between the two enums.
			/// </summary>
			NIC				= 1,
			ZEROCONFIG		= 2,
		}

		internal enum EN_IOCONTROL_CODE
		{
			/// <summary>
			/// These codes are passed as the control code of BHT_RF_IoControl.
			/// </summary>
			UPDATE_PROFILE		= 1,
			COMMIT_PROFILE		= 2,
			SET_EDIT_MODE		= 3,
			SET_PROFILE			= 4,
			REMOVE_PROFILE		= 5,
			GET_PROFILE_COUNT	= 6,
			GET_PROFILE_KEY		= 7,
		}

		/// <summary>
		/// オープンモード
		/// </summary>
		public enum EN_OPEN_MODE
		{
			/// <summary>
			/// The value is passed directly to BHT_RF_OpenEx and BHT_RF_CloseEx.
			/// </summary>
			NORMAL			= 0,
			CONTINUOUSLY	= 1,
		}

		#endregion
	}
}
