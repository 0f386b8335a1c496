/*
 * Switches a control to cover its whole screen and later restores a form, keeping each control's
 * original bounds and border style in a static dictionary between the two calls.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ELLEMEX.WindowsCE.Interop
{
    /// <summary>
    /// Zobrazení formuláře přes celou obrazovku a jeho obnovení.
    /// </summary>
    public static class FullScreen
    {
        private class PuvodniStav
        {
            public Rectangle Rozmery;
            public FormBorderStyle Okraj;
        }

        private static readonly Dictionary<Control, PuvodniStav> m_puvodni = new Dictionary<Control, PuvodniStav>();

        public static void StartFullScreen(Control control)
        {
            Form form = control as Form;
            // Only the first call for a control saves its state, so repeated calls keep the size
            // it had before full screen.
            if (!m_puvodni.ContainsKey(control))
                m_puvodni.Add(control, new PuvodniStav { Rozmery = control.Bounds, Okraj = form != null ? form.FormBorderStyle : FormBorderStyle.None });

            if (form != null)
            {
                form.FormBorderStyle = FormBorderStyle.None;
                form.WindowState = FormWindowState.Normal;
            }
            control.Bounds = Screen.FromControl(control).Bounds;
        }

        public static void StopFullScreen(Form form)
        {
            PuvodniStav puvodni;
            // A form that was never switched is left alone; restoring removes the entry, so the
            // next start saves the state afresh.
            if (m_puvodni.TryGetValue(form, out puvodni))
            {
                form.FormBorderStyle = puvodni.Okraj;
                form.Bounds = puvodni.Rozmery;
                m_puvodni.Remove(form);
            }
        }
    }
}
