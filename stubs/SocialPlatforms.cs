// Stand-in for Unity's UnityEngine.SocialPlatforms namespace, which MainProgram names but does not use.
namespace UnityEngine.SocialPlatforms {

	public interface ISocialPlatform {
	}
}
