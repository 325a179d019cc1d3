namespace obneto.game
{

using System;
using UnityEngine;
public class UIEditHeader : UICtrl
{
    public UIEditHeader()
    {
    }
    public static UIEditHeader Create()
    {
        UIEditHeader uIEditHeader = UICtrl.Create<UIEditHeader>("ui/playerinfo/ui_tanchu_xiugaitouxiang");
        uIEditHeader.touchSideRemoveSelf = true;
        uIEditHeader.onAnimShowStart = new Action(uIEditHeader.AnimShow);
        return uIEditHeader;
    }

    public void AnimShow()
    {
        base.GetComponent<Animation>().Play("an_downanniu_tanchu");
    }

    public override void ViewDidLoad()
    {
        UIEventListener.Get(Find("anim/ban/an_quxiao").gameObject, true).onClick = ButtonCloseClick;
        Transform transform = Find("anim/ban/touxiang");
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform transform1 = transform.GetChild(i);
            if (transform1.GetComponent<UISprite>().spriteName.Equals(UISelfInfoEdit.GetInstance().header))
            {
                transform1.Find("shiyongzhong").gameObject.SetActive(true);
            }
            UIEventListener.Get(transform1.gameObject, true).onClick = ButtonChangeheaderClick;
        }
    }

    private void ButtonChangeheaderClick(GameObject go)
    {
        UISelfInfoEdit.GetInstance().header = go.GetComponent<UISprite>().spriteName;
        this.Hide();
    }

    private void ButtonCloseClick(GameObject go)
    {
        this.Hide();
    }
}
}
