/*
 * Shows a preview panel for one king: its static definition, the player's owned record, the chip
 * and gold cost of combining or levelling it, its stats, its skill text and a model preview.
 * Create picks one of two prefabs and sets the fields that Initdata and ViewDidLoad read.
 * ViewDidLoad derives one affordability flag and uses it to choose which progress bar, stat row
 * and button pair to show. The buy and level-up buttons send a request through GTCPMessage. On
 * success the panel hides, opens UISoldierAnim in composite or level-up mode and calls the
 * caller's callback; on failure it shows the server's message.
 */
using System;
using UnityEngine;
using obneto.iosocket;
using obneto.game.model;
using obneto.game.tcp.pro;
using msgmodel;
using obneto.game.ls;

namespace obneto.game{
	public class UIKingPerview : UICtrl
	{
		/// <summary>
		/// iking is the static king definition; pKing is the player's owned copy, which stays null
		/// when the king is not owned, and every null check below treats it that way.
		/// </summary>
		IKing iking = null;
		King pKing = null;
		/// <summary>
		/// Only Initdata fills this field; ViewDidLoad declares a local of the same name and reads
		/// the profile again.
		/// </summary>
		UserProfile user=null;
		Action _successCallback=null;
		/// <summary>
		/// When false, ViewDidLoad hides all five button objects after the rest of its layout is
		/// done.
		/// </summary>
		bool isShowButn=true;
		/// <summary>
		/// When not null, this object is instantiated as the model preview in place of loading
		/// iking.prefabPath.
		/// </summary>
		GameObject skinGo = null;
		/// <summary>
		/// ishowbutn picks the prefab (bingzhong path when true, peibing path when false) and is
		/// also stored for ViewDidLoad. callback runs only after a buy or level-up succeeds.
		/// </summary>
		public static UIKingPerview Create(string id,Action callback,bool ishowbutn=true,GameObject skinGo = null)
		{
			UIKingPerview pView = null; 
			if(ishowbutn){
			pView = UIKingPerview.Create<UIKingPerview>("ui/bingzhong/ui_guowang_yulan");
			}else{
				pView = UIKingPerview.Create<UIKingPerview>("ui/peibing/ui_peibing_guowang_yulan");
			}
			pView.skinGo = skinGo;

			pView.Initdata(id,callback);
			pView.touchSideRemoveSelf = true;
			pView._successCallback=callback;
			pView.isShowButn=ishowbutn;
			return pView;
		}

		/// <summary>
		/// Resolves the definition from id, then the owned record through iking.shortId. A null
		/// pKing later means level 0, so the combine branch is used.
		/// </summary>
		private void Initdata(string id,Action callback)
		{
			iking = obneto.game.tcp.pro.ProtoItemManager.getIItem<IKing>(id);
			user=UserManager.GetUserProfile();
			pKing=user.GetPKingbyItemid(iking.shortId);
		}

