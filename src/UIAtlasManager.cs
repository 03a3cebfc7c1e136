/*
 * Singleton that keeps one UIAtlas slot per E_ATLAS_TYPE, indexed by the enum's int value, plus a
 * reference count per type. Each load call adds one to the count, fills an empty slot, loads a
 * missing material and reassigns the texture. UnLoadUIAtlasMat subtracts one and, at zero, unloads
 * the texture and empties the slot. UnLoadAll resets all counts and detaches textures but keeps
 * the slots. CheckAtlas strips textures from atlases that lobby sprites do not use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIAtlasManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; callers check it for null.
	/// </summary>
	public static UIAtlasManager Instance;
	/// <summary>
	/// An entry is null until its type is loaded, and again after its count returns to zero with a
	/// texture present.
	/// </summary>
	public UIAtlas[] uiAtlas;
	/// <summary>
	/// Scratch list of atlas names, used and cleared within one CheckAtlas pass.
	/// </summary>
	private List<string> _dicSprites = new List<string>();

	Dictionary<E_ATLAS_TYPE, int> _atlasRefCountTable = new Dictionary<E_ATLAS_TYPE, int>(); // 아틀라스 레퍼런스 테이블

	void Awake()
	{
		Instance = this;

		// Seeds a zero count for enum values 0 to 144. The increment and decrement use the
		// dictionary indexer, which needs the key to exist.
		for (int i = 0; i < 145; ++i) // 캐릭터 추가할때마다 한자리씩 추가해줘야함
		{
			_atlasRefCountTable.Add((E_ATLAS_TYPE)i, 0);
		}
	}
	void OnDestroy()
    {
        UnLoadAll();

		Instance = null;

		// Runs after UnLoadAll has detached textures, so Unity can free the assets that are no
		// longer referenced.
		Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Coroutine that waits in real time, ignoring timeScale, then acts only in the lobby scene. It
    /// detaches textures from loaded atlases that no sprite under LobbySceneUIManager uses, then
    /// asks AssetBundleManager to unload by each sprite's object name. Reference counts are not
    /// changed.
    /// </summary>
    public IEnumerator CheckAtlas(float time)
	{
		yield return new WaitForSecondsRealtime(time);
		if (MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY )
		{
			int i = 0;
			UISprite[] sprites = GameObject.Find("LobbySceneUIManager").GetComponentsInChildren<UISprite>();
			for (i = 0; i < sprites.Length; i++)
			{
				if (sprites[i].atlas != null)
				{
                    _dicSprites.Add(sprites[i].atlas.name);
					
					Fun.FunDebug.Log("sprites [i].atlas.name :: " + sprites[i].atlas.name);
				}
			}

			for (i = 0; i < uiAtlas.Length; i++)
			{
				if (uiAtlas[i] != null && _dicSprites.Contains(uiAtlas[i].name) == false && uiAtlas[i].spriteMaterial != null )
				{
                    uiAtlas[i].spriteMaterial.mainTexture = null;
				}
			}
			_dicSprites.Clear();

			for (i = 0; i < sprites.Length; i++)
			{
                AssetBundleManager.GetClass().UnloadAssetBundle(sprites[i].name);
				sprites[i] = null;
			}
		}
		yield return null;
	}

    /// <summary>
    /// Each call adds one to the count, so it must be matched by one UnLoadUIAtlasMat. In local
    /// mode, paths come from the enum name: AtlasPrefab/&lt;type&gt;, AtlasMaterial/&lt;type&gt;_m
    /// and AtlasMat/&lt;type&gt;_t. The texture is loaded on every call, which restores atlases
    /// whose texture UnLoadAll detached.
    /// </summary>
    public void LoadUIAtlasMat( E_ATLAS_TYPE type , bool bLast = false )
    {
        IncreaseRefCount(type);

        if (MainGameManager.GetClass().m_bLocalResLoadMode)
        {
			if( uiAtlas[(int)type] == null )
			{
				 uiAtlas[(int)type] = Resources.Load("AtlasPrefab/"+type, typeof(UIAtlas )) as UIAtlas;
			}
			if( uiAtlas[(int)type].spriteMaterial == null )
			{
			 	uiAtlas[(int)type].spriteMaterial = Resources.Load("AtlasMaterial/" + type + "_m" ) as Material;
			}	
			 uiAtlas[(int)type].spriteMaterial.mainTexture = Resources.Load("AtlasMat/" + type.ToString() + "_t") as Texture;
        }
        else
        {
            if (uiAtlas[(int)type] == null)
            {
                uiAtlas[(int)type] = AssetBundleManager.GetClass().LoadUIAtlas("ngui_atals", type.ToString());
            }

            if (uiAtlas[(int)type].spriteMaterial == null)
            {
                AssetBundleManager.GetClass().LoadUIAtlasMat("ngui_atals", type.ToString() + "_m", ref uiAtlas[(int)type]);
            }

            uiAtlas[(int)type].spriteMaterial.mainTexture = AssetBundleManager.GetClass().LoadUIAtlasTex("ngui_atals", type.ToString() + "_t");
        }
	}

	/// <summary>
	/// Re-points every active scene UISprite whose atlas name equals a loaded slot's name to that
	/// slot's instance.
	/// </summary>
	public void LastmatLoading()
	{
		   UISprite[] sprites = GameObject.FindObjectsOfType<UISprite>();

			for( int i = 0; i < UIAtlasManager.Instance.uiAtlas.Length; i++)
			{
				for (int n = 0; n < sprites.Length; n++)
				{
					if (UIAtlasManager.Instance.uiAtlas [i] != null && sprites [n] != null && sprites [n].atlas !=  null && sprites [n].atlas.name.CompareTo(UIAtlasManager.Instance.uiAtlas [i].name)==0) 
					{
						sprites [n].atlas = UIAtlasManager.Instance.uiAtlas [i];
					}
				}
			}
	}

    /// <summary>
    /// Always uses the asset-bundle path, whatever m_bLocalResLoadMode says, then returns the
    /// shared slot instance through atlas.
    /// </summary>
    public void LoadUIAtlasMatCopy( E_ATLAS_TYPE type, ref UIAtlas atlas )
    {
        IncreaseRefCount(type);
        
        if (uiAtlas[(int)type] == null)
        {
            uiAtlas[(int)type] = AssetBundleManager.GetClass().LoadUIAtlas("ngui_atals", type.ToString());
        }

        if (uiAtlas[(int)type].spriteMaterial == null)
        {
            AssetBundleManager.GetClass().LoadUIAtlasMat("ngui_atals", type.ToString() + "_m", ref uiAtlas[(int)type]);
        }

        uiAtlas[(int)type].spriteMaterial.mainTexture = AssetBundleManager.GetClass().LoadUIAtlasTex("ngui_atals", type.ToString() + "_t");

        //******************************************//
        // 공통작업
        atlas = this.uiAtlas[(int)type];
    }

    public void LoadUIAtlasMatCopyString(string type, ref UIAtlas atlas)
    {
        // Enum.Parse throws for a name that is not a member. The string itself builds the resource
        // and bundle names, while the parsed value picks the slot and count.
        E_ATLAS_TYPE enAtlas = (E_ATLAS_TYPE)(int)(System.Enum.Parse(typeof(E_ATLAS_TYPE), type.ToString()));

        IncreaseRefCount(enAtlas);


        if (MainGameManager.GetClass().m_bLocalResLoadMode)
        {
            if (uiAtlas[(int)enAtlas] == null)
            {
                uiAtlas[(int)enAtlas] = Resources.Load("AtlasPrefab/" + type, typeof(UIAtlas)) as UIAtlas;
            }
            if (uiAtlas[(int)enAtlas].spriteMaterial == null)
            {
                uiAtlas[(int)enAtlas].spriteMaterial = Resources.Load("AtlasMaterial/" + type + "_m") as Material;
            }
            uiAtlas[(int)enAtlas].spriteMaterial.mainTexture = Resources.Load("AtlasMat/" + type.ToString() + "_t") as Texture;
        }
        else
        {
            if (uiAtlas[(int)enAtlas] == null)
            {
                uiAtlas[(int)enAtlas] = AssetBundleManager.GetClass().LoadUIAtlas("ngui_atals", type.ToString());
            }

            if (uiAtlas[(int)enAtlas].spriteMaterial == null)
            {
                AssetBundleManager.GetClass().LoadUIAtlasMat("ngui_atals", type.ToString() + "_m", ref uiAtlas[(int)enAtlas]);
            }

            uiAtlas[(int)enAtlas].spriteMaterial.mainTexture = AssetBundleManager.GetClass().LoadUIAtlasTex("ngui_atals", type.ToString() + "_t");
        }


        //******************************************//
        // 공통작업
      
        atlas = this.uiAtlas[(int)enAtlas];
    }



