/*
 * Adds a third, cancel callback to the popup; CancelAction runs it, if set, then destroys the
 * popup, while escape still runs the close callback.
 */
using UnityEngine;
using System;

public class TwoButtonPopup : Popup { 
	protected Action onCancelAction;

	public void Init(Action confirmAction, Action cancelAction, Action closeAction){
		EscapeButtonHandler.Register(this);
		
		onConfirmAction = confirmAction;
		onCancelAction = cancelAction;
		onCloseAction = closeAction;
	}

	private void CancelAction(){
		if(onCancelAction != null){
			onCancelAction();
			
		}

		Close();
	}

	void OnDestroy () {
		EscapeButtonHandler.Deregister(this);
	}
}
