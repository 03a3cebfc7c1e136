/// <summary>
/// Keeps one persistent component that downloads asset bundles by name, caches each loaded bundle
/// in a dictionary, and serves assets out of them until they are unloaded.
/// </summary>
public class AssetBundleManager: UnityEngine.MonoBehaviour {
    /// <summary>
    /// Set by Awake, cleared by OnDestroy, and filled lazily by GetClass, so a destroyed manager is
    /// found or rebuilt on the next GetClass call.
    /// </summary>
    private static AssetBundleManager s_instance = null;

    /// <summary>
    /// Completion callback for the base-bundle pass, held between LoadAssetBundleBase and
    /// CountBaseBundleLoad and cleared after it fires once.
    /// </summary>
    System.Action m_funcLoadBaseBundleComplete;
    /// <summary>
    /// Counts the base bundles that reported success; CountBaseBundleLoad compares it with eight,
    /// the number of bundles LoadAssetBundleBase requests.
    /// </summary>
    int m_nNowCountLoadeBaseBundleComplete = 0;

    [UnityEngine.HideInInspector]
    public System.Collections.Generic.Dictionary<string, AssetBundleNode> m_dicAssetBundle = new System.Collections.Generic.Dictionary<string, AssetBundleNode>();

    void OnDestroy() {
        s_instance = null;
    }

    public static AssetBundleManager GetClass() {
        if(s_instance == null) {
            // Reuses a manager already in the scene before creating a new one.
            s_instance = UnityEngine.Object.FindObjectOfType(typeof(AssetBundleManager)) as AssetBundleManager;
        }
        if(s_instance == null) {
            UnityEngine.GameObject strObject = new UnityEngine.GameObject("AssetBundleManager");
            // AddComponent runs Awake at once, which stores the new component in s_instance too.
            s_instance = strObject.AddComponent(typeof(AssetBundleManager)) as AssetBundleManager;
            // Keeps the cache alive across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(strObject);
        }
        return s_instance;
    }
    void Awake() 
    {
        s_instance = this;
    }

    /// <summary>
    /// Coroutine that ends without calling func when the bundle has no path info, the main download
    /// fails, or a dependency fails; callers that count func calls see nothing in those cases.
    /// </summary>
    public System.Collections.IEnumerator LoadAssetBundle(string strBundleName, bool bRemoveAll, bool bIgnoreRemove, System.Action func) {
        if(m_dicAssetBundle.ContainsKey(strBundleName) == false) {
            string strUrl = GatewayManager.GetClass().GetResUrl() + strBundleName;
            PathInfoEx pieInfo = GamePathManager.GetClass().FindPathInfo(strBundleName);
            if(pieInfo != null) {
                // The manifest hash is passed to LoadFromCacheOrDownload, so Unity takes a cached
                // copy with that hash before it downloads; the Unix time from GatewayManager is
                // appended directly to the URL.
                using(UnityEngine.WWW strWWW = UnityEngine.WWW.LoadFromCacheOrDownload(strUrl + GatewayManager.GetClass().GetUnixTime(), pieInfo.m_hash)) {
                    yield return strWWW;
                    if(strWWW.error == null) {
                        bool bDependencyFailed = false;
                        // Dependencies are resolved from the manifest only after the main bundle
                        // arrives, and each one is downloaded in turn, one per yield.
                        string[] arrDependencies = GamePathManager.GetClass().m_assetBundleManifest.GetAllDependencies(strBundleName);
                        for(int i = 0; i < arrDependencies.Length; ++i) {
                            if(m_dicAssetBundle.ContainsKey(arrDependencies[i]) == false) {
                                string strUrl2 = GatewayManager.GetClass().GetResUrl() + arrDependencies[i];
                                PathInfoEx pieInfo2 = GamePathManager.GetClass().FindPathInfo(arrDependencies[i]);
                                // A dependency with no path info is skipped without marking a
                                // failure, so the main bundle can still be stored without it.
                                if(pieInfo2 != null) {
                                    using(UnityEngine.WWW strWWW2 = UnityEngine.WWW.LoadFromCacheOrDownload(strUrl2 + GatewayManager.GetClass().GetUnixTime(), pieInfo2.m_hash)) {
                                        yield return strWWW2;
                                        if(strWWW2.error == null) {
                                            // A dependency loaded here takes the same bRemoveAll
                                            // and bIgnoreRemove flags as the bundle that needed
                                            // it. A dependency that fails to download keeps the
                                            // main bundle from being stored.
                                            AssetBundleNode abnAssetBundle2 = new AssetBundleNode(arrDependencies[i], bRemoveAll, bIgnoreRemove, strWWW2.assetBundle);
                                            m_dicAssetBundle[arrDependencies[i]] = abnAssetBundle2;
                                        }
                                        else {
                                            bDependencyFailed = true;
                                        }
                                    }
                                }
                            }
                        }

                        // Dependencies that loaded before the failure stay in the dictionary; only
                        // the main bundle is unloaded, and Unload(false) leaves any objects
                        // already taken from it alive.
                        if(bDependencyFailed == true) {
                            strWWW.assetBundle.Unload(false);
                        }
                        else {
                            AssetBundleNode abnAssetBundle = new AssetBundleNode(strBundleName, bRemoveAll, bIgnoreRemove, strWWW.assetBundle);
                            m_dicAssetBundle[strBundleName] = abnAssetBundle;
                            if(func != null) {
                                func();
                            }
                        }
                    }
                }
            }
        }
        else {
            // An already-cached bundle counts as success, so func runs at once without a download.
            if(func != null) {
                func();
            }
        }
    }

