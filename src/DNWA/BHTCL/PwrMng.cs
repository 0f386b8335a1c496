/*
 * Gives applications control over the handheld's power. ShutDown hands a mode to the native
 * BHT_ShutdownSystem and converts its error code into exceptions. The nested Settings class
 * exposes static properties for standby time, automatic power-off, CPU clock and per-slot suspend.
 * Each property pairs one private EN_SETTINGS_INT ID with SysSettings.GetSysSettingDW or
 * SetSysSettingDW, passing the ID as a uint, the value as an int and the ID's enum name as text.
 * No value is held in this class, so every read and write goes through SysSettings, and the
 * enum-typed properties simply cast to and from int.
 */
namespace DNWA.BHTCL
{
    using System;
    using ArgumentException = DNWA.Exception.ArgumentException;
    using System.Runtime.InteropServices;

    ///
    /// 電源管理
    ///
    public class PwrMng
    {
        #region DEFINE

        ///
        /// モード
        ///
        public enum EN_SHUTDOWN_MODE
        {
            ///
            /// BHT200が動作を終了する。 
            ///
            WARM           = 0x0000,
                
            ///
            /// サスペンド状態へ移行する。 
            ///
            SUSPEND        = 0x0001,
                
            ///
            /// BHT200を再起動する。レジストリをすべて消去し、初期化する。 
            ///
            COLD_BOOT_REGINIT = 0x0002,
                
            ///
            /// BHT200を再起動する。レジストリの情報を残す。 
            ///
            COLD_BOOT_REGREMAIN = 0x0003,
                
            ///
            /// レジストリの情報をリモートスワップで初期化する。 
            ///
            SYSMODIFY      = 0x0004,
                
            ///
            /// NANDフラッシュメモリの格納ファイルをすべて消去して初期化する。 
            ///
            COLD           = 0x0005
        }

        #endregion

        #region DLLIMPORT

        ///
        /// BHT200ソフトウェアをシャットダウンする。
        ///
        [DllImport("bhtlib", EntryPoint = "BHT_ShutdownSystem", SetLastError = true)]
	     private static extern Win32.EN_ERROR SHUTDOWN_SYSTEM( EN_SHUTDOWN_MODE uiMode );

        #endregion

        #region STATIC_FUNCTION

        ///
        /// BHT200を停止し、指定したモードの状態で処理を終了する。
        ///
        ///
        /// モード
        ///
        public static void ShutDown(EN_SHUTDOWN_MODE mode)
        {
            // The mode enum is marshaled as-is, so a value cast from an undefined number is not
            // caught here. It is left to the native call, whose INVALID_PARAMETER result becomes
            // an ArgumentException naming the mode; every other failure code becomes
            // SystemException.
            Win32.EN_ERROR ret = SHUTDOWN_SYSTEM(mode);
            switch(ret)
            {
                case Win32.EN_ERROR.SUCCESS:
                    break;

                case Win32.EN_ERROR.INVALID_PARAMETER:
                    throw new ArgumentException("Specified mode for ShutDown \"" + mode.ToString() + "\" is invalid.");

                default:
                    throw new SystemException();
            }
            return;
        }

        #endregion

        ///
        /// 電源関連の設定
        /// 
        public class Settings
        {
            #region ENUM

            ///
            /// システムクロックの設定
            ///
            public enum EN_CPU_CLOCK
            {
                /// 
                /// 通常時
                ///
                NORMAL      = 0x0000, 

                /// 
                /// 高速時
                ///
                FAST        = 0x0004
            }

            ///
            /// サスペンドの設定
            ///
            public enum EN_SUSPEND
            {
                /// 
                /// サスペンド無効
                ///
                DISABLE = 0,

                /// 
                /// サスペンド有効
                ///
                ENABLE = 1
            }

            #endregion
            
            #region VARIABLE

            #region INT

            ///
            /// 設定項目のID
            ///
            private enum EN_SETTINGS_INT
            {
                /// <summary>
                /// The IDs run consecutively from 0x0100 to 0x0105. Each property casts its ID to
                /// uint as the setting key and also passes ID.ToString(), for example
                /// "STANDBY_TIME", so renaming a member changes the text that SysSettings receives.
                /// </summary>
                STANDBY_TIME   = 0x0100,
                BATT_POWEROFF  = 0x0101,
                EXT_POWEROFF   = 0x0102,
                CPU_CLOCK      = 0x0103,
                SUSPEND_SLOT_0 = 0x0104,
                SUSPEND_SLOT_1 = 0x0105,
            }

            #endregion

            #region StandbyTime

