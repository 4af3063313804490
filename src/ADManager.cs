using UnityEngine;
using com.apptutti.ad;

public enum RewardType
{
	UnlockLevel,
	Revive,
	DoubleCoin
}

/// <summary>
/// Hands the game's ad requests to the ad SDK and its answers back to the menu or the level in play.
/// </summary>
public class ADManager
{
	static ADManager instance;
	public mainmenuUI mainMenu;
	public gameplayController gamePlay;

	public static ADManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new ADManager();
				// The SDK's exit hands back here, and the game asks with its own panel.
				APPTUTTiAds.getInstance().exitListener = () => instance.mainMenu.exitPanel.SetActive(true);
			}
			return instance;
		}
	}

	public void Instl()
	{
		APPTUTTiAds.getInstance().showInterstitial();
	}

	public void LoadVideoAds(RewardType type)
	{
		APPTUTTiAds.getInstance().showRewardedVideo(watched =>
		{
			if (!watched)
			{
				// Only play has a panel that says no video is to be had.
				if (type != RewardType.UnlockLevel)
				{
					gamePlay.novideoPanelGameobject.SetActive(true);
				}
				return;
			}
			switch (type)
			{
			case RewardType.UnlockLevel:
				mainMenu.AdsUnlock();
				break;
			case RewardType.Revive:
				gamePlay.Revive();
				break;
			case RewardType.DoubleCoin:
				gamePlay.DoubleReward();
				break;
			}
		});
	}
}