		override public void ViewDidLoad()
		{
			// The attack and defence icons, the HP and speed stats and the skill's attack
			// multiplier all come from the IUnit keyed "队长", not from the king definition.
			// ButtonAtkdefTipClick uses the same lookup.
			IUnit i_soldier=obneto.game.tcp.pro.ProtoItemManager.getIItem<IUnit>("队长");
			Transform banner=Find("anim/ban");
			banner.Find("gongfangleixing/gongjileixing").GetComponent<UISprite>().spriteName=UISoldierPerview.GetAtkDefIcon(i_soldier.weaponType,true);
			banner.Find("gongfangleixing/fangyuleixing").GetComponent<UISprite>().spriteName=UISoldierPerview.GetAtkDefIcon(i_soldier.armorType,false);
			bool isCanLevelUp=false;
			UserProfile user=UserManager.GetUserProfile();
			IItem i_item=obneto.game.tcp.pro.ProtoItemManager.getIItem<IItem>(iking.chipItem);
			Item itemData=user.GetPItembyItemid(i_item.shortId);
			// Level 0 stands for not owned.
			int level=pKing!=null?pKing.level:0;
			int haveCount=0;
			int needCount=0;
			int needGold=pKing!=null && pKing.level<iking.levelMax?iking.upgradeCoin[level-1]:0;
			if(itemData!=null){
				haveCount=itemData.num;
			}
			// Not owned: combining costs chipNum chips and coin gold. Owned: the next level costs
			// upgradeChip[level-1] chips and needGold gold. Example: 30 chips against 20 needed,
			// with enough gold, gives isCanLevelUp true.
			if(pKing==null){
				needGold=iking.coin;
				needCount=iking.chipNum;
				if(haveCount>=needCount && user.gold>=iking.coin){
					isCanLevelUp=true;
				}
			}else{
				// At max level needCount is 0, so the flag can be true there too. The button logic
				// below checks level<levelMax separately.
				needCount=level<iking.levelMax?iking.upgradeChip[level-1]:0;
				if(haveCount>=needCount && user.gold>=needGold){
					isCanLevelUp=true;
				}
			}


			string nikeName= LanguageUtil.GetText(iking.nickName);

			banner.Find("jieshao").GetComponent<UILabel>().text=LanguageUtil.GetText(iking.description);

			Transform mei=banner.Find("tiao/meiman");
			Transform man=banner.Find("tiao/manji");

			Transform keshengji=banner.Find("tiao/keshengji");
			Transform curTiao=null;
			// Exactly one bar variant is shown. Below max: meiman when short of chips, keshengji
			// when the player has enough. At max: manji.
			if(level<iking.levelMax){
				man.gameObject.SetActive(false);
				mei.gameObject.SetActive(haveCount<needCount);
				keshengji.gameObject.SetActive(haveCount>=needCount);
				if(haveCount<needCount){
					curTiao=mei;
				}else{
					curTiao=keshengji;
				}
			}else{
				mei.gameObject.SetActive(false);
				keshengji.gameObject.SetActive(false);
				man.gameObject.SetActive(true);
				curTiao=man;
			}
			// Below max the label reads have/need (for example 15/20) and the fill is their ratio
			// (0.75). At max it shows localized text with a full fill.
			curTiao.Find("shuliang").GetComponent<UILabel>().text=level<iking.levelMax?string.Format("{0}/{1}",haveCount,needCount):LanguageUtil.GetText("最高等级");
			curTiao.Find("tiao").GetComponent<UISprite>().fillAmount=level<iking.levelMax?(haveCount/(float)needCount):1f;
			curTiao.Find("shuliang_icon").GetComponent<UISprite>().spriteName=i_item.smallIcon;

			// Stays empty for an unowned king, so neither the title line nor the skill panel shows
			// a level.
			string level_txt=string.Empty;
			if(pKing!=null){
				level_txt=string.Format("{0} {1}",LanguageUtil.GetText("等级"),pKing.level);
			}


			// NGUI colour tags: [RRGGBBAA] starts a colour and [-] ends it, giving the nickname
			// and the level different colours.
			banner.Find("chenghaolevel").GetComponent<UILabel>().text=string.Format("[724D4DFF]{0}[-]  [E5511BFF]{1}[-]",nikeName,level_txt);
			banner.Find("name").GetComponent<UILabel>().text=LanguageUtil.GetText(iking.name);

			Transform shuxing=banner.Find("shuxing");
			Transform hpUp=shuxing.Find("shengming/bushengji");
			Transform hpDown=shuxing.Find("shengming/shengji");
			// The current HP and its gain are shown only when the king is owned, affordable and
			// below max. Example: GetLevelHp(3)=500 and GetLevelHp(4)=560 show 500 and +60. An
			// unowned king shows the unit's base hp.
			if(pKing!=null && isCanLevelUp && level<iking.levelMax){
				hpUp.gameObject.SetActive(false);
				hpDown.gameObject.SetActive(true);
				hpDown.Find("shuxing_shu").GetComponent<UILabel>().text=i_soldier.GetLevelHp(level)+string.Empty;
				hpDown.Find("jia_shu").GetComponent<UILabel>().text=string.Format("+{0}",i_soldier.GetLevelHp(level+1)-i_soldier.GetLevelHp(level));
			}else{
				hpUp.gameObject.SetActive(true);
				hpDown.gameObject.SetActive(false);
				if(pKing!=null){
					hpUp.Find("shuxing_shu").GetComponent<UILabel>().text=i_soldier.GetLevelHp(level)+string.Empty;
				}else{
					hpUp.Find("shuxing_shu").GetComponent<UILabel>().text=i_soldier.hp+string.Empty;
				}

			}

			// moveSpeed is a Lockstep fixed-point value. It is converted to float and rounded to 3
			// decimals before NumberUtil formats it.
			shuxing.Find("sudu/shuxing_shu").GetComponent<UILabel>().text=NumberUtil.GetSpeedS(Math.Round(Lockstep.FixedMath.ToFloat(i_soldier.moveSpeed),3))+string.Empty;
			
			UIEventListener.Get(banner.Find("an_quxiao").gameObject,true).onClick=ButtonCloseClick;
			UIEventListener.Get(banner.Find("gongfangleixing/atkdefinfobut").gameObject,true).onClick=ButtonAtkdefTipClick;
			
			
			
			Transform jinengTf=banner.Find("jn");
			ISkill i_skill=obneto.game.tcp.pro.ProtoItemManager.getIItem<ISkill>(iking.skill);
			jinengTf.Find("jn_name").GetComponent<UILabel>().text=LanguageUtil.GetText(i_skill.name);
			jinengTf.Find("jn_icon").GetComponent<UISprite>().spriteName=i_skill.icon;
			
			// An unowned king previews the skill at level 1, so every (skillLevel-1)*upgrade term
			// below is zero and the base values are shown.
			int skillLevel=pKing!=null?pKing.level:1;
			
			string desc=LanguageUtil.GetText(i_skill.description);
			
			string cooldown=Math.Round(Lockstep.FixedMath.ToFloat(i_skill.cooldown)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.cooldownUpgrade),2)+string.Empty;
			
