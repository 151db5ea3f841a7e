// Stand-in for Unity Ads (UnityEngine.Advertisements): only the video result the scripts read; no ads are shown here.
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Finished,
		Skipped,
		Failed
	}
}
