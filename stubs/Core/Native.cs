// Stand-in for the native share sheet: there is no phone here, so the post is logged.
using UnityEngine;

namespace Core
{
	public enum ServiceType
	{
		FacebookService
	}

	public static class Native
	{
		public static void PresentSocialComposeView (ServiceType service, string message, Texture2D image)
		{
			Debug.Log("Share on " + service + ": " + message + " [picture " + image.width + "x" + image.height + "]");
		}
	}
}
