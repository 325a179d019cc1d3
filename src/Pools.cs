/*
 * Loads prefabs and audio clips through Bundle.Get, then either spawns them from PathologicalGames
 * SpawnPools or instantiates them directly. The UI variants parent new objects to the current UI
 * root. Each named pool (agent, air agent, overlap, hun, bullet, BgAnim2, particle) is fetched or
 * created on first access and cached in a static field. A cached pool is fetched again once Unity
 * reports the object destroyed. Particle effects and positional sounds are gated by a frame-rate
 * and network-update check plus a viewport test against the battle scene camera. Music reuses one
 * shared AudioSource, while sounds come from a separate audio pool.
 */
using UnityEngine;
using PathologicalGames;
using obneto.game.ls;
namespace obneto.game
{
  /// <summary>
  /// Nearly every member is static. An instance exists only to hold the generic Pool&lt;T&gt;
  /// fields, and it is reached through the lazily created pools property further down.
  /// </summary>
  public class Pools : MonoBehaviour
  {
    #region normal objs
    // pool that contains prefabs of game
    public Pool<BlockHero> blockHeroes = new Pool<BlockHero>();
    public Pool<BuffSystem> buffSystems = new Pool<BuffSystem>();
    public Pool<Buff> buffs = new Pool<Buff>();
    public Pool<Line> lines = new Pool<Line>();
    public Pool<BuffUserData> buffUserData = new Pool<BuffUserData>();
    #endregion

    #region Prefab/Object Instantiate
    /// <summary>
    /// Passing null as the bundle name makes Bundle.Get resolve the asset from assetName alone.
    /// </summary>
    public static Object Load (AssetName assetName)
    {
      return Bundle.Get(null, assetName);
    }

    public static Object Load (string bundleName, AssetName assetName = null)
    {
      return Bundle.Get(bundleName, assetName);
    }

    public static Transform Spawn (string poolName, AssetName assetName)
    {
      return Spawn(poolName, null, assetName);
    }

    /// <summary>
    /// The `as GameObject` cast yields null when the loaded asset is missing or is not a
    /// GameObject. Unity's `!` operator then treats it as absent, so nothing is spawned and null is
    /// returned.
    /// </summary>
    public static Transform Spawn (string poolName, string bundleName, AssetName assetName = null)
    {
      var prefab = Load(bundleName, assetName) as GameObject;
      if (! prefab)
      {
        return null;
      }
      // The string overload looks the pool up by name on every call, unlike the cached per-pool
      // properties below.
      var newObj = obneto.Pools.Spawn(poolName, prefab);
      return newObj.transform;
    }

    /// <summary>
    /// The prefab Transform is dereferenced for its gameObject, so callers must pass a live,
    /// non-null prefab.
    /// </summary>
    public static Transform Spawn (string poolName, Transform prefab)
    {
      var newObj = obneto.Pools.Spawn(poolName, prefab.gameObject);
      return newObj.transform;
    }

    public static Transform Spawn (SpawnPool pool, Transform prefab)
    {
      var newObj = pool.Spawn(prefab);
      return newObj.transform;
    }

    public static Transform Spawn (SpawnPool pool, AssetName assetName)
    {
      return Spawn(pool, null, assetName);
    }
    
    public static Transform Spawn (SpawnPool pool, string bundleName, AssetName assetName = null)
    {
      var prefab = Load(bundleName, assetName) as GameObject;
      if (! prefab)
      {
        return null;
      }

      var newObj = pool.Spawn(prefab);
      return newObj.transform;
    }

    /// <summary>
    /// Spawns by the prefab's name within the named pool, without loading anything from a bundle.
    /// The pool must already know a prefab of that name.
    /// </summary>
    public static Transform SpawnPrePrefab (string poolName, string name)
    {
      var newObj = obneto.Pools.Spawn(poolName, name);
      return newObj.transform;
    }

