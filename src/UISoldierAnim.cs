/*
 * Plays the full-screen result animation after a soldier or a king is combined or levelled up.
 * Both Create overloads choose the prefab path and clip name from UnityAnimType and store the
 * subject; only the IKing overload sets type to Type_King, so the IUnit overload keeps
 * Type_Soldier (0). ViewDidLoad adds a full-screen click catcher, places two copies of the model,
 * and then fills the texts and the chip bar. While the clip plays, Update derives the bar's
 * counter from its x scale. A close click during playback jumps the clip to its end; a later click
 * hides the view.
 */
using UnityEngine;
using obneto.game;
using obneto.iosocket;
using obneto.game.model;
using obneto.game.tcp.pro;
using msgmodel;
using obneto.game.ls;

namespace obneto.game{
public class UISoldierAnim : UICtrl {

    /// <summary>
    /// The minimum number of seconds between a skip click and the click that is allowed to close.
    /// </summary>
    const float AnimFastEndDelay=0.5f;

	IUnit isoldier = null;
	Soldier psoldier = null;
    IKing iking = null;
    King pking = null;
	UnityAnimType animType;
	Animation anim;
    float animFastendDelayStart;

	/// <summary>
	/// Update shows tiaoNum - tiaoMax + tiaoMax*scale over tiaoMax, so the counter reaches tiaoNum
	/// when the bar's x scale is 1.
	/// </summary>
	int tiaoNum=0;
	int tiaoMax=0;
	Transform tiaoTf;
	UILabel tiaoTxt;

	const int Type_Soldier=0;
	const int Type_King=1;
	int type=0;
	string animName;

	public static UISoldierAnim Create(IUnit soldier,UnityAnimType type){
		string abpath = string.Empty;
		if(type==UnityAnimType.Composite)
		{
			abpath="ui/bingzhong/ui_bingzhong_hecheng_anim";
		}
		else if(type==UnityAnimType.LevelUp)
		{
			abpath="ui/bingzhong/ui_bingzhong_shengji_anim";
		}
		UISoldierAnim ctrl = UISoldierAnim.Create<UISoldierAnim>(abpath);
		if(type==UnityAnimType.Composite)
		{
			ctrl.animName="bingzhong_hecheng";
		}
		else if(type==UnityAnimType.LevelUp)
		{
			ctrl.animName="bingzhong_shengji";
		}
		ctrl.isoldier = soldier;
		ctrl.animType = type;
		return ctrl;
	}

    public static UISoldierAnim Create(IKing iking, UnityAnimType type)
    {
        string abpath = string.Empty;
        if (type == UnityAnimType.Composite)
        {
            abpath = "ui/bingzhong/ui_bingzhong_hecheng_anim";
        }
        else if (type == UnityAnimType.LevelUp)
        {
            abpath = "ui/bingzhong/ui_bingzhong_shengji_anim";
        }
        UISoldierAnim ctrl = UISoldierAnim.Create<UISoldierAnim>(abpath);
        if (type == UnityAnimType.Composite)
        {
            ctrl.animName = "bingzhong_hecheng";
        }
        else if (type == UnityAnimType.LevelUp)
        {
            ctrl.animName = "bingzhong_shengji";
        }
        ctrl.iking = iking;
        // This overload is created after the server reports success, so pking.level is already the
        // new level.
        ctrl.pking = UserManager.GetUserProfile().GetPKingbyItemid(iking.shortId);
        ctrl.animType = type;
        ctrl.type = Type_King;
        return ctrl;
    }
	
	/// <summary>
	/// AnimLogic must run before Update does, because it sets anim. The Init*UIData calls set
	/// tiaoTf, tiaoTxt and the bar counts that Update and ButtonCloseClick read.
	/// </summary>
	override public void ViewDidLoad ()
	{
        this.InitButtons();
        this.AnimLogic();
        if (type == Type_King)
        {
            this.InitKingUIData(animType);
        }else if (type == Type_Soldier)
        {
            this.InitSoldierUIData(animType);
        }
        Debugger.Log("End init");
	}

