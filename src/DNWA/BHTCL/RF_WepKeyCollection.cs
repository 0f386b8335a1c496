/*
 * Sets WEP keys and reads or sets the transmit key index, either on the device or on the selected
 * profile. The target is chosen by RF.InnerEditMode on every call. The collection holds no state,
 * so each instance RF.WepKey returns behaves the same, and its indexer is write-only.
 */
using System;

namespace DNWA.BHTCL
{
	public partial class RF
	{
		public class WepKeyCollection
		{
			internal WepKeyCollection() { }

			public string this[int wep_index]
			{
				set
				{
					Win32.EN_ERROR enError = Win32.EN_ERROR.SUCCESS;
					EN_EDIT_MODE  enEdit  = RF.InnerEditMode;

					if (EN_EDIT_MODE.NIC == enEdit)
					{
						// The index is cast to uint, so a negative index is sent as a large value.
						enError = BHT_RF_SetWepKey((uint)wep_index, value);

						// 正常終了した場合
						if (enError == Win32.EN_ERROR.SUCCESS) return;
							// Win32 API の戻り値に INVALID_PARAMETER が設定された場合
						else if ( enError == Win32.EN_ERROR.INVALID_PARAMETER )
							throw new DNWA.Exception.ArgumentException("Wepkey\"" + wep_index.ToString() + "\" is invalid.");
							// Win32 API の戻り値が不明な場合
						else
							throw new SystemException();
					}
					else if (EN_EDIT_MODE.ZEROCONFIG == enEdit)
					{
						// In ZEROCONFIG mode the value goes to the profile's WEPKEY1 parameter,
						// and the index is not used in this branch.
						RF.InnerSelectedProfile.WepKey = value;
					}
				}
			}

			public static int TransmitKey
			{
				get
				{
					Win32.EN_ERROR enError	= Win32.EN_ERROR.SUCCESS;
					EN_EDIT_MODE  enEdit	= RF.InnerEditMode;
					int dwTransmit			= 0;

					if (EN_EDIT_MODE.NIC == enEdit)
					{
						uint _dwTransmit;
						// In NIC mode every failure status, whatever its kind, becomes
						// SystemException.
						enError = BHT_RF_GetTransmitWepKey(out _dwTransmit);

						// 異常終了した場合
						if (Win32.EN_ERROR.SUCCESS != enError)
						{
							// Win32 API の戻り値が不明な場合
							throw new System.SystemException();
						}

						dwTransmit	= (int)_dwTransmit;
					}
					else if (EN_EDIT_MODE.ZEROCONFIG == enEdit)
					{
						// In ZEROCONFIG mode the index comes from the profile's INDEX_KEY
						// parameter instead of the device.
						dwTransmit	= RF.InnerSelectedProfile.KeyIndex;
					}
					return dwTransmit;
				}
				set
				{
					Win32.EN_ERROR enError = Win32.EN_ERROR.SUCCESS;
					EN_EDIT_MODE  enEdit  = RF.InnerEditMode;

					if (EN_EDIT_MODE.NIC == enEdit)
					{
						enError = BHT_RF_SetTransmitWepKey((uint)value);

						// 正常終了した場合
						if (enError == Win32.EN_ERROR.SUCCESS) return;
							// Win32 API の戻り値に INVALID_PARAMETER が設定された場合
						else if ( enError == Win32.EN_ERROR.INVALID_PARAMETER )
							throw new DNWA.Exception.ArgumentException("The specified value \"" + value.ToString() +  "\" is invalid.");
							// Win32 API の戻り値が不明な場合
						else
							throw new SystemException();
					}
					else if (EN_EDIT_MODE.ZEROCONFIG == enEdit)
					{
						 // Writes INDEX_KEY through the profile, which first requires ZEROCONFIG
						 // mode and resends the profile.
						 RF.InnerSelectedProfile.KeyIndex = value;
					}
				}
			}
		}
	}
}
