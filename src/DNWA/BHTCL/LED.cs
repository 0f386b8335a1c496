/*
 * Drives the handheld's LEDs through the native bhtlib library. A two-key indexer switches one
 * color of the bar-code or RF-ID reader LED on or off and reports whether it is lit, and the Usage
 * member reads and writes each device's control mode. Every accessor casts its enum arguments to
 * uint, calls a DllImport entry point, and turns the returned Win32.EN_ERROR into either a normal
 * return or an exception, with INVALID_PARAMETER raised as the project's ArgumentException.
 * Nothing is cached in managed code, so each get asks the device again and each set takes effect
 * at once.
 */
namespace DNWA.BHTCL
{
    using System;
    using ArgumentException = DNWA.Exception.ArgumentException;
    using System.Runtime.InteropServices;

    ///
    /// LEDの制御
    ///
    public class LED
    {
        #region ENUM

        ///
        /// 使用するLEDの種別
        ///
        public enum EN_DEVICE
        {
            ///
            /// バーコードLED
            ///
            BAR = 0,

            ///
            /// RF-IDリーダLED
            ///
            RF = 1
        }

        ///
        /// バーコードLEDの色
        ///
        public enum EN_COLOR
        {
            ///
            /// 赤色
            ///
            RED = 0x0001,

            ///
            /// 緑色
            ///
            GREEN = 0x0002,

            ///
            /// 青色
            ///
            BLUE = 0x0004,

            ///
            /// 黄色
            ///
            YELLOW = 0x0010
        }

        ///
        /// RF-IDリーダLEDの制御状態
        ///
        [Flags]
        public enum EN_USAGE
        {
            ///
            /// LED常時制御モード
            ///
            RF = 0x0001,

            ///
            /// アプリケーション制御モード
            ///
            APL = 0x0002
        }

        ///
        /// LEDの設定状態
        ///
        public enum EN_CTRL
        {
            ///
            /// 点灯
            ///
            ON = 0x0001,

            ///
            /// 消灯
            ///
            OFF = 0x0000
        }

        #endregion

        #region DLLIMPORT

        ///
        /// BHT200からBHT200ソフトウェアに登録されているLEDの設定情報を取得する。
        ///
        [DllImport("bhtlib", EntryPoint = "BHT_GetNLedStatus", SetLastError = true)]
        private static extern Win32.EN_ERROR GetStatus(out uint puiStatus);

        ///
        /// 指定されたLEDの設定情報をBHT200ソフトウェアに登録する。
        ///
        [DllImport("bhtlib", EntryPoint = "BHT_SetNLedStatus", SetLastError = true)]
        private static extern Win32.EN_ERROR SetStatus(uint uiStatus);

        ///
        /// LED情報を取得する。
        ///
        [DllImport("bhtlib", EntryPoint = "BHT_GetNLedStatusEx", SetLastError = true)]
        private static extern Win32.EN_ERROR GetStatusEx(uint uiLedDevice, out uint puiStatus);

        ///
        /// LEDを点灯する。
        ///
        [DllImport("bhtlib", EntryPoint = "BHT_SetNLedOn", SetLastError = true)]
        private static extern Win32.EN_ERROR SetOn(uint uiLedDevice, uint uiLedNum);

        ///
        /// LEDを消灯する。
        ///
        [DllImport("bhtlib", EntryPoint = "BHT_SetNLedOff", SetLastError = true)]
        private static extern Win32.EN_ERROR SetOff(uint uiLedDevice, uint uiLedNum);

        ///
        /// LED制御使用状態を取得する。
        ///
        [DllImport("bhtlib", EntryPoint = "BHT_GetNLedControl", SetLastError = true)]
        private static extern Win32.EN_ERROR GetControl(uint uiLedDevice, out uint puiUsage);

        ///
        /// LED制御使用状態を設定する。
        ///
        [DllImport("bhtlib", EntryPoint = "BHT_SetNLedControl", SetLastError = true)]
        private static extern Win32.EN_ERROR SetControl(uint uiLedDevice, uint uiUsage);

        #endregion

        ///
        /// LED使用状態のコレクション
        ///
        public class UsageCollection
        {
            ///
            /// コンストラクタ
            ///
            internal UsageCollection()
            {
            }
            #region indexer