    /// <summary>
    /// For Composite, tiaoNum equals chipNum, so the counter runs as chipNum*scale, for example 50
    /// at scale 0.4 shows 20/50.
    /// </summary>
    private void InitKingUIData(UnityAnimType animType)
    {
        tiaoTf = this.Find("anim/tiao/tiao");
        tiaoTxt = this.Find("anim/tiao/shu").GetComponent<UILabel>();
        UserProfile user = UserManager.GetUserProfile();
        IItem i_item = obneto.game.tcp.pro.ProtoItemManager.getIItem<IItem>(iking.chipItem);
        Item itemData = user.GetPItembyItemid(i_item.shortId);
        int haveNum = 0;
        if (itemData != null)
        {
            haveNum = itemData.num;
        }
        if (!string.IsNullOrEmpty(i_item.smallIcon))
        {
            UISprite iconSp = this.Find("anim/tiao/icon").GetComponent<UISprite>();
            iconSp.spriteName = i_item.smallIcon;
        }
        Transform txtTf = this.Find("anim/txt/");
        if (animType == UnityAnimType.Composite)
        {
            txtTf.Find("txt").GetComponent<UILabel>().text = "恭喜获得新队长！";
            txtTf.Find("bingzhong_name").GetComponent<UILabel>().text = LanguageUtil.GetText(iking.name);
            tiaoMax = iking.chipNum;
            tiaoNum = tiaoMax;
        }
        else if (animType == UnityAnimType.LevelUp)
        {
            // The cost of the level just reached is upgradeChip[level-2], one index below the
            // preview's level-1. Example: new level 3 uses upgradeChip[1]. Adding the remaining
            // chips makes the counter show remaining + cost*scale: with 5 left and cost 20, it
            // shows 25/20 at scale 1 and 5/20 at scale 0.
            tiaoMax = iking.upgradeChip[pking.level - 2];
            tiaoNum = haveNum + tiaoMax;
            txtTf.Find("level_old").GetComponent<UILabel>().text = string.Format("{0} {1}", LanguageUtil.GetText("等级"), (pking.level - 1));
            txtTf.Find("level_new").GetComponent<UILabel>().text = string.Format("{0} {1}", LanguageUtil.GetText("等级"), pking.level);

            // A king's HP gain comes from the IUnit keyed "队长", and the attack rows are hidden.
            IUnit iunit = obneto.game.tcp.pro.ProtoItemManager.getIItem<IUnit>("队长");
            int oldHp = iunit.GetLevelHp(pking.level - 1);
            txtTf.Find("shengming_shu").GetComponent<UILabel>().text = oldHp + string.Empty;
            txtTf.Find("shengming_jiashu").GetComponent<UILabel>().text = "+" + (iunit.GetLevelHp(pking.level) - oldHp);

            txtTf.Find("gongji").gameObject.SetActive(false);
            txtTf.Find("gongji_shu").gameObject.SetActive(false);
            txtTf.Find("gongji_jiashu").gameObject.SetActive(false);

        }
    }

