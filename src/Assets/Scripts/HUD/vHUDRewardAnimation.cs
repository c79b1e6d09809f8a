using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives a reward and shows it: the amount is credited to the player at once, and a few coins or gems
/// fly from the middle of the screen to their counter in the HUD. On the "RewardAnimation" prefab.
/// </summary>
public class vHUDRewardAnimation : MonoBehaviour {
	public Image coinIcon;
	public Image superCashIcon;

	private const int kFlyingIconsCount = 5;

	public void Open() {
		coinIcon.gameObject.SetActive(false);
		superCashIcon.gameObject.SetActive(false);
	}

	public void AnimateReward(double rewardQuantity, RewardType rewardType, Transform target) {
		Image icon;

		switch (rewardType) {
		case RewardType.Cash:
			Singleton<cPlayer>.Instance.AddCoins(rewardQuantity);
			coinIcon.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
			icon = coinIcon;
			break;
		case RewardType.SuperCash:
			Singleton<cPlayer>.Instance.AddSuperCash((int)rewardQuantity);
			icon = superCashIcon;
			break;
		default:
			return;
		}

		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.CashCollect);

		for (int i = 0; i < kFlyingIconsCount; i++) {
			bool lastIcon = i == kFlyingIconsCount - 1;

			Image flyingIcon = Instantiate(icon, transform, false);
			flyingIcon.gameObject.SetActive(true);
			flyingIcon.transform.position = transform.position + new Vector3(Random.Range(-50f, 50f), Random.Range(-50f, 50f), 0);

			flyingIcon.transform.DOLocalMove(transform.InverseTransformPoint(target.position), 0.6f).SetDelay(i * 0.08f).SetEase(Ease.InBack).OnComplete(() => {
				Destroy(flyingIcon.gameObject);
				if (lastIcon && target != null) {
					Singleton<cAnimation>.Instance.PlayPunchAnimation(target, 0.2f);
				}
			});
		}
	}
}
