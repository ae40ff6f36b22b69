/*
 * Keeps the most recently awakened instance in Instance and passes share requests to
 * ShareSDK.Share unchanged.
 */
using UnityEngine;

public class ShareController : MonoBehaviour
{
		public static ShareController Instance;

		void Awake ()
		{
				Instance = this;
		}

		public void ShareSDKShare (string title, string text, string url)
		{
				ShareSDK.Share (title, text, url);
		}
}
