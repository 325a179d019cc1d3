/*
 * Owns scene switching and shared dialogs. LoadLevel tears down the old scene, builds the new one
 * from its prefab and starts LoadCo, which runs the setup steps from the next frame. A load id
 * lets a newer LoadLevel cancel an older pending one. The class also keeps one waiting indicator
 * and opens messages and confirms.
 */
using System;
using System.Collections;
using UnityEngine;
using obneto.game.ls;
using obneto.game.tcp.pro;

namespace obneto.game
{
    // 场景 (LoadLevel) 和通用对话框
    public static class Manager
    {
        static Scene _curScene;
        /// <summary>
        /// Every LoadLevel increments this id. Each LoadCo keeps its own copy and stops when the
        /// two differ.
        /// </summary>
        static int _loadId;
        static UIWaiting _waiting;

        public static SceneType curType { get; private set; }

        public static UIRootLoading loadingObj { get; set; }

        public static UI curUI
        {
            get { return _curScene ? _curScene.ui : null; }
        }

        // 场景由界面 scene/<type> (它的 UI 和相机), 有的话加地图资源, 以及场景类组成
        public static void LoadLevel(SceneType type, AssetName asset = null)
        {
            // Only non-cover loads create a loading screen, and only when none exists yet; it is
            // shown without a fade.
            if (type != SceneType.COVER && !loadingObj)
            {
                loadingObj = UIRootLoading.Create();
                loadingObj.noNeedFade = true;
                Scheduler.StartCoroutin(loadingObj.ShowCo());
            }
            // Only the reference is dropped, so the next ShowWaiting creates a fresh indicator.
            _waiting = null;
            Engine.DestroyScene();
            _loadId++;
            curType = type;

            // The prefab path comes from the lowercase enum name, so SceneType.MAIN loads
            // "scene/main". A missing prefab gives an empty GameObject.
            string name = type.ToString().ToLowerInvariant();
            var root = Pools.Instantiate("scene/" + name);
            var go = root ? root.gameObject : new GameObject();
            go.name = name;
            Scene scene;
            switch (type)
            {
                case SceneType.COVER:
                    scene = go.AddComponent<CoverScene>();
                    break;
                case SceneType.MAIN:
                    scene = go.AddComponent<MainScene>();
                    break;
                // Any type other than COVER and MAIN becomes a battle scene with its own
                // BattleLSLogic.
                default:
                    scene = go.AddComponent<BattleLSScene>();
                    scene.logic = new BattleLSLogic();
                    break;
            }
            scene.ui = go.GetComponentInChildren<UI>();
            // A scene without a UI child gets an empty one, so scene.ui is set for every scene.
            if (!scene.ui)
            {
                var uiGo = new GameObject("ui");
                uiGo.transform.SetParent(go.transform, false);
                scene.ui = uiGo.AddComponent<UI>();
            }
            // The camera is null when the prefab has none, and Scene.cameraMain copies it either
            // way.
            scene.camera = go.GetComponentInChildren<Camera>();
            Scene.cameraMain = scene.camera;
            if (asset != null)
            {
                var map = Pools.Instantiate(asset);
                scene.map = map ? map.gameObject : null;
            }
            if (scene.logic != null)
            {
                scene.logic.scene = scene;
            }
            scene.BindInfo();
            _curScene = scene;

            // The lock UI stays up from here until setup in LoadCo finishes.
            var lockUI = UILock.Create();
            if (lockUI)
            {
                lockUI.Show();
            }
            scene.OnCtor();
            Scheduler.StartCoroutin(LoadCo(scene, lockUI, _loadId));
        }

        static IEnumerator LoadCo(Scene scene, UILock lockUI, int id)
        {
            // Waits one frame, then quits if a newer LoadLevel raised _loadId or the scene was
            // destroyed. Two loads in one frame therefore leave only the second one running.
            yield return null;
            if (id != _loadId || !scene)
            {
                yield break;
            }
            yield return scene.OnLoad();
            // Checked again because OnLoad can span several frames.
            if (id != _loadId || !scene)
            {
                yield break;
            }
            // The order is scene setup, logic setup, unlock, closing the loading screen, then
            // logic start.
            scene.OnSteup();
            if (scene.logic != null)
            {
                scene.logic.OnSteup();
            }
            if (lockUI)
            {
                lockUI.Hide();
            }
            // Only an autoDestroy loading screen is finished here. Clearing loadingObj makes the
            // next non-cover load create a new one.
            if (loadingObj && loadingObj.autoDestroy)
            {
                loadingObj.SetProgressTimeLeft(1, 0);
                loadingObj.Hide();
                loadingObj = null;
            }
            if (scene.logic != null)
            {
                scene.logic.OnStart();
            }
        }

        public static T GetScene<T>() where T : Scene
        {
            return _curScene as T;
        }

        public static T GetUI<T>() where T : UI
        {
            return curUI as T;
        }

        public static T GetLogic<T>() where T : Logic
        {
            return _curScene ? _curScene.logic as T : null;
        }

        public static bool InBattle()
        {
            // Only BATTLELS counts; other types that are neither cover nor main still load a
            // battle scene but return false.
            return curType == SceneType.BATTLELS;
        }

        public static void ShowWaiting(float delay = 1f)
        {
            // One indicator is reused across calls until HideWaiting or LoadLevel drops it. A
            // failed Create shows nothing.
            if (!_waiting)
            {
                _waiting = UIWaiting.Create();
                if (!_waiting)
                {
                    return;
                }
            }
            _waiting.Show();
            _waiting.Begin(delay);
        }

        public static void HideWaiting()
        {
            if (_waiting)
            {
                _waiting.Hide();
            }
            _waiting = null;
        }

        // 自己消失的提示
        public static void ShowNewmessage(string text)
        {
            var msg = UIMessage.Create();
            if (msg)
            {
                msg.Show();
                msg.SetText(text);
            }
        }

        public static UIConfirm ShowMessage(string text, Action ok = null)
        {
            return Show(UIConfirm.Create(text, null, ok));
        }

        public static UIConfirm ShowMessage(string text, Action ok, Action cancel)
        {
            return Show(UIConfirm.Create(text, null, ok, cancel));
        }

        static UIConfirm Show(UIConfirm confirm)
        {
            if (confirm)
            {
                confirm.Show();
            }
            return confirm;
        }

        public static void QuitGame()
        {
            // Stops pinging and clears the user before leaving, and hands over any current loading
            // screen.
            PingLogic.Stop();
            UserManager.Clear();
            UserManager.LeaveGame(loadingObj);
        }
    }
}
