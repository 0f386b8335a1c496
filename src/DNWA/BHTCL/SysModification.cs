using System;
using System.IO;
using DNWA.Exception;

namespace DNWA.BHTCL
{
	/// <summary>
	/// System Package generation class
	/// </summary>
	public class SysModification
	{
		/// <summary>
		/// The native result comes back directly as EN_ERROR, and Execute maps it to exceptions.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("bhtlib", EntryPoint = "BHT_SystemModify", SetLastError = true)]
		private static extern Win32.EN_ERROR	SYSTEM_MODIFY(string strFileName, EN_MODE uiMode);

		/// <summary>
		/// File name of the changes to be applied
		/// </summary>
		private string _FileName = "";
		/// <summary>
		/// Mode of power down processing
		/// </summary>
		private EN_MODE _Mode = EN_MODE.POWEROFF;

		public SysModification()
		{
		}

		/// <summary>
		/// Gets or sets the file name of the changes to be applied<br>
		/// Xip and chain file name loaded in a directory and under
		/// Specifying a read-only file
		/// </summary>
		public string FileName
		{
			get { return _FileName; }
			set { _FileName = value; }
		}

		/// <summary>
		/// Gets or sets the mode to say the processing at the time of the next start-up<br>
		/// POWEROFF : Do not perform any special processing before shutdown<br>
		/// </summary>
		public EN_MODE Mode
		{
			get { return _Mode; }
			set { _Mode = value; }
		}

		/// <summary>
		/// Mode of the file replacement
		/// </summary>
		public enum EN_MODE
		{
			/// <summary>
			/// When you turn off the power is to replace the file
			/// </summary>
			POWEROFF = 0
		};

		/// <summary>
		/// Execution of the file replacement
		/// </summary>
		public void Execute()
		{
			Win32.EN_ERROR result = Win32.EN_ERROR.SUCCESS;

			// The default FileName is empty and is passed as is. The native call decides whether
			// it is invalid.
			result = SYSTEM_MODIFY(_FileName, _Mode);
			// Normal completion of the file replacement
			if (result == Win32.EN_ERROR.SUCCESS)
			{
				// Nothing to do
			}
				// The specified upgrade file does not exist
			else if (result == Win32.EN_ERROR.FILE_NOT_FOUND)
			{
				throw new System.IO.FileNotFoundException("The file \"" + _FileName + "\" for updating is not found.");
			}
				// Specifying a null update file
			else if (result == Win32.EN_ERROR.INVALID_PARAMETER)
			{
				// INVALID_PARAMETER cannot tell a bad name from a bad mode, so the message names
				// both.
				throw new DNWA.Exception.ArgumentException("The specified file name \"" + _FileName + "\" or the mode \"" + this.Mode.ToString() + "\" is invalid.");
			}
				// In other cases, an abnormal termination of the file replacement
			else
			{
				// Any other code, including codes not listed in EN_ERROR, gives a SystemException
				// with no message.
				throw new SystemException();
			}
		}
	}
}
