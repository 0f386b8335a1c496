using System;

namespace DNWA.Exception
{
	/// <summary>
	/// An argument given to the device library is invalid.
	/// </summary>
	public class ArgumentException : System.ArgumentException
	{
		/// <summary>
		/// Each type derives from the matching System type, so handlers for the System type also
		/// catch these.
		/// </summary>
		public ArgumentException( string message ) : base( message ) { }
	}

	/// <summary>
	/// The terminal does not support the function.
	/// </summary>
	public class NotSupportedException : System.NotSupportedException
	{
		public NotSupportedException( string message ) : base( message ) { }
	}

	/// <summary>
	/// The device does not exist.
	/// </summary>
	public class DeviceNotFoundException : SystemException
	{
		/// <summary>
		/// Derives from SystemException, like DeviceLoadException. A catch for SystemException
		/// placed first also takes these, so catch them before it.
		/// </summary>
		public DeviceNotFoundException( string message ) : base( message ) { }
	}

	/// <summary>
	/// The device could not be loaded.
	/// </summary>
	public class DeviceLoadException : SystemException
	{
		public DeviceLoadException( string message ) : base( message ) { }
	}

	/// <summary>
	/// The device is not opened.
	/// </summary>
	public class ObjectDisposedException : System.ObjectDisposedException
	{
		/// <summary>
		/// objectName is passed as null, so only the message names the device.
		/// </summary>
		public ObjectDisposedException( string message ) : base( null, message ) { }
	}

	/// <summary>
	/// The device is already opened.
	/// </summary>
	public class SecurityException : System.Security.SecurityException
	{
		public SecurityException( string message ) : base( message ) { }
	}
}
