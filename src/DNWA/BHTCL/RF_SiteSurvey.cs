/*
 * Reports signal strength, a beacon value and link quality from one native site-survey call. Each
 * static property calls GetSiteSurvey, which fetches all three values and returns only the one
 * asked for. Reading Strength and then Link therefore makes two separate calls, and the values may
 * come from different moments.
 */
using System;
using System.Runtime.InteropServices;

namespace DNWA.BHTCL
{
	public partial class RF
	{
		/// <summary>
		///  このクラスは、強度、通信確率及びリンク状態の参照が行えます。
		/// </summary>
		public class SiteSurvey
		{
			#region enum
			public enum EN_LINE_QUALITY
			{
				UNSYNC				= 0,
				POOR				= 1,
				FAIR				= 2,
				GOOD				= 3,
				EXCELLENT			= 4,
			}

			private enum EN_SITE_SURVEY
			{
				STRENGTH			= 0,
				BEACON				= 1,
				LINK				= 2,
			}
			#endregion

			#region WIN32 API
			[DllImportAttribute("bhtlib", EntryPoint="BHT_RF_GetSiteSurvey", SetLastError=true)]
			extern static private Win32.EN_ERROR BHT_RF_GetSiteSurvey(
				out uint pdwStrength,
				out uint pdwBeacon,
				out uint pdwLink
				);
			#endregion
			
			private SiteSurvey() { }

			#region プロパティ

			public static int Strength{ get{ return GetSiteSurvey(EN_SITE_SURVEY.STRENGTH); } }

			public static int Beacon{ get{ return GetSiteSurvey(EN_SITE_SURVEY.BEACON); } }

			/// <summary>
			/// The raw value is cast to EN_LINE_QUALITY; 0 through 4 name UNSYNC to EXCELLENT, and
			/// any other number passes through unnamed.
			/// </summary>
			public static EN_LINE_QUALITY Link{ get{ return (EN_LINE_QUALITY)GetSiteSurvey(EN_SITE_SURVEY.LINK); } }

			#endregion

			static private int GetSiteSurvey(EN_SITE_SURVEY enIndex)
			{
				uint dwStrength	= 0;
				uint dwBeacon	= 0;
				uint dwLink		= 0;
				uint dwResult	= 0;
				// One call fills all three outputs, and enIndex only picks which one is returned.
				Win32.EN_ERROR enError = BHT_RF_GetSiteSurvey(out dwStrength, out dwBeacon, out dwLink);

				// 正常終了した場合
				if (enError == Win32.EN_ERROR.SUCCESS)
				{
					switch (enIndex)
					{
						case EN_SITE_SURVEY.BEACON: dwResult = dwBeacon; break;
						case EN_SITE_SURVEY.LINK: dwResult = dwLink; break;
						case EN_SITE_SURVEY.STRENGTH: dwResult = dwStrength; break;
					}
				}
					// Win32 API の戻り値に INVALID_PARAMETER が設定された場合
				else if ( enError == Win32.EN_ERROR.INVALID_PARAMETER )
					throw new DNWA.Exception.ArgumentException("Index\"" + enIndex.ToString() + "\" is invalid.");
					// Win32 API の戻り値に DEV_NOT_EXIST が設定された場合
				else if ( enError == Win32.EN_ERROR.DEV_NOT_EXIST )
					throw new DNWA.Exception.DeviceNotFoundException("Nic Device is not found.");
					// Win32 API の戻り値に NOT_READY が設定された場合
				else if ( enError == Win32.EN_ERROR.NOT_READY )
					throw new DNWA.Exception.DeviceLoadException("Nic Device is not ready.");
					// Win32 API の戻り値が不明な場合
				else
					throw new System.SystemException();

				// The chosen uint is cast to int on return.
				return ((int)dwResult);
			}
		}
	}
}
