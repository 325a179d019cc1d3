/*
 * Builds a panel for the group in src that shows the attacker's name and src.scoreMax, a row of
 * UILSSiwangUnit items with one per IKing in _kingList, a line for each sorted group and a set of
 * hero-type slots. ViewDidLoad creates a SpawnPool on the panel's own GameObject, and the item
 * models come from that pool. It then fills the labels, spawns the king items, wires the buttons
 * and refreshes the lines and slots. Choosing a hero type takes two steps: OnHeroTypeButtonDown
 * records a slot and opens a popup, then OnHeroTypeTanchuButtonDown fills that slot and clears the
 * pending index. Clicking a king stores it and hides the panel, and holding a skill icon shows a
 * tooltip that is kept within the screen width.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Lockstep;
using obneto.game.model;

namespace obneto.game.ls
{
    public class UILSSiwang : UICtrl<UILSSiwangInfo>
    {
        /// <summary>
        /// Must be set before ViewDidLoad, which reads its scoreMax and, through RefreshHeroList,
        /// its GetColor.
        /// </summary>
        public GroupCtrl src;
        public string attackerName;

        /// <summary>
        /// RefreshHeroList highlights and centres the item holding this same reference, and
        /// OnUnitClick overwrites it.
        /// </summary>
        private IKing _kingCur;
        private List<IKing> _kingList;
        /// <summary>
        /// Created in ViewDidLoad; UILSSiwangUnit.Refresh spawns models from it and despawns the
        /// previous model back into it.
        /// </summary>
        private PathologicalGames.SpawnPool _pool;
        /// <summary>
        /// A null value hides the whole slot block in RefreshHeroType; the popup buttons replace
        /// entries in place.
        /// </summary>
        private List<IUnit> _heroTypes;
        /// <summary>
        /// The slot waiting for a popup choice, or -1 when there is none; the popup buttons do
        /// nothing while it is -1.
        /// </summary>
        private int _currentSelectHeroTypeIndex = -1;

        public static UILSSiwang Create()
        {
            return Create<UILSSiwang>(BattleLSScene.ui_siwang);
        }

        public override void ViewDidLoad()
        {
            // This must exist before RefreshHeroList below, which spawns each item's model into
            // it.
            _pool = gameObject.AddComponent<PathologicalGames.SpawnPool>();
            
            _info.labelName.text = attackerName;
            var gridName = _info.gridName;
            gridName.enabled = true;
            // Reposition runs after the text is set, so the grid lays out the updated label.
            gridName.Reposition();

            _info.labelFen.text = src.scoreMax.ToString();
            var gridFen = _info.gridFen;
            gridFen.enabled = true;
            gridFen.Reposition();

            // ChangeOther later flips this node and fuhuo_node independently of each other.
            _info.skill_node.SetActive(true);

            RefreshHeroList();

            for (int i = 0; i < _info.xuanbingTanchuButtons.Length; i++)
            {
                // Every popup button shares one handler, which finds its own index by looking
                // itself up in this array.
                UIEventListener.Get(_info.xuanbingTanchuButtons[i], true).onClick = OnHeroTypeTanchuButtonDown;
            }

            for (int i = 0; i < _info.xuanbingButtons.Length; i++)
            {
                // Only slots that have a hero type get a handler; with 2 types and 3 buttons, the
                // third button stays unwired.
                if(i<_heroTypes.Count)
                    UIEventListener.Get(_info.xuanbingButtons[i], true).onClick = OnHeroTypeButtonDown;
            }

            // The popup starts hidden, so the first slot press plays its opening animation.
            _info.xuanbingTanchuAnim.gameObject.SetActiveIfNot(false);

            RefreshLiebiao();
            RefreshHeroType();
        }

        /// <summary>
        /// Shows one line for each group in groupCtrlsSorts, up to liebiaoLines.Length, and hides
        /// any lines beyond that count. In each shown line it shows as many sprites as the group's
        /// hero type sequence has entries: a group with 2 types and 4 sprites shows sprites 0 and
        /// 1. Sprite names are not set here.
        /// </summary>
        void RefreshLiebiao()
        {
            var list = _info.liebiaoLines;
            var allGroup = LSBattleManager.instance.groupCtrlsSorts;
            for (int i = 0; i < list.Length; i++)
            {
                var go = list[i].go;
                if (i < allGroup.Count)
                {
                    go.SetActiveIfNot(true);
                    var group = allGroup[i];
                    var heroTypeSeq = group.GetHeroTypeSeq();
                    var sprites = list[i].sprites;
                    for (int j = 0; j < sprites.Length; j++)
                    {
                        var sprite = sprites[j];
                        if (j < heroTypeSeq.Count)
                        {
                            sprite.gameObject.SetActiveIfNot(true);
                        }
                        else
                        {
                            sprite.gameObject.SetActiveIfNot(false);
                        }
                    }
                }
                else
                {
                    go.SetActiveIfNot(false);
                }
            }
        }

        /// <summary>
        /// Shows each slot only if _heroTypes has an entry at that index and sets its icon from
        /// iconSpriteName. The loop bound comes from xuanbingSubTexts, so xuanbingSprites needs at
        /// least as many entries.
        /// </summary>
        void RefreshHeroType()
        {
            if (_heroTypes == null)
            {
                _info.xuanbingGo.SetActiveIfNot(false);
            }
            else
            {
                _info.xuanbingGo.SetActiveIfNot(true);
                for (int i = 0; i < _info.xuanbingSubTexts.Length; i++)
                {
                    if (i < _heroTypes.Count)
                    {
                        _info.xuanbingSubTexts[i].gameObject.SetActiveIfNot(true);
                        _info.xuanbingSprites[i].gameObject.SetActiveIfNot(true);
                        _info.xuanbingSprites[i].spriteName = _heroTypes[i].iconSpriteName;
                    }
                    else
                    {
                        _info.xuanbingSubTexts[i].gameObject.SetActiveIfNot(false);
                        _info.xuanbingSprites[i].gameObject.SetActiveIfNot(false);
                    }
                }
            }
        }


        /// <summary>
        /// The button's position in xuanbingTanchuButtons picks the same index in
        /// LSData.allBingUnits, which replaces the pending slot. Presses made while no slot is
        /// pending are ignored.
        /// </summary>
        void OnHeroTypeTanchuButtonDown(GameObject go)
        {
            var index = Array.IndexOf(_info.xuanbingTanchuButtons, go);
            if (index >= 0 && _currentSelectHeroTypeIndex >= 0)
            {
                _info.xuanbingTanchuAnim.gameObject.SetActiveIfNot(false);
                _heroTypes[_currentSelectHeroTypeIndex] = LSData.allBingUnits[index];
                RefreshHeroType();
                // Clearing the index lets the same slot open the popup again, because
                // OnHeroTypeButtonDown ignores a press on the slot that is already pending.
                _currentSelectHeroTypeIndex = -1;
            }
        }

        void OnHeroTypeButtonDown(GameObject go)
        {
            var index = Array.IndexOf(_info.xuanbingButtons, go);
            if (index >= 0 && _currentSelectHeroTypeIndex != index)
            {
                _currentSelectHeroTypeIndex = index;
                var animation = _info.xuanbingTanchuAnim;
                // The animation plays only when the popup goes from hidden to shown; switching
                // slots while it is open just moves it.
                if (animation.gameObject.activeSelf == false)
                {
                    animation.gameObject.SetActiveIfNot(true);
                    animation.Play();
                }
                var localPosition = _info.xuanbingTanchuTrans.localPosition;
                // Spaces the popup 127 units per slot, centred on slot 1: index 0 gives -127,
                // index 1 gives 0, and index 2 gives 127.
                float localX = (index - 1) * 127f;
                _info.xuanbingTanchuTrans.localPosition = new Vector3(localX, localPosition.y, localPosition.z);
            }
        }

        /// <summary>
        /// OnUnitClick also reaches this with a null go, so the body must not depend on go.
        /// </summary>
        void ButtonFuhuoClick(GameObject go)
        {
            List<int> heroTypeIds = null;
            if (_heroTypes != null)
            {
                heroTypeIds = new List<int>();
                for (int i = 0; i < _heroTypes.Count; i++)
                {
                    heroTypeIds.Add(_heroTypes[i].shortId);
                }
            }
            Hide();
        }

        void ButtonFanhuiClick(GameObject go)
        {
            LSBattleManager.Leave(true);
        }

        void RefreshCurHeroUnit()
        {
            // _kingCur must be set first, because Refresh reads its skill icon and prefab path.
            _info.fuhuo_unit.Refresh(_kingCur,_pool,panel);
            // Presses on this item's skill icon go to the same tooltip handler as the list items.
            _info.fuhuo_unit.SetPress((unit, isPress)=>
            {
                OnUnitPress(unit, isPress);
            });
        }

        void OnChangeClick(GameObject go)
        {
            ChangeOther();
        }

        void ChangeOther()
        {
            // Each node flips on its own, so the two alternate only while exactly one of them is
            // active.
            _info.fuhuo_node.SetActive(!_info.fuhuo_node.activeSelf);
            _info.skill_node.SetActive(!_info.skill_node.activeSelf);
        }

        /// <summary>
        /// Spawns one item per king from the skill_unit template into skill_grid. Each item gets
        /// click and press callbacks and src's colour, and the item holding _kingCur is marked as
        /// selected. Items from earlier calls are not despawned here.
        /// </summary>
        void RefreshHeroList()
        {
            Transform tranSelect = null;
            for (int i = 0; i < _kingList.Count; i++)
            {
                var king = _kingList[i];
                var item = Pools.Spawn(_pool, _info.skill_unit.transform).GetComponent<UILSSiwangUnit>();
                // Moves the spawned copy into the grid so that Reposition lays it out.
                item.transform.ResetParent(_info.skill_grid.transform);
                item.gameObject.SetActive(true);
                item.Refresh(king, _pool, panel);
                item.SetCallback((unit) =>
                {
                    OnUnitClick(unit);
                });
                item.SetPress((unit, isPress) =>
                {
                    OnUnitPress(unit, isPress);
                });
                // This has to come after Refresh, which spawns the model whose HeroFields takes
                // the colour.
                item.SetColor(src.GetColor());
                //选中
                if (king == _kingCur)
                {
                    item.xuanzhong.SetActiveIfNot(true);
                    tranSelect = item.transform;
                }
                else
                {
                    item.xuanzhong.SetActiveIfNot(false);
                }
            }

            // The grid is repositioned before centring, so CenterOn uses the selected item's final
            // position.
            _info.skill_grid.Reposition();
            if (tranSelect)
                _info.uiCenterOnChild.CenterOn(tranSelect);
        }

        void OnUnitClick(UILSSiwangUnit unit)
        {
            _kingCur = unit.iKing;
            ButtonFuhuoClick(null);
        }

        /// <summary>
        /// Shows the tip while the skill icon is held and hides it on release. The icon's world
        /// position is mapped into the tip parent's space, and only its x is used, so the tip keeps
        /// its own y.
        /// </summary>
        void OnUnitPress(UILSSiwangUnit unit, bool isPress)
        {
            if (!isPress)
            {
                _info.tip.gameObject.SetActive(false);
                return;
            }
            var tipTran = _info.tip.transform;
            _info.tip.gameObject.SetActive(true);
            var width = _info.tip.width / 2;
            var local = unit.jineng.transform.TransformPoint(Vector3.zero);
            local = tipTran.parent.InverseTransformPoint(local);
            //左右防止超出
            if (local.x - width < -UI.screenWidthHalf)
            {
                local.x = -UI.screenWidthHalf + 20 + width;
            }
            // This check runs after the left one, so for a tip wider than the screen the
            // right-edge position wins.
            if (local.x + width > UI.screenWidthHalf)
            {
                local.x = UI.screenWidthHalf - 20 - width;
            }
            local.y = tipTran.localPosition.y;
            tipTran.localPosition = local;
            _info.tipLabel.text = LSData.Local(unit.iKing.iSkill.description);
        }

    }
}
