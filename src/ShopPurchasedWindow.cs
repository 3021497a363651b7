/*
 * Shows a purchase confirmation for a bought amount of VIP or gold currency, with matching art and
 * a name. While enabled, it holds the escape-button registration and the player bar's
 * reward-window flag, and closing it triggers a promo video check two seconds later.
 */
using UnityEngine;

public class ShopPurchasedWindow : Window, IEscapeBackable
{
    public SpriteRenderer splashDisplay;
    public SpriteRenderer rewardIcon;

    public TextMesh rewardDisplay;
    public TextMesh nameDisplay;

    public Sprite vipSplash;
    public Sprite goldSplash;

    public enum CurrencyType
    {
        Vip = 1,
        Gold
    }

    public void Show(CurrencyType currencyType, int currencyAmount, string name)
    {
        // Any value other than Vip, including undefined enum values, gets gold art.
        splashDisplay.sprite = currencyType == ShopPurchasedWindow.CurrencyType.Vip ? vipSplash : goldSplash;
        rewardIcon.sprite = currencyType == ShopPurchasedWindow.CurrencyType.Vip ? SpriteManager.Instance.menuVipDark : SpriteManager.Instance.menuGoldDark;

        rewardDisplay.text = currencyAmount.ToString("n0", Helper.numberFormatter);
        nameDisplay.text = name;

        Show();
    }

    void OnEnable()
    {
        EscapeButtonHandler.Register(this);
        // Cleared again in OnDisable, so the flag tracks whether the window is active.
        PlayerInfoBar.instance.IsRewardWindowShown = true;
    }

    void OnDisable()
    {
        EscapeButtonHandler.Deregister(this);
        PlayerInfoBar.instance.IsRewardWindowShown = false;
    }

    public override void Hide()
    {
        base.Hide();

		// The call looks the method up by its name string, so renaming TryShowVideoBanner would
		// silently drop this delayed call.
		this.Invoke("TryShowVideoBanner",2f);
    }

	void TryShowVideoBanner()
	{
		InstantVideo.CanShowPromo(true);
	}

    public void EscapeButtonAction()
    {
        Hide();
    }
}
