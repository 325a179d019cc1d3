/*
 * Holds the scene references that UILSSiwang reads: labels and grids, the tooltip, the fuhuo and
 * skill nodes with their unit items, the hero-type slots and popup, and the group lines.
 */
using System;
using UnityEngine;

namespace obneto.game.ls {
    public class UILSSiwangInfo : MonoBehaviour {
        public XLUIGrid gridName;

        public UILabel labelName;

        public XLUIGrid gridFen;

        public UILabel labelFen;

        public UIWidget tip;

        public UILabel tipLabel;

        public GameObject fuhuo_node;

        public GameObject fuhuo_buttonFuhuo;

        public UILSSiwangUnit fuhuo_unit;

        public GameObject skill_node;

        public UIGrid skill_grid;

        public UILSSiwangUnit skill_unit;

        public UICenterOnChild uiCenterOnChild;

        public GameObject xuanbingGo;

        public UILabel[] xuanbingSubTexts;

        public UISprite[] xuanbingSprites;

        public GameObject[] xuanbingButtons;

        public Animation xuanbingTanchuAnim;

        public Transform xuanbingTanchuTrans;

        public GameObject[] xuanbingTanchuButtons;

        public Line[] liebiaoLines;

        /// <summary>
        /// Each Line is one row in RefreshLiebiao: go shows or hides the whole row, and sprites
        /// holds one sprite per hero type.
        /// </summary>
        [Serializable]
        public class Line {
            public GameObject go;

            public UISprite[] sprites;
        }
    }
}
