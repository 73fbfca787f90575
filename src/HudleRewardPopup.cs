using System.Collections.Generic;
using DormeBex;

public class HudleRewardPopup : PopupBase
{
	protected override void InitializePopup() { }
	protected override void StartPopup() { }
	protected override void EnablePopup() { }
	protected override void DisablePopup() { }
	protected override void UpdatePopup() { }
	protected override void LateUpdatePopup() { }

	public void RewardSetting(List<DefineStruct.HudleRewardInfo> rewardInfo) { }
}