    public UnityEngine.Object LoadObj(string strBundleName, string strFileName) {
        UnityEngine.Object objObj = null;
        if(m_dicAssetBundle.ContainsKey(strBundleName) == true) {
            // Returns null both when the bundle is not loaded and when LoadAsset finds no asset of
            // that name.
            objObj = m_dicAssetBundle[strBundleName].m_assetBundle.LoadAsset(strFileName);
        }
        return objObj;
    }

    public void LoadObjOut(string strBundleName, string strFileName, out UnityEngine.Object objObj) {
        objObj = null;
        AssetBundleNode abn = null;
        m_dicAssetBundle.TryGetValue(strBundleName, out abn);
        if(abn != null) {
            objObj = abn.m_assetBundle.LoadAsset(strFileName);
        }
    }
    /// <summary>
    /// The as-cast yields null when the asset exists but is not an AnimationClip.
    /// </summary>
    public void LoadObjOut(string strBundleName, string strFileName, out UnityEngine.AnimationClip objObj) {
        objObj = null;
        AssetBundleNode abn = null;
        m_dicAssetBundle.TryGetValue(strBundleName, out abn);
        if(abn != null) {
            objObj = abn.m_assetBundle.LoadAsset(strFileName) as UnityEngine.AnimationClip;
        }
    }
    /// <summary>
    /// Same lookup as the string overload, with the bundle and file names taken from resInfo.
    /// </summary>
    public void LoadObjOut(ref DTResourcesInfo resInfo, out UnityEngine.Object objObj) {
        objObj = null;
        AssetBundleNode abn = null;
        m_dicAssetBundle.TryGetValue(resInfo.StrAsserBundlName, out abn);
        if(abn != null) {
            objObj = abn.m_assetBundle.LoadAsset(resInfo.StrFileName);
        }
    }
    public UIAtlas LoadUIAtlas(string strBundleName, string strFileName) {
        UIAtlas uiAtlas = null;
        if(m_dicAssetBundle.ContainsKey(strBundleName) == true) {
            // Loads the asset as a GameObject and reads its UIAtlas component, so the named
            // GameObject must exist in the bundle.
            uiAtlas = ((UnityEngine.GameObject)m_dicAssetBundle[strBundleName].m_assetBundle.LoadAsset(strFileName, typeof(UnityEngine.GameObject))).GetComponent<UIAtlas>();
        }
        return uiAtlas;
    }
    public void LoadUIAtlasMat(string strBundleName, string strFileName, ref UIAtlas atlas) {
        if(m_dicAssetBundle.ContainsKey(strBundleName) == true) {
            // When the bundle is loaded but holds no Material of that name, the as-cast writes
            // null into spriteMaterial; when the bundle is absent the atlas is left unchanged.
            atlas.spriteMaterial = m_dicAssetBundle[strBundleName].m_assetBundle.LoadAsset(strFileName, typeof(UnityEngine.Material)) as UnityEngine.Material;
        }
    }
    public UnityEngine.Texture LoadUIAtlasTex(string strBundleName, string strFileName) {
        UnityEngine.Texture textureTexture = null;
        if(m_dicAssetBundle.ContainsKey(strBundleName) == true) {
            textureTexture = m_dicAssetBundle[strBundleName].m_assetBundle.LoadAsset<UnityEngine.Texture>(strFileName);
        }
        return textureTexture;
    }
    /// <summary>
    /// LoadAsset is synchronous, so func gets the text during the first step of the coroutine; the
    /// yields only add one frame, or two when the asset is missing.
    /// </summary>
    public System.Collections.IEnumerator LoadObjForTextAsync(string strBundleName, string strFileName, DeleFuncObject func) {
        if(m_dicAssetBundle.ContainsKey(strBundleName) == true) {
            UnityEngine.TextAsset obj = m_dicAssetBundle[strBundleName].m_assetBundle.LoadAsset(strFileName, typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;
            if(obj != null) {
                if(func != null) {
                    // The callback receives the asset's text string, not the TextAsset itself.
                    func(obj.text);
                }
            }
            else {
                yield return null;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Works like LoadObjForTextAsync but hands the loaded Object itself to func.
    /// </summary>
    public System.Collections.IEnumerator LoadObjForObjAsync(string strBundleName, string strFileName, DeleFuncObject func) {
        if(m_dicAssetBundle.ContainsKey(strBundleName) == true) {
            UnityEngine.Object obj = m_dicAssetBundle[strBundleName].m_assetBundle.LoadAsset(strFileName, typeof(UnityEngine.Object));
            if(obj != null) {
                if(func != null) {
                    func(obj);
                }
            }
            else {
                yield return null;
            }
        }
        yield return null;
    }

    public UnityEngine.Object LoadObjCheckLocal(DTResourcesInfo info) {
        UnityEngine.Object objObj = null;
        // In test mode nothing is loaded from bundles, and in local resource mode the result stays
        // null, so callers must fetch the asset some other way.
        if(MainGameManager.GetClass().m_bTestMode == true) {
            return null;
        }
        if(MainGameManager.GetClass().m_bLocalResLoadMode == false) {
            if(m_dicAssetBundle.ContainsKey(info.StrAsserBundlName) == true) {
                objObj = m_dicAssetBundle[info.StrAsserBundlName].m_assetBundle.LoadAsset(info.StrFileName, typeof(UnityEngine.Object));
            }
        }
        return objObj;
    }
    /// <summary>
    /// Looks up the bundle regardless of test or local mode, unlike LoadObjCheckLocal.
    /// </summary>
    public void LoadObjCheckLocalOut(ref DTResourcesInfo info, out UnityEngine.Object obj) {
        obj = null;

        AssetBundleNode abn;
        m_dicAssetBundle.TryGetValue(info.StrAsserBundlName, out abn);
        if(abn != null) {
            obj = abn.m_assetBundle.LoadAsset(info.StrFileName, typeof(UnityEngine.Object));
        }
    }
    public void UnloadAssetBundle(string strBundleName) {
        if(m_dicAssetBundle.ContainsKey(strBundleName) == true) {
            // The node decides whether it may be released; only then is the bundle unloaded with
            // false, keeping already-loaded objects, and the entry dropped.
            if(m_dicAssetBundle[strBundleName].UnloadAssetBundle() == true) {
                m_dicAssetBundle[strBundleName].m_assetBundle.Unload(false);
                m_dicAssetBundle.Remove(strBundleName);
            }
        }
    }
    public void UnloadAllAssetBundle() {
        System.Collections.Generic.List<string> vecRemove = new System.Collections.Generic.List<string>();
        // Keys are gathered first and removed in a second loop, because removing from a Dictionary
        // while enumerating it throws InvalidOperationException.
        foreach(System.Collections.Generic.KeyValuePair<string, AssetBundleNode> item in m_dicAssetBundle) {
            if(item.Value.UnloadAssetBundle() == true) {
                vecRemove.Add(item.Key);
            }
        }
        for(int i = 0; i < vecRemove.Count; ++i) {
            string strName = vecRemove[i];
            m_dicAssetBundle.Remove(strName);
        }
    }

    public void UnLoadMyAsset() {
        
        // Bundles with a main asset are unloaded here, and their entries are removed from the dictionary.
        System.Collections.Generic.List<string> vecRemove = new System.Collections.Generic.List<string>();
        foreach(System.Collections.Generic.KeyValuePair<string, AssetBundleNode> item in m_dicAssetBundle) {
            if(item.Value.m_assetBundle.mainAsset != null) {
                item.Value.m_assetBundle.Unload(false);
                vecRemove.Add(item.Key);
            }
        }
        for(int i = 0; i < vecRemove.Count; ++i) {
            m_dicAssetBundle.Remove(vecRemove[i]);
        }
    }

    public bool CheckLoadAssetBundle(string strBundleName) {
        // Local resource mode and test mode do not use bundles, so every name reports as
        // available.
        if(MainGameManager.GetClass().m_bLocalResLoadMode == true) {
            return true;
        }
        if(MainGameManager.GetClass().m_bTestMode == true) {
            return true;
        }
        if(m_dicAssetBundle.ContainsKey(strBundleName) == false) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Readiness requires the BGM and sound effect managers to have finished as well as all eight
    /// base bundles; in test mode the bundle checks pass but the sound checks still apply.
    /// </summary>
    public bool CheckLoadAssetBundleForBase() {
        if(MainGameManager.GetClass().m_bLocalResLoadMode == true) {
            return true;
        }
        if(SoundBGMManager.GetClass().m_bLoadComplete == false) {
            return false;
        }
        if(SoundFXManager.GetClass().m_bLoadComplete == false) {
            return false;
        }
        if(CheckLoadAssetBundle("ngui_atals") == false) {
            return false;
        }
        if(CheckLoadAssetBundle("monster_bundle") == false) {
            return false;
        }
        if(CheckLoadAssetBundle("charani_bundel") == false) {
            return false;
        }
        if(CheckLoadAssetBundle("chardata_bundle") == false) {
            return false;
        }
        if(CheckLoadAssetBundle("charequip_bundle") == false) {
            return false;
        }
        if(CheckLoadAssetBundle("portrait_bundle_texture") == false) {
            return false;
        }
        if(CheckLoadAssetBundle("loading_bundle_texture") == false) {
            return false;
        }
        if(CheckLoadAssetBundle("bg_chapter_bundle_texture") == false) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Starts a fresh pass by replacing the callback and zeroing the counter, so a pass begun
    /// before the previous one finished resets its count.
    /// </summary>
    public System.Collections.IEnumerator LoadAssetBundleBase(System.Action func) {
        m_funcLoadBaseBundleComplete = func;
        m_nNowCountLoadeBaseBundleComplete = 0;

        if(MainGameManager.GetClass().m_bLocalResLoadMode == false) {
            // Each bundle is marked as base only after its load coroutine finishes, and a bundle
            // whose load failed is left unmarked. The order here matches the checks in
            // CheckLoadAssetBundleForBase.
            yield return StartCoroutine(LoadAssetBundle("ngui_atals", false, true, CountBaseBundleLoad));
            MarkBaseAsset("ngui_atals");
            yield return StartCoroutine(LoadAssetBundle("monster_bundle", false, true, CountBaseBundleLoad));
            MarkBaseAsset("monster_bundle");
            yield return StartCoroutine(LoadAssetBundle("charani_bundel", false, true, CountBaseBundleLoad));
            MarkBaseAsset("charani_bundel");
            yield return StartCoroutine(LoadAssetBundle("chardata_bundle", false, true, CountBaseBundleLoad));
            MarkBaseAsset("chardata_bundle");
            yield return StartCoroutine(LoadAssetBundle("charequip_bundle", false, true, CountBaseBundleLoad));
            MarkBaseAsset("charequip_bundle");
            yield return StartCoroutine(LoadAssetBundle("portrait_bundle_texture", false, true, CountBaseBundleLoad));
            MarkBaseAsset("portrait_bundle_texture");
            yield return StartCoroutine(LoadAssetBundle("loading_bundle_texture", false, true, CountBaseBundleLoad));
            MarkBaseAsset("loading_bundle_texture");
            yield return StartCoroutine(LoadAssetBundle("bg_chapter_bundle_texture", false, true, CountBaseBundleLoad));
            MarkBaseAsset("bg_chapter_bundle_texture");
        }
        else if(m_funcLoadBaseBundleComplete != null) {
            m_funcLoadBaseBundleComplete();
        }
        yield return null;
    }

    /// <summary>
    /// A name that is not in the dictionary, for example after a failed load, is ignored.
    /// </summary>
    private void MarkBaseAsset(string strBundleName) {
        AssetBundleNode abn;
        if(m_dicAssetBundle.TryGetValue(strBundleName, out abn) == true) {
            abn.m_bBaseAsset = true;
        }
    }

    /// <summary>
    /// Example: six successful loads and two failures leave the count at six, so the callback is
    /// not run by this pass; all eight must report success or be cached.
    /// </summary>
    void CountBaseBundleLoad() {
        ++m_nNowCountLoadeBaseBundleComplete;
        if(m_nNowCountLoadeBaseBundleComplete >= 8) {
            // Resetting the count and clearing the callback make it fire only once per pass.
            m_nNowCountLoadeBaseBundleComplete = 0;

            if(m_funcLoadBaseBundleComplete != null) {
                m_funcLoadBaseBundleComplete();
                m_funcLoadBaseBundleComplete = null;
            }
        }
    }

    /// <summary>
    /// Callers should check CheckLoadAssetBundle first; both branches read through the indexer.
    /// </summary>
    public AssetBundleNode GetAssetBundleNode(string strBundleName) {
        if(m_dicAssetBundle.ContainsKey(strBundleName) == true) {
            return m_dicAssetBundle[strBundleName];
        }
        return m_dicAssetBundle[strBundleName];
    }
    public UnityEngine.TextAsset GetTextAsset(string strBundleName, string strFileName) {
        // The bundle must already be loaded, because the Dictionary indexer throws
        // KeyNotFoundException for an unknown name; a missing or non-text asset gives null.
        UnityEngine.TextAsset obj = m_dicAssetBundle[strBundleName].m_assetBundle.LoadAsset(strFileName, typeof(UnityEngine.TextAsset)) as UnityEngine.TextAsset;
        return obj;
    }
}
