using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace CidMenu.Tests
{
	/// <summary>
	/// Drives the modal windows a test's action opens on this thread: each message box is closed
	/// and its text kept; a form of an awaited type gets the test's handler, once.
	/// </summary>
	public sealed class Modal : IDisposable
	{
		private readonly Timer m_timer = new Timer { Interval = 50 };
		private readonly List<KeyValuePair<Type, Action<Form>>> m_handlers = new List<KeyValuePair<Type, Action<Form>>>();
		private readonly HashSet<Form> m_handled = new HashSet<Form>();

		/// <summary>Texts of the message boxes shown, in order.</summary>
		public readonly List<string> Messages = new List<string>();

		public Modal()
		{
			m_timer.Tick += OnTick;
			m_timer.Start();
		}

		/// <summary>The next shown form of type T gets the handler (run from its message loop).</summary>
		public void On<T>(Action<T> handler) where T : Form
		{
			m_handlers.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), f => handler((T)f)));
		}

		private void OnTick(object sender, EventArgs e)
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
			{
				if (!form.Visible || !m_handled.Add(form))
					continue;
				if (form.GetType().Name == "MessageBoxForm")
				{
					FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					Messages.Add((string)text.GetValue(form));
					form.BeginInvoke((Action)form.Close);
					continue;
				}
				int i = m_handlers.FindIndex(h => h.Key.IsInstanceOfType(form));
				if (i < 0)
				{
					m_handled.Remove(form);
					continue;
				}
				Action<Form> handler = m_handlers[i].Value;
				m_handlers.RemoveAt(i);
				form.BeginInvoke(handler, form);
			}
		}

		public void Dispose()
		{
			m_timer.Dispose();
		}

		/// <summary>A named control of a form.</summary>
		public static T Find<T>(Control form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true).Single();
		}
	}
}
