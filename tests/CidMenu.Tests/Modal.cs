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
		/// <summary>
		/// A Forms timer ticks on this thread's message loop, nested modal loops included, so it
		/// reaches boxes and dialogs shown modally.
		/// </summary>
		private readonly Timer m_timer = new Timer { Interval = 50 };
		private readonly List<KeyValuePair<Type, Action<Form>>> m_handlers = new List<KeyValuePair<Type, Action<Form>>>();
		/// <summary>
		/// Each form is acted on once. A form no handler wanted is dropped from the set so that a
		/// later handler can still take it.
		/// </summary>
		private readonly HashSet<Form> m_handled = new HashSet<Form>();

		/// <summary>Texts of the message boxes shown, in order.</summary>
		public readonly List<string> Messages = new List<string>();

		/// <summary>Answers for the next message boxes (Yes, No...); without one a box is just closed.</summary>
		public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();

		/// <summary>What a handler threw; its form was closed.</summary>
		public readonly List<Exception> Failures = new List<Exception>();

		public Modal()
		{
			m_timer.Tick += OnTick;
			m_timer.Start();
		}

		/// <summary>The next shown form of type T gets the handler (run from its message loop).</summary>
		public void On<T>(Action<T> handler) where T : Form
		{
			m_handlers.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), f =>
			{
				try
				{
					handler((T)f);
				}
				catch (Exception e)
				{
					Failures.Add(e);
					// Closing the form lets the waiting test action return; ThrowIfFailed then
					// reports the error.
					f.Close();
				}
			}));
		}

		private void OnTick(object sender, EventArgs e)
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
			{
				// A form not yet visible is not marked and is looked at again on a later tick.
				if (!form.Visible || !m_handled.Add(form))
					continue;
				if (form.GetType().Name == "MessageBoxForm")
				{
					// Rests on the names of the runtime's private message box class and field.
					FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					Messages.Add((string)text.GetValue(form));
					if (Answers.Count > 0)
					{
						DialogResult answer = Answers.Dequeue();
						// Posted so the box is answered from its own loop after this tick. Setting
						// DialogResult closes a modal form.
						form.BeginInvoke((Action)(() => form.DialogResult = answer));
					}
					else
						form.BeginInvoke((Action)form.Close);
					continue;
				}
				// IsInstanceOfType lets a handler for a base type also take derived forms; the
				// earliest registered match wins.
				int i = m_handlers.FindIndex(h => h.Key.IsInstanceOfType(form));
				if (i < 0)
				{
					m_handled.Remove(form);
					continue;
				}
				Action<Form> handler = m_handlers[i].Value;
				// Removed before running, so each handler serves one form.
				m_handlers.RemoveAt(i);
				form.BeginInvoke(handler, form);
			}
		}

		/// <summary>Rethrows the first failure of a handler.</summary>
		public void ThrowIfFailed()
		{
			if (Failures.Count > 0)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(Failures[0]).Throw();
		}

		public void Dispose()
		{
			m_timer.Dispose();
		}

		/// <summary>A key pressed in a box, as the terminal's keyboard gives it; true when the box refused it.</summary>
		public static bool Key(Control box, char key)
		{
			var args = new KeyPressEventArgs(key);
			// The protected OnKeyPress raises KeyPress as the keyboard would. A handler setting
			// Handled refuses the key.
			typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { args });
			return args.Handled;
		}

		/// <summary>A named control of a form.</summary>
		public static T Find<T>(Control form, string name) where T : Control
		{
			// Single throws unless exactly one control has the name.
			return (T)form.Controls.Find(name, true).Single();
		}

		/// <summary>The rows of a list, each its columns' texts joined by spaces.</summary>
		public static string[] Rows(ListView list)
		{
			return list.Items.Cast<ListViewItem>()
				.Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
		}

		/// <summary>A click on a named button of a form.</summary>
		public static void Click(Control form, string name)
		{
			Find<Button>(form, name).PerformClick();
		}
	}
}