			// Each value is base + (skillLevel-1)*upgrade, both converted from fixed-point,
			// rounded to 2 decimals. Example: base 3, upgrade 0.5, level 3 gives 3+2*0.5=4.
			string hitBuffTime=Math.Round(Lockstep.FixedMath.ToFloat(i_skill.hitBuffTime)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuffTimeUpgrade),2)+string.Empty;
			string hitBuffParam=Math.Round(Lockstep.FixedMath.ToFloat(i_skill.hitBuffParam)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuffParamUpgrade),2)+string.Empty;
			// The % variants use percent formatting, so 0.25 becomes a 25 percent string ("P0" has
			// no decimals, "P" has the culture's default of two). The * variants multiply the
			// value by the unit's attack at skillLevel: 0.5 with attack 200 gives 100.
			string hitBuffParamPercent=Math.Round(Lockstep.FixedMath.ToFloat(i_skill.hitBuffParam)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuffParamUpgrade),2).ToString("P0");
			string hitBuffParamX=Math.Round((Lockstep.FixedMath.ToFloat(i_skill.hitBuffParam)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuffParamUpgrade))*i_soldier.GetLevelAtk(skillLevel),2)+string.Empty;
			
			string hitBuffParam2=Math.Round(Lockstep.FixedMath.ToFloat(i_skill.hitBuffParam2)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuffParam2Upgrade),2)+string.Empty;
			string hitBuffParam2Percent=Math.Round(Lockstep.FixedMath.ToFloat(i_skill.hitBuffParam2)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuffParam2Upgrade),2).ToString("P");
			string hitBuffParam2X=Math.Round((Lockstep.FixedMath.ToFloat(i_skill.hitBuffParam2)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuffParam2Upgrade))*i_soldier.GetLevelAtk(skillLevel),2)+string.Empty;
			
			string hitBuff2Time=Math.Round(Lockstep.FixedMath.ToFloat(i_skill.hitBuff2Time)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuff2TimeUpgrade),2)+string.Empty;
			string hitBuff2Param=Math.Round(Lockstep.FixedMath.ToFloat(i_skill.hitBuff2Param)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuff2ParamUpgrade),2)+string.Empty;
			string hitBuff2ParamPercent=Math.Round(Lockstep.FixedMath.ToFloat(i_skill.hitBuff2Param)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuff2ParamUpgrade),2).ToString("P");
			string hitBuff2ParamX=Math.Round((Lockstep.FixedMath.ToFloat(i_skill.hitBuff2Param)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuff2ParamUpgrade))*i_soldier.GetLevelAtk(skillLevel),2)+string.Empty;
			
			string hitBuff2Param2=Math.Round(Lockstep.FixedMath.ToFloat(i_skill.hitBuff2Param2)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuff2Param2Upgrade),2)+string.Empty;
			string hitBuff2Param2Percent=Math.Round(Lockstep.FixedMath.ToFloat(i_skill.hitBuff2Param2)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuff2Param2Upgrade),2).ToString("P");
			string hitBuff2Param2X=Math.Round((Lockstep.FixedMath.ToFloat(i_skill.hitBuff2Param2)+(skillLevel-1)*Lockstep.FixedMath.ToFloat(i_skill.hitBuff2Param2Upgrade))*i_soldier.GetLevelAtk(skillLevel),2)+string.Empty;

			// Every token ends in its own closing brace, so "{hitBuffParam}" cannot match inside
			// "{hitBuffParam%}" or "{hitBuffParam2}". The order of these replacements does not
			// change the result.
			desc=desc.Replace("{hitBuffTime}",hitBuffTime);
			desc=desc.Replace("{hitBuffParam}",hitBuffParam);
			desc=desc.Replace("{hitBuffParam%}",hitBuffParamPercent);
			desc=desc.Replace("{hitBuffParam*}",hitBuffParamX);
			desc=desc.Replace("{hitBuffParam2}",hitBuffParam2);
			desc=desc.Replace("{hitBuffParam2%}",hitBuffParam2Percent);
			desc=desc.Replace("{hitBuffParam2*}",hitBuffParam2X);
			desc=desc.Replace("{hitBuff2Time}",hitBuff2Time);
			desc=desc.Replace("{hitBuff2Param}",hitBuff2Param);
			desc=desc.Replace("{hitBuff2Param%}",hitBuff2ParamPercent);
			desc=desc.Replace("{hitBuff2Param*}",hitBuff2ParamX);
			desc=desc.Replace("{hitBuff2Param2}",hitBuff2Param2);
			desc=desc.Replace("{hitBuff2Param2%}",hitBuff2Param2Percent);
			desc=desc.Replace("{hitBuff2Param2*}",hitBuff2Param2X);
			
			jinengTf.Find("jn_txt").GetComponent<UILabel>().text=desc;

			jinengTf.Find("level").GetComponent<UILabel>().text=level_txt;


			bool active_combineBut=false;
			
			GameObject combineBut=banner.Find("anniu_hecheng").gameObject;
			GameObject levelupBut=banner.Find("anniu_shengji").gameObject;
			GameObject combineButUnActive=banner.Find("anniu_bukehecheng").gameObject;
			GameObject levelupButUnActive=banner.Find("anniu_bukeshengji").gameObject;
			GameObject masterTopblue=banner.Find("anniu_manji").gameObject;
			
			
			// All four cost labels get the same needGold, so whichever button is shown displays
			// the right price.
			combineBut.transform.Find("shuliang_ziyuan").GetComponent<UILabel>().text=needGold+string.Empty;
			levelupBut.transform.Find("shuliang_ziyuan").GetComponent<UILabel>().text=needGold+string.Empty;
			combineButUnActive.transform.Find("shuliang_ziyuan").GetComponent<UILabel>().text=needGold+string.Empty;
			levelupButUnActive.transform.Find("shuliang_ziyuan").GetComponent<UILabel>().text=needGold+string.Empty;
			
			// All button variants start hidden. Then one pair is chosen: combine when not owned,
			// level-up when owned below max, and the manji marker at max. The greyed variant is
			// shown when the player cannot afford the action.
			levelupBut.SetActive(false);
			levelupButUnActive.SetActive(false);
			
			combineBut.SetActive(active_combineBut);
			masterTopblue.SetActive(false);
			combineButUnActive.SetActive(false);
			if(pKing==null){
				combineBut.SetActive(isCanLevelUp);
				combineButUnActive.SetActive(!isCanLevelUp);
			}else if(level<iking.levelMax){
				levelupBut.SetActive(isCanLevelUp);
				levelupButUnActive.SetActive(!isCanLevelUp);
			}else{
				masterTopblue.SetActive(true);
			}
			
			// Handlers are attached only to the affordable buttons; the greyed variants get none
			// here. The combine button caches the king id and the level-up button caches the owned
			// uid. The handlers themselves read iking and pKing.
			if(combineBut.activeSelf){
				UIDataCachedStr.Get(combineBut).cacheS=iking.id;
				UIEventListener.Get(combineBut,true).onClick=ButtonBuyClick;
			}
			
			if(levelupBut.activeSelf){
				
				UIDataCachedStr.Get(levelupBut).cacheS=pKing.uid+string.Empty;
				UIEventListener.Get(levelupBut,true).onClick=ButtonLevelupClick;
				
			}
			
			
			// The model is placed under the hero transform scaled to 120 and moved to layer 5,
			// which is Unity's default UI layer.
			AssetName prefabPath=iking.prefabPath;
			
			GameObject soldierPb=null;
			if(skinGo != null)
			{
				soldierPb = skinGo;
			}
			else
			{
				soldierPb=Pools.Load(prefabPath) as GameObject;
			}

			Transform heroTransform=banner.Find("hero");
			heroTransform.localScale=new Vector3(120f,120f,120f);
			Transform soldierTf=Pools.InstantiateUI(soldierPb.transform,heroTransform);
			NGUITools.SetChildLayer(soldierTf,5);
			soldierTf.localPosition=new Vector3(0f,0f,0f);
			soldierTf.gameObject.GetComponent<HeroFields>().colorInUI=LSData.ConvertColor(UIStore.UIPerview.Actorcolor);

			
			// For an unowned king, each sprite gets its own copy of the panel's material and is
			// drawn as a silhouette. All sprites take the first sprite's colour with alpha 200 of
			// 255.
			if(pKing==null){
				UISprite[] sprites=soldierTf.GetComponent<HeroFields>().sprites;
				Material ani=Find("material").GetComponent<UISprite>().material;
				Color32 spriteColor=Color.red;
				bool isFirst=false;
				for(int i=0;i<sprites.Length;i++){		
					Material new_mat=new Material(ani);
					UISprite spr=sprites[i];
					if(!isFirst){
						spriteColor=spr.color;
						spriteColor.a=200;
						isFirst=true;
					}
					
					XLUIEffectTools.SetSpriteSilhouette(spr,new_mat);
					spr.color=spriteColor;
					spr.gameObject.SetActive(true);
				}
			}

			// This runs after the buttons were chosen, so handlers may already be attached, but
			// nothing is visible to click.
			if(!isShowButn){
				combineBut.SetActive(false);
				levelupBut.SetActive(false);
				combineButUnActive.SetActive(false);
				levelupButUnActive.SetActive(false);
				masterTopblue.SetActive(false);
			}
		}
		
		/// <summary>
		/// Requests a king level-up for pKing.uid. UISoldierAnim re-reads the King from the profile
		/// after success and treats its level as the new one, showing level-1 as the old level.
		/// </summary>
		void ButtonLevelupClick(GameObject go){
			GTCPMessage.CreatMsg(new CSLevelUpUnit(){
				player_guid=UserManager.GetUserProfile().player_guid,
				uptype=CSLevelUpUnit.UpType.king,
				uid=pKing.uid
			},new SCLevelUpUnit(),true,(scMsg)=>{
				SCLevelUpUnit scLevelUpUnit=(SCLevelUpUnit)scMsg.GetSCProtoB();
				string returnMes;
				if(ResponseCodeUtil.ResponseCodeMes(scMsg,scLevelUpUnit.code,out returnMes)==true){
					Pools.SpawnSound("music/ui_shengji");
					this.Hide();
					UISoldierAnim.Create(iking,UnityAnimType.LevelUp).Show();
					if(_successCallback!=null)
						_successCallback();
					
				}
				else{
					Manager.ShowNewmessage(returnMes);
				}
			}).SendMessage();
		}
		
		/// <summary>
		/// Buys one copy by shortId; the server response decides success, and success plays the
		/// composite animation.
		/// </summary>
		void ButtonBuyClick(GameObject go){
			GTCPMessage.CreatMsg(new CSBuy(){
				player_guid=UserManager.GetUserProfile().player_guid,
				num=1,
				moneyType=ShoppingType.ShoppingAssemble,
				type=CSBuy.Type.king,
				buyId=iking.shortId
			},new SCBuy(),true,(scMsg)=>{
				SCBuy scBuy=(SCBuy)scMsg.GetSCProtoB();
				string returnMes;
				if(ResponseCodeUtil.ResponseCodeMes(scMsg,scBuy.code,out returnMes)==true){
					Pools.SpawnSound("music/ui_shengji");
					this.Hide();
					UISoldierAnim.Create(iking,UnityAnimType.Composite).Show();
					if(_successCallback!=null)
						_successCallback();
					
				}
				else{
					Manager.ShowNewmessage(returnMes);
				}
			}).SendMessage();
			
		}

		void ButtonAtkdefTipClick(GameObject go){
			IUnit i_soldier=obneto.game.tcp.pro.ProtoItemManager.getIItem<IUnit>("队长");
			UISoldierTip.Create(i_soldier,go).Show();
		}

		void ButtonCloseClick(GameObject go){
			this.Hide();
		}


	}
}
