/*
 * Shows a reward popup that plays an animation with either a text line or up to four reward icons,
 * then clears its data and hides itself. InsertData accumulates amounts and sets the text and
 * chips before Load reads them to choose a layout. The Finish coroutine nulls the rewards and
 * hides every layout node, so the next InsertData starts from fresh rewards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using obneto.game;
using obneto.game.tcp.pro;
using msgmodel;
namespace obneto.game
{

public class UIReward : UICtrl
{
	public Reward gold;
	public Reward diamond;
	public Reward cup;
	public List<Reward> chips;

	public string text = string.Empty;

	Transform trans1;
	Transform trans2;
	Transform trans3;
	Transform trans4;
	Transform transS;

	public static UIReward Create()
	{
		return UICtrl.Create<UIReward>("ui/common/ui_jiangli_tanchu");
	}
	public override void ViewDidLoad()
	{
		Load ();
	}


	/// <summary>
	/// Calls can be repeated. Positive amounts add to the running totals, and zero or negative ones
	/// are ignored. Example: InsertData(100,0,0,null,null) twice gives gold 200. A non-empty text
	/// or chip list replaces the previous one rather than merging with it.
	/// </summary>
	public void InsertData(int gold,int diamond,int cup,string text,List<Reward> chips ){
		InitPars ();
		if (gold > 0) {
			this.gold.num += gold;
		}
		if (diamond > 0) {
			this.diamond.num += diamond;
		}
		if (cup > 0) {
			this.cup.num += cup;
		}

		if (!string.IsNullOrEmpty (text)) {
			this.text = text;
		}
		if (chips != null && chips.Count > 0) {
			this.chips = chips;
		}
	}
		
	/// <summary>
	/// Only gold is checked to detect the fresh state, since Finish nulls all four fields together.
	/// </summary>
	void InitPars(){
		if (gold == null) {
			gold = new Reward ();gold.type = RewardType.RewardGold;
			diamond = new Reward ();diamond.type = RewardType.RewardDiamond;
			cup = new Reward ();cup.type = RewardType.RewardCup;
			chips = new List<Reward> ();
		}
	}

	public void Load()
	{
		trans1 = Find("jiangli/1");
		trans2 = Find("jiangli/2");
		trans3 = Find("jiangli/3");
		trans4 = Find("jiangli/4");
		transS = Find("jiangli/txt");


		gameObject.SetActive(true);
		GetComponent<Animation>().Stop("an_jiangli_tanchu");
		GetComponent<Animation>().Play("an_jiangli_tanchu");

		// Text takes priority: when it is set, no icons are shown even if amounts were inserted.
		if(!string.IsNullOrEmpty(text)){
			transS.gameObject.SetActive (true);
			transS.Find ("text").GetComponent<UILabel> ().text = text;
		} else {
			// Entries are ordered gold, diamond, cup, then the chips.
			List<Reward> list = new List<Reward>();
			if (gold != null && gold.num > 0) {
				list.Add (gold);
			}
			if (diamond != null && diamond.num > 0) {
				list.Add (diamond);
			}
			if (cup != null && cup.num > 0) {
				list.Add (cup);
			}
			if (chips != null && chips.Count > 0) {
				list.AddRange (chips);
			}

			// Example: gold, cup and five chips make seven entries. Count becomes 4, so jiangli/4
			// is used, and icon0 to icon3 show gold, cup and the first two chips.
			int count = list.Count <= 4 ? list.Count : 4;
			if (count > 0) {
				Transform trans = null;
				if (count == 1) {
					trans = trans1;
				}
				if (count == 2) {
					trans = trans2;
				}
				if (count == 3) {
					trans = trans3;
				}
				if (count == 4) {
					trans = trans4;
				}
				trans.gameObject.SetActive(true);

				for (int i = 0; i < count; i++) {
					Reward reward = list [i];
					Transform tf = trans.Find (string.Format ("icon{0}",i));
					GameObject go = tf.gameObject;
					string name = TopResoures.GetIconStr (reward, go.GetComponent<UISprite>());
					go.GetComponent<UISprite> ().spriteName = name;

					if (reward.type == RewardType.RewardItem) {
						tf.Find("item_di").gameObject.SetActive(true);
					}
					// The amount is shown as "x" followed by the NumberUtil formatting of the
					// number.
					tf.Find("text").GetComponent<UILabel>().text = "x" + NumberUtil.GetNumSWithK(reward.num);
				}
			}
		}
		StartCoroutine(Finish());
	}

	IEnumerator Finish()
	{
		// Waits for the length of the pop animation clip before resetting and hiding.
		yield return new WaitForSeconds(GetComponent<Animation>()["an_jiangli_tanchu"].clip.length);

		text = string.Empty;
		gold = null;
		diamond = null;
		cup = null;
		chips = null;

		if(trans1 != null) trans1.gameObject.SetActive(false);
		if(trans2 != null) trans2.gameObject.SetActive(false);
		if(trans3 != null) trans3.gameObject.SetActive(false);
		if(trans4 != null) trans4.gameObject.SetActive(false);
		if(transS != null) transS.gameObject.SetActive(false);
		Hide();
	}
}
}