    public static void Despawn (string poolName, Transform trans)
    {
      obneto.Pools.Despawn(poolName, trans.gameObject);
    }
    
    /// <summary>
    /// The PathologicalGames Despawn overload with a parent reparents the despawned instance under
    /// the pool's own transform.
    /// </summary>
    public static void Despawn (SpawnPool pool, Transform trans)
    {
      pool.Despawn(trans, pool.transform);
    }
    #endregion
    
    #region pool: agent
    /// <summary>
    /// Cached pool for the "AgentCache" name. The agent-air, hun, bullet, BgAnim2 and particle
    /// regions follow the same lazy-lookup pattern with their own names.
    /// </summary>
    static SpawnPool _poolAgentCache;

    static SpawnPool poolAgentCache
    {
      get
      {
        // For a UnityEngine.Object, `!` is true both when the reference is null and when the
        // object has been destroyed. This lets the pool be looked up again after a scene unload.
        if (! _poolAgentCache)
        {
          _poolAgentCache = obneto.Pools.GetPool("AgentCache");
        }

        return _poolAgentCache;
      }
    }

    public static Transform SpawnAgent (AssetName assetName)
    {
      return Spawn(poolAgentCache, assetName);
    }

    public static void DespawnAgent (Transform trans)
    {
      Despawn(poolAgentCache, trans);
    }
    #endregion
    
    #region pool: agent air
    static SpawnPool _poolAgentCacheAir;

    static SpawnPool poolAgentCacheAir
    {
      get
      {
        if (! _poolAgentCacheAir)
        {
          _poolAgentCacheAir = obneto.Pools.GetPool("AgentCacheAir");
        }

        return _poolAgentCacheAir;
      }
    }

    public static Transform SpawnAgentAir (AssetName assetName)
    {
      return Spawn(poolAgentCacheAir, assetName);
    }

    public static void DespawnAgentAir (Transform trans)
    {
      Despawn(poolAgentCacheAir, trans);
    }
    #endregion
    
    #region pool: overlap
    static SpawnPool _poolOverlap;

    static SpawnPool poolOverlap
    {
      get
      {
        if (! _poolOverlap)
        {
          // This pool is not fetched by name. It is created by adding a SpawnPool component to the
          // overlap object of the current BattleLSScene, so a BattleLSScene must be active on
          // first access. The pool lives and dies with that object and is recreated on the next
          // access after destruction.
          _poolOverlap = Manager.GetScene<BattleLSScene>().overlap.gameObject.AddComponent<SpawnPool>();
        }

        return _poolOverlap;
      }
    }

    public static Transform SpawnOverlap (AssetName assetName)
    {
      return Spawn(poolOverlap, assetName);
    }

    public static void DespawnOverlap (Transform trans)
    {
      Despawn(poolOverlap, trans);
    }
    #endregion
    
    #region pool: hun
    static SpawnPool _poolHunCache;

    static SpawnPool poolHunCache
    {
      get
      {
        if (! _poolHunCache)
        {
          _poolHunCache = obneto.Pools.GetPool("HunCache");
        }

        return _poolHunCache;
      }
    }
    
    public static Transform SpawnHun (AssetName assetName)
    {
      return Spawn(poolHunCache, assetName);
    }
    
    public static Transform SpawnHun (string bundleName, AssetName assetName = null)
    {
      return Spawn(poolHunCache, bundleName, assetName);
    }
    
    public static void DespawnHun (Transform trans)
    {
      Despawn(poolHunCache, trans);
    }
    #endregion
    
    #region pool: bullet
    static SpawnPool _poolBullet;

    static SpawnPool poolBullet
    {
      get
      {
        if (! _poolBullet)
        {
          _poolBullet = obneto.Pools.GetPool("Bullet");
        }

        return _poolBullet;
      }
    }

    public static Transform SpawnBullet (AssetName assetName)
    {
      return Spawn(poolBullet, assetName);
    }

