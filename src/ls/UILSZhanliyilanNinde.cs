/*
 * Builds the per-player results list from result, which callers must set before the view loads.
 * Each group becomes a clone of a hidden template row, ranked by its position in result.groups.
 * SetItem and SetBei are public, so the team view fills its rows the same way.
 */
using UnityEngine;
using msgmodel;

namespace obneto.game.ls
{
    // 战绩一览（个人排名）：每名玩家一行，返回离开战斗
    public class UILSZhanliyilanNinde : UICtrl
    {
        public SCBattleResult result;

        public static UILSZhanliyilanNinde Create()
        {
            return UICtrl.Create<UILSZhanliyilanNinde>(BattleLSScene.ui_zhanjiyilan_ninpaiming);
        }

        // 前三名显示奖杯
        public static void SetBei(UISprite sprite, int rank)
        {
            // Ranks 1 to 3 show sprites bei_1 to bei_3, so rank 2 uses bei_2; any other rank hides
            // the cup.
            bool show = rank >= 1 && rank <= 3;
            sprite.gameObject.SetActiveIfNot(show);
            if (show)
                sprite.spriteName = "bei_" + rank;
        }

        // 列表一行：bei、mingci、name、fenshu、jisha、self
        public static void SetItem(Transform item, int rank, string name, int score, int kill, bool self)
        {
            item.gameObject.SetActiveIfNot(true);
            SetBei(item.Find("bei").GetComponent<UISprite>(), rank);
            item.Find("mingci").GetComponent<UILabel>().text = rank.ToString();
            item.Find("name").GetComponent<UILabel>().text = name;
            item.Find("fenshu").GetComponent<UILabel>().text = score.ToString();
            item.Find("jisha").GetComponent<UILabel>().text = kill.ToString();
            item.Find("self").gameObject.SetActiveIfNot(self);
        }

        public override void ViewDidLoad()
        {
            Transform template = Find("anim/list/item");
            // The template is hidden so that only the filled clones show.
            template.gameObject.SetActive(false);
            int selfUid = LSBattleManager.curParam != null ? LSBattleManager.curParam.ctrlUid : -1;
            var groups = result.groups;
            for (int i = 0; i < groups.Count; i++)
            {
                var g = groups[i];
                SetItem(Pools.InstantiateUI(template, template.parent), i + 1, g.name, g.scoreCur, g.killCount, g.uid == selfUid);
            }
            // Reposition runs once, after every clone is added, so the grid lays them all out
            // together.
            template.parent.GetComponent<UIGrid>().Reposition();
            UIEventListener.Get(Find("anim/fanhui").gameObject).onClick = go => LSBattleManager.Leave(false);
        }
    }
}
