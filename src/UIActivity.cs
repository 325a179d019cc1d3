/*
 * Shows the share screen, which displays the player's share link and the share reward totals, and
 * lets the player copy or share the link. MVFinishInit must run before DoMVShow, because it
 * resolves the `center` transform and the two reward labels that the show step and the reply
 * callback write to. Each show sends a share-reward request, and the reply is handled by
 * SharerewardCallback.
 */
using UnityEngine;
using msgmodel;
using obneto.game.tcp.pro;

namespace obneto.game {
public class UIActivity : MainView {

	Transform center;
	UILabel totle;
	UILabel today;

	public override void MVFinishInit() {
		base.MVFinishInit();
		center = Find("center/anim_center");
		totle = center.Find("jiangli/leiji/jiangli/shu").GetComponent<UILabel>();
		today = center.Find("jiangli/jinri/jiangli/shu").GetComponent<UILabel>();
		UIEventListener.Get(center.Find("anniu_fuzhilianjie").gameObject).onClick = ButtonCopyurlClick;
		UIEventListener.Get(center.Find("anniu_fenxiang").gameObject).onClick = ButtonShareClick;

	}

	void ButtonCopyurlClick(GameObject go){
		string URL = IUShareSDK.GetWXShareURL (user.name, user.player_guid);
		// Copies through a static Java method on the Android side; the using block releases the
		// Java class reference once the call returns.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.ralratec.MainActivity")){
			jc.CallStatic("copyTextToClipboard",new object[]{URL});
		}
		Manager.ShowNewmessage (LanguageUtil.GetText ("复制链接成功"));
	}

	void ButtonShareClick(GameObject go){
		IUShareSDK.GetInstace.ShowShareMenuOnWebpage (Const.ServerId,user.name,user.player_guid, LanguageUtil.GetText ("分享链接正文"), LanguageUtil.GetText ("分享链接标题"));
	}

	public override void DoMVShow() {
		base.DoMVShow();
		// The reply arrives asynchronously through SharerewardCallback, so the reward labels keep
		// their previous text until it comes back.
		GTCPMessage.CreatMsg(new CSShareReward{player_guid = user.player_guid},new SCShareReward(),false,SharerewardCallback).SendMessage();
		center.Find("http/txt").GetComponent<UILabel> ().text = IUShareSDK.GetWXShareURL (user.name, user.player_guid);
	}

	void SharerewardCallback(GTCPMessage scMsg){
		SCShareReward msg = (SCShareReward)scMsg.GetSCProtoB ();
		Debug.Log ("today:"+msg.todayAward+" totle:"+msg.allAward);
		// Both labels use an "x" prefix, so an allAward of 5 shows as "x5".
		totle.text = string.Format ("x{0}",msg.allAward);
		today.text = string.Format ("x{0}",msg.todayAward);
	}


}
}
