/*
 * Adds an IUMainGuideLocker to a game object only when it has none, then stores the given lock
 * name on it. The component holds nothing but that name.
 */
using obneto.game;
using UnityEngine;

namespace obneto.game
{
	/// <summary>
	/// IU main guide locker.
	/// </summary>
	[ExecuteInEditMode]
	[AddComponentMenu("IU Main Guide Locker")]
	public class IUMainGuideLocker: MonoBehaviour
	{
		static public void AddLocker(GameObject go, string name)
		{
			if(go.GetComponent<IUMainGuideLocker>() == null)
			{
				go.AddComponent<IUMainGuideLocker>();
			}
			IUMainGuideLocker lockObj = go.GetComponent<IUMainGuideLocker>();
			lockObj.lockName = name;
		}
		public string lockName = string.Empty;
	}
}
