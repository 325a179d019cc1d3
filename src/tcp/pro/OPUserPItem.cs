/*
 * Static hooks that apply server changes to the player's item collections. A bulk change is
 * bracketed by DoChangePitemsBefor and DoChangePitemsEnd, while single updates and deletes go
 * straight to the profile. While the main scene is active, each hook first checks whether the key
 * already exists, before the profile is modified. It then schedules a red-point or friend-list
 * refresh for the next frame.
 */
using UnityEngine;
using System.Collections;
using obneto.game;
using msgmodel;
using obneto.game.tcp.pro;

namespace obneto.game.tcp.pro {
public class OPUserPItem {
	public OPUserPItem() {
	}
	
	public static void DoChangePitemsEnd (uint type)
	{
		UserManager.GetUserProfile ().UpdatePItemFinish (type);
	}

	public static void DoChangePitemsBefor (uint type)
	{
		//字段缓存的 归零
		UserManager.GetUserProfile ().ClearItemid2Pitem (type);
	}
	public static void DoUpdatePitem (uint type, ulong key, byte[] bytes)
	{
		UserProfile profile = UserManager.GetUserProfile ();
		// Must run before UpdatePItem, because an entry counts as new only while its key is still
		// absent from the profile.
		UpdateOnMainscene (type, key, profile);
			// 调用修改
		profile.UpdatePItem (type, key, bytes);
	}

	private static void UpdateOnMainscene(uint type,ulong key,UserProfile user){
		if (Manager.curType != SceneType.MAIN) {
			return;
		}
		bool isNew = false;	

		if (type == UserProfile.Mails_Type) {
			if (user.GetPMailsItem(key) == null) {
				isNew = true;
			}
		}
		if (type == UserProfile.Tasks_Type) {
			if (user.GetPTasksItem(key)==null) {
				isNew = true;
			}
		}
		// A new mail or task refreshes the red points once the main UI exists.
		if (isNew && UIMain.GetUIMain () != null) {

			Scheduler.StartCoroutin (DoFrameLater (() => {
				UIMain.GetUIMain ().UpdateRedpoint ();
			}));
		}
		if (type == UserProfile.Friends_Type) {
			if (user.GetPFriendsItem(key)==null) {
				Scheduler.StartCoroutin (DoFrameLater (() => {
					UIMain.GetUIMain ().UpdateFriend ();
				}));
			}
		}
	}

	private static void DeleteOnMainscene(uint type,ulong key,UserProfile user){
		if (Manager.curType != SceneType.MAIN) {
			return;
		}
		if (type == UserProfile.Friends_Type) {
			if (user.GetPFriendsItem(key)!=null) {
				Scheduler.StartCoroutin (DoFrameLater (() => {
					UIMain.GetUIMain ().UpdateFriend ();
				}));
			}
		}
	}
	public static void DoDeletePitem (uint type, ulong key)
	{
		UserProfile profile = UserManager.GetUserProfile ();
		// 调用修改
		DeleteOnMainscene(type, key, profile);
		profile.DeletPItem (type, key);
	}

	/// <summary>
	/// Defers the action by one frame using yield return null.
	/// </summary>
	static  IEnumerator DoFrameLater(System.Action doSomething)
	{
		yield return  null;
		if(doSomething!=null){
			doSomething();
		}
	}
	
}
}
