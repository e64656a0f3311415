/*
 * Static factory helpers that create NGUI widgets as children of a given parent object. Most of
 * them go through createGameObject, which instantiates the "testGameObject" resource, copies the
 * parent's layer and resets the local transform. Each widget component is then added and given
 * default font, colour, depth and size. createSimpleBgC and createButton instead start from an
 * empty GameObject and let the component place itself.
 */
using UnityEngine;

public class UICreateC {

	public static GameObject createGameObject(GameObject p,float x=0,float y=0,float z=0){
		// Fails with a null cast result if the resource is not found, since Instantiate then gets
		// a null object.
		GameObject obj = Object.Instantiate(Resources.Load("testGameObject")) as GameObject;
		obj.name = "gameObject";
		obj.layer = p.layer;
		obj.transform.parent = p.transform;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = new Vector3(x,y,z);
		return obj;
	}

	public static UISprite createUISprite(GameObject p,string spriteName,float x=0,float y=0, UIEventListener.VoidDelegate onClick = null,UIAtlas atlas = null){
		// When no atlas is given, the search runs atlas, atlas2, atlas3, atlas4 and takes the
		// first one that holds the sprite. If none holds it, the sprite gets a null atlas.
		if(atlas == null){
			if(null != MyUISettingsC.atlas && MyUISettingsC.atlas.GetSprite(spriteName) != null){
				atlas = MyUISettingsC.atlas;
			}else if(null != MyUISettingsC.atlas2 && MyUISettingsC.atlas2.GetSprite(spriteName) != null){
				atlas = MyUISettingsC.atlas2;
			}else if(null != MyUISettingsC.atlas3 && MyUISettingsC.atlas3.GetSprite(spriteName) != null){
				atlas = MyUISettingsC.atlas3;
			}else if(null != MyUISettingsC.atlas4 && MyUISettingsC.atlas4.GetSprite(spriteName) != null){
				atlas = MyUISettingsC.atlas4;
			}
		}
		GameObject obj = createGameObject(p,x,y);		
		UISprite sp = obj.AddComponent<UISprite>();
		
		if(null != atlas){
			UISpriteData data = atlas.GetSprite(spriteName);
			if(data != null){
				// Any non-zero border marks the sprite as nine-sliced, so SetDimensions later
				// stretches the centre and keeps the edges.
				if(data.borderBottom != 0 || data.borderTop != 0 || data.borderLeft != 0 || data.borderRight != 0){
					sp.type = UIBasicSprite.Type.Sliced;
				}
			}
		}
		sp.depth = 0;
		sp.name = "UISprite";
		sp.atlas = atlas;
		sp.spriteName = spriteName;
		sp.MakePixelPerfect();
		
		if(null != onClick){
			UIEventListener listener = UIEventListener.Get(sp.gameObject);
			listener.onClick = onClick;
			BoxCollider collider = sp.gameObject.AddComponent<BoxCollider>();
			// The collider starts at the sprite's pixel size after MakePixelPerfect;
			// autoResizeBoxCollider keeps it matched when the sprite is resized.
			collider.size = new Vector3(sp.width,sp.height,0);
			sp.autoResizeBoxCollider = true;			
		}		
		return sp;
	}
	
	public static T create<T> (GameObject p,float x=0,float y=0,float z=0) where T : Component {
		GameObject obj = createGameObject(p,x,y);
		return obj.AddComponent<T>();
	}
	
	public static UILabel createLabel(GameObject p,string lab = "label",int x=0,int y=0,int w = 100, int h = 30){
		GameObject obj = createGameObject(p,x,y);
		UILabel label = obj.AddComponent<UILabel>();
		label.bitmapFont	 = MyUISettingsC.font;
		label.text			 = lab;
		label.color			 = Color.white;
		label.depth			 = 1;
		label.pivot			 = UIWidget.Pivot.Left;
		label.keepCrispWhenShrunk = UILabel.Crispness.Never;
		label.transform.localScale = Vector3.one;
		// ResizeFreely makes the label grow to fit its text. The given w and h act only as a
		// starting size.
		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		label.effectStyle	= UILabel.Effect.Shadow;
		label.effectColor	= new Color(0,0,0,255);
		label.SetDimensions(w,h);
		label.transform.localPosition = new Vector3(x,y,0);
		return label;
	}
	