	/// <summary>
	/// Same bar setup as the king version. A level-up also shows the attack change and reads
	/// psoldier here.
	/// </summary>
	private void InitSoldierUIData(UnityAnimType animType)
	{

		tiaoTf = this.Find("anim/tiao/tiao");
		tiaoTxt = this.Find("anim/tiao/shu").GetComponent<UILabel>();
		UserProfile user = UserManager.GetUserProfile();
		IItem i_item = obneto.game.tcp.pro.ProtoItemManager.getIItem<IItem>(isoldier.chipItem);
		Item itemData = user.GetPItembyItemid(i_item.shortId);
		if (!string.IsNullOrEmpty(i_item.smallIcon))
        {
        	this.Find("anim/tiao/icon").GetComponent<UISprite>().spriteName=i_item.smallIcon;
		}
		Transform txtTf = this.Find("anim/txt/");
		if (animType == UnityAnimType.Composite)
		{
			txtTf.Find("bingzhong_name").GetComponent<UILabel>().text = LanguageUtil.GetText(isoldier.name);
			tiaoMax = isoldier.chipNum;
			tiaoNum = tiaoMax;
		}
		else if (animType == UnityAnimType.LevelUp)
		{
 			psoldier = user.GetPSoldierbyItemid(isoldier.shortId);
			tiaoMax = isoldier.upgradeChip[psoldier.level - 2];
			tiaoNum = (itemData != null ? itemData.num : 0) + tiaoMax;
			
			txtTf.Find("level_old").GetComponent<UILabel>().text = string.Format("{0} {1}", LanguageUtil.GetText("等级"), (psoldier.level - 1));
			txtTf.Find("level_new").GetComponent<UILabel>().text = string.Format("{0} {1}", LanguageUtil.GetText("等级"), psoldier.level);

			int oldHp = isoldier.GetLevelHp(psoldier.level - 1);
			txtTf.Find("shengming_shu").GetComponent<UILabel>().text = oldHp + string.Empty;
			txtTf.Find("shengming_jiashu").GetComponent<UILabel>().text = "+" + (isoldier.GetLevelHp(psoldier.level) - oldHp);

			int oldAtk = isoldier.GetLevelAtk(psoldier.level - 1);
			txtTf.Find("gongji_shu").GetComponent<UILabel>().text = oldAtk + string.Empty;
			txtTf.Find("gongji_jiashu").GetComponent<UILabel>().text = "+" + (isoldier.GetLevelAtk(psoldier.level) - oldAtk);
			
        }
	}

	/// <summary>
	/// The normalizedTime check stops the counter from overwriting the final text that
	/// ButtonCloseClick writes when it skips to the end.
	/// </summary>
	void Update()
	{
        if (anim.isPlaying && anim[animName].normalizedTime < 1.0f)
        {
            tiaoTxt.text = string.Format("{0}/{1}", tiaoNum - tiaoMax + (int)(tiaoMax * tiaoTf.localScale.x), tiaoMax);
        }
	}

	/// <summary>
	/// The first copy is a plain model. The second copy's blink sprites share one additive
	/// material, built once from the first blink sprite with _Count 1, and only sprites whose names
	/// end in "_wudi" stay active. Both copies come from GetPath, are scaled to 160 and use layer
	/// 5.
	/// </summary>
	void AnimLogic()
	{

		anim=GetComponent<Animation>();

        AssetName id = this.GetPath();

        GameObject pb = Pools.Load(id) as GameObject;


        Transform pos = this.Find("anim/bingzhong/bing");
        pos.localScale = new Vector3(160f, 160f, 160f);
       
        Transform pbTransform = Pools.InstantiateUI(pb.transform, pos);
        NGUITools.SetChildLayer(pbTransform, 5);
        pbTransform.localPosition = new Vector3(0f, 0f, 0f);
        pbTransform.gameObject.GetComponent<HeroFields>().colorInUI = LSData.ConvertColor(UIStore.UIPerview.Actorcolor);

        {
            GameObject pb2 = Pools.Load(id) as GameObject;
            Transform pos2 = this.Find("anim/bingzhong_add/bing");
            pos2.localScale = new Vector3(160f, 160f, 160f);
            Transform pbTransform2 = Pools.InstantiateUI(pb2.transform, pos2);
            NGUITools.SetChildLayer(pbTransform2, 5);
            pbTransform2.localPosition = new Vector3(0f, 0f, 0f);
            HeroFields posHf2 = pbTransform2.gameObject.GetComponent<HeroFields>();
            posHf2.colorInUI = LSData.ConvertColor(UIStore.UIPerview.Actorcolor);
            Material ani = null;
            for (var i = 0; i < posHf2.blinkSprites.Length; ++i)
            {
                UISprite spr = posHf2.blinkSprites[i];
                if (ani == null)
                {
                    ani = new Material(spr.material);
                    ani.shader = Shader.Find("UIEffect/Transparent Colored Additive Count");
                    ani.SetFloat("_Count", 1f);
                }
                spr.material = ani;
                spr.gameObject.SetActive(true);
            }
            for (var i = 0; i < posHf2.sprites.Length; ++i)
            {
                UISprite spr = posHf2.sprites[i];
                if (spr.name.EndsWith("_wudi"))
                {
                    spr.gameObject.SetActive(true);
                }
                else
                {
                    spr.gameObject.SetActive(false);
                }
            }
        }

	}

