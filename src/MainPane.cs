/*
 * Animates the main menu pane in and out and routes its menu choices. Show fades the background in
 * and slides the play bar up with an overshoot ease, and Hide reverses both; each reports
 * completion after the same half second. The private actions each forward one choice to the shared
 * MenuControl instance.
 */
using MoPubLib;
using UnityEngine;

public class MainPane : Pane {

    public GameObject playBar;
    public GameObject bg;
    public PromoPackMainDisplay promoDisplay;

    public override void Show() {
        WillShow();
        // Starting from -1, the hidden height, keeps each slide the same length even after an
        // interrupted hide.
        playBar.transform.SetLocalPositionY(-1f);
        iTween.FadeTo(bg, 1f, 0.5f);
        iTween.MoveTo(playBar, iTween.Hash("y", -0.66f, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        this.Invoke(ShowFinished, 0.5f);
        promoDisplay.Refresh();
    }

    public override void Hide() {
        WillHide();
        // Stops a still-running show slide before the hide slide starts.
        iTween.Stop(playBar);
        iTween.FadeTo(bg, 0f, 0.5f);
        iTween.MoveTo(playBar, iTween.Hash("y", -1f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
        this.Invoke(HideFinished, 0.5f);
    }

    protected override void HideFinished() { 
        base.HideFinished();
        iTween.Stop(playBar);
        iTween.Stop(bg);
    }

    private void SpecialPackAction() {
        MenuControl.instance.ShowPromo(false);
    }

    private void ShowGarageAction() {
        MenuControl.instance.ShowPane(PaneType.Garage, true);
    }

    private void ShowSingleAction() {
        MenuControl.instance.ShowSinglePlayer();
    }

    private void ShowAchievsAction() {
        MenuControl.instance.ShowPane(PaneType.Achievements, true);
    }

    private void ShowShopAction() {
        MenuControl.instance.ShowShop();
    }

    private void SettingsAction() {
        MenuControl.instance.ShowOptions();
    }

    private void ExitAction() {
        MenuControl.instance.GoBack();
    }
}
