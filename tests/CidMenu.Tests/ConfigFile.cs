using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CidMenu.Tests
{
	/// <summary>
	/// The program's CidMenu.exe.config beside CidMenu.exe, changed for one test and restored after it.
	/// </summary>
	public sealed class ConfigFile : IDisposable
	{
		/// <summary>
		/// The config is read, changed and saved in place beside the program, so a test that uses
		/// this class must dispose it before another test reads the file.
		/// </summary>
		public static readonly string FilePath = Path.Combine(Path.GetDirectoryName(typeof(FormCidMenu).Assembly.Location), "CidMenu.exe.config");

		/// <summary>
		/// Read when the instance is created, before the constructor saves the changed file;
		/// Dispose writes this text back, which also undoes Remove.
		/// </summary>
		private readonly string m_original = File.ReadAllText(FilePath);

		/// <summary>Sets the appSettings given as key, value, key, value...</summary>
		public ConfigFile(params string[] keysAndValues)
		{
			XDocument config = XDocument.Parse(m_original);
			for (int i = 0; i < keysAndValues.Length; i += 2)
			{
				// Single throws when a key is absent or appears twice, so only keys already in the
				// file once can be set; an odd count of arguments throws on the missing value.
				config.Descendants("add").Single(a => (string)a.Attribute("key") == keysAndValues[i])
					.SetAttributeValue("value", keysAndValues[i + 1]);
			}
			config.Save(FilePath);
		}

		public void Remove()
		{
			File.Delete(FilePath);
		}

		public void Dispose()
		{
			File.WriteAllText(FilePath, m_original);
		}
	}
}
