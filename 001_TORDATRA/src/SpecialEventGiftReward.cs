/*
 * Daily gift reward that unlocks a configured skin and shows a popup for it, at most once as
 * tracked by a PlayerPrefs flag. It ignores the step and the multiplier.
 */
using UnityEngine;
using TORDATRA.BrariDex;

public class SpecialEventGiftReward : DailyGiftReward
{
	private const string HAS_SECRET_REWARD = "dailyGift_hasSecretReward";
	public SkinData skinToUnlock;
	public string unlockPopupTitle;
	private InventoryPage _inventoryPage;
	[SerializeField]
	private string _sound;

	public override void GiveReward(int step, int multiplier = 1)
	{
		// Does nothing if the flag is already set or the skin is already unlocked. The flag is set
		// only after an unlock has happened.
		if (PlayerPrefs.GetInt(HAS_SECRET_REWARD, 0) == 0 && !skinToUnlock.isUnlocked)
		{
			UnlockSkinAndGoToStore();
			PlayerPrefs.SetInt(HAS_SECRET_REWARD, 1);
		}
    }

    protected void UnlockSkinAndGoToStore()
    {
        SkinManager.instance.UnlockSkin(skinToUnlock, true);
        SpecialEventGiftPopup popup = PopupView.GetPopup<SpecialEventGiftPopup>(true);
        // The popup receives this reward before it is shown.
        popup.SetParameters(this);
        PopupView.ShowPopup<SpecialEventGiftPopup>(true, false);

    }
}
