/*
 * Friend page of the main screen. DoMVShow rebuilds one row per friend from a hidden template and
 * sets the guanzhu and fensi markers from the friend's state. Clicking a row requests that user's
 * details.
 */
using msgmodel;
using UnityEngine;

namespace obneto.game
{
    // 好友: 关注和粉丝列表, 点一行查看该玩家
    public class UIFriend : MainView
    {
        // 是否已关注 guid: 好友表里单向关注 (Stranger) 或互相关注 (FollowFans), 与 UIChat 同
        public static bool HasFollow(UserProfile profile, ulong guid)
        {
            Friend friend = profile.GetPFriendsItem(guid);
            return friend != null && (friend.stats == Friend.FriendStat.Stranger || friend.stats == Friend.FriendStat.FollowFans);
        }

        public override void DoMVShow()
        {
            base.DoMVShow();
            Transform grid = Find("center/anim_center/scrollview/grid");
            Transform item = grid.Find("item");
            // The template stays inactive and is kept. Every other child is deactivated before
            // Destroy, because Destroy only takes effect at the end of the frame.
            item.gameObject.SetActive(false);
            for (int i = grid.childCount - 1; i >= 0; i--)
            {
                Transform old = grid.GetChild(i);
                if (old != item)
                {
                    old.gameObject.SetActive(false);
                    Destroy(old.gameObject);
                }
            }
            foreach (Friend friend in user.user.friends)
            {
                Transform t = Pools.InstantiateUI(item, grid);
                t.gameObject.SetActive(true);
                t.Find("name").GetComponent<UILabel>().text = friend.name;
                t.Find("guanzhu").gameObject.SetActive(HasFollow(user, friend.uid));
                // The fensi marker shows for Fans and for FollowFans.
                t.Find("fensi").gameObject.SetActive(friend.stats == Friend.FriendStat.Fans || friend.stats == Friend.FriendStat.FollowFans);
                // Clicking sends RequestSearchUser with the friend's uid, and the reply opens the
                // player info view.
                ButtonMsgSub.InitBMSButton(t.gameObject, friend.uid, ServerMessageTypes.RequestSearchUser, sc =>
                {
                    SCSearchUser search = (SCSearchUser)sc;
                    UIPlayerInfo.Create(search.seatchuser, search.like).Show();
                }, null);
            }
            grid.GetComponent<UIGrid>().Reposition();
        }
    }
}
