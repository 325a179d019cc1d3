/*
 * Holds scene references for a battle-screen panel, filled in the Unity inspector, and has no
 * behaviour of its own. UILSMessageCom and ScoreNode are plain serializable classes. They let
 * arrays such as messageComs, nodeScorePanelNode and nodeTeamPanelNode group each row's labels,
 * sprites and root objects.
 */
using UnityEngine;
using Lockstep;
using ProtoBuf;
using PathologicalGames;
namespace obneto.game.ls
{
    /// <summary>
    /// 战斗0级面板
    /// </summary>
    public class UILSZhandouCom : MonoBehaviour
    {
        public SpawnPool mapPool;
        public UISprite mapNodePrefab;
        public UISprite mapBoxPrefab;


        public UILSMessageCom[] messageComs;
        public Animation animDaojishi;
        public UILabel[] labelDaojishi;
        public Transform transFormationButton;
        public Transform transSkillButton;
        public TweenAlphaPro tweenBeikong;

        public Transform transCanxue;
        public Transform transDuwu;

        public UILabel labelBingzhongTishi;
        public GameObject goSkillQuxiao;
        public UISprite widgetSkillQuxiao;

        public GameObject[] goWifi;

        public GameObject nodeScorePanel;
        public ScoreNode[] nodeScorePanelNode;

        public GameObject nodeLiveCount;
        public UILabel nodeLiveLabel;

        public GameObject nodeTeamPanel;
        public ScoreNode[] nodeTeamPanelNode;

        public UIWidget tipWidget;
        public Transform tipGuowang;
        public Transform tipDuiyou;

        public UILSSkillIcon skillIcon;

        public Transform map_node;
        public UITexture map_bg;

        public GameObject hanhuaNode;
        public GameObject hanhuaNodeButton;
        public GameObject hanhuaButtonsNode;
        public GameObject[] hanhuaButtons;
        public UILabel[] hanhuaButtonsLabel;
        public HanhuaTipIcon hanhuaTipIcon;
        public UIGrid hanhuaTipTextGrid;
        public HanhuaTipText hanhuaTipText;

        /// <summary>
        /// NonSerialized keeps this public field out of Unity serialization, so it cannot be set in
        /// the inspector and stays null until code assigns it.
        /// </summary>
        [System.NonSerialized]
        public Transform guideFormationShouzhiTip;
    }

    /// <summary>
    /// Serializable lets Unity store this plain class inside the panel's fields; without it, the
    /// messageComs entries would not persist.
    /// </summary>
    [System.Serializable]
    public class UILSMessageCom
    {
        public UILabel left;
        public UILabel right;
        public UILabel text;
        public GameObject root;
        public Animation anim;
    }

    /// <summary>
    /// Each entry bundles one row's root, name, score and count labels and its color sprite.
    /// </summary>
    [System.Serializable]
    public class ScoreNode
    {
        public Transform root;
        public UILabel labelName;
        public UILabel labelScore;
        public UILabel labelNum;
        public UISprite spriteColor;
    }
}
