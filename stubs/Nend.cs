// Stand-in for the Nend ad SDK: the banner that the title's NendAd object carries. Ads are not rebuilt; it shows nothing.
using UnityEngine;

namespace Nend {

	public class NendAdBanner : MonoBehaviour {
	}
}