            ///
            /// スタンバイタイムの設定を取得・設定する。
            ///
            public static int StandbyTime
            {
                // The int is forwarded unchanged, because this class applies no range check or
                // unit conversion to it.
                set
                {
                    SysSettings.SetSysSettingDW(
                        (uint)EN_SETTINGS_INT.STANDBY_TIME, 
                        value, 
                        EN_SETTINGS_INT.STANDBY_TIME.ToString());
                }
                get
                {
                    return SysSettings.GetSysSettingDW(
                        (uint)EN_SETTINGS_INT.STANDBY_TIME,
                        EN_SETTINGS_INT.STANDBY_TIME.ToString());
                }
            }

            #endregion

            #region AutoPowerOffBattery

            ///
            /// バッテリ動作時の自動電源OFFの設定を取得・設定する。
            ///
            public static int AutoPowerOffBattery
            {
                // Follows the same pattern as StandbyTime, keyed by BATT_POWEROFF (0x0101), and
                // passes the number on without checking it.
                set
                {
                    SysSettings.SetSysSettingDW(
                        (uint)EN_SETTINGS_INT.BATT_POWEROFF,
                        value, 
                        EN_SETTINGS_INT.BATT_POWEROFF.ToString());
                }
                get
                {
                    return SysSettings.GetSysSettingDW(
                        (uint)EN_SETTINGS_INT.BATT_POWEROFF,
                        EN_SETTINGS_INT.BATT_POWEROFF.ToString());
                }
            }

            #endregion

            #region AutoPowerOffExt

            ///
            /// 外部電源動作時の自動電源OFFの設定を取得・設定する。
            ///
            public static int AutoPowerOffExt
            {
                // Keyed by EXT_POWEROFF (0x0102), separate from the battery setting, so battery
                // and external power can hold different values.
                set
                {
                    SysSettings.SetSysSettingDW(
                        (uint)EN_SETTINGS_INT.EXT_POWEROFF,
                        value, 
                        EN_SETTINGS_INT.EXT_POWEROFF.ToString());
                }
                get
                {
                    return SysSettings.GetSysSettingDW(
                        (uint)EN_SETTINGS_INT.EXT_POWEROFF,
                        EN_SETTINGS_INT.EXT_POWEROFF.ToString());
                }
            }

            #endregion

            #region CPUClock

            ///
            /// CPUクロックの設定を取得・設定する。
            ///
            public static EN_CPU_CLOCK CPUClock
            {
                // The enum is cast to int before storing, so NORMAL writes 0 and FAST writes 4;
                // any other cast value is forwarded without a check.
                set
                {
                    SysSettings.SetSysSettingDW(
                        (uint)EN_SETTINGS_INT.CPU_CLOCK,
                        (int)value, 
                        EN_SETTINGS_INT.CPU_CLOCK.ToString());
                }
                // The stored int is cast back without validation, so a raw value such as 2, which
                // has no EN_CPU_CLOCK name, is returned as that number instead of raising an
                // error.
                get
                {
                    return (EN_CPU_CLOCK)SysSettings.GetSysSettingDW(
                        (uint)EN_SETTINGS_INT.CPU_CLOCK,
                        EN_SETTINGS_INT.CPU_CLOCK.ToString());
                }
            }

            #endregion

            #region EnableSuspendSlot0

            ///
            /// サスペンド状態の設定を取得・設定する。
            ///
            public static EN_SUSPEND EnableSuspendSlot0
            {
                // DISABLE writes 0 and ENABLE writes 1 under the ID SUSPEND_SLOT_0 (0x0104).
                set
                {
                    SysSettings.SetSysSettingDW(
                        (uint)EN_SETTINGS_INT.SUSPEND_SLOT_0,
                        (int)value, 
                        EN_SETTINGS_INT.SUSPEND_SLOT_0.ToString());
                }
                // Any stored number other than 0 or 1 comes back as an unnamed EN_SUSPEND value,
                // so a comparison against ENABLE treats it as not enabled.
                get
                {
                    return (EN_SUSPEND)SysSettings.GetSysSettingDW(
                        (uint)EN_SETTINGS_INT.SUSPEND_SLOT_0,
                        EN_SETTINGS_INT.SUSPEND_SLOT_0.ToString());
                }
            }

            #endregion

            #region EnableSuspendSlot1

            ///
            /// ACアダプタスロットのサスペンド状態の設定を取得・設定する。
            ///
            public static EN_SUSPEND EnableSuspendSlot1
            {
                // Uses the same 0/1 encoding as slot 0 but the separate ID SUSPEND_SLOT_1
                // (0x0105), so the two slots are set independently.
                set
                {
                    SysSettings.SetSysSettingDW(
                        (uint)EN_SETTINGS_INT.SUSPEND_SLOT_1,
                        (int)value, 
                        EN_SETTINGS_INT.SUSPEND_SLOT_1.ToString());
                }
                get
                {
                    return (EN_SUSPEND)SysSettings.GetSysSettingDW(
                        (uint)EN_SETTINGS_INT.SUSPEND_SLOT_1,
                        EN_SETTINGS_INT.SUSPEND_SLOT_1.ToString());
                }
            }

            #endregion

            #endregion
        }
    }
}