    /// <summary>
    /// Soldiers use the unit's prefab for the skin keyed "默认皮肤"; kings use their own prefabPath.
    /// </summary>
    private AssetName GetPath()
    {
        if (type == Type_Soldier)
        {
            IUnitSkin i_skin = obneto.game.tcp.pro.ProtoItemManager.getIItem<IUnitSkin>("默认皮肤");
            return isoldier.GetPrefabPath(i_skin);
        }
        else if (type == Type_King)
        {
            return iking.prefabPath;
        }
        return null;
    }

	/// <summary>
	/// An invisible widget 20 pixels larger than the screen in each dimension, at depth 10 and with
	/// a trigger collider of the same size, sends a click anywhere to ButtonCloseClick. The name
	/// label is bound to the same handler.
	/// </summary>
	private void InitButtons()
	{
		int width=UI.screenWidth+20;
		int height=UI.screenHeight+20;
		var swallow = new GameObject("bgbutton");
		var trans = swallow.transform;
		swallow.layer = 5;
		trans.SetParent(this.transform, false);
		trans.localPosition = Vector3.zero;
		trans.localScale = Vector3.one;
		var widget = swallow.AddComponent<UIWidget>();
		widget.SetDimensions(width, height);
		widget.depth = 10;
        var collider = swallow.AddComponent<BoxCollider>();
		collider.isTrigger = true;
		collider.size = new Vector3(width, height);
		_swallowGo = swallow;

		UIEventListener.Get(swallow, true).onClick = this.ButtonCloseClick;


        Transform SoldierName = this.Find("anim/txt/bingzhong_name");
        UIEventListener.Get(SoldierName.gameObject, true).onClick = this.ButtonCloseClick;

	}

	/// <summary>
	/// This handler works in two stages. While the clip plays, it writes the real chip count from
	/// the profile, jumps the clip to its end and records the time. Later clicks hide the view only
	/// once more than AnimFastEndDelay seconds have passed since that skip. If the clip ended on
	/// its own, the recorded time is still 0, so the first click after startup closes it.
	/// </summary>
	private void ButtonCloseClick(GameObject go)
	{
		UserProfile user = UserManager.GetUserProfile();
		IItem i_item = null;
		if(type==Type_King){
			i_item = obneto.game.tcp.pro.ProtoItemManager.getIItem<IItem>(iking.chipItem);
		}else if(type==Type_Soldier){
			i_item = obneto.game.tcp.pro.ProtoItemManager.getIItem<IItem>(isoldier.chipItem);
		}
		Item itemData = user.GetPItembyItemid(i_item.shortId);
		int itemNum = 0;
        if (itemData != null)
        {
        	itemNum = itemData.num;
		}
		
        if (anim.isPlaying == true)
        {
            tiaoTxt.text = string.Format("{0}/{1}", itemNum, tiaoMax);
            tiaoTxt.gameObject.SetActive(true);
            // skip animation:
            anim[animName].normalizedTime = 1.0f;
            this.animFastendDelayStart = Time.realtimeSinceStartup;
        }
        else if (Time.realtimeSinceStartup - this.animFastendDelayStart > AnimFastEndDelay)
        {
            this.Hide();
        }
	}
}
}