    /// <summary>
    /// Resolves to the string overload with assetName left null, so the asset is loaded by bundle
    /// name alone.
    /// </summary>
    public static Transform SpawnBullet (string bundleName)
    {
      return Spawn(poolBullet, bundleName);
    }

    public static void DespawnBullet (Transform trans)
    {
      Despawn(poolBullet, trans);
    }
    #endregion

    #region pool: bgAnim2
    static SpawnPool _poolBgAnim2;

    static SpawnPool poolBgAnim2
    {
      get
      {
        if (! _poolBgAnim2)
        {
          _poolBgAnim2 = obneto.Pools.GetPool("BgAnim2");
        }

        return _poolBgAnim2;
      }
    }

    public static Transform SpawnBgAnim2 (string bundleName)
    {
      return Spawn(poolBgAnim2, bundleName);
    }

    public static Transform SpawnBgAnim2 (AssetName assetName)
    {
      return Spawn(poolBgAnim2, assetName);
    }

    public static void DespawnBgAnim2 (Transform trans)
    {
      Despawn(poolBgAnim2, trans);
    }
    #endregion

    #region culling
    /// <summary>
    /// The frame-rate/network check runs before any camera work. Any culling value not matched by a
    /// case skips the viewport test entirely and returns true.
    /// </summary>
    public static bool InCameraAndFPSOK (Vector3 pos, Culling culling = Culling.Camera11)
    {
      if (isFPSNotOK)
      {
        return false;
      }

      switch (culling)
      {
        case Culling.Camera:
          if (! InCamera(pos))
          {
            return false;
          }
          break;
        case Culling.Camera11:
          if (! InCamera11(pos))
          {
            return false;
          }
          break;
        case Culling.Camera15:
          if (! InCamera15(pos))
          {
            return false;
          }
          break;
        case Culling.Camera3:
          if (! InCamera3Screen(pos))
          {
            return false;
          }
          break;
      }

      return true;
    }

    /// <summary>
    /// This is the exact negation of isFPSOK. It is true when either the FPS counter is not OK or
    /// the network instance does not need an update.
    /// </summary>
    public static bool isFPSNotOK
    {
      get
      {
        return ! FPSCounter.isOK || ! LSNetwork.instance.needUpdate;
      }
    }

    public static bool isFPSOK
    {
      get
      {
        return FPSCounter.isOK && LSNetwork.instance.needUpdate;
      }
    }

    /// <summary>
    /// Returns false when no BattleLSScene is active. Otherwise it maps the world position to
    /// viewport coordinates, where 0..1 spans the screen on each axis, and accepts the point only
    /// if both x and y lie within [min, max] inclusive. The z depth is not checked.
    /// </summary>
    static bool InViewport (Vector3 pos, float min, float max)
    {
      var curScene = Manager.GetScene<BattleLSScene>();
      if (! curScene)
      {
        return false;
      }

      var viewPos = curScene.camera.WorldToViewportPoint(pos);
      return ! (viewPos.x < min || viewPos.x > max || viewPos.y < min || viewPos.y > max);
    }

    public static bool InCamera (Vector3 pos)
    {
      return InViewport(pos, 0f, 1f);
    }

    /// <summary>
    /// Example: with a 0.1 margin on each side, a viewport x of 1.05 passes but 1.2 fails.
    /// </summary>
    public static bool InCamera11 (Vector3 pos)
    {
      return InViewport(pos, -0.1f, 1.1f);
    }

    public static bool InCamera15 (Vector3 pos)
    {
      return InViewport(pos, -0.5f, 1.5f);
    }

    /// <summary>
    /// A range of -1 to 2 adds one full screen on every side, giving a 3x3-screen area.
    /// </summary>
    public static bool InCamera3Screen (Vector3 pos)
    {
      return InViewport(pos, -1f, 2f);
    }
    #endregion

