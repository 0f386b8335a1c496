using System;
using System.Threading;
using DNWA.Exception;
using Microsoft.WindowsCE.Forms;

namespace DNWA.BHTCL
{
	/// <summary>
	/// Class to control the barcode scanner
	/// </summary>
	public class Scanner
	{
		/// <summary>
		/// Maximum number of digits for one-dimensional barcode
		/// </summary>
		public const int MAX_BAR_LEN = 99;
		/// <summary>
		/// Maximum number of digits for two-dimensional code
		/// </summary>
		public const int MAX_2DCODE_LEN = 8320;
		/// <summary>
		/// The specific value of Input method
		/// The completed codes are all read by setting this value
		/// to argument len of the Input method
		/// </summary>
		public const int ALL_BUFFER = -1;
		/// <summary>
		/// The maximum number of codes read in the multiple reading
		/// </summary>
		public readonly int MAX_NUM_MULTI_CODE;
		/// <summary>
		/// The value to specify the continuous ON/OFF switching reading when
		/// starting reading of barcode scanner (default value)
		/// </summary>
		public readonly string DEFAULT_RD_MODE = "FB";
		/// <summary>
		/// The value to specify the reading codes when
		/// starting reading of barcode scanner (default value)
		/// The terminal that can read the two-dimensional code is a combination of
		/// LOGO："Q:E,A,I:4-99,M:1-99,N:3-99,K:1-99,R,V,Y,X,Z"
		/// The terminal that cannot read the two-dimensional code is a combination of
		/// LOGO："A,I:4-99,M:1-99,N:3-99,L:1-99,K:1-99,H:3-99,P:1-99"
		/// </summary>
		public readonly string DEFAULT_RD_TYPE = "";
		/// <summary>
		/// Value of ReadMode
		/// </summary>
		private string m_RdMode;
		/// <summary>
		/// Value of ReadType
		/// </summary>
		private string m_RdType;
		/// <summary>
		/// Save UI information of the last code
		/// </summary>
		private CodeInfo[] m_LastCodeInfo;
		/// <summary>
		/// Message notifying the decoding completion
		/// </summary>
		private Message m_dcdMsg;

		#region extern
		/// <summary>
		/// Device type
		/// </summary>
		internal enum EN_DEVICE_TYPE
		{
			/// <summary>
			/// LQ-D1 or LP-DW6
			/// </summary>
			D1 = 1,
			/// <summary>
			/// LP-Q1
			/// </summary>
			D2 = 2
		};

		/// <summary>
		/// Encoding of the barcode data
		/// </summary>
		internal enum EN_ENCODING_BAR_DATA
		{
			/// <summary>
			/// UINT8
			/// </summary>
			BINARY = 0,
			/// <summary>
			/// UINT16
			/// </summary>
			UNICODE = 1
		};

		/// <summary>
		/// Code type and number of digits of a read code
		/// </summary>
		internal struct ST_CODE_INFO
		{
			/// <summary>
			/// Value
			/// </summary>
			internal uint	uiType;
			/// <summary>
			/// Number of digits
			/// </summary>
			internal uint	uiLen;
		};

		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_EnableBar", SetLastError = true)]
		private static extern Win32.EN_ERROR	ENABLE(string strMode, string strCode);
		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_DisableBar", SetLastError = true)]
		private static extern Win32.EN_ERROR	DISABLE();
		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_ReadBar", SetLastError = true)]
		private static extern Win32.EN_ERROR	READ(out char buf, uint uilen, out uint puiActualLen);
		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_ReadBarEx", SetLastError = true)]
		private static extern Win32.EN_ERROR	READ_EX(uint uiDataType, out byte buf, uint uilen, out uint puiActualLen);
		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_GetBarType", SetLastError = true)]
		private static extern Win32.EN_ERROR	GET_TYPE(out uint puiMark, out uint puiLen);
		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_GetBarInfo", SetLastError = true)]
		private static extern Win32.EN_ERROR	GET_INFO(out ST_CODE_INFO pstInfo, ref uint puiNum);
		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_GetBarNum", SetLastError = true)]
		private static extern Win32.EN_ERROR	GET_NUM(out uint puiLen);
		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_GetBarChkdgt", SetLastError = true)]
		private static extern Win32.EN_ERROR	GetChkdgt(string strBarbuf, uint uiMark, out uint puiChkdgt);
		#endregion

		/// <summary>
		/// The event generated when decordings to the barcodes are completed
		/// </summary>
		public event EventHandler OnDone = null;

		/// <summary>
		/// Device type of this terminal
		/// </summary>
		private EN_DEVICE_TYPE m_DeviceType = EN_DEVICE_TYPE.D1;
		/// <summary>
		/// Is the port open
		/// </summary>
		private bool	m_PortOpen = false;
		/// <summary>
		/// The number of digits currently accumulated (cannot be read)
		/// </summary>
		private int		m_InBufferCount = 0;
		/// <summary>
		/// The code types currently accumulated (cannot be read)
		/// </summary>
		private int		m_InBufferType = 0;
		/// <summary>
		/// Buffer to save the one-dimensional barcode that was read
		/// </summary>
		private string	m_Buffer = "";
		/// <summary>
		/// The number of digits of the previously read barcode
		/// </summary>
		private int		m_LastCount = 0;
		/// <summary>
		/// The code types of the previously read barcode
		/// </summary>
		private int		m_LastType = 0;
		/// <summary>
		/// The window of message to receive decording notification events
		/// </summary>
		private ScannerMessageWindow m_Window = null;
		/// <summary>
		/// Thread that waits for decording notification events
		/// </summary>
		private ScanThread m_scanThread = null;

