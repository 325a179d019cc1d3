/*
 * Shows an older confirmation dialog with a text and up to three labelled buttons, and reports the
 * chosen button's index through a single callback. OnCtor seeds two default captions and a default
 * text, which callers may replace before the view loads. ViewDidLoad fills the three fixed slots
 * in order, hides unused slots and sets the grid cell width from the visible count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using obneto.game.ls;
namespace obneto.game
{

public class UIConfirmOld : UICtrl
{
    //定义
    public List<string> buttons { get; set; }
    public string text { get; set; }
    public Action<int> callback { get; set; }

    public List<Transform> buttonsGo { get; set; }

    public static UIConfirmOld Create()
    {
        return UICtrl.Create<UIConfirmOld>(Const.commonRes ["ui_confirm"]);
    }

    public override void OnCtor(string path){
        base.OnCtor (path);
        touchSideRemoveSelf = true;
        buttons = new List<string> { LSData.Local("取消"), LSData.Local("确定") };
        text = LSData.Local("暂无内容");
    }

    public override void ViewDidLoad()
    {
        //text
        UILabelEmoji labelText = transform.Find("node/text").GetComponent<UILabelEmoji>();
        labelText.text = text;

        //button
        UIGrid grid = transform.Find("node/grid").GetComponent<UIGrid>();
        // There are exactly three slots. Captions beyond the third are never shown, and fewer
        // captions leave the later slots hidden.
        List<Transform> list = new List<Transform>(){
            grid.transform.Find("button1"),
            grid.transform.Find("button2"),
            grid.transform.Find("button3")
        };

        int max = 3;
        List<string> all = buttons;
        int count = 0;
        for (int i = 0; i < max; ++i)
        {
            Transform go = list[i];
            if (i >= all.Count)
            {
                go.gameObject.SetActive(false);
            }
            else
            {
                go.gameObject.SetActive(true);
                go.GetComponentInChildren<UILabel>().text = all[i];
                UIEventListener.Get(go.gameObject, true).onClick = ButtonClick;
                ++count;
            }
        }

        //reposition
        if (count == 1)
        {
            // Cell width depends on the visible count: 100 for one button, 300 for two and 170 for
            // three. With zero buttons the grid keeps its current width.
            grid.cellWidth = 100f;
        }
        else if (count == 2)
        {
            grid.cellWidth = 300f;
        }
        else if (count == 3)
        {
            grid.cellWidth = 170f;
        }
        grid.Reposition();

        // Kept so that ButtonClick can map a tapped transform back to its slot index.
        buttonsGo = list;
    }

    /// <summary>
    /// A tap outside the dialog resolves as index 0, which is the same index the first button
    /// reports.
    /// </summary>
    public override void ButtonSideClick(GameObject go)
    {
        Finish(0);
    }

    public void ButtonClick(GameObject go)
    {
        // The index is the slot position from 0 to 2. With the default captions, 0 is the first
        // caption and 1 the second.
        Finish(buttonsGo.IndexOf(go.transform));
    }

    public void Finish(int value)
    {
        if (callback != null)
        {
            callback(value);
        }
        Hide();
    }
}
}