// UI 끌때는 해당 UI번호 넣고 call
    public void UnLoadUIAtlasMat( E_ATLAS_TYPE type )
	{
        // The count never goes below zero. The slot is released only when the count is zero and
        // the atlas still has a material with a texture. For example, two loads and one unload
        // leave a count of 1, so the atlas stays.
        int refCount = DecreaseRefCount(type);

        if (UIAtlasManager.Instance != null)
        {
            if (refCount < 1)
            {
                if (uiAtlas[(int)type] != null &&
                    uiAtlas[(int)type].spriteMaterial != null &&
                    uiAtlas[(int)type].spriteMaterial.mainTexture != null)
                {
                    Resources.UnloadAsset(uiAtlas[(int)type].spriteMaterial.mainTexture);
                    AssetBundleManager.GetClass().UnloadAssetBundle(uiAtlas[(int)type].spriteMaterial.mainTexture.name);
                    uiAtlas[(int)type].spriteMaterial.mainTexture = null;

                    // The slot is cleared only in this branch; an atlas whose texture is already
                    // null stays in its slot.
                    uiAtlas[(int)type] = null;
                   
                }
            }
        }
	}

	/// <summary>
	/// Always reads from Resources under LoadUI/, whatever m_bLocalResLoadMode says, and counts
	/// like the other loaders.
	/// </summary>
	public void LoadResourceAtlas(E_ATLAS_TYPE type )
	{
        IncreaseRefCount(type);

        if (uiAtlas[(int)type] == null)
        {
            uiAtlas[(int)type] = Resources.Load("LoadUI/" + type, typeof(UIAtlas)) as UIAtlas;
        }
        if (uiAtlas[(int)type].spriteMaterial == null)
        {
            uiAtlas[(int)type].spriteMaterial = Resources.Load("LoadUI/" + type + "_m") as Material;
        }
        uiAtlas[(int)type].spriteMaterial.mainTexture = Resources.Load("LoadUI/" + type.ToString() + "_t") as Texture;
	}

	/// <summary>
	/// Same as the enum overload, but parses the name first and returns the shared slot through
	/// atlas; the paths use the parsed enum name.
	/// </summary>
	public void LoadResourceAtlas(string type, ref UIAtlas atlas)
	{
		E_ATLAS_TYPE enAtlas = (E_ATLAS_TYPE)(int)(System.Enum.Parse(typeof(E_ATLAS_TYPE), type.ToString()));

        IncreaseRefCount(enAtlas);


		if (uiAtlas[(int)enAtlas] == null)
		{
			uiAtlas[(int)enAtlas] = Resources.Load("LoadUI/" + enAtlas, typeof(UIAtlas)) as UIAtlas;
		}

		if (uiAtlas[(int)enAtlas].spriteMaterial == null)
		{
			uiAtlas[(int)enAtlas].spriteMaterial = Resources.Load("LoadUI/" + enAtlas + "_m") as Material;
		}

		uiAtlas[(int)enAtlas].spriteMaterial.mainTexture = Resources.Load("LoadUI/" + enAtlas + "_t") as Texture;

		atlas = this.uiAtlas[(int)enAtlas];
	}

	public void UnLoadAllDelayed( float delay )
	{
		// Invoke finds UnLoadAll by its name after delay seconds.
		Invoke("UnLoadAll" , delay );
	}

	//  UI 모두 끌때에는 해당 매꼽 함수 call
	public void UnLoadAll()
	{
		// Counts drop to zero first. A later UnLoadUIAtlasMat then clamps at zero and releases any
		// slot whose texture was reloaded in the meantime.
		ResetRefCountTable();

		// ngui 텍스쳐 남아 있는것 해제
		for( int i = 0; i < this.uiAtlas.Length; i++)
		{
			if ( this.uiAtlas[i] != null && this.uiAtlas[i].spriteMaterial != null )
			{
                if (uiAtlas[i].spriteMaterial.mainTexture != null)
                {
                    // Only the texture is detached; the atlas and material stay in the slot, so
                    // the next load only reassigns the texture.
                    uiAtlas[i].spriteMaterial.mainTexture = null;
                }
			}
		}
	}

    void ResetRefCountTable()
    {
        _atlasRefCountTable.Clear();

        // Rebuilds a zero entry for every defined E_ATLAS_TYPE value.
        foreach (E_ATLAS_TYPE type in Enum.GetValues(typeof(E_ATLAS_TYPE)))
        {
            _atlasRefCountTable.Add(type, 0);
        }
    }

    /// <summary>
    /// Returns the new count.
    /// </summary>
    int IncreaseRefCount( E_ATLAS_TYPE type )
    {
        _atlasRefCountTable[type]++;

        return _atlasRefCountTable[type];
    }

    int DecreaseRefCount( E_ATLAS_TYPE type )
    {
        _atlasRefCountTable[type]--;

        if (_atlasRefCountTable[type] < 0)
        {
            _atlasRefCountTable[type] = 0;
        }

        return _atlasRefCountTable[type];
    }
}