		/// <summary>
		/// Constructor of Barcodereader class
		/// </summary>
		public Scanner()
		{
			// The device type is read once here and cached for the property getters. Input(string)
			// reads the static DeviceType again on every call.
			this.m_DeviceType = DeviceType;

			// This is the only place the readonly fields are assigned. They fix how many codes one
			// read can report, 3 on D2 and 1 otherwise, and that count also sizes m_LastCodeInfo
			// below.
			if(this.m_DeviceType == EN_DEVICE_TYPE.D2)
			{
				// The combination of barcodes types that can be read as a default value(LQ-Q1)
				this.DEFAULT_RD_TYPE = "Q:E,A,I:4-99,M:1-99,N:3-99,K:1-99,R,V,Y,X,Z";
				// Set the maximum number of codes to be read by multiple
				this.MAX_NUM_MULTI_CODE = 3;
			}
			else
			{
				// The combination of barcodes types that can be read as a default value(LQ-D1,LP-DW6)
				this.DEFAULT_RD_TYPE = "A,I:4-99,M:1-99,N:3-99,L:1-99,K:1-99,H:3-99,P:1-99";
				// Set the maximum number of codes to be read by multiple
				this.MAX_NUM_MULTI_CODE = 1;
			}

			// RdMode and RdType are only passed to ENABLE when the port opens. Changing them while
			// the port is open has no effect until it is closed and reopened.
			this.m_RdMode = this.DEFAULT_RD_MODE;
			this.m_RdType = this.DEFAULT_RD_TYPE;

			// Generates UI information of last code
			this.m_LastCodeInfo = new CodeInfo[this.MAX_NUM_MULTI_CODE];
		}

		/// <summary>
		/// Destructor of Barcodereader class<br>
		/// Reads outputting stop if open port
		/// </summary>
		~Scanner()
		{
			// The finalizer only closes an open port. The close goes through the PortOpen setter,
			// so it stops the thread and disposes the window as well.
			if (this.m_PortOpen)
				this.PortOpen = false;
		}

		#region Public property

		/// <summary>
		/// Parameter of specifying barcode reading mode when barcode scanner is started<br>
		/// RO : ReadOnce - Scan a symbol one time only (on-switch)<br>
		/// RC : ReadContinuously - Continue scan until a symbol read<br>
		/// FO : Output - Output the first code only<br>
		/// FB : OutputBuffer - Output the first or later single symbol<br>
		/// PO : PowerControl -  Output the first or later single symbol with the power auto off function<br>
		/// </summary>
		public string RdMode
		{
			// No validation here; a bad mode string is only rejected when ENABLE returns
			// INVALID_PARAMETER on port open.
			get { return this.m_RdMode; }
			set { this.m_RdMode = value; }
		}
		/// <summary>
		/// Parameter of specifying types of barcode reading when barcode scanner is started<br>
		/// If there are two or more types, they are delimited by (",")<br>
		/// However, if you set the Q command ("Q:" + type), multiple types are acceptable up to 3
		/// If there are two or more single parameters, they are delimited by (",")<br>
		/// Max digit characters: "A" Be sure to specify<br>
		/// "E" : EAN13 / EAN8 / UPCA / UPCE / EAN128 - Max 13-digit numeric only when output EAN8
		/// "A" : Code39 - Must be specified<br>
		/// "I" : ITF - Max 99-digit with an even number of digits, Min 4-digit with an even number of digits
		/// "M" : ISBT128 - 32-digit fixed<br>
		/// "N" : NW7 - Max 99 digits, Min 3 digits (number of digits must be odd)<br>
		/// "K" : Code93 - Max 99-digit<br>
		/// "R" : RSS - 19-digit fixed(RSS-14 and RSS-14 stuck only)<br>
		/// "V" : Code128 - Max 99-digit<br>
		/// "Y" : MicroPDF - Max 2366 alphabet or numeral<br>
		/// "X" : CPC - 22-digit fixed<br>
		/// "Z" : PDF417 - Max 2737 alphabet or numeral<br>
		/// </summary>
		public string RdType
		{
			get { return this.m_RdType; }
			set { this.m_RdType = value; }
		}

