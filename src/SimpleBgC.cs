using UnityEngine;
using System.Collections;
using System;

public class SimpleBgC : MonoBehaviour {
    public delegate void loadCompleteCallback(string url);
    public int w=1;
    public int h=1;
    public loadCompleteCallback loadOverFun;
    protected UITexture texture;
    private bool isChange = false;
    private string _url =string.Empty;
    private int _depth;
	private UIBasicSprite.Flip _flip;
    private UIBasicSprite.Type _type;
    private UIWidget.Pivot _pivot = UIWidget.Pivot.Center;
    private FilterMode _filterMode = FilterMode.Bilinear;
    private Vector4 _border = new Vector4(0, 0, 0, 0);

    void Start()
    {
        createChildren();   
          
    }

    protected virtual void createChildren()
    {
        // The starting depth of int.MaxValue is replaced by the depth field once an image loads.
        texture = NGUITools.AddWidget<UITexture>(gameObject, int.MaxValue);        
        texture.name = "pic";
        texture.pivot = _pivot;
        texture.transform.localPosition = Vector3.zero;
        texture.shader = Shader.Find("Unlit/Transparent Colored");
		texture.flip = _flip;
		texture.type = _type;
        texture.topType = UIBasicSprite.AdvancedType.Invisible;
        texture.border = _border;
                                  
        gameObject.transform.localScale = Vector3.one;

        // A Url set before Start was only stored, because LoadUrl returns while texture is null,
        // so it is loaded here.
        LoadUrl( _url );
    }
    
    public string Url
    {
        get{return _url;}
        set
        {
             if (value == null)
             {
                 return;
             }

             // Setting the same name again starts no new load. Unload clears the name so that a
             // later set of that name does reload.
             if (_url == value)
             {
                 return;
             }
        
             _url = value;
             LoadUrl(value);
        }
    }
    
    public int depth
    {
        get{return _depth;}
        set
        {
            _depth = value;
            if (texture != null)
            {
                texture.depth = depth;
            }
        }        
    }

    /// <summary>
    /// The size is applied in the next Update, through changeSize.
    /// </summary>
    public void setSize(int w, int h)
    {
        this.w = w;
		this.h = h;
        isChange = true;
    }
    public int width
    {
        get{ return w;}
    }
    public int height
    {
		get{ return h;}
    }

	public UIBasicSprite.Flip flip
	{
		set
		{
			_flip = value;
			if (texture != null)
			{
				texture.flip = _flip;
			}
		}
	}
    public UIBasicSprite.Type type
    {
        set {
            _type = value;
            if (texture != null)
            {
                texture.type = _type;
            }
        }
    }

    public UIWidget.Pivot pivot
    {
        set{
            _pivot = value;
            if (texture != null)
            {
                texture.pivot = _pivot;
            }            
        }
    }

    public FilterMode filterMode
    {
        set {
            _filterMode = value;
            // Before an image has loaded, only the field is set. The value is applied when loading
            // completes.
            if (null != texture && null != texture.mainTexture)
            {
                texture.mainTexture.filterMode = value;       
            }
        }
    }

    public Vector4 border
    {
        set{
            _border = value;
            // Border is applied now only for Advanced type. createChildren still copies the stored
            // border whatever the type.
            if (texture != null && texture.type == UIBasicSprite.Type.Advanced)
            {
                texture.border = _border;
            }            
        }
    }

    public void setLocation(float x, float y, float z = 0)
    {
        this.gameObject.transform.localPosition = new Vector3(x, y, z);
    }
    protected virtual void changeSize()
    {
        texture.transform.localScale = Vector3.one;
        texture.SetDimensions(width, height);
        isChange = false;
    }
    // Update is called once per frame
    void Update()
    {
		if (isChange) 
		{
			changeSize();
		}
    }

    public void setGray(bool show) 
	{
	  if (texture == null) return;
	  if (show) {
				// Gray is done by tinting. Black multiplies the texture to black, and white
				// restores the image's own colors.
				texture.color = Color.black;
	  } else {
				texture.color = Color.white;
	  }
    }

    protected virtual void LoadUrl(string url)
    {
		if (texture == null) return;
		// An empty name only returns, so Unload's clearing of Url loads nothing.
		if (url == string.Empty) return;
		destroyTexture();
		// The pending load is stopped by name, so only the latest requested image reaches the
		// texture.
		StopCoroutine("loadUrl");
		StartCoroutine("loadUrl", url);
	}
	 IEnumerator loadUrl(string name)
	 {
		string url = UrlManagerC.ResourcesRootPath(string.Empty) + "/images/"+ name;
		 if(Application.platform == RuntimePlatform.WindowsPlayer||Application.platform ==RuntimePlatform.WindowsEditor)
		 {
			url = UrlManagerC.GetServerFilePath("/images/" + name);			
		}else 
		{
			if(!System.IO.File.Exists(url))
			{
				//截取"fs2Res/"开始的部分
				url=UrlManagerC.GetInlayFilePath("fs2Res/images/" + name); 
			}			
            else if(System.IO.File.Exists(url))
				url = "file://"+url;
		}
		WWW download = new WWW(url);
        download.threadPriority = ThreadPriority.High;
		yield return download;
		
		// On success the texture is compressed, its filter mode, size and depth are set, and the
		// callback gets the image name rather than the full URL. On error, a fresh loadUrl
		// coroutine for the same name is started.
		if (download.error == null)
		{
            Texture2D tex = download.texture as Texture2D;
            tex.Compress(false);
			texture.mainTexture = tex;
            texture.mainTexture.filterMode = _filterMode;
            texture.transform.localScale = Vector3.one;
            texture.SetDimensions(width, height);  
            texture.depth = depth; 
            if (null != loadOverFun) loadOverFun(name);
		}else{
			StartCoroutine("loadUrl", name);
		}
		download.Dispose();
		
	 }
	
	public void destroyTexture()
    {
        if (null != texture)
        {
            if (null != texture.mainTexture)
            {
				// Passing true lets DestroyImmediate destroy the texture even when it is an asset,
				// which releases it at once instead of at the end of the frame.
				UnityEngine.Object.DestroyImmediate(texture.mainTexture, true);
            }
            texture.mainTexture = null;
        }        
    }
	
	public void Unload()
	{
		destroyTexture();
		// Url is cleared after the texture is destroyed, so the setter's call to LoadUrl sees an
		// empty name and does nothing.
		this.Url = string.Empty;
	}
	
    void OnDestroy()
    {
		Unload();
    }
}
