/*
 * Shows a popup of avatar sprites and marks the one whose sprite name matches the header stored on
 * the UISelfInfoEdit singleton. Clicking an avatar writes its sprite name back to that singleton
 * and hides the popup.
 */
namespace obneto.game
{

using UnityEngine;
public class UIEditHeader : UICtrl
{
    public UIEditHeader()
    {
    }
    public static UIEditHeader Create()
    {
        UIEditHeader ctrl = UICtrl.Create<UIEditHeader>("ui/playerinfo/ui_tanchu_xiugaitouxiang");
        ctrl.touchSideRemoveSelf = true;
        ctrl.onAnimShowStart = ctrl.AnimShow;
        return ctrl;
    }

    public void AnimShow()
    {
        base.GetComponent<Animation>().Play("an_downanniu_tanchu");
    }

    public override void ViewDidLoad()
    {
        UIEventListener.Get(Find("anim/ban/an_quxiao").gameObject, true).onClick = ButtonCloseClick;
        Transform headers = Find("anim/ban/touxiang");
        for (int i = 0; i < headers.childCount; i++)
        {
            Transform header = headers.GetChild(i);
            // Avatars are matched by sprite name as strings, so every child whose name equals the
            // stored header gets the in-use marker.
            if (header.GetComponent<UISprite>().spriteName.Equals(UISelfInfoEdit.GetInstance().header))
            {
                header.Find("shiyongzhong").gameObject.SetActive(true);
            }
            UIEventListener.Get(header.gameObject, true).onClick = ButtonChangeheaderClick;
        }
    }

    private void ButtonChangeheaderClick(GameObject go)
    {
        // The popup hides right after the header is stored, so its in-use markers are not
        // refreshed here.
        UISelfInfoEdit.GetInstance().header = go.GetComponent<UISprite>().spriteName;
        this.Hide();
    }

    private void ButtonCloseClick(GameObject go)
    {
        this.Hide();
    }
}
}
