/*
 * Loads six NGUI fonts and atlases into MyUISettingsC one at a time. loadAtlas takes the head of
 * lst and skips it if its slot is already filled; otherwise it downloads the bundle and stores the
 * asset. It then removes the head and starts itself for the next name until the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class LoadResourceC : MonoBehaviour
{

	private List<string> lst;

	public LoadResourceC()
	{
		lst = new List<string>();
		lst.Add("iconantlas3");
		lst.Add("font");
		lst.Add("number");
		lst.Add("iconantlas1");
		lst.Add("iconantlas2");
		lst.Add("iconantlas4");
	}

	void Start()
	{
		// Nothing starts when atlas4, the last name in the list, is already set.
		if (null == MyUISettingsC.atlas4)
			StartCoroutine(loadAtlas(lst[0]));
	}
	
	IEnumerator loadAtlas(string name)
	{
		if (getObject(name) != null)
		{
			lst.RemoveAt(0);
			if (lst.Count > 0)
				StartCoroutine(loadAtlas(lst[0]));
			yield break;
		}

		string url = UrlManagerC.ModelPath(name, "uiatlas");
		// With server resources, the module atlas path is used with any '?' stripped out.
		if (UrlManagerC.serverRes)
			url = UrlManagerC.ModuleAtlasPath(name, string.Empty, "uiatlas").Replace("?", string.Empty);
		
		WWW download = new WWW(url);
		download.threadPriority = ThreadPriority.High;

		yield return download;
		// A failed download has no bundle; it is skipped and the rest of the list still loads.
		if (null != download.assetBundle)
		{
			if (name == "font")
				MyUISettingsC.font = download.assetBundle.LoadAsset("MyDanicFont", typeof(UIFont)) as UIFont;
			if (name == "number")
				MyUISettingsC.number = download.assetBundle.LoadAsset("number", typeof(UIAtlas)) as UIAtlas;
			if (name == "iconantlas1")
				MyUISettingsC.atlas = download.assetBundle.LoadAsset("iconantlas1", typeof(UIAtlas)) as UIAtlas;
			if (name == "iconantlas2")
				MyUISettingsC.atlas2 = download.assetBundle.LoadAsset("iconantlas2", typeof(UIAtlas)) as UIAtlas;
			if (name == "iconantlas3")
				MyUISettingsC.atlas3 = download.assetBundle.LoadAsset("iconantlas3", typeof(UIAtlas)) as UIAtlas;
			if (name == "iconantlas4")
				MyUISettingsC.atlas4 = download.assetBundle.LoadAsset("iconantlas4", typeof(UIAtlas)) as UIAtlas;

			// Unload(false) frees the bundle but keeps the assets just stored.
			download.assetBundle.Unload(false);
		}
		download.Dispose();
		lst.RemoveAt(0);
		if (lst.Count > 0)
			StartCoroutine(loadAtlas(lst[0]));
	}


	/// <summary>
	/// Returns the MyUISettingsC slot for a list name. Unknown names give null, so they would be
	/// downloaded but stored nowhere.
	/// </summary>
	private Object getObject(string name)
	{
		switch (name)
		{
			case "font":
				return MyUISettingsC.font;
			case "number":
				return MyUISettingsC.number;
			case "iconantlas1":
				return MyUISettingsC.atlas;
			case "iconantlas2":
				return MyUISettingsC.atlas2;
			case "iconantlas3":
				return MyUISettingsC.atlas3;
			case "iconantlas4":
				return MyUISettingsC.atlas4;
		}
		return null;
	}
	
}