    #region Instantiate
    /// <summary>
    /// On a miss it logs the name and returns null; every caller checks for null before
    /// instantiating.
    /// </summary>
    static Object LoadByName (string name)
    {
      var prefab = Bundle.Get(name, null);
      if (! prefab)
      {
        Debug.Log("prefab not found. name: " + name);
      }
      return prefab;
    }

    static Object LoadByAsset (AssetName name)
    {
      var prefab = Bundle.Get(null, name);
      if (! prefab)
      {
        Debug.Log("prefab not found. name: " + Bundle.ToString(null, name));
      }
      return prefab;
    }

    /// <summary>
    /// Logs and returns false for a null or destroyed Transform so the callers can return null
    /// instead of instantiating.
    /// </summary>
    static bool CheckTrans (Transform trans)
    {
      if (! trans)
      {
        Debug.Log("prefab not found. trans: " + trans);
        return false;
      }
      return true;
    }

    public static Transform Instantiate (string name, Vector3 pos, Quaternion rot)
    {
      var prefab = LoadByName(name);
      if (! prefab)
      {
        return null;
      }
      // Unlike the pooled Spawn paths, this creates a new object each call that is never returned
      // to a pool.
      var newObj = Object.Instantiate(prefab, pos, rot) as GameObject;
      return newObj.transform;
    }

    public static Transform Instantiate (string name)
    {
      var prefab = LoadByName(name);
      if (! prefab)
      {
        return null;
      }
      var newObj = Object.Instantiate(prefab) as GameObject;
      return newObj.transform;
    }

    public static Transform Instantiate (Transform trans, Vector3 pos, Quaternion rot)
    {
      if (! CheckTrans(trans))
      {
        return null;
      }
      var newObj = Object.Instantiate<GameObject>(trans.gameObject, pos, rot);
      return newObj.transform;
    }

    public static Transform Instantiate (Transform trans)
    {
      if (! CheckTrans(trans))
      {
        return null;
      }
      var newObj = Object.Instantiate<GameObject>(trans.gameObject);
      return newObj.transform;
    }

    /// <summary>
    /// The InstantiateUI overloads without an explicit parent place the new object under
    /// Manager.curUI.uitrans, which must therefore exist.
    /// </summary>
    public static Transform InstantiateUI (string name, Vector3 pos, Quaternion rot)
    {
      var prefab = LoadByName(name);
      if (! prefab)
      {
        return null;
      }
      var newObj = Object.Instantiate(prefab, pos, rot, Manager.curUI.uitrans) as GameObject;
      return newObj.transform;
    }

    public static Transform Instantiate (AssetName name)
    {
      var prefab = LoadByAsset(name);
      if (! prefab)
      {
        return null;
      }
      var newObj = Object.Instantiate(prefab) as GameObject;
      return newObj.transform;
    }

    public static Transform InstantiateUI (AssetName name, Vector3 pos, Quaternion rot)
    {
      var prefab = LoadByAsset(name);
      if (! prefab)
      {
        return null;
      }
      var newObj = Object.Instantiate(prefab, pos, rot, Manager.curUI.uitrans) as GameObject;
      return newObj.transform;
    }

    public static Transform InstantiateUI (string name)
    {
      var prefab = LoadByName(name);
      if (! prefab)
      {
        return null;
      }
      var newObj = Object.Instantiate(prefab, Manager.curUI.uitrans) as GameObject;
      return newObj.transform;
    }

    public static Transform InstantiateUI (AssetName name)
    {
      var prefab = LoadByAsset(name);
      if (! prefab)
      {
        return null;
      }
      var newObj = Object.Instantiate(prefab, Manager.curUI.uitrans) as GameObject;
      return newObj.transform;
    }

    public static Transform InstantiateUI (string name, Transform parent)
    {
      var prefab = LoadByName(name);
      if (! prefab)
      {
        return null;
      }
      var newObj = Object.Instantiate(prefab, parent) as GameObject;
      return newObj.transform;
    }

