using Xunit;

namespace CidMenu.Tests
{
	/// <summary>Tests that share the one terminal stand-in run one after another.</summary>
	[CollectionDefinition("terminal", DisableParallelization = true)]
	public class TerminalCollection
	{
	}
}
