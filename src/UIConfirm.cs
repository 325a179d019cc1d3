/*
 * Builds a confirmation dialog with a message and one or two buttons. The static Create spawns the
 * dialog from the common resources and stores the text, an optional button caption and the
 * callbacks on the new control. ViewDidLoad applies the layout later. A second callback switches
 * the dialog from a single button to a confirm/cancel pair. Either button runs its callback, if
 * one is set, and then hides the dialog.
 */
using System;
using UnityEngine;
using obneto.game;
using obneto.game.ls;
namespace obneto.game
{

public class UIConfirm : UICtrl
{
    string _text;
    Action _confirmOKCB;
    Action _confirmNOCB;
    string _buttonText;

    public string text
    {
        get { return _text; }
        set { _text = value; }
    }

    public Action confirmCallback
    {
        get { return _confirmOKCB; }
        set { _confirmOKCB = value; }
    }

    public string buttonText {
        get { return _buttonText; }
        set { _buttonText = value; }
    }

    public static UIConfirm Create(string text, string buttonText, params Action[] callback)
    {
        return Create<UIConfirm>(text, buttonText, callback);
    }

    /// <summary>
    /// The first callback becomes the confirm action. A second callback becomes the cancel action
    /// only when the array holds exactly two entries; any other length leaves cancel unset. An
    /// empty buttonText leaves the caption field untouched, so the prefab's own label stays. If the
    /// base create returns no control, that result is returned unchanged.
    /// </summary>
    public static T Create<T>(string text, string buttonText, params Action[] callback) where T : UIConfirm
    {
        var ctrl = UICtrl.Create<T>(Const.commonRes["ui_tanchuang"]);
        if (ctrl)
        {
            ctrl._text = text;
            ctrl._confirmOKCB = callback[0];
            if (!string.IsNullOrEmpty(buttonText)) {
                ctrl._buttonText = buttonText;
            }

            if(callback.Length == 2) {
                ctrl._confirmNOCB = callback[1];
            }
        }

        return ctrl;
    }

    public override void ViewDidLoad ()
    {
        var labelText = Find("anim/ban/neirong").GetComponent<UILabel>();
		labelText.text = _text;

		var node_one = Find ("anim/ban/anniu_1").gameObject;
		var node_two = Find ("anim/ban/anniu_2").gameObject;
		var node_three = Find ("anim/ban/anniu_3").gameObject;

		// The presence of a cancel callback picks the layout. Without one, only anniu_1 is shown.
		// With one, anniu_2 carries confirm and anniu_3 carries cancel.
		node_one.SetActive (_confirmNOCB == null);
		node_two.SetActive (_confirmNOCB != null);
		node_three.SetActive (_confirmNOCB != null);

		if (_confirmNOCB == null) {
			var confrimTrans = node_one.transform.Find ("anniu_queren");
			UIEventListener.Get (confrimTrans.gameObject, true).onClick = ButtonConfrimClick;
		} else {
			var confrimTrans = node_two.transform.Find ("anniu_queren");
			UIEventListener.Get (confrimTrans.gameObject, true).onClick = ButtonConfrimClick;

			var cancelTrans = node_three.transform.Find ("anniu_quxiao");
			UIEventListener.Get (cancelTrans.gameObject, true).onClick = ButtonCancleClick;
		}
		// The custom caption goes on the confirm button of whichever layout is active.
		if (!string.IsNullOrEmpty (_buttonText)) {
			(_confirmNOCB == null ? node_one : node_two).transform.Find ("anniu_queren").GetComponentInChildren<UILabel> ().text = _buttonText;
		}
    }

	void ButtonCancleClick(GameObject go){
		if (_confirmNOCB != null) {
			_confirmNOCB ();
		}
		Hide ();
	}

    void ButtonConfrimClick(GameObject go)
    {
        if (_confirmOKCB != null) {
            _confirmOKCB();
        }
		Hide ();
    }
}
}