    public static Transform InstantiateUI (AssetName name, Transform parent)
    {
      var prefab = LoadByAsset(name);
      if (! prefab)
      {
        return null;
      }
      var newObj = Object.Instantiate(prefab, parent) as GameObject;
      return newObj.transform;
    }

    /// <summary>
    /// Unity appends "(Clone)" to instantiated names. Copying the prefab's name back gives the
    /// instance the same name as its prefab.
    /// </summary>
    public static Transform InstantiateUINoCloneName (string name, Transform parent)
    {
      var prefab = LoadByName(name);
      if (! prefab)
      {
        return null;
      }
      var newObj = Object.Instantiate(prefab, parent) as GameObject;
      newObj.name = prefab.name;
      return newObj.transform;
    }

    public static Transform InstantiateUI (Transform trans, Vector3 pos, Quaternion rot)
    {
      if (! CheckTrans(trans))
      {
        return null;
      }
      var newObj = Object.Instantiate<GameObject>(trans.gameObject, pos, rot, Manager.curUI.uitrans);
      return newObj.transform;
    }

    /// <summary>
    /// Delegates to the overload with a parent, using the current UI root, so the null check in
    /// CheckTrans still applies.
    /// </summary>
    public static Transform InstantiateUI (Transform trans)
    {
      return InstantiateUI(trans, Manager.curUI.uitrans);
    }

    public static Transform InstantiateUI (Transform trans, Transform parent)
    {
      if (! CheckTrans(trans))
      {
        return null;
      }
      var newObj = Object.Instantiate<GameObject>(trans.gameObject, parent);
      return newObj.transform;
    }
    #endregion

    #region ai
    static PoolAI _aiPool;

    /// <summary>
    /// The AI pool is created once through PoolAI.Create under the name "Ais" and recreated only
    /// after being destroyed.
    /// </summary>
    public static PoolAI aiPool
    {
      get
      {
        if (! _aiPool)
        {
          _aiPool = PoolAI.Create("Ais");
        }

        return _aiPool;
      }
    }
    #endregion

    #region 现有Pools下用的一些AudioSource part(部分共享)，相关的CHS都放这里了
    #region audio pool
    static PoolAudio _audioPool;

    /// <summary>
    /// When the audio pool is first created, an AudioListener is added to its GameObject. This
    /// happens only on that creation, not on later accesses.
    /// </summary>
    static PoolAudio audioPool
    {
      get
      {
        if (! _audioPool)
        {
          _audioPool = PoolAudio.Create("Sounds");
          _audioPool.gameObject.AddComponent< AudioListener >();
        }
        
        return _audioPool;
      }
    }
    #endregion
    
    #region spawn Music
    /// <summary>
    /// The single AudioSource shared by all music calls. Starting new music replaces the clip of
    /// whatever was playing.
    /// </summary>
    static AudioSource _music;
    
    public static AudioSource SpawnMusic (AssetName assetName, bool loop = true)
    {
      return SpawnMusic(null, loop, assetName);
    }

    /// <summary>
    /// A clip that fails to load, or an asset that is not an AudioClip, becomes null, which the
    /// private overload rejects.
    /// </summary>
    public static AudioSource SpawnMusic (string name, bool loop = true, AssetName assetName = null)
    {
      return SpawnMusic(Load(name, assetName) as AudioClip, loop);
    }
    
    /// <summary>
    /// Returns null without touching the current music when the music setting is off or the clip is
    /// missing.
    /// </summary>
    static AudioSource SpawnMusic (AudioClip clip, bool loop)
    {
      if (!Const.IsYinyueOn || !clip)
      {
        return null;
      }

      // The source is taken from the audio pool once and reused. It is spawned again only if Unity
      // reports it destroyed.
      if (! _music)
      {
        _music = audioPool.Spawn(null);
      }

      _music.clip = clip;
      _music.loop = loop;
      _music.Play();
      
      return _music;
    }

