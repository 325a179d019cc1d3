/*
 * Turns per-player results into one row per team. Players are grouped by teamIndex; then each
 * group's scores and kills are summed, its names are joined with spaces, and the row is marked
 * self if any member's uid matches. Rows are filled with the individual view's SetItem, and result
 * must be set before the view loads.
 */
using System.Collections.Generic;
using UnityEngine;
using msgmodel;

namespace obneto.game.ls
{
    // 战绩一览（团战）：每队一行（名次=teamIndex+1，总分，成员），返回离开战斗
    public class UILSZhanliyilanTuanzhan : UICtrl
    {
        public SCBattleResult result;

        public static UILSZhanliyilanTuanzhan Create()
        {
            return UICtrl.Create<UILSZhanliyilanTuanzhan>(BattleLSScene.ui_zhanjiyilan_tuanzhan);
        }

        public override void ViewDidLoad()
        {
            Transform template = Find("anim/list/item");
            template.gameObject.SetActive(false);
            int selfUid = LSBattleManager.curParam != null ? LSBattleManager.curParam.ctrlUid : -1;
            // SortedDictionary returns teams in ascending teamIndex order, so rows appear by team
            // index, not by score.
            var teams = new SortedDictionary<int, List<CSBattleResult.Group>>();
            foreach (var g in result.groups)
            {
                List<CSBattleResult.Group> list;
                // The first member of a team creates that team's list.
                if (!teams.TryGetValue(g.teamIndex, out list))
                    teams[g.teamIndex] = list = new List<CSBattleResult.Group>();
                list.Add(g);
            }
            foreach (var kv in teams)
            {
                int score = 0, kill = 0;
                bool self = false;
                var names = new List<string>();
                foreach (var g in kv.Value)
                {
                    score += g.scoreCur;
                    kill += g.killCount;
                    // One matching member marks the whole team row as self.
                    self |= g.uid == selfUid;
                    names.Add(g.name);
                }
                UILSZhanliyilanNinde.SetItem(Pools.InstantiateUI(template, template.parent), kv.Key + 1,
                    string.Join(" ", names), score, kill, self);
            }
            template.parent.GetComponent<UIGrid>().Reposition();
            UIEventListener.Get(Find("anim/fanhui").gameObject).onClick = go => LSBattleManager.Leave(false);
        }
    }
}
