/*
 * Holds inspector references and animation timings for the battle result screen, plus the reward
 * block shared with the survival screen.
 */
using UnityEngine;

namespace obneto.game.ls
{
    public class UILSZhandoujieshuInfo : MonoBehaviour
    {
        /// <summary>
        /// The first icon appears animTimeWait after the coroutine starts, and each later one
        /// follows animTimeHonorIcon after the previous. With three honors, the last appears about
        /// 1.57 seconds in.
        /// </summary>
        public float animTimeWait = 1.16666666666F;
        public float animTimeLabel = 1F;
        public float animTimeHonorIcon = 0.2F;

        public Animation anim;
        public UILabel labelMingci;
        public UILabel labelFenshu;
        public UILabel labelZuigao;
        public GameObject goXingao;
        
        public GameObject buttonJixu;
        public GameObject buttonXuanyao;

        public GameObject goHuode;
        public UISprite spriteHuode;
        public UILabelAnim labelHuode;
        public XLUIGrid gridHuode;
        public GameObject goMax;
        public UIGrid gridChengjiu;
        /// <summary>
        /// Template for honor icons. It needs a child named "icon" with a UISprite, is hidden on
        /// load, and is reused as the first icon.
        /// </summary>
        public Transform transUnit;
        public UISprite spriteBei;

        public UIWidget tipWidget;
        public UILabel tipText;

        public UILSZhandoujieshuJiangliInfo jiangliInfo;
    }

    /// <summary>
    /// ShowReward hides huode, maxTime, maxTxt and baoxiang, then enables the one block matching
    /// the reward type. baoxiangList is indexed by box color.
    /// </summary>
    public class UILSZhandoujieshuJiangliInfo : MonoBehaviour
    {
        public XLUIGrid huode;
        public UISprite huodeSprite;
        public UILabelAnim huodeCount;

        public GameObject maxTime;
        public UILabel maxTimeText;
        public UILabelAnim maxTimeTime;

        public GameObject maxTxt;
        public UILabel maxTxtText;

        public UIGrid baoxiang;
        public GameObject[] baoxiangList;
    }
}