	public static UILabel createNormalLabel(GameObject p,string lab = "label",int x=0,int y=0,int w = 100, int h = 30,int fontSize = 20){
		GameObject obj = createGameObject(p,x,y);
		UILabel label = obj.AddComponent<UILabel>();
		label.bitmapFont	 = MyUISettingsC.font;
		label.text			 = lab;
		label.color			 = Color.white;
		label.depth			 = 1;
		label.pivot			 = UIWidget.Pivot.TopLeft;
		label.keepCrispWhenShrunk = UILabel.Crispness.Never;
		label.transform.localScale = Vector3.one;
		// ShrinkContent keeps the w by h box and scales the text down to fit, unlike createLabel,
		// which grows the box.
		label.overflowMethod = UILabel.Overflow.ShrinkContent;
		label.SetDimensions(w,h);
        label.fontSize = fontSize;
		label.transform.localPosition = new Vector3(x,y,0);
		return label;
	}
	
	public static SimpleBgC createSimpleBgC(GameObject p,string url = "",int x=0,int y=0,int w = 10, int h = 10, float z = 0){
		// Built from a plain GameObject rather than the prefab, so only the layer and parent are
		// copied. Position comes from setLocation.
		GameObject obj = new GameObject();
		SimpleBgC simpleBg = obj.AddComponent<SimpleBgC>();
		obj.name = "bg";
		obj.layer = p.layer;
		obj.transform.parent = p.transform;
		simpleBg.setSize(w,h);
		simpleBg.Url = url;
		simpleBg.setLocation(x,y,z);
		return simpleBg;
	}
	public static UILabel createBlackLabel(GameObject p,string lab = "label",int x=0,int y=0,int w = 100, int h = 30){
		GameObject obj = createGameObject(p,x,y);
		UILabel label = obj.AddComponent<UILabel>();
		label.bitmapFont	 = MyUISettingsC.font;
		label.text			 = lab;
		label.color			 = new Color32(0,0,0,255);
		label.depth			 = 1;
		label.pivot			 = UIWidget.Pivot.Left;
		label.keepCrispWhenShrunk = UILabel.Crispness.Never;
		label.transform.localScale = Vector3.one;
		label.overflowMethod = UILabel.Overflow.ResizeFreely;
		label.SetDimensions(w,h);
		label.transform.localPosition = new Vector3(x,y,0);
		return label;
	}
	
	public static ButtonC createButton(GameObject p, string lab = "button",int x=0,int y=0,int w = 85, int h = 45,int fontSize = 18){
		GameObject obj = new GameObject();
		ButtonC buttonC = obj.AddComponent<ButtonC>();		
		obj.name = "mybutton";
		obj.layer = p.layer;
		obj.transform.parent = p.transform;		
		buttonC.setText(lab);
		buttonC.setSize(w,h);
		// z = -10 puts the button in front of sibling widgets at z = 0.
		buttonC.setLocation(x,y,-10);
        buttonC.FontSize = fontSize;
		return buttonC;
	}
	
	/// <summary>
	/// The small negative default z places the sliced sprite just in front of siblings created at z
	/// = 0.
	/// </summary>
	public static UISlicedSprite createUISlicedSprite(GameObject p,string spriteName,UIAtlas atlas, float x=0, float y=0, float z = -0.01f,int depth = 0) {
		GameObject obj = createGameObject(p,x,y,z);		
		UISlicedSprite slicedSprite = obj.AddComponent<UISlicedSprite>();
		slicedSprite.atlas = atlas;
		slicedSprite.spriteName = spriteName;
		slicedSprite.MakePixelPerfect();
		slicedSprite.transform.localPosition = new Vector3(x,y,z);
		slicedSprite.depth = depth;
		return slicedSprite;
	}
}