            ///
            /// 使用状態を返す
            ///
            public EN_USAGE this[EN_DEVICE device]
            {
                // Reads the mode through GetControl and casts the raw value straight to EN_USAGE
                // on SUCCESS; because that enum is [Flags], a value of 0x0003 comes back as RF |
                // APL instead of failing. The device is not checked here, so an out-of-range
                // device relies on the native side returning INVALID_PARAMETER.
                get
                {
                    Win32.EN_ERROR ret = Win32.EN_ERROR.SUCCESS;
                    uint buf = 0;

                    ret = GetControl((uint)device, out buf);

                    switch (ret)
                    {
                        case Win32.EN_ERROR.SUCCESS:
                            return (EN_USAGE)buf;

                        case Win32.EN_ERROR.INVALID_PARAMETER:
                            throw new ArgumentException("The specified device \"" + device.ToString() + "\" is invalid.");

                        default:
                            // Any code other than SUCCESS or INVALID_PARAMETER gives a bare
                            // SystemException that carries no detail about the native result.
                            throw new SystemException();
                    }                    
                }
                // Writes the mode without managed validation: the flag value, including a
                // combination such as RF | APL, goes to SetControl as a uint, and a rejection
                // names both device and value because either may be the bad argument.
                set
                {
                    Win32.EN_ERROR ret = Win32.EN_ERROR.SUCCESS;

                    ret = SetControl((uint)device, (uint)value);

                    switch (ret)
                    {
                        case Win32.EN_ERROR.SUCCESS:
                            break;
                        case Win32.EN_ERROR.INVALID_PARAMETER:
                            throw new ArgumentException("The specified device \"" + device.ToString() + "\" or factor \"" + value.ToString() + "\" is invalid.");
                        default:
                            throw new SystemException();
                    }
                }
            }
            #endregion
        }

        /// 
        /// LED使用状態のコレクション
        /// 
        public UsageCollection Usage = new UsageCollection();

        #region indexer

        ///
        /// LEDの設定状態を返す。
        ///
        public EN_CTRL this[EN_DEVICE device, EN_COLOR color]
        {
            // Both keys are checked with Enum.IsDefined before any native call. OFF then goes to
            // SetOff and ON to SetOn, with the color bit passed as the LED number. EN_COLOR is not
            // [Flags], so a combined value such as RED | GREEN (0x0003) has no defined name and is
            // rejected, which means each call switches exactly one color.
            set
            {
                Win32.EN_ERROR ret = Win32.EN_ERROR.SUCCESS;

                // Only the exact named values 0x0001, 0x0002, 0x0004 and 0x0010 pass this check;
                // 0x0008, for example, throws here.
                if (!Enum.IsDefined(typeof(EN_COLOR), color))
                    throw new ArgumentException("The specified color \"" + color.ToString() + "\" is invalid.");

                if (!Enum.IsDefined(typeof(EN_DEVICE), device))
                    throw new ArgumentException("The specified device \"" + device.ToString() + "\" is invalid.");

                if (value == EN_CTRL.OFF)
                {
                    ret = SetOff((uint)device, (uint)color);
                }
                else if (value == EN_CTRL.ON)
                {
                    ret = SetOn((uint)device, (uint)color);
                }
                else
                {
                    // An EN_CTRL cast from any number other than 0 or 1 is refused before the
                    // native layer is reached.
                    throw new ArgumentException("The specified control \"" + value.ToString() + "\" is invalid.");
                }
                
                // Reached only after SetOn or SetOff has run, since every other path has already
                // thrown.
                switch (ret)
                {
                    case Win32.EN_ERROR.SUCCESS:
                        break;
                    case Win32.EN_ERROR.INVALID_PARAMETER:
                    default:
                        throw new ArgumentException("The specified device \"" + device.ToString() + "\" is invalid.");
                }
            }
            // Unlike the setter, only the color is validated here. The device goes to GetStatusEx
            // unchecked, so an unknown device surfaces as INVALID_PARAMETER from the native call,
            // and any other failure gives SystemException.
            get
            {
                Win32.EN_ERROR ret = Win32.EN_ERROR.SUCCESS;
                uint buf = 0;
                EN_CTRL stat = EN_CTRL.OFF;

                if (!Enum.IsDefined(typeof(EN_COLOR), color))
                    throw new ArgumentException("The specified color \"" + color.ToString() + "\" is invalid.");

                // buf receives a bit mask of the colors lit on that device, so a single call
                // answers for whichever color was asked.
                ret = GetStatusEx((uint)device, out buf);
                                
                if (ret != Win32.EN_ERROR.SUCCESS)
                {
                    buf = 0;
                    if (ret == Win32.EN_ERROR.INVALID_PARAMETER)
                        throw new ArgumentException("The specified device \"" + device.ToString() + "\" is invalid.");
                    throw new SystemException();
                }

                // Tests only the requested color's bit. With buf = 0x0012 (GREEN | YELLOW), asking
                // for RED gives 0x0012 & 0x0001 = 0 and so OFF, while asking for YELLOW gives
                // 0x0010 and so ON.
                if ((buf & (uint)color) != 0)
                {
                    stat = EN_CTRL.ON;
                }
                else
                {
                    stat = EN_CTRL.OFF;
                }
                return stat;
            }
        }
        #endregion
    }
}