		/// <summary>
		/// Open and close barcode reading device file<br>
		/// After execution to open the port, then can be called Read function<br>
		/// After execution to close the port, then the Read function throws InvalidOperationException<br>
		/// </summary>
		public bool PortOpen
		{
			get
			{
				return m_PortOpen;
			}
			set
			{
				Win32.EN_ERROR result = Win32.EN_ERROR.SUCCESS;
				// To open port
				if (value == true)
				{
					// Execution of enabling barcode reader
					result = ENABLE(m_RdMode, m_RdType);

					// Normal completion of the enable process
					if (result == Win32.EN_ERROR.SUCCESS)
					{
						// When port open is successful, the variable of when the closing property is true
						m_PortOpen = value;

						// Generate message window to receive notification of decoding completion
						m_Window = new ScannerMessageWindow(this);
						// m_PortOpen is already true at this point. The window must exist before
						// the message is built, because the message carries its handle, and the
						// thread is started last so the window is in place before any decode
						// notification arrives.
						m_dcdMsg = Message.Create(m_Window.Hwnd, ScannerMessageWindow.WM_DECODE, IntPtr.Zero, IntPtr.Zero);
						// Create a thread waiting for decode completion notification
						m_scanThread = new ScanThread(this, m_dcdMsg);
						// Start waiting thread
						m_scanThread.Start();
					}
						// When the port is already open
					else if (result == Win32.EN_ERROR.TOO_MANY_OPEN_FILES)
					{
						// A second open of the device file comes back as TOO_MANY_OPEN_FILES and
						// is reported as a SecurityException.
						throw new DNWA.Exception.SecurityException("Barcode device file is already opened.");
					}
						// When file name of specifying "ReadMode" and "ReadType" is incorrect
					else if (result == Win32.EN_ERROR.INVALID_PARAMETER)
					{
						throw new DNWA.Exception.ArgumentException("String specifying \"ReadMode\" = "+this.m_RdMode.ToString() + "or \"ReadType\" = "+this.m_RdType.ToString()+" is invalid.");
					}
						// In other cases, an abnormal termination of the enable process
					else
					{
						// Every other ENABLE error is raised as a SystemException with no message.
						throw new SystemException();
					}
				}
					// To close port
				else
				{

					// Disable the barcode reader
					Win32.EN_ERROR result1 = Win32.EN_ERROR.SUCCESS;
					if(this.m_DeviceType == EN_DEVICE_TYPE.D2)
					{
						result1 = DISABLE();
					}
					else
					{
						result1 = DISABLE();
					}

					// Normal completion of the Disable
					if (result1 == Win32.EN_ERROR.SUCCESS)
					{
						// Terminate receiving thread decode the barcode completed
						m_scanThread.Stop();
						// The thread is stopped before the window is disposed and nulled. ScanProc
						// reads myScanner.m_Window.Hwnd on every decode, so nulling the window
						// while the thread is still waiting would break the next decode
						// notification.
						m_scanThread = null;
						// Terminate receiving message window decode the barcode completed
						m_Window.Dispose();
						m_Window = null;
						// When port open is successful, the variable of when the closing property is false
						m_PortOpen = value;
						// Clear the number of reading standby
						InnerInBufferCount = 0;
						// Clear of the code types of reading standby
						InnerInBufferType = (char)0;
					}
						// When you try to close without open port
					else if (result1 == Win32.EN_ERROR.INVALID_HANDLE_VALUE)
					{
						// Closing a port that the library does not consider open returns
						// INVALID_HANDLE_VALUE.
						throw new DNWA.Exception.ObjectDisposedException("Barcode device file already closed.");
					}
						// In other cases, an abnormal termination of the disable process
					else
					{
						throw new SystemException();
					}
				}
			}
		}

		/// <summary>
		/// Represents the number of digits that are accumulated that has not yet read<br>
		/// If this has been opened the port, when the barcode was read, it will be accumulated<br>
		/// When the port is closed : Undefined
		/// </summary>
		public int InBufferCount
		{
			// This drops as Input calls consume data and is reset to 0 when the port closes.
			get { return InnerInBufferCount; }
		}

		/// <summary>
		/// Represents the code type of the barcode that has not yet been read<br>
		/// If this has been opened the port, when the barcode was read, it will be accumulated<br>
		/// When the port is closed : Undefined
		/// </summary>
		public char InBufferType
		{
			get { return InnerInBufferType; }
		}

		/// <summary>
		/// Represents the number of digits of the last code that was read<br>
		/// </summary>
		public int LastCount
		{
			get { return InnerLastCount; }
		}

		/// <summary>
		/// Represents the code types of the last read code<br>
		/// </summary>
		public char LastType
		{
			get { return InnerLastType; }
		}

		/// <summary>
		/// Represents the character types and the number of digits of the last read codes(up to 3types)
		/// </summary>
		public CodeInfo[] LastCodeInfo
		{
			get
			{
				uint uiNum;
				// uiNum goes in as the capacity of stInfo, passed through its first element, and
				// comes back as the number of entries filled. D1 allows one entry and D2 allows
				// MAX_NUM_MULTI_CODE entries.
				if(this.m_DeviceType == EN_DEVICE_TYPE.D2)
				{
					uiNum = (uint)this.MAX_NUM_MULTI_CODE;
				}
				else
				{
					uiNum = 1;
				}

				// Generate an array of struct that stores UI information
				ST_CODE_INFO[] stInfo = new ST_CODE_INFO[uiNum];
				// Get UI information
				if (GET_INFO(out stInfo[0], ref uiNum) != Win32.EN_ERROR.SUCCESS)
					throw new SystemException();

				// Initialize field to store UI information
				this.m_LastCodeInfo.Initialize();
				// On return, GET_INFO has written the number of codes actually read back into
				// uiNum. Only that many slots are filled from stInfo. Example: on D2 with
				// MAX_NUM_MULTI_CODE 3 and two codes read, slots 0 and 1 get real data and slot 2
				// gets type 0, length 0.
				for(uint i = 0; i < uiNum; i++)
				{
					// Store UI information
					this.m_LastCodeInfo[i] = new CodeInfo((char)stInfo[i].uiType, (int)stInfo[i].uiLen);
				}

				// Field fill (in accordance with the array size)
				for(uint i = uiNum; i < this.MAX_NUM_MULTI_CODE; i++)
				{
					this.m_LastCodeInfo[i] = new CodeInfo((char)0, 0);
				}

				// The same array instance is returned on every access, and each access overwrites
				// it. A caller holding an earlier result will see it change.
				return this.m_LastCodeInfo;
			}
		}

		/// <summary>
		/// Represents the number of read codes
		/// </summary>
		public int LastCodeNum
		{
			get
			{
				uint uiNum;
				if(this.m_DeviceType == EN_DEVICE_TYPE.D2)
				{
					uiNum = (uint)this.MAX_NUM_MULTI_CODE;
				}
				else
				{
					uiNum = 1;
				}

				// Generate an array of struct that stores UI information
				ST_CODE_INFO[] stInfo = new ST_CODE_INFO[uiNum];
				// Get UI information
				if (GET_INFO(out stInfo[0], ref uiNum) != Win32.EN_ERROR.SUCCESS)
					throw new SystemException();

				// Each access queries the device again. The value is the count GET_INFO wrote
				// back, not the capacity passed in.
				return (int)uiNum;
			}
		}
		#endregion


		#region Internal property

