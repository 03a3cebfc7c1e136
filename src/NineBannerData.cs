/*
 * Holds banner data deserialized from JSON and groups the banners by type. ParseData trims and
 * deserializes the text, then MakeData fills the type table that GetBannerListByType reads,
 * returning the stored group list itself or null for a type with no banners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class NineBannerList
{
    public string Key;
    public List<NineBannerData> Banners = new List<NineBannerData>();

    public static NineBannerList ParseData(string jsonString)
    {
        // jsonString must not be null, since it is trimmed before parsing; the type table is
        // filled once, right after deserializing.
        NineBannerList result = JsonFx.Json.JsonReader.Deserialize<NineBannerList>(jsonString.Trim());
        result.MakeData();
        return result;
    }

    public List<NineBannerData> GetBannerListByType(NineBannerData.E_BANNER_TYPE bannerType)
    {
        if (_bannerGroupTable.ContainsKey(bannerType))
        {
            return _bannerGroupTable[bannerType];
        }
        return null;
    }

    void MakeData()
    {
        // Banners keep their JSON order within each type group, and a type's list is created by
        // its first banner.
        foreach (NineBannerData data in Banners)
        {
            NineBannerData.E_BANNER_TYPE type = data.BannerType;
            if (_bannerGroupTable.ContainsKey(type))
            {
                _bannerGroupTable[type].Add(data);
            }
            else
            {
                _bannerGroupTable.Add(type, new List<NineBannerData> { data });
            }
        }
    }

    Dictionary<NineBannerData.E_BANNER_TYPE, List<NineBannerData>> _bannerGroupTable = new Dictionary<NineBannerData.E_BANNER_TYPE, List<NineBannerData>>();
}

[System.Serializable]
public class NineBannerData
{
    public enum E_BANNER_TYPE : int
    {
        E_BANNER_NONE            = 0,
        E_BANNER_EVENT           = 1,
    }

    public string UUID;               // ServerTable primary key
    public E_BANNER_TYPE BannerType;
    public int UserAction;
    public string FileName;
    public string FileName2;
    public string Descripts;
}
