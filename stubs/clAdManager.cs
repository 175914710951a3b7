// Stand-in for the ad service. It always has a rewarded video ready; showing it reports the video
// shown and complete at once through NTF_INCENTIVISED_REWARD_SHOWN and _COMPLETE.
using UnityEngine;

public class clAdManager : MonoBehaviour
{
	public struct stRequest
	{
		public bool pVideoReward;
	}
	
	public stRequest pRequest = new stRequest { pVideoReward = true };
	public bool pBannerShown = true;
	
	void Awake()
	{
		clGameRefs.pAdManager = this;
	}
	
	public bool mIsVideoRewardLoaded()
	{
		return true;
	}
	
	public void mShowVideoReward()
	{
		Debug.Log("Rewarded video shown");
		clNotificationCenter.PostNotification(this, "NTF_INCENTIVISED_REWARD_SHOWN");
		clNotificationCenter.PostNotification(this, "NTF_INCENTIVISED_REWARD_COMPLETE");
	}
	
	public void mCtrlShow(bool aShow)
	{
		pBannerShown = aShow;
	}
	
	public void mHideBanner()
	{
		pBannerShown = false;
	}
}