		/// <summary>
		/// Accessor of In BufferCount
		/// </summary>
		internal int InnerInBufferCount
		{
			get { return this.m_InBufferCount; }
			set
			{
				// A negative or zero value is clamped to 0 and clears the pending type too.
				// Example: 5 pending digits and a read returning 7 would give -2, which becomes 0
				// with type 0.
				this.m_InBufferCount = value;
				// If the value is 0 or less, clear the count and the type
				if (value <= 0)
				{
					this.m_InBufferCount = 0;
					InnerInBufferType = (char)0;
				}
			}
		}

		/// <summary>
		/// Accessor of In BufferType
		/// </summary>
		internal char InnerInBufferType
		{
			get { return (char)this.m_InBufferType; }
			set { this.m_InBufferType = value; }
		}

		/// <summary>
		/// Accessor of Last Count
		/// </summary>
		internal int InnerLastCount
		{
			get { return this.m_LastCount; }
			set { this.m_LastCount = value; }
		}

		/// <summary>
		/// Accessor of Last Type
		/// </summary>
		internal char InnerLastType
		{
			get { return (char)this.m_LastType; }
			set { this.m_LastType = value; }
		}

		/// <summary>
		/// Whether LP-Q1 is used
		/// </summary>
		internal static EN_DEVICE_TYPE DeviceType
		{
			get
			{
				// The model is taken from the fourth character of the machine name: 'Q' selects D2
				// and anything else selects D1. A name shorter than four characters makes the [3]
				// index throw IndexOutOfRangeException.
				EN_DEVICE_TYPE result;

				// Get the logo information
				char machineCode = SysInfo.Settings.MachineName.ToCharArray()[3];
				// Determination model
				if (machineCode == 'Q')
				{
					result = EN_DEVICE_TYPE.D2;
				}
				else
				{
					result = EN_DEVICE_TYPE.D1;
				}
				return result;
			}
		}
		#endregion

		#region Method

		/// <summary>
		/// A normal check digit is calculated for barcode data<br>
		/// Single code check digit calculation is compliant with the international standard
		/// Special check digit calculation is compatible with the LQ / LP series
		/// </summary>
		/// <param name="bardata">The barcode data to calculate</param>
		/// <param name="type">The barcode type to calculate</param>
		/// <returns>Result of calculation<br>
		/// <paramref name="bardata"/>If there is no error by type, return calculation result<br>
		/// If an undefined type is specified by , <paramref name="type"/>return value is undefined<br>
		/// </returns>
		public static int GetChkDigit(string bardata, char type)
		{
			Win32.EN_ERROR result = Win32.EN_ERROR.SUCCESS;
			uint uiCheckDigit = 0;


			// A null string is rejected here rather than passed to the native call.
			if (bardata == null)
			{
				throw new DNWA.Exception.ArgumentException("Barcode data is not set.");
			}
			// The char type is widened to the native uint code-type argument.
			result = GetChkdgt(bardata, type, out uiCheckDigit);


			// Normal completion of the Get Check Digit
			if (result == Win32.EN_ERROR.SUCCESS)
			{
				// Nothing to do
			}
			// When the wrong check digits type is specified
			else if (result == Win32.EN_ERROR.INVALID_PARAMETER)
			{
				throw new DNWA.Exception.ArgumentException("Barcode data = " + bardata + " or check digit type = "+type.ToString()+" is invalid.");
			}
				// In other cases, an abnormal termination of the Get Check Digit
			else
			{
				throw new SystemException();
			}
			return (int)uiCheckDigit;
		}

		/// <summary>
		/// Gets the barcode data<br>
		/// However, the maximum is 99 octets for one dimensional barcode ("MAX_BAR_LEN" constant value)
		/// </summary>
		/// <param name="len">To specify the length of the barcode data to fetch<br>
		/// "ALL_BUFFER" constant value gets all the buffer</param>
		/// <returns>After the character string <paramref name="len"/> read barcode data
		/// conversion of this process, returns 0 if barcode data non-existent<br>
		/// </returns>
		public string Input(int len)
		{
			// Get the barcode data
			// Barcode string read
			char[] buf;

			// The D1 buffer of 100 characters is MAX_BAR_LEN + 1. Other models get MAX_2DCODE_LEN
			// + 1, which is 8321 characters.
			if(DeviceType == EN_DEVICE_TYPE.D1)
			{
				buf = new char[100];
			}
			else
			{
				buf = new char[MAX_2DCODE_LEN + 1];
			}
			// The string is built from the count actually read, not from the buffer length, so an
			// empty read returns an empty string.
			int intResult = ReadBuffer(buf, 0, len);
			// The last result is also kept in m_Buffer, so each call replaces it.
			m_Buffer = new string(buf, 0, intResult);

			return m_Buffer;
		}

		/// <summary>
		/// Gets the barcode data<br>
		/// However, the maximum is 99 octets for one dimensional barcode ("MAX_BAR_LEN" constant value)
		/// </summary>
		/// <param name="buffer">, that is the read-word character array or byte array buffer argument buffer and.<br>
		/// Do not specify a null
		/// </param>
		/// <param name="offset">In <paramref name="buffer"/>, that specifies the start position in which to store the read character or byte<br>
		/// Ignored if <paramref name="len"/> is constant "ALL_BUFFER"<br>
		/// The value of SecLen is a value of 0 or more<br>
		/// The sum of <paramref name="offset"/> and <paramref name="len"/> It specifies a value less than the number of characters in the <paramref name="buffer"/><br>
		/// </param>
		/// <param name="len">To specify the length of the barcode data to fetch<br>
		/// "ALL_BUFFER" constant value gets all the buffer</param>
		/// <returns>After the character string <paramref name="len"/> read barcode data
		/// conversion of this process, returns 0 if barcode data non-existent<br>
		/// </returns>
		public int Input(char[] buffer, int offset, int len)
		{
			// Get the barcode data
			return ReadBuffer(buffer, offset, len);
		}

