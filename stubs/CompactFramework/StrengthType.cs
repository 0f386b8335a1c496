// Stand-in for OpenNETCF.Net.StrengthType (OpenNETCF is not served here): the signal strengths
// FormCidMenu shows, strongest to weakest, and no wireless adapter.
namespace OpenNETCF.Net
{
	public enum StrengthType
	{
		VeryStrong,
		Strong,
		Average,
		Weak,
		VeryWeak,
		NoSignal,
		NoAdapter
	}
}
