using UnityEngine;
using MoPubLib;

/**
 * A Pane is an area of the screen that displays certain information or is focused
 * on letting the user take a particular action. Their is only ever one Pane active
 * and it takes up the full screen space and only one Pane is ever active. If there
 * is a need for multiple "popups" or something that lives on the same screen as
 * another, a Popup should be used.
 */ 		 
public class Pane : MonoBehaviour, IEscapeBackable{
	/// <summary>
	/// Init runs lazily on the first WillShow only, guarded by isInitialized; overrides of Init
	/// must call base.Init or it reruns on every show.
	/// </summary>
	public PaneType type;
	public bool hasBottomBar = false;
	
	protected bool isInitialized = false;

	// Do nothing on its own, but is called automatically by childrens' WillShow methods
	// All child panes should call this via base.WillShow();
	public virtual void Init(){
		isInitialized = true;
	}
	
	// Does nothing on its own - it overridden by any panes that needs to refresh something specific to them
	public virtual void Refresh(){
	}
	
	// Called before the show animation is fired (or otherwise)
	protected virtual void WillShow(){
		if( !isInitialized ){
			Init();
		}
		
		gameObject.SetActive(true);
	}
	
	// Called after the show animation has fired
	protected virtual void ShowFinished(){
		// The default Show calls WillShow then ShowFinished at once; animated subclasses delay
		// ShowFinished and HideFinished until their tweens end.
		MenuControl.instance.PaneShown(this);
	}
	
	// Called before the Hide animation is fired. Does NOT prevent the default behavior if CanHide is false
	protected virtual void WillHide(){
		MenuControl.instance.PaneWillHide(this);
	}
	
	// Called after the hide animation has fired
	protected virtual void HideFinished(){
		gameObject.SetActive(false);
		MenuControl.instance.PaneHidden(this);
	}
	
	// Represents what happens when this pane is navigated into
	public virtual void Show(){
		WillShow();
		ShowFinished();
	}
	
	// Represents what happens when this pane is navigated out of
	public virtual void Hide(){
		WillHide();
		HideFinished();
	}
	
	// Indicates whether or not a pane can be navigated out of
	public virtual bool CanHide(){
		return true;	
	}
	
	// Called when a pane is on its way out, but can't yet leave as CanHide returns false
	// If a Pane can no longer meet CanHide but still might be on its way out, implement this function
	// Usually this just sets and internal variable, CanHideNow to true
	public virtual void PrepareToHide(){
		
	}
	
	// Back out of the current pane (i.e. don't start a race, do not confirm purchase, etc.)
	public void EscapeButtonAction(){
		// Escape is ignored while MenuControl has input disabled, so back navigation can't cut
		// into a transition.
		if(MenuControl.inputEnabled){
			Back();
		}
	}
	
	/// <summary>
	/// Subclasses override Back to run their own work before leaving, as ResultsPane does to pay
	/// out rewards.
	/// </summary>
	protected virtual void Back(){
		MenuControl.instance.GoBack();
	}
	
	public virtual void WillDestroy(){}
}