		/// <summary>
		/// Gets the barcode data as bytes
		/// </summary>
		/// <param name="buf">Byte array buffer</param>
		/// <param name="offset">In <paramref name="buffer"/>, that specifies the start position in which to store the read <paramref name="buffer"/><br>
		/// Ignored if <paramref name="len"/> is constant "ALL_BUFFER"<br>
		/// The value of SecLen is a value of 0 or more<br>
		/// The sum of <paramref name="offset"/> and <paramref name="len"/> It specifies a value less than the number of buffer length<br>
		/// </param>
		/// <param name="len">To specify the length of the barcode data to fetch<br>
		/// "ALL_BUFFER" constant value gets all the buffer</param>
		/// <returns>After the bytes to <paramref name="len"/> read barcode data
		/// conversion of this process, returns 0 if barcode data non-existent<br>
		/// </returns>
		public int Input(byte[] buf, int offset, int len)
		{
			  Win32.EN_ERROR result = Win32.EN_ERROR.SUCCESS;
			  // ALL_BUFFER (-1) cast to uint would be uint.MaxValue. That case is replaced by the
			  // pending count before the range check.
			  uint uiBufLen = (uint)len;
			  uint uiActualLen = uint.MaxValue;

			  if (len == ALL_BUFFER)
			  {
					uiBufLen = (uint)this.InnerInBufferCount;
			  }

			  // offset plus the length must fit in buf. Example: a 100-byte buffer with offset 10
			  // and len 95 needs 105 and throws.
			  if (buf.Length < offset + (int)uiBufLen)
			  {
					throw new System.ArgumentException("The invalid range of the buffer is referred to.");
			  }
			  // BINARY encoding fills one byte per element, starting at buf[offset].
			  result = READ_EX((uint)EN_ENCODING_BAR_DATA.BINARY, out buf[offset], uiBufLen, out uiActualLen);

			// Normal completion of the Input
			if (result == Win32.EN_ERROR.SUCCESS)
			{
				// Nothing to do
			}
				// Abnormal end if the port is closed
			else if (result == Win32.EN_ERROR.INVALID_HANDLE_VALUE)
			{
				throw new DNWA.Exception.ObjectDisposedException("Barcode device file not opened");
			}
				// In other cases, an abnormal termination of the Input
			else
			{
				throw new SystemException();
			}
			// The actual length read is subtracted from the pending count. When that reaches 0 or
			// less, the pending type is cleared as well.
			this.InnerInBufferCount -= (int)uiActualLen;
			return (int)uiActualLen;
		}

		/// <summary>
		/// Closes the port if it is open
		/// </summary>
		public void Dispose()
		{
			// This performs the same close as the finalizer, and does nothing when the port is
			// already closed.
			if (this.m_PortOpen)
				this.PortOpen = false;
		}
		#endregion