    /// <summary>
    /// Resumes the existing music source only if one exists and is not already playing. StopMusic
    /// mirrors this and keeps the source for later reuse.
    /// </summary>
    public static void PlayMusic ()
    {
      if (_music && ! _music.isPlaying)
      {
        _music.Play();
      }
    }

    public static void StopMusic ()
    {
      if (_music && _music.isPlaying)
      {
        _music.Stop();
      }
    }
    #endregion
    
    #region interface
    public static AudioSource SpawnSound (AssetName assetName, bool loop = false)
    {
      return SpawnSound(null, loop, assetName);
    }
    
    /// <summary>
    /// Each call takes a source from the pool through SpawnAuto, sets its clip and loop flag, and
    /// starts playback. Null is returned when the sound setting is off or the clip does not load.
    /// </summary>
    public static AudioSource SpawnSound (string name, bool loop = false, AssetName assetName = null)
    {
      if (!Const.IsYinxiaoOn)
      {
        return null;
      }

      var clip = Load(name, assetName) as AudioClip;
      if (! clip)
      {
        return null;
      }
      
      var source = audioPool.SpawnAuto(null);
      source.clip = clip;
      source.loop = loop;
      source.Play();
      return source;
    }

    public static AudioSource SpawnSound (AssetName assetName, Vector3 pos)
    {
      return SpawnSound(null, pos, assetName);
    }

    /// <summary>
    /// The position is used only for culling and is never assigned to the AudioSource. The sound
    /// plays only if a name or asset is given, the FPS counter is OK, the point lies within the
    /// 10%-margin viewport, and the network needs updates.
    /// </summary>
    public static AudioSource SpawnSound (string name, Vector3 pos, AssetName assetName = null)
    {
      if (!Const.IsYinxiaoOn)
      {
        return null;
      }

      if (string.IsNullOrEmpty(name) && assetName == null)
      {
        return null;
      }

      if (FPSCounter.isNotOK || ! InCamera11(pos) || ! LSNetwork.instance.needUpdate)
      {
        return null;
      }
      
      return SpawnSound(name, false, assetName);
    }

    public static void DespawnSound (AudioSource src)
    {
      audioPool.Despawn(src);
    }
    #endregion
    #endregion
    
    #region 现有Pools下面用的particle，相关的CHS
    #region anim auto
    /// <summary>
    /// The spawned object's ParticleFields component is registered with particleAnimAuto together
    /// with the particle pool. No Init call is made here, unlike SpawnParticle.
    /// </summary>
    public static Transform SpawnAnimOrXffectAuto (AssetName assetName = null)
    {
      var obj = Spawn(poolParticle, assetName);
      if (obj)
      {
        var fields = obj.GetComponent< ParticleFields >();
        particleAnimAuto.Add(fields, poolParticle);
      }

      return obj;
    }

    static ParticleAnimAuto _particleAnimAuto;

    /// <summary>
    /// Created on first use as a component on the Scheduler's scene GameObject, and recreated only
    /// after that component is destroyed.
    /// </summary>
    static ParticleAnimAuto particleAnimAuto
    {
      get
      {
        if (_particleAnimAuto == null)
        {
          _particleAnimAuto = Scheduler.gameObjectInScene.AddComponent< ParticleAnimAuto >();
        }
        return _particleAnimAuto;
      }
    }
    #endregion

    #region default instance
    static Pools _default;

    /// <summary>
    /// Lazy singleton: the first access creates a GameObject named "Pools" carrying this component.
    /// </summary>
    public static Pools pools
    {
      get
      {
        if (_default == null)
        {
          _default = new GameObject("Pools").AddComponent<Pools>();
        }
        return _default;
      }
    }

    void OnDestroy ()
    {
      // Only the instance held as the default clears the static reference. Destroying any other
      // Pools component leaves the singleton intact, and the next access after a clear builds a
      // fresh one.
      if (_default == this)
      {
        _default = null;
      }
    }
    #endregion

