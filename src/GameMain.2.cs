using UnityEngine;
using DormeBex;

// The Main scene's popups: the options button, the package offer, the review prompt and the back key.
public partial class GameMain : MonoBehaviour
{
	public void PreferencesButtonClick()
	{
		PopupManager.instance.CreatePopup(DefineEnum.PopupType.PreferencesPopup);
	}

	// The first unbought package for the current wave, at most once an hour of play.
	public void PackagePopupOpen()
	{
		if (!DM.GetPackagePopupActivePossible())
			return;
		int index = DM.GetPackageProduct(DM.m_nNowWave);
		if (index < 0)
			return;
		DM.PackagePopupActiveTimeCycle = DM.TotalPlayTime;
		GameObject popup = PopupManager.instance.CreatePopup(DefineEnum.PopupType.PackagePopup);
		popup.GetComponent<PackagePopup>().PackageSetting(DM.vPackageProductData[index]);
	}

	public void ReviewPopupOpen()
	{
		if (!DM.bReviewPopupCompleteFlag)
			PopupManager.instance.CreatePopup(DefineEnum.PopupType.ReviewPopup);
	}

	// The back key as on the title screen: nothing under the indicator, else the top popup closes, else ExitPopup.
	void LateUpdate()
	{
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape) && !Indicator.instance.m_bIndicatorFlag
			&& !PopupManager.instance.AndroidBackKeyPopupCheck())
			PopupManager.instance.CreatePopup(DefineEnum.PopupType.ExitPopup);
	}
}