		/// <summary>
		/// Raises the decoding completion event
		/// </summary>
		internal void GenerateDecodeEvent()
		{
			if (this.OnDone != null)
			{
				this.OnDone(this, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Reads the barcode data into a character buffer
		/// </summary>
		/// <param name="buf"><paramref name="len"/>The string read barcode data 
		/// <paramref name="offset"/>from the argument buf<br>
		/// <paramref name="buf"/>Specified as a storage buffer </param>
		/// <param name="offset">In <paramref name="buffer"/>, that specifies the start position in which to store the read barcode data<br>
		/// Ignored if <paramref name="len"/> is constant "ALL_BUFFER"<br>
		/// The value of SecLen is a value of 0 or more<br>
		/// The sum of <paramref name="offset"/> and <paramref name="len"/> It specifies a value less than the number of buffer length<br>
		/// </param>
		/// <param name="len">The length of the data to read barcode<br>
		/// When reading in the unit of barcode reading, specify the "ALL_BUFFER" constant value<br>
		/// </param>
		/// <returns>After the <paramref name="len"/> read data of character string while the conversion process, returns 0 if barcode data non-existent<br></returns>
		private int ReadBuffer(char[] buf, int offset, int len)
		{
			Win32.EN_ERROR result = Win32.EN_ERROR.SUCCESS;
			uint uiBufLen = (uint)len;
			uint uiActualLen = uint.MaxValue;

			// ALL_BUFFER asks for everything decoded and not yet read, taken from the count that
			// ScanProc stores.
			if (len == ALL_BUFFER)
			{
				uiBufLen = (uint)this.InnerInBufferCount;
			}

			// This is the same bounds rule as the byte overload. Example: a 100-character buffer
			// with offset 0 accepts at most 100 characters.
			if (buf.Length < offset + (int)uiBufLen)
			{
				throw new System.ArgumentException("The invalid range of the buffer is referred to.");
			}
			result = READ(out buf[offset], uiBufLen, out uiActualLen);

			// Normal completion of the scanner read
			if (result == Win32.EN_ERROR.SUCCESS)
			{
				// Nothing to do
			}
				// Abnormal end if the port is closed
			else if (result == Win32.EN_ERROR.INVALID_HANDLE_VALUE)
			{
				throw new DNWA.Exception.ObjectDisposedException("Barcode device file not opened");
			}
				// In other cases, the scanner abnormal termination of the read
			else
			{
				throw new SystemException();
			}
			// The actual length read, not the requested length, is taken off the pending count.
			this.InnerInBufferCount -= (int)uiActualLen;
			return (int)uiActualLen;
		}

		/// <summary>
		/// Show decording to the barcode is completed events
		/// </summary>
		internal class ScanThread
		{
			/// <summary>
			/// Barcode The number of events to be used for monitoring decoding completion
			/// </summary>
			private const uint NUM_EVT = 2;
			/// <summary>
			/// To indicate that the barcode decoding has been completed
			/// </summary>
			private const uint DECODE_OK = 0;
			/// <summary>
			/// To indicate that the decoding completion event receiving thread has been completed
			/// </summary>
			private const uint THREAD_EXIT = 1;
			/// <summary>
			/// decoding completion event name
			/// </summary>
			private const string EVT_NAME_DECODE = "EVT_BAR_END";
			/// <summary>
			/// Message notifying the decoding completion
			/// </summary>
			private Microsoft.WindowsCE.Forms.Message postMsg;
			/// <summary>
			/// Thread to wait decoding completion event
			/// </summary>
			private System.Threading.Thread myThread = null;
			/// <summary>
			/// To abort the decoding completion event monitoring thread event handle
			/// </summary>
			private IntPtr[] iWaitEvtHandles = new IntPtr[NUM_EVT];
			/// <summary>
			/// Whether the waiting thread is running
			/// </summary>
			private bool scanRunning = false;
			/// <summary>
			/// Scanner to notify
			/// </summary>
			private Scanner myScanner = null;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="scanner">Scanner to notify</param>
			/// <param name="msg">Message notifying the decoding completion</param>
			internal ScanThread(Scanner scanner, Message msg)
			{
				// The thread is only created here. It starts in Start after the wait handles
				// exist, since ScanProc waits on them at once.
				this.myThread = new Thread(new ThreadStart(this.ScanProc));
				this.myThread.Priority = ThreadPriority.AboveNormal;
				this.postMsg = msg;
				this.myScanner = scanner;
			}

			~ScanThread()
			{
				this.Stop();
			}

			/// <summary>
			/// Starts waiting for the decoding completion event
			/// </summary>
			internal void Start()
			{
				//	Creates an event for decoding completion notification
				iWaitEvtHandles[0] = Win32.CREATE_EVENT(0, false, false, EVT_NAME_DECODE);
				// Create an event to exit spontaneously thread
				iWaitEvtHandles[1] = Win32.CREATE_EVENT(0, false, false, null);

				// Start waiting thread
				scanRunning = true;
				// scanRunning is set before the thread starts. A Stop issued right after Start
				// still signals the exit event and waits, instead of skipping because ScanProc has
				// not yet run.
				myThread.Start();
			}

			/// <summary>
			/// Stops the waiting thread and closes the event handles
			/// </summary>
			internal void Stop()
			{
				// This does nothing unless the exit event exists and the thread is running.
				// Because both handles are zeroed below, a second Stop, for example from the
				// finalizer after an explicit close, skips the whole block.
				if ((iWaitEvtHandles[1] != IntPtr.Zero) && (this.scanRunning == true))
				{
					// Decode completed waiting thread exit
					Win32._SetEvent(iWaitEvtHandles[1]);
					// Stop yields with Sleep(0) until ScanProc clears scanRunning on its way out.
					// Only then are the handles closed, because until that point the worker thread
					// is still waiting on them.
					do
					{
						Thread.Sleep(0);
					} while (this.scanRunning == true);

					Win32.CLOSE_HANDLE(iWaitEvtHandles[0]);
					iWaitEvtHandles[0] = IntPtr.Zero;
					// Destroying event for thread termination
					Win32.CLOSE_HANDLE(iWaitEvtHandles[1]);
					iWaitEvtHandles[1] = IntPtr.Zero;
				}
			}

			/// <summary>
			/// Waits for the events and notifies the decoding completion
			/// </summary>
			private void ScanProc()
			{
				scanRunning = true;

				uint uiThreadExit;
				bool unThreadEnd = true;
				while (unThreadEnd)
				{
					// Wait for an event
					uiThreadExit =
						Win32.WAIT_ANY(NUM_EVT, iWaitEvtHandles, false, uint.MaxValue);

					// Event resolution to
					// Waiting for an event
					switch (uiThreadExit)
					{
							// Event to which the decoding to the barcode has been completed
						case DECODE_OK:
							uint uiActualLen = 0;
							uint pMark = 0;
							// Type is stored before count on purpose. Setting InnerInBufferCount
							// to 0 or less also clears InnerInBufferType, so a decode reporting
							// length 0 leaves InBufferType at 0 while LastType keeps the reported
							// mark. Setting the type after the count would lose that clearing.
							Scanner.GET_TYPE(out pMark, out uiActualLen);
							myScanner.InnerInBufferType = (char)pMark;
							myScanner.InnerLastType = (char)pMark;
							myScanner.InnerInBufferCount = (int)uiActualLen;
							myScanner.InnerLastCount = (int)uiActualLen;
							// If the port is open, an event to send a message notifying the decoding completion
							if (myScanner.m_Window.Hwnd != IntPtr.Zero)
							{
								// The notification is posted to the message window instead of
								// calling GenerateDecodeEvent here. OnDone therefore runs on the
								// thread that owns the window, not on this worker thread.
								Win32.POST_MESSAGE(
									myScanner.m_Window.Hwnd,
									ScannerMessageWindow.WM_DECODE,
									0, 0);
							}
							break;
							// Event to exit the thread
						case THREAD_EXIT:
						// WAIT_ANY returns the index of the signalled handle. Index 0 is the
						// decode event and index 1 is the exit event from Stop. Any other return
						// value also ends the loop, so the thread never spins on a failed wait.
						default:
							unThreadEnd = false;
							break;
					}
				}
				this.scanRunning = false;
			}
		}

		/// <summary>
		/// Message window receiving the decoding completion notification
		/// </summary>
		internal class ScannerMessageWindow : MessageWindow
		{
			/// <summary>
			/// 0x0401 is WM_USER + 1, a private message number for this window.
			/// </summary>
			internal const int WM_DECODE = 0x0401;

			/// <summary>
			/// Scanner to notify
			/// </summary>
			private Scanner myScanner;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="scanner">Scanner to notify</param>
			internal ScannerMessageWindow(Scanner scanner)
			{
				this.myScanner = scanner;
			}

			/// <summary>
			/// Processes the received messages
			/// </summary>
			/// <param name="msg">Received message</param>
			protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message msg)
			{
				switch (msg.Msg)
				{
						// Processing of the decoding to the barcode is completed
					case WM_DECODE:
						// This runs on the window's thread, in response to the post from ScanProc.
						myScanner.GenerateDecodeEvent();
						break;
					default:
						break;
				}

				// Every message, including WM_DECODE, is still passed to the base window
				// procedure.
				base.WndProc(ref msg);
			}

		}

		/// <summary>
		/// Static class of Environment<br> 
		/// It is a wrapper for static library<br>
		/// </summary>
		public class Settings
		{
			/// <summary>
			/// Specify the type of setting parameter with an integer
			/// </summary>
			private enum EN_SETTINGS_INT
			{
				/// <summary>
				/// Time to support reading machine foreign particles<br>
				/// Settable range : 0～15
				/// </summary>
				CR_TIME	= 1280,
				/// <summary>
				/// Display of the reverse
				/// </summary>
				INVERT = 1281,
				/// <summary>
				///  Adjust the read level
				/// </summary>
				DCD_LEVEL = 1282,
				/// <summary>
				/// Min. number of digits to read ITF
				/// </summary>
				MIN_DIGIT_ITF = 1283,
				/// <summary>
				/// Minimum number of digits to read STF<br>
				/// STF : Standard 2-of-5
				/// </summary>
				MIN_DIGIT_STF = 1284,
				/// <summary>
				/// Min. number of digits to read NW7
				/// </summary>
				MIN_DIGIT_NW7 = 1285,
				/// <summary>
				/// Barcode reader light erroneous reading marker display of the parameters when the (1D only)
				/// </summary>
				MARKER = 1286,
				/// <summary>
				/// Reverse reading
				/// </summary>
				REVERSE = 1287,
				/// <summary>
				/// Scanning line display setting(only for LP-Q1)
				/// </summary>
				VIEW_FINDER = 1288,
				/// <summary>
				/// Setting of scanning mode
				/// </summary>
				SCAN_MODE = 1289,
				/// <summary>
				/// For Data output setting
				/// </summary>
				OPTION_DATA = 1290
			};
			/// <summary>
			/// One more type of setting parameters specified
			/// </summary>
			public enum EN_MARKER
			{
				/// <summary>
				/// Normal operation mode
				/// </summary>
				NORMAL = 0,
				/// <summary>
				/// Read at the same time mode
				/// </summary>
				AHEAD = 1,
				/// <summary>
				/// Blinking stop mode
				/// </summary>
				DISABLE = 2
			};

			/// <summary>
			/// One more type of setting parameters specified
			/// </summary>
			public enum EN_SCAN_MODE
			{
				/// <summary>
				/// Normal mode
				/// </summary>
				NORMAL = 0,
				/// <summary>
				/// Read mode point
				/// </summary>
				POINT = 1,
				/// <summary>
				/// Barcode colormark reading 1D 
				/// </summary>
				D1 = 2
			};
			/// <summary>
			/// Constructor of Environment class
			/// This class is the class for external interface that defines a property and a method only
			/// </summary>
			private Settings()
			{
			}

			/// <summary>
			/// Time to support reading automatic machine is the property(barcode scanner)<br>
			/// Settable range : 1 ～ 15
			/// </summary>
			public static int CRTime
			{
				get
				{
					// Each Settings property passes the numeric setting id together with that enum
					// member's name, using the same pair for get and set.
					return SysSettings.GetSysSettingDW((uint)EN_SETTINGS_INT.CR_TIME, EN_SETTINGS_INT.CR_TIME.ToString());
				}
				set
				{
					SysSettings.SetSysSettingDW((uint)EN_SETTINGS_INT.CR_TIME, value, EN_SETTINGS_INT.CR_TIME.ToString());
				}
			}

			/// <summary>
			/// In the correspondence of barcodes made by inverting the reflection characteristics of symbols
			/// Is a property that specifies whether to invert the text output
			/// 0 : Do not reverse   / 1 : Invert
			/// </summary>
			public static int Invert
			{
				get
				{
					return SysSettings.GetSysSettingDW((uint)EN_SETTINGS_INT.INVERT, EN_SETTINGS_INT.INVERT.ToString());
				}
				set
				{
					SysSettings.SetSysSettingDW((uint)EN_SETTINGS_INT.INVERT, value, EN_SETTINGS_INT.INVERT.ToString());
				}
			}

			/// <summary>
			/// Is a property for setting the level decoding of barcodes<br>
			/// 0 is automatic setting<br>
			/// Specify a value of 1 or more to scrape condition<br>
			/// If dirty symbol, it will be not readable by dissatisfy conditions, must be set to a higher numbers
			/// </summary>
			public static int DecodeLevel
			{
				get
				{
					return SysSettings.GetSysSettingDW((uint)EN_SETTINGS_INT.DCD_LEVEL, EN_SETTINGS_INT.DCD_LEVEL.ToString());
				}
				set
				{
					SysSettings.SetSysSettingDW((uint)EN_SETTINGS_INT.DCD_LEVEL, value, EN_SETTINGS_INT.DCD_LEVEL.ToString());
				}
			}

			/// <summary>
			/// Is a property that determines the number of digits until the output of ITF code<br>
			/// If number of digits does not satisfy the specified conditions, it is not output as ITF<br>
			/// Do not increase the value excessively
			/// </summary>
			public static int MinDigitITF
			{
				get
				{
					return SysSettings.GetSysSettingDW((uint)EN_SETTINGS_INT.MIN_DIGIT_ITF, EN_SETTINGS_INT.MIN_DIGIT_ITF.ToString());
				}
				set
				{
					SysSettings.SetSysSettingDW((uint)EN_SETTINGS_INT.MIN_DIGIT_ITF, value, EN_SETTINGS_INT.MIN_DIGIT_ITF.ToString());
				}
			}

			/// <summary>
			/// Is a property that determines the number of digits until the output of STF code<br>
			/// If number of digits does not satisfy the specified conditions, it is not output as STF<br>
			/// Do not increase the value excessively
			/// </summary>
			public static int MinDigitSTF
			{
				get
				{
					return SysSettings.GetSysSettingDW((uint)EN_SETTINGS_INT.MIN_DIGIT_STF, EN_SETTINGS_INT.MIN_DIGIT_STF.ToString());
				}
				set
				{
					SysSettings.SetSysSettingDW((uint)EN_SETTINGS_INT.MIN_DIGIT_STF, value, EN_SETTINGS_INT.MIN_DIGIT_STF.ToString());
				}
			}

			/// <summary>
			/// Is a property that determines the number of digits until the output of NW7 code<br>
			/// If number of digits does not satisfy the specified conditions, it is not output as NW7<br>
			/// Do not increase the value excessively
			/// </summary>
			public static int MinDigitNW7
			{
				get
				{
					return SysSettings.GetSysSettingDW((uint)EN_SETTINGS_INT.MIN_DIGIT_NW7, EN_SETTINGS_INT.MIN_DIGIT_NW7.ToString());
				}
				set
				{
					SysSettings.SetSysSettingDW((uint)EN_SETTINGS_INT.MIN_DIGIT_NW7, value, EN_SETTINGS_INT.MIN_DIGIT_NW7.ToString());
				}
			}

			/// <summary>
			/// Is 1-dimensional barcode reading showing the parameters to set a marker for LED flickering erroneous reading<br>
			/// Has three properties<br>
			/// NORMAL : Normal operation mode<br>
			/// AHEAD : To attempt to read in each barcode prefix LED Blinks<br>
			/// DISABLE : Stop blinking in NORMAL and AHEAD
			/// </summary>
			public static EN_MARKER Marker
			{
				get
				{
					// The stored integer is cast without a range check. A value outside 0 to 2
					// comes back as an unnamed EN_MARKER value.
					return (EN_MARKER)(SysSettings.GetSysSettingDW((uint)EN_SETTINGS_INT.MARKER, EN_SETTINGS_INT.MARKER.ToString()));
				}
				set
				{
					SysSettings.SetSysSettingDW((uint)EN_SETTINGS_INT.MARKER, (int)value, EN_SETTINGS_INT.MARKER.ToString());
				}
			}

			/// <summary>
			/// Is a property of reading transcribing the data to be read in reverse
			/// </summary>
			public static int Reverse
			{
				get
				{
					return SysSettings.GetSysSettingDW((uint)EN_SETTINGS_INT.REVERSE, EN_SETTINGS_INT.REVERSE.ToString());
				}
				set
				{
					SysSettings.SetSysSettingDW((uint)EN_SETTINGS_INT.REVERSE, value, EN_SETTINGS_INT.REVERSE.ToString());
				}
			}

			/// <summary>
			/// Setting the scanning line display<br>
			/// 0 : Display / 1 : Do Not Display<br>
			/// Barcode color (green) should not be displayed in bright color
			/// If you use only negative
			/// </summary>
			public static int ViewFinder
			{
				get
				{
					return SysSettings.GetSysSettingDW((uint)EN_SETTINGS_INT.VIEW_FINDER, EN_SETTINGS_INT.VIEW_FINDER.ToString());
				}
				set
				{
					SysSettings.SetSysSettingDW((uint)EN_SETTINGS_INT.VIEW_FINDER, value, EN_SETTINGS_INT.VIEW_FINDER.ToString());
				}
			}
			/// <summary>
			/// Setting scan mode
			/// </summary>
			public static EN_SCAN_MODE ScanMode
			{
				get
				{
					return (EN_SCAN_MODE)(SysSettings.GetSysSettingDW(
						(uint)EN_SETTINGS_INT.SCAN_MODE, EN_SETTINGS_INT.SCAN_MODE.ToString()));
				}
				set
				{
					SysSettings.SetSysSettingDW(
						(uint)EN_SETTINGS_INT.SCAN_MODE, (int)value, EN_SETTINGS_INT.SCAN_MODE.ToString());
				}
			}
			/// <summary>
			/// For Data output setting
			/// </summary>
			public static int OptionData
			{
				get
				{
					return (SysSettings.GetSysSettingDW(
						(uint)EN_SETTINGS_INT.OPTION_DATA, EN_SETTINGS_INT.OPTION_DATA.ToString()));
				}
				set
				{
					SysSettings.SetSysSettingDW(
						(uint)EN_SETTINGS_INT.OPTION_DATA, value, EN_SETTINGS_INT.OPTION_DATA.ToString());
				}
			}
		}

		/// <summary>
		/// Character type and the number of digits of the last read codes
		/// </summary>
		public class CodeInfo
		{
			/// <summary>
			/// Code type
			/// </summary>
			private char m_Type = (char)0;
			/// <summary>
			/// Number of digits
			/// </summary>
			private int m_Len = 0;

			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="chType">Code type</param>
			/// <param name="iLen">Number of digits</param>
			internal CodeInfo(char chType, int iLen)
			{
				// Type and length are fixed here, and CodeInfo exposes no setters.
				this.m_Type = chType;
				this.m_Len = iLen;
			}

			/// <summary>
			/// Code type
			/// </summary>
			public char Type
			{
				get
				{
					return this.m_Type;
				}
			}

			/// <summary>
			/// Number of digits
			/// </summary>
			public int Len
			{
				get
				{
					return this.m_Len;
				}
			}
		}
	}
}
