// Stand-in for the APPTUTTi ad SDK: shows no ads, prints what it would show and answers on a later frame.
using System;
using UnityEngine;

namespace com.apptutti.ad
{
	public class APPTUTTiAds
	{
		static APPTUTTiAds instance;
		// Whether a rewarded video is to be had; the host says so.
		public static bool videoAvailable = true;
		// Called when the player asks to leave; the game shows its own exit panel.
		public Action exitListener;

		public static APPTUTTiAds getInstance() => instance ?? (instance = new APPTUTTiAds());

		public void exit() => exitListener?.Invoke();

		public void showInterstitial() => Debug.Log("APPTUTTi: interstitial shown");

		// Reports watched, or none to be had, on a later frame.
		public void showRewardedVideo(Action<bool> onEnd)
		{
			bool watched = videoAvailable;
			Debug.Log(watched ? "APPTUTTi: rewarded video shown" : "APPTUTTi: no rewarded video to show");
			new GameObject("APPTUTTi video").AddComponent<Answer>().report = () => onEnd(watched);
		}

		class Answer : MonoBehaviour
		{
			public Action report;

			void Update()
			{
				Destroy(gameObject);
				report();
			}
		}
	}
}
