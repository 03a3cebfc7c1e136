/*
 * Fetches the banner list as JSON, parses it, makes sure each banner's image files exist on local
 * storage, and then calls the listener given to Init once. Init starts the download.
 * BannerJsonDownloadComplete then either finishes at once or starts the DownloadBannerImages
 * coroutine, which wipes the image folder, fetches the images one at a time and then finishes.
 * _bannerList is shared by the getters and the downloads, and it stays null until a parse
 * succeeds, so the getters return null before that.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public partial class BannerManager : Singleton<BannerManager>
{
    protected override void OnStart()
    {
        base.OnStart();

        SetDontDestroyOnLoad();
    }
    /// <summary>
    /// The listener is kept until CallInitFinish runs it; a second Init before that replaces it, so
    /// only the latest listener is called.
    /// </summary>
    public void Init(Action finishListener)
    {
        _finishListener = finishListener;
        NineJsonDataDownloader downloader = this.transform.GetOrAddComponent<NineJsonDataDownloader>();
        downloader.Download(NineJsonDataDownloader.eKeyType.Banner, BannerJsonDownloadComplete);
    }

    public List<NineBannerData> GetBannerData(NineBannerData.E_BANNER_TYPE bannerType)
    {
        // Returns the list held inside the banner list's type table, not a copy, so editing it
        // changes what later calls return; null when nothing is parsed yet or no banner has this
        // type.
        if (_bannerList != null)
        {
            return _bannerList.GetBannerListByType(bannerType);
        }
        return null;
    }

    public List<NineBannerData> GetBannerData(NineBannerData.E_BANNER_TYPE bannerType, int maxCount)
    {
        if (_bannerList != null)
        {
            List<NineBannerData> result = _bannerList.GetBannerListByType(bannerType);
            if (result != null)
            {
                // Example: with 5 event banners and maxCount 3, GetRange yields a new list of the
                // first 3; with 2 banners the shared list itself comes back. A negative maxCount
                // makes GetRange throw.
                if (result.Count <= maxCount)
                {
                    return result;
                }
                else
                {
                    return result.GetRange(0, maxCount);
                }
            }
        }
        return null;
    }

    public void GetBannerData(NineBannerData.E_BANNER_TYPE bannerType, int maxCount, out List<NineBannerData> dataList)
    {
        // Unlike the other overloads, the caller always gets a fresh copy holding every banner of
        // the type, or null.
        dataList = null;
        if (_bannerList != null)
        {
            List<NineBannerData> result = _bannerList.GetBannerListByType(bannerType);
            if (result != null)
                dataList = new List<NineBannerData>(result);
        }
    }

    public Texture2D GetBannerTexture(string textureName)
    {
        // Joins the folder name and file name with the platform separator and leaves resolving
        // that relative path to TextureUtility.
        return TextureUtility.LoadTexture(_bannerDataFolderName + Path.DirectorySeparatorChar + textureName);
    }

    void BannerJsonDownloadComplete(NineJsonDataDownloader.eDownLoadResult result, bool keyChanged, string value)
    {
        // A cached list with every image already on disk finishes at once; a missing file sends it
        // to the full image download.
        if (result == NineJsonDataDownloader.eDownLoadResult.Complete_Cached)
        {
            _bannerList = NineBannerList.ParseData(value);
            if (BannerImageValidatonCheck())
            {
                CallInitFinish();
            }
            else
            {
                StartCoroutine(DownloadBannerImages());
            }
        }
        else if (result == NineJsonDataDownloader.eDownLoadResult.Complete_Download)
        {
            _bannerList = NineBannerList.ParseData(value);

            // A changed key means the images on disk belong to an older list, so they are fetched
            // again even if the files exist.
            if (keyChanged)
            {
                StartCoroutine(DownloadBannerImages());
            }
            else if (BannerImageValidatonCheck())
            {
                CallInitFinish();
            }
            else
            {
                StartCoroutine(DownloadBannerImages());
            }
        }
        else if (result == NineJsonDataDownloader.eDownLoadResult.Failed)
        {
            // On failure _bannerList keeps its earlier value, null on first run, and the listener
            // still fires, so the getters then return null.
            CallInitFinish();
        }
    }

    IEnumerator DownloadBannerImages()
    {
        string bannerImageSaveDirectory = GetBannerImageLocalSaveDirectory();
        // Deleting the whole folder first drops images left from an older list.
        if (Directory.Exists(bannerImageSaveDirectory))
        {
            Directory.Delete(bannerImageSaveDirectory, true);
        }
        Directory.CreateDirectory(bannerImageSaveDirectory);

        foreach (NineBannerData bannerData in _bannerList.Banners)
        {
            // Only event banners are fetched, both of their files in sequence; yielding the nested
            // coroutine waits for each download to end before the next starts.
            if (bannerData.BannerType == NineBannerData.E_BANNER_TYPE.E_BANNER_EVENT)
            {
                yield return SaveBannerTexture(bannerData.FileName);
                yield return SaveBannerTexture(bannerData.FileName2);
            }
        }
        CallInitFinish();
    }

    IEnumerator SaveBannerTexture(string fileName)
    {
        // The key goes in the query string, so each new key gives a new URL for the same file.
        string dataUrl = GetBannerImageBaseUrl() + fileName + "?ver=" + _bannerList.Key;
        using (WWW dataWWW = new WWW(dataUrl))
        {
            yield return dataWWW;
            string imageLocalPath = GetBannerImageLocalSaveDirectory() + Path.DirectorySeparatorChar + fileName;

            // A failed request saves nothing and is not retried; the loop moves on to the next
            // file.
            if (string.IsNullOrEmpty(dataWWW.error))
            {
                TextureUtility.SaveTexture(imageLocalPath, dataWWW.texture);
            }
        }
        yield return null;
    }

    bool BannerImageValidatonCheck()
    {
        // Checks only FileName of every banner, whatever its type; FileName2 is not checked. An
        // empty list counts as valid.
        string imageDir = GetBannerImageLocalSaveDirectory();
        foreach (NineBannerData bannerData in _bannerList.Banners)
        {
            string filePath = imageDir + Path.DirectorySeparatorChar + bannerData.FileName;
            if (File.Exists(filePath) == false)
            {
                return false;
            }
        }
        return true;
    }

    NineBannerList _bannerList;
    Action _finishListener;

    string GetBannerImageBaseUrl()
    {
        return GatewayManager.GetClass().GetBaseUrl() + "Banner/";
    }

    string GetBannerImageLocalSaveDirectory()
    {
        return Path.Combine(Application.persistentDataPath, _bannerDataFolderName);
    }

    void CallInitFinish()
    {
        // Clearing the listener after the call makes it fire at most once per Init, even if
        // several paths reach here.
        if (_finishListener != null)
        {
            _finishListener();
            _finishListener = null;
        }
    }

    string _bannerDataFolderName = "BannerData";
}
