/*
 * Builds a name lookup of Unity objects from a serialized list of entries holding a name, a type
 * name and an object, so other code can fetch references by name through the indexer or Get. The
 * base Init calls Bind, which fills the dictionary; until then every lookup returns null. A
 * GameObject entry stores the component named by ComponentType: common types are fetched directly
 * and others through the string overload of GetComponent. Any other object is stored as it is.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Mars.Core;
using UnityEngine.Video;

[DisallowMultipleComponent]
public class OutletInfosBehaviour : UnityBehaviour {

	[Serializable]
	public class OutletInfo
	{
		public string Name;
		public string ComponentType;
		public UnityEngine.Object Object;
	}


	public List<OutletInfo> OutletInfos = new List<OutletInfo>();

	private Dictionary<string, UnityEngine.Object> outletInfoDict = new Dictionary<string, UnityEngine.Object>();

	public UnityEngine.Object this[string key] {
		get {
			UnityEngine.Object obj;
			// An unknown name gives null instead of throwing.
			if (outletInfoDict.TryGetValue (key, out obj)) {

				return obj;
			}
			return null;
		}
	}

	public UnityEngine.Object Get(string key) {
		return this[key];
	}

	public override void Init (object instance)	{
		base.Init (instance);
		Bind ();
	}

	public override void Cleanup ()
	{
	}

	public void Bind()	{
		// Dictionary.Add throws on a duplicate Name, so names in OutletInfos must be unique and
		// Bind must run only once per instance.
		for (var i = 0; i < OutletInfos.Count; ++i) {
			var item = OutletInfos [i];

			// A GameObject is resolved to one of its components below; a missing component is
			// stored as the null that GetComponent returns.
			var go = item.Object as GameObject;

			if (go != null) {
				switch (item.ComponentType) {
				case "UnityEngine.RectTransform":
					outletInfoDict.Add (item.Name, go.transform as RectTransform);
					break;
				case "UnityEngine.Transform":
					outletInfoDict.Add (item.Name, go.transform);
					break;
				case "UnityEngine.Video.VideoPlayer":
					outletInfoDict.Add (item.Name, go.GetComponent<VideoPlayer>());
					break;
				case "UnityEngine.Camera":
					outletInfoDict.Add (item.Name, go.GetComponent<Camera>());
					break;
				case "UnityEngine.BoxCollider2D":
					outletInfoDict.Add (item.Name, go.GetComponent<BoxCollider2D>());
					break;
				case "UnityEngine.UI.RawImage":
					outletInfoDict.Add (item.Name, go.GetComponent<UnityEngine.UI.RawImage>());
					break;
				case "UnityEngine.UI.Image":
					outletInfoDict.Add (item.Name, go.GetComponent<UnityEngine.UI.Image>());
					break;
				case "UnityEngine.Animator":
					outletInfoDict.Add (item.Name, go.GetComponent<Animator>());
					break;
				case "UnityEngine.SpriteRenderer":
					outletInfoDict.Add (item.Name, go.GetComponent<SpriteRenderer>());
					break;
				default:
					// The string overload finds the type by name, so an unknown name or an absent
					// component stores null.
					outletInfoDict.Add (item.Name, go.GetComponent(item.ComponentType));
					break;
				}
			} else {
				outletInfoDict.Add (item.Name, item.Object);
			}
		}
	}
}