    #region particle
    static SpawnPool _poolParticle;

    public static SpawnPool poolParticle
    {
      get
      {
        if (! _poolParticle)
        {
          _poolParticle = obneto.Pools.GetPool("particle");
        }

        return _poolParticle;
      }
    }

    /// <summary>
    /// Defaults to scale 1 and the Camera11 culling mode.
    /// </summary>
    public static ParticleFields SpawnParticleInCamera (AssetName assetName, Vector3 pos, bool auto)
    {
      return SpawnParticleInCamera(assetName, pos, auto, 1f, Culling.Camera11);
    }

    public static ParticleFields SpawnParticleInCamera (AssetName assetName, Vector3 pos, bool auto, Culling culling)
    {
      return SpawnParticleInCamera(assetName, pos, auto, 1f, culling);
    }

    public static ParticleFields SpawnParticleAutoInCamera (AssetName assetName, Vector3 pos, float scale, Vector3 rot)
    {
      return SpawnParticleInCamera(assetName, pos, true, scale, rot);
    }

    public static ParticleFields SpawnParticleAutoInCamera (AssetName assetName, Vector3 pos)
    {
      return SpawnParticleInCamera(assetName, pos, true, 1f, Vector3.zero);
    }

    /// <summary>
    /// Always culls with Camera11. The rotation is applied as local Euler angles after spawning, so
    /// a culled or failed spawn leaves nothing to rotate.
    /// </summary>
    public static ParticleFields SpawnParticleInCamera (AssetName assetName, Vector3 pos, bool auto, float scale, Vector3 rot)
    {
      var fields = SpawnParticleInCamera(assetName, pos, auto, scale, Culling.Camera11);
      if (fields)
      {
        fields.transform.localEulerAngles = rot;
      }
      return fields;
    }

    /// <summary>
    /// Culling runs before any asset load or spawn, so an effect that is off-screen or skipped for
    /// low FPS costs nothing. Position and scale are set only on a successful spawn.
    /// </summary>
    public static ParticleFields SpawnParticleInCamera (AssetName assetName, Vector3 pos, bool auto, float scale, Culling culling = Culling.Camera11)
    {
      if (! InCameraAndFPSOK(pos, culling))
      {
        return null;
      }

      var fields = auto ? SpawnParticleAuto(assetName) : SpawnParticle(assetName);
      if (fields)
      {
        fields.position = pos;
        fields.scale = scale;
      }
      return fields;
    }

    /// <summary>
    /// A successful spawn is registered with particleAuto along with the particle pool. Failures
    /// return null without registration.
    /// </summary>
    public static ParticleFields SpawnParticleAuto (AssetName assetName)
    {
      var fields = SpawnParticle(assetName);
      if (fields != null)
      {
        particleAuto.Add(fields, poolParticle);
      }
      return fields;
    }

    /// <summary>
    /// Returns null when the spawn fails or the object lacks ParticleFields. Init runs on every
    /// spawn, including when a pooled instance is reused.
    /// </summary>
    public static ParticleFields SpawnParticle (AssetName assetName)
    {
      var obj = Spawn(poolParticle, assetName);
      if (obj)
      {
        var fields = obj.GetComponent< ParticleFields >();
        if (fields)
        {
          fields.Init();
          return fields;
        }
      }
      return null;
    }

    /// <summary>
    /// The particle's transform is despawned back into the cached particle pool, which reparents it
    /// under that pool's transform.
    /// </summary>
    public static void DespawnParticle (ParticleFields particle)
    {
      Despawn(poolParticle, particle.transform);
    }

    static ParticleAuto _particleAuto;

    static ParticleAuto particleAuto
    {
      get
      {
        if (_particleAuto == null)
        {
          _particleAuto = Scheduler.gameObjectInScene.AddComponent< ParticleAuto >();
        }
        return _particleAuto;
      }
    }
    #endregion
    #endregion

  }
}
