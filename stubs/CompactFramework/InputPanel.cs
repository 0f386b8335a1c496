// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms.InputPanel (the soft keyboard),
// a component FormCidMenu's designer creates; the desktop has no soft keyboard to show.
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel : Component
	{
	}
}
