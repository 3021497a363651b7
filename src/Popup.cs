/*
 * Base for spawned dialogs: Init stores confirm and close callbacks and registers with the escape
 * handler; either button runs its callback, if any, then destroys the popup, whose OnDestroy
 * deregisters it.
 */
using UnityEngine;
using System;

public class Popup : MonoBehaviour, IEscapeBackable { 
	public TextMesh labelDisplay;	// Optional.
	public TextMesh bodyDisplay;
	
	protected Action onConfirmAction;
	protected Action onCloseAction;
		
	protected void Close(){
		Destroy(gameObject);
	}
		
	public void Init(Action confirmAction, Action closeAction){
		EscapeButtonHandler.Register(this);
		
		onConfirmAction = confirmAction;
		onCloseAction = closeAction;
	}
	
	public void SetStrings(string label, string body){
		if(labelDisplay){
			labelDisplay.text = label;
		}
		
		bodyDisplay.text = body;
	}
	
	private void ConfirmAction(){
		if(onConfirmAction != null){
			onConfirmAction();
		}
		
		Close();
	}
	
	private void CloseAction(){
		if(onCloseAction != null){
			onCloseAction();
		}
		
		Close();
	}
	
	/// <summary>
	/// Escape counts as close, so it runs the close callback, not confirm.
	/// </summary>
	public void EscapeButtonAction(){
		CloseAction();
	}
	
	private void OnDestroy(){
		EscapeButtonHandler.Deregister(this);
	}
}
