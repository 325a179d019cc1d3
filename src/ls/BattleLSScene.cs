/*
 * Sets up the lockstep battle scene: static asset handles grouped by pack, the NGUI layer panels,
 * loading, map sizing, input wiring and a few small reuse caches. OnCtor finds the layer panels
 * and creates the overlap panel. OnLoad preloads every pack and asset the battle needs while
 * driving the progress bar, and reads the saved block tip flags. OnSteup starts the music and
 * measures the map from the Env markers. OnConnected turns those half sizes into grid settings,
 * builds the battle UI and touch handling, then starts the battle, and OnDestroy writes the block
 * tip flags back to Save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Lockstep;
using UnityEngine;
using PathologicalGames;

namespace obneto.game.ls
{
    public class BattleLSScene : SceneNGUI<BattleLSSceneInfo> {
        /// <summary>
        /// Effect handles are built once at type initialization; pack_xffect and the other pack
        /// names they use are consts, so declaring those further down is fine.
        /// </summary>
        public static AssetName xft_dead = new AssetName (pack_xffect, "dead");
        public static AssetName xft_baoxiang_dead = new AssetName (pack_xffect, "baoxiang_dead");
        public static AssetName xft_guangbiao = new AssetName (pack_xffect, "guangbiao");
        public static AssetName xft_converge = new AssetName (pack_xffect, "buff_jihuo");
        public static AssetName xft_bigger = new AssetName (pack_xffect, "shengji");
        public static AssetName buff_jiansu = new AssetName (pack_xffect, "buff_jiansu");
        public static AssetName buff_jiasu = new AssetName (pack_xffect, "buff_jiasu");
        public static AssetName xft_bianguowang = new AssetName (pack_xffect, "bianguowang");
        public static AssetName xft_mubiaodian = new AssetName (pack_xffect, "mubiaodian");
        public static AssetName xft_guowang_chuxian = new AssetName (pack_xffect, "guowang_chuxian");
        public static AssetName xft_hun_chuxian = new AssetName (pack_xffect, "hun_chuxian");
        public static AssetName xft_beike = new AssetName (pack_xffect, "beike");
        public static AssetName xft_zhadan_chufa = new AssetName (pack_xffect, "zhadan_chufa");

        /// <summary>
        /// Battle object prefabs; pack_ls is a const declared below, and the whole pack is
        /// preloaded in OnLoad.
        /// </summary>
        public static AssetName ls_hero = new AssetName (pack_ls, "hero");
        public static AssetName ls_hun = new AssetName (pack_ls, "hun");
        public static AssetName ls_hun_sprite = new AssetName (pack_ls, "hunsprite");
        public static AssetName ls_herotip = new AssetName (pack_ls, "herotip_new");
        public static AssetName ls_bullet = new AssetName (pack_ls, "bullet");
        public static AssetName ls_skillbullet = new AssetName (pack_ls, "skillbullet");
        public static AssetName ls_skillregion = new AssetName (pack_ls, "skillregion");
        public static AssetName ls_skillfeigou = new AssetName (pack_ls, "skillfeigou");
        public static AssetName ls_ai = new AssetName (pack_ls, "ai");
        public static AssetName guide_wangguan = new AssetName (pack_ls, "guide_wangguan");
        public static AssetName guide_zhenxing = new AssetName (pack_ls, "guide_zhenxing");
        public static AssetName pop_fenshu = new AssetName (pack_ls, "pop_fenshu");
        public static AssetName ls_baoxiang = new AssetName (pack_ls, "baoxiang");

        /// <summary>
        /// pack_ui is a const, so the ui_* handles below can use it in their static initializers.
        /// </summary>
        public const string pack_ui = "battle/ui";
        public static AssetName ui_rocker = new AssetName (pack_ui, "ui_rocker");
        public static AssetName ui_zhandoujieshu = new AssetName (pack_ui, "ui_zhandoujieshu");
        public static AssetName ui_zhandou = new AssetName (pack_ui, "ui_zhandou");
        public static AssetName ui_siwang = new AssetName (pack_ui, "ui_zhandou_siwang");
        public static AssetName ui_siwang2 = new AssetName (pack_ui, "ui_zhandou_siwang2");
        public static AssetName ui_zhanjiyilan_ninpaiming = new AssetName (pack_ui, "ui_zhandoujieshu_ninpaiming");
        public static AssetName ui_zhanjiyilan_tuanzhan = new AssetName (pack_ui, "ui_zhandoujieshu_tuanduizhanji");
        public static AssetName ui_duanweishengji = new AssetName (pack_ui, "ui_duanweishengji");
        public static AssetName ui_jiantou = new AssetName (pack_ui, "jiantou");
        public static AssetName ui_fanwei = new AssetName (pack_ui, "fanwei");
        public static AssetName ui_guide = new AssetName (pack_ui, "ui_guide");
        public static AssetName ui_guide_tiaoqguo = new AssetName (pack_ui, "ui_zhandou_tiaoguo");
        public static AssetName ui_yindaojieshu = new AssetName (pack_ui, "ui_yindaojieshu");
        public static AssetName ui_zhandoujieshu_chiji = new AssetName (pack_ui, "ui_zhandoujieshu_chiji");
        public static AssetName ui_yindao_jiantou = new AssetName (pack_ui, "ui_yindao_jiantou");
        public static AssetName ui_zhandou_yindao = new AssetName (pack_ui, "ui_zhandou_yindao");
        public static AssetName ui_yindao_tip = new AssetName (pack_ui, "ui_yindao_tip");

        /// <summary>
        /// Plain resource paths rather than pack/name pairs; OnLoad passes them straight to
        /// Preload.Add.
        /// </summary>
        public static string ui_baoxiang = "ui/store/ui_baoxiang";
        public static string ui_atlas_main = "ui/main/atlas_main";
        public const string pack_pre_pifu = "pifu";
        /// <summary>
        /// pack_yeguai and pack_guowang are preloaded in OnLoad together with one pack per skin.
        /// </summary>
        public const string pack_yeguai = "pifu/yeguai";
        public const string pack_guowang = "pifu/guowang";
        public const string pack_ls = "battle/ls";
        public static AssetName music_bg_battle = new AssetName (pack_sound, "bg_battle");
        public static AssetName music_gameover = new AssetName (pack_sound, "zd_gameover");
        public static AssetName sound_daojishi = new AssetName (pack_sound, "zd_daojishi");
        public static AssetName sound_die = new AssetName (pack_sound, "zd_die");
        public static AssetName sound_eat = new AssetName (pack_sound, "zd_eat");
        public static AssetName sound_beking = new AssetName (pack_sound, "zd_beking");
        public static AssetName sound_zd_rongyu = new AssetName (pack_sound, "zd_rongyu");
        public static AssetName sound_zd_duanweishengji = new AssetName (pack_sound, "zd_duanweishengji");
        public static AssetName yy_1xue = new AssetName (pack_sound, "yy_1xue");
        public static AssetName yy_2sha = new AssetName (pack_sound, "yy_2sha");
        public static AssetName yy_3sha = new AssetName (pack_sound, "yy_3sha");
        public static AssetName yy_4sha = new AssetName (pack_sound, "yy_4sha");
        public static AssetName yy_5sha = new AssetName (pack_sound, "yy_5sha");
        public static AssetName yy_6sha = new AssetName (pack_sound, "yy_6sha");
        public static AssetName yy_3liansha = new AssetName (pack_sound, "yy_3liansha");
        public static AssetName yy_4liansha = new AssetName (pack_sound, "yy_4liansha");
        public static AssetName yy_5liansha = new AssetName (pack_sound, "yy_5liansha");
        public static AssetName yy_6liansha = new AssetName (pack_sound, "yy_6liansha");
        public static AssetName yy_7liansha = new AssetName (pack_sound, "yy_7liansha");
        public static AssetName yy_8liansha = new AssetName (pack_sound, "yy_8liansha");
        public static AssetName yy_zhongjie = new AssetName (pack_sound, "yy_zhongjie");
        public static string music_kaixiang = "music/ui_kaixiang_more";

        /// <summary>
        /// pack_share is a static field, not a const, so it must stay above the share_* fields:
        /// static initializers run in textual order, and moving it below would give them a null
        /// pack name.
        /// </summary>
        public static string pack_share = "battle/share";
        public static AssetName share_uiroot = new AssetName (pack_share, "uiroot_share");
        public static AssetName share_ui_duanweishengji = new AssetName (pack_share, "ui_duanweishengji_xuanyao");
        public static AssetName share_ui_zhandoujieshu = new AssetName (pack_share, "ui_zhandoujieshu_xuanyao");

        public const string pack_xffect = "battle/particle";
        public const string asset_xft_pugong_beida = "pugong_beida";

        public const string pack_sound = "battle/sound";

        /// <summary>
        /// Set in OnCtor to the overlap panel's transform, so anything parented here draws within
        /// that panel.
        /// </summary>
        public Transform skillDirectParent;

        /// <summary>
        /// Assigned in OnSteup from the scene object named "Env"; OnConnected adds battle
        /// components to it, so it must be found first.
        /// </summary>
        [NonSerialized]
        public Transform env;
        /// <summary>
        /// Half the x distance between Env's "left" and "right" markers, rounded; for example left
        /// at -30 and right at 30 gives 30, and OnConnected doubles it back for the grid width.
        /// </summary>
        [NonSerialized]
        public int mapWidthHalf;
        /// <summary>
        /// Same as mapWidthHalf but measured along z between the "bottom" and "top" markers,
        /// because the battle ground lies in the XZ plane.
        /// </summary>
        [NonSerialized]
        public int mapHeightHalf;
        public LSCameraFollow cameraFollow;
        public UILSZhandou uiZhandou;
        public BattleLSSceneTouch sceneTouch;

        /// <summary>
        /// True when at least one block with a tip has not yet been recorded as shown; it is set
        /// only by CollectBlockTipHasShow.
        /// </summary>
        private bool _needShowBlockTip;
        /// <summary>
        /// Queues of ready instances keyed by prefab instance ID; PopPreloadCache removes a key
        /// once its queue is empty.
        /// </summary>
        Dictionary<int, Lockstep.FastQueue<GameObject>> _preloadCache = new Dictionary<int, Lockstep.FastQueue<GameObject>>();

        private class PreloadCount {
            public GameObject prefab;
            public int count;
        }
        /// <summary>
        /// Each named child must exist under uitrans, otherwise GetComponent is called on a null
        /// Transform and throws.
        /// </summary>
        public override void OnCtor ()
        {
            base.OnCtor ();
            bg_noanim = uitrans.Find("bg_noanim").GetComponent<UIPanel>();
            bg_anim1 = uitrans.Find("bg_anim1").GetComponent<UIPanel>();
            hero = uitrans.Find("hero").GetComponent<UIPanel>();
            bg_anim2 = uitrans.Find("bg_anim2").GetComponent<UIPanel>();
            hero_air = uitrans.Find("hero_air").GetComponent<UIPanel>();

            // The overlap panel is created at runtime instead of looked up, with both depth and
            // sortingOrder set to 1500.
            var overlapGo = new GameObject("overlap");
            XLUITools.ResetParent(overlapGo.transform, uitrans);
            overlap = overlapGo.AddComponent<UIPanel>();
            overlap.depth = overlap.sortingOrder = 1500;
            skillDirectParent = overlap.transform;
        }
        /// <summary>
        /// Only the four scene layers are mapped; hero_air and overlap cannot be reached here, and
        /// any other layer returns null.
        /// </summary>
        public UIPanel GetPanel(SceneLayer layer) {
            switch (layer) {
            case SceneLayer.bg_noanim:
                return bg_noanim;
            case SceneLayer.bg_anim1:
                return bg_anim1;
            case SceneLayer.hero:
                return hero;
            case SceneLayer.bg_anim2:
                return bg_anim2;
            }
            return null;
        }

        public UIPanel bg_noanim;
        public UIPanel bg_anim1;
        public UIPanel hero;
        public UIPanel bg_anim2;
        public UIPanel hero_air;
        public UIPanel overlap;

        private Transform _preloadCacheParent;
        /// <summary>
        /// Lazily creates a root GameObject to hold cached instances the first time it is read, and
        /// creates it again if that object was destroyed.
        /// </summary>
        private Transform preloadCacheParent {
            get {
                if (_preloadCacheParent == null) {
                    var go = new GameObject("_preloadCache");
                    _preloadCacheParent = go.transform;
                }
                return _preloadCacheParent;
            }
        }
        /// <summary>
        /// Reuses a queued instance for this prefab when one exists and reactivates it; pos and rot
        /// are applied only when a new instance is created, so a reused item keeps its old
        /// transform.
        /// </summary>
        GameObject PopPreloadCache (GameObject prefab, Vector3 pos, Quaternion rot)
        {
            var instanceId = prefab.GetInstanceID();
            Lockstep.FastQueue<GameObject> cacheQueue;
            if (_preloadCache.TryGetValue (instanceId, out cacheQueue)) {
                var item = cacheQueue.Pop ();
                if (cacheQueue.Count == 0)
                    _preloadCache.Remove (instanceId);
                item.SetActive (true);
                return item;
            }

            return GameObject.Instantiate (prefab, pos, rot);
        }

        /// <summary>
        /// Progress runs from 0.1 after the first frame, then preload progress p is mapped to 0.1 +
        /// 0.9 * p, so p = 0.5 shows 0.55 and p = 1 shows 1.
        /// </summary>
        public override IEnumerator OnLoad ()
        {
            ui.setProgress (0.1f, 1f);
            yield return null;

            // Local item data is initialized before any asset preload starts.
            yield return StartCoroutine (obneto.game.tcp.pro.ProtoItemManager.InitLocal ());

            {
                Preload preload = new Preload ();

                // One bundle per skin listed in LSData.allSkins.
                var skins = LSData.allSkins;
                for (int i = 0; i < skins.Count; ++i) {
                    preload.AddPack (skins [i].GetBundleName (), true);
                }
                preload.AddPack (pack_guowang, true);

                preload.AddPacks (
                    new string[] { pack_ui, pack_yeguai,
                        pack_ls, pack_xffect, pack_sound, pack_share,
                    });

                preload.Add (ui_baoxiang);
                preload.Add (ui_atlas_main);
                preload.Add (music_kaixiang);
                preload.Add ("ui/common/ui_jiangli_tanchu");
                preload.Add ("music/ui_jiangli");

                // The guide UI is only loaded for the guide battle type.
                if (LSBattleManager.curType == LSBattleType.Guide) {
                    preload.Add ("ui/main/ui_main_guide");
                }
                
                // Block tip flags are read here during loading so needShowBlockTip is ready before
                // the battle starts.
                CollectBlockTipHasShow ();
             
                yield return null;

                yield return StartCoroutine (preload.loadAsyncCo (delegate(float progress) {
                    ui.setProgress (0.1f + 0.9f * progress, 0.2f);
                }, true));
            }

            yield return null;
        }

        /// <summary>
        /// InstantiateDelegates is static, so it is cleared here or it would outlive the scene; the
        /// tip flags gathered during play are then written to Save.
        /// </summary>
        public override void OnDestroy ()
        {
            PathologicalGames.InstanceHandler.InstantiateDelegates = null;
            SaveBlockTipHasShow();
        }
        /// <summary>
        /// Requires an "Env" object with "left", "right", "top" and "bottom" children; width uses x
        /// and height uses z.
        /// </summary>
        public override void OnSteup ()
        {
            Pools.SpawnMusic (music_bg_battle, true);
            env = GameObject.Find ("Env").transform;
            mapWidthHalf = Mathf.RoundToInt ((env.Find ("right").position.x - env.Find ("left").position.x) / 2f);
            mapHeightHalf = Mathf.RoundToInt ((env.Find ("top").position.z - env.Find ("bottom").position.z) / 2f);
            AddCameraFollow ();
        }

        /// <summary>
        /// Without a camera, cameraFollow stays null, and GetBehaviourHelpers then adds null to its
        /// output.
        /// </summary>
        protected void AddCameraFollow ()
        {
            if (camera) {
                cameraFollow = camera.gameObject.AddComponent <LSCameraFollow> ();
            }
        }
        //-------------------------------------------------
        public void OnConnected ()
        {
            // Must run after OnSteup because it needs the map half sizes; the grid spans the whole
            // map with its origin at the negative corner, for example half sizes 30 and 20 give a
            // 60 by 40 grid starting at (-30, -20).
            GridManager.Settings = new GridSettings (mapWidthHalf * 2, mapHeightHalf * 2, FixedMath.Create (-mapWidthHalf), FixedMath.Create (-mapHeightHalf));
            
            uiZhandou = UILSZhandou.Create ();
            uiZhandou.Show ();

            var manager = LSBattleManager.instance;
            // LSBattleTouch turns touch callbacks into commands for the battle manager.
            var touch = new LSBattleTouch ();
            touch.manager = manager;

            // The touch component is added to the UI's "touch" child; both click callbacks bind to
            // UIPanelClick, which is resolved by overload for a position or a HeroAgent.
            var uiTouch = ui.uitrans.Find ("touch");
            var sceneTouch = uiTouch.gameObject.AddComponent <BattleLSSceneTouch> ();
            this.sceneTouch = sceneTouch;
            sceneTouch.scene = this;
            sceneTouch.uiZhandou = uiZhandou;
            sceneTouch.onUIPanelClick = touch.UIPanelClick;
            sceneTouch.onUIPanelClickCtrl = touch.UIPanelClick;
            sceneTouch.onUIPanelDrag = touch.UIPanelDrag;

            uiZhandou.zhenxing.onUIPanelClick = touch.OnZhenxingClick;
            uiZhandou.zhenxing.onUIPanelDrag = touch.OnZhenxingDrag;

            // The determinism tester is only added in debug builds, for normal and replay battles.
            if (LSBattleManager.curType == LSBattleType.Normal  && LSSetting.Debug) {
                env.gameObject.AddComponent<Lockstep.DeterminismTester> ();
            } else if (LSBattleManager.curType == LSBattleType.Replay && LSSetting.Debug) {
                env.gameObject.AddComponent<Lockstep.DeterminismTester> ();
            }

            if (LSBattleManager.curType == LSBattleType.Guide) {
				env.gameObject.AddComponent <LSBattleGuide> ();
			}

            // begin battle
            var bhStart = env.gameObject.AddComponent<LSBattleStart> ();

            // A replay is handed to ReplayManager before DoStart; the logged size uses integer
            // division by 1024, so a length of 5000 prints 4.
            if (LSBattleManager.isReplay) {
                var replay = LSBattleManager.curParam.replay;
                Lockstep.ReplayManager.Play (replay);
                Debugger.Log ("replay: " + (replay.Content.Length/1024).ToString () + "k");
            }

            // The battle starts only after all components and any replay are in place.
            bhStart.DoStart ();
        }

        /// <summary>
        /// Only cameraFollow is added.
        /// </summary>
        public void GetBehaviourHelpers(FastList<BehaviourHelper> output)
        {
            output.Add(cameraFollow);
        }

        /// <summary>
        /// Score popups handed back through CacheFenshu and waiting for ShowScore to reuse them.
        /// </summary>
        FastQueue<HeroFenshu> _fenshuInfos = new FastQueue<HeroFenshu>();
        //-------------------------------------------------
        public void ShowScore (Vector3 pos, int score)
        {
            // Reuses a queued popup when there is one, otherwise instantiates pop_fenshu and calls
            // Init once; pos is a local position under the hero panel.
            HeroFenshu fenshu;
            if (_fenshuInfos.Count > 0) {
                fenshu = _fenshuInfos.Pop();
            } else {
                fenshu = Pools.Instantiate(pop_fenshu).GetComponent<HeroFenshu>();
                fenshu.Init(this);
            }
            XLUITools.ResetParent(fenshu.transform, hero.transform);
            fenshu.transform.localPosition = pos;
            fenshu.Show(score);
        }

        /// <summary>
        /// Init is not run again on reuse, so a queued popup keeps the scene it was given at
        /// creation.
        /// </summary>
        public void CacheFenshu(HeroFenshu fenshu) {
            _fenshuInfos.Add(fenshu);
        }

        /// <summary>
        /// Tracks only blocks that have a non-empty tip, keyed by the block object.
        /// </summary>
        Dictionary<obneto.game.model.IBlock,bool> _blockTipShow = new Dictionary<obneto.game.model.IBlock, bool>();
        public bool needShowBlockTip {
            get { return _needShowBlockTip; }
        }
        /// <summary>
        /// Reads each tip block's saved flag by block id, defaulting to false; any false flag sets
        /// _needShowBlockTip, and blocks without a tip are neither read nor tracked.
        /// </summary>
        void CollectBlockTipHasShow() {
            _needShowBlockTip = false;
            var blocks = LSData.allBlocks;
            for (int i = 0, count = blocks.Count; i < count; ++i) {
                var b = blocks [i];
                if (!string.IsNullOrEmpty(b.tip)) {
                    bool hasShow = Save.GetBool(b.id, false);
                    _blockTipShow[b] = hasShow;
                    if (!hasShow) {
                        _needShowBlockTip = true;
                    }
                }
            }
        }
        /// <summary>
        /// Writes every tracked block's flag, then calls SaveNow to persist the store.
        /// </summary>
        void SaveBlockTipHasShow() {
            foreach (var item in _blockTipShow) {
                Save.SetBool(item.Key.id, item.Value);
            }
            Save.SaveNow();
        }
        /// <summary>
        /// Untracked blocks, such as those without a tip, return true, so they count as already
        /// shown.
        /// </summary>
        public bool GetBlockTipHasShow(obneto.game.model.IBlock block) {
            bool value;
            if (_blockTipShow.TryGetValue(block, out value)) {
                return value;
            }
            return true;
        }
        /// <summary>
        /// Changes the in-memory flag only; it is saved in OnDestroy, and needShowBlockTip is not
        /// recomputed.
        /// </summary>
        public void SetBlockTipHasShow(obneto.game.model.IBlock block) {
            _blockTipShow[block] = true;
        }
    }
}
