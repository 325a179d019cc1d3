/*
 * Shows a selectable list of gateways and applies the chosen one. ViewDidLoad clones one row per
 * gateway from a template row and fills two maps: gateway name to row, and row to gateway. Row
 * clicks move a single highlight, tracked in _lastSelect. The select button looks up that row's
 * gateway, stores it, sets the game settings URL and loads the cover scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using obneto.game;
using msgmodel;
using obneto.game.tcp.pro;
using obneto.game.model;

namespace obneto.game
{
	public class UIGateway : UICtrl
	{
		/// <summary>
		/// Maps a gateway name to its row and is used to preselect the current gateway. It is
		/// filled only in ViewDidLoad.
		/// </summary>
		private Dictionary<string, Transform> dicItem;
		private Dictionary<Transform, Gateway> dicSelect;
		
		/// <summary>
		/// The currently highlighted row, or null when nothing is selected. While it is null the
		/// select button does nothing.
		/// </summary>
		private Transform _lastSelect = null;

		public UIGateway()
		{
		}
		
		public static UIGateway Create ()
		{
			return UICtrl.Create<UIGateway> ("ui/gateway/ui_gateway");
		}
		
		public void ButtonSelectClick(GameObject go)
		{
			var t = _lastSelect;
			if (t == null)
			{
				return;
			}
			Gateway gw;
			dicSelect.TryGetValue(t, out gw);
			GatewayUtil.SetGateway(gw);
			HttpConfig.SetGatewayGame(gw.settingURL);
			Manager.LoadLevel (SceneType.COVER, null);
		}
        
        public void ButtonTCPClick(GameObject go)
        {
        }

		private static bool webviewclose(UniWebView webView) 
		{
			Debug.Log("close!");
			return true;
		}

		private void TestTCP()
		{
			CSLogin msg = new CSLogin();
			msg.version = "1.0.0";
			GTCPMessage.CreatMsg(msg, new SCLogin(), true, (GTCPMessage scMsg) =>
			                 {
				var msgId = scMsg.msgId;
			}
			).SendMessage();
		}
        
        private void ItemOnClick(Dictionary<string, string> gateway, Transform trans)
        {
            if(_lastSelect != trans)
            {
                _lastSelect.Find("select").gameObject.SetActive(false);
                trans.Find("select").gameObject.SetActive(true);
            }
        }
		
		private void ButtonItemClick(GameObject go)
		{
			// Clicking the row that is already highlighted changes nothing. Otherwise the old
			// row's select marker is hidden before the new one is shown.
			if (_lastSelect != go.transform)
			{
				if (_lastSelect != null)
				{
					_lastSelect.Find("select").gameObject.SetActive(false);
				}
				go.transform.Find("select").gameObject.SetActive(true);
				_lastSelect = go.transform;
			}
		}

		public override void ViewDidLoad ()
		{
			dicItem = new Dictionary<string, Transform>();
			dicSelect = new Dictionary<Transform, Gateway>();
			
			UIEventListener.Get (this.Find ("buttonSelect").gameObject).onClick = ButtonSelectClick;
            UIEventListener.Get(this.Find("butTestTcp").gameObject).onClick = ButtonTCPClick;
			
			this.Find<UILabel> ("title").text = "服务器列表";
			var grid = this.Find<UIGrid> ("scrollview/scrollview/grid");
			var temp = this.Find ("scrollview/scrollview/grid/item");
			List<GameObject> list = new List<GameObject>();
			
			List<Gateway> gws = GatewayUtil.GetGateways();
			for (int i = 0; i < gws.Count; i ++)
			{
				Gateway gw = gws[i];
				var child = Pools.InstantiateUI (temp, grid.transform);
				child.gameObject.SetActive (true);
				UIEventListener.Get(child.gameObject).onClick = ButtonItemClick;
				child.Find ("label").GetComponent<UILabel> ().text = string.Format("{0} - {1}:{2}", gw.name, gw.ip, gw.port);
				
				// Dictionary.Add throws on a repeated key, so gateway names must be unique for the
				// list to build.
				dicItem.Add(gw.name, child);
				dicSelect.Add(child, gw);
			}
			
			// The template row is hidden only after all clones are made from it, so it never
			// appears as a gateway entry.
			temp.gameObject.SetActive (false);
			grid.Reposition ();
			var current = GatewayUtil.GetGateway();
			// If the current gateway's name has no row, this yields null and SelectItem leaves
			// every row unhighlighted.
			var select = GetItemFromGateWay(current);
			SelectItem(select);
		}
		
		public IEnumerator LoadImage(string imgPath) 
		{
			Debug.Log("loadimage path" + imgPath + "  , " + FileUtils.ExistsFile(imgPath));
			WWW www = new WWW(imgPath);
			yield return www;
				
			string err = www.error;
			// The bool test on this is false once the Unity object is destroyed. A download that
			// finishes after the view closes therefore does not touch its texture.
			if (string.IsNullOrEmpty(err) && this) 
			{
				this.Find<UITexture>("photo").mainTexture = www.textureNonReadable;
			}
			else
			{
				Debug.Log("err :" + err);
			}
		}
		
		/// <summary>
		/// Accepts null to clear the selection. _lastSelect is assigned even when the row is
		/// unchanged.
		/// </summary>
		private void SelectItem(Transform trans)
		{
			var last = _lastSelect;
			if (last != trans)
			{
				if (last != null)
				{
					last.Find("select").gameObject.SetActive(false);
				}

				last = trans;
				if (last != null)
				{
					last.Find("select").gameObject.SetActive(true);
				}
			}
			
			_lastSelect = trans;
		}
		
		private Transform GetItemFromGateWay(Gateway gw)
		{
			Transform t;
			dicItem.TryGetValue(gw.name, out t);
			return t;
		}
	}
}
