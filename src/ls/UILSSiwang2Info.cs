/*
 * Holds the scene references that UILSSiwang2 reads. These include the name and score labels with
 * their grids, the king and unit pick lists with their template items, and the tab buttons with
 * their colours. It also holds the per-slot unit views, the king view, the fuhuo button and the
 * pool host.
 */
using UnityEngine;

namespace obneto.game.ls {
    public class UILSSiwang2Info : MonoBehaviour {
        public Animation anim;

        public XLUIGrid gridName;

        public UILabel labelName;

        public XLUIGrid gridFen;

        public UILabel labelFen;

        public UIGrid unitGrid;

        public UILSSiwang2Unit unitPrefab;

        public UIGrid kingGrid;

        public UILSSiwang2Unit kingPrefab;

        public GameObject[] tabButtons;

        public UISprite[] tabBgs;

        public UILabel[] tabLabels;

        public Color tabBgSelectColor;

        public Color tabBgUnselectColor;

        public Color tabLabelSelectColor;

        public Color tabLabelUnselectColor;

        /// <summary>
        /// These three arrays share the same slot index, so their lengths should match.
        /// </summary>
        public UISprite[] unitSpriteList;

        public GameObject[] unitButtonList;

        public Transform[] unitPosList;

        public UISprite unitSpriteSelect;

        public UISprite kingSprite;

        public Transform kingPos;

        public GameObject buttonFuhuo;

        public GameObject uisiwangPool;
    }
}
