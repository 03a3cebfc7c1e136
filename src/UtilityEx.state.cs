using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using the_nine_define;

/// <summary>
/// Helpers for objects, directions and curves, and for item names, grades and icons.
/// </summary>
public static partial class UtilityEx
{
	#region Object
	/// <summary>
	/// A copy sharing nothing with the original (protocol records and lists of them).
	/// </summary>
	public static object DeepCopy(object obj)
	{
		if (obj == null)
			return null;

		return ProtoBuf.Meta.RuntimeTypeModel.Default.DeepClone(obj);
	}

	/// <summary>
	/// The first object named strName below objParent, searched depth first; null when there is none.
	/// </summary>
	public static GameObject FindChildGameObjectByName(GameObject objParent, string strName)
	{
		if (objParent == null)
			return null;

		Transform parent = objParent.transform;
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == strName)
				return child.gameObject;

			GameObject objFound = FindChildGameObjectByName(child.gameObject, strName);
			if (objFound != null)
				return objFound;
		}

		return null;
	}

	/// <summary>
	/// How many distinct values the enum has; names sharing a value count once.
	/// </summary>
	public static int GetEnumFieldCount<T>()
	{
		return Enum.GetValues(typeof(T)).Cast<object>().Select(value => Convert.ToInt64(value)).Distinct().Count();
	}

	/// <summary>
	/// The path the asset loads by, below the Resources folder.
	/// </summary>
	public static string GetResourcePath(UnityEngine.Object obj)
	{
		if (obj == null)
			return string.Empty;

		return obj.name;
	}

	/// <summary>
	/// The asset's file name without folder or extension.
	/// </summary>
	public static string GetFileTitle(UnityEngine.Object obj)
	{
		if (obj == null)
			return string.Empty;

		return System.IO.Path.GetFileNameWithoutExtension(obj.name);
	}
	#endregion

	#region Math
	public static float GetDistance(Vector3 pos1, Vector3 pos2)
	{
		return Vector3.Distance(pos1, pos2);
	}

	/// <summary>
	/// Turns a direction read from the pad (degrees, 0 up the screen) into a world direction by
	/// adding the camera's yaw; the result is in 0..360.
	/// </summary>
	public static float GetDirectionAddCamDirection(float fDirection)
	{
		Camera cam = Camera.main;
		if (cam != null)
			fDirection += cam.transform.eulerAngles.y;

		fDirection %= 360.0f;
		if (fDirection < 0.0f)
			fDirection += 360.0f;

		return fDirection;
	}

	/// <summary>
	/// The point at fStep (0..1) on the curve from pos1 to pos3 drawn toward pos2.
	/// </summary>
	public static Vector3 GetVector3Bezier3Curve(Vector3 pos1, Vector3 pos2, Vector3 pos3, float fStep)
	{
		float fRest = 1.0f - fStep;
		return (fRest * fRest) * pos1 + (2.0f * fRest * fStep) * pos2 + (fStep * fStep) * pos3;
	}

	/// <summary>
	/// Splits a level counted over every rebirth into rebirths and level within the last one, with
	/// the level table's top level per rebirth: with 100, 250 gives 2 and 50, and 100 gives 0 and
	/// 100.
	/// </summary>
	public static void CalculateRebirthInfo(int nTotalLevel, out int nRebirthCount, out int nLevel)
	{
		int nMaxLevel = 0;
		foreach (int nTableLevel in GameDataManager.GetClass().m_dicDTCharacterExpInfo.Keys)
			nMaxLevel = Math.Max(nMaxLevel, nTableLevel);

		if (nMaxLevel <= 0 || nTotalLevel <= 0)
		{
			nRebirthCount = 0;
			nLevel = nTotalLevel;
			return;
		}

		nRebirthCount = (nTotalLevel - 1) / nMaxLevel;
		nLevel = nTotalLevel - nRebirthCount * nMaxLevel;
	}
	#endregion

	#region Item
	/// <summary>
	/// The colour tag that starts a grade's text; close it with "[-]".
	/// </summary>
	public static string GetItemGradeColorText(int nGrade)
	{
		switch ((E_ITEM_GRADE)nGrade)
		{
			case E_ITEM_GRADE.NORMAL: return "[FFFFFF]";
			case E_ITEM_GRADE.MAGIC: return "[76F765]";
			case E_ITEM_GRADE.RARE: return "[4FA8FF]";
			case E_ITEM_GRADE.UNIQ: return "[C86BFF]";
			case E_ITEM_GRADE.LEGEND: return "[FFB93B]";
			case E_ITEM_GRADE.MYTH: return "[FF4141]";
		}

		return "[D1B498]";
	}

	/// <summary>
	/// The name of an item of any kind from its table; empty when the kind or tid is unknown.
	/// </summary>
	public static string GetItemName(E_CATEGORY_TYPE categoryType, int nTid)
	{
		GameDataManager gameData = GameDataManager.GetClass();

		switch (categoryType)
		{
			case E_CATEGORY_TYPE.EQUIP:
			{
				DTEquipItemInfo info = gameData.GetDTEquipItemInfo(nTid);
				return info != null ? info.GetItemName() : string.Empty;
			}
			case E_CATEGORY_TYPE.CONSUMEITEM:
			{
				DTConsumeItemInfo info = gameData.GetDTConsumeItemInfo(nTid);
				return info != null ? info.GetItemName() : string.Empty;
			}
			case E_CATEGORY_TYPE.JEWEL:
			{
				DTJewelInfo info = gameData.GetDTJewelInfo(nTid);
				return info != null ? info.GetItemName() : string.Empty;
			}
			case E_CATEGORY_TYPE.SKILLBOOK:
			{
				DTSkillbookInfo info = gameData.GetDTSkillBookInfo(nTid);
				return info != null ? info.GetItemName() : string.Empty;
			}
			case E_CATEGORY_TYPE.GOLD:
			{
				DTMoneyInfo info = gameData.GetDTMoneyInfo(nTid);
				return info != null ? info.GetName() : string.Empty;
			}
			case E_CATEGORY_TYPE.BLESS:
			{
				DTTicketInfo info = gameData.GetDTTicketInfo(nTid);
				return info != null ? info.GetName() : string.Empty;
			}
			case E_CATEGORY_TYPE.RANDOM_BOX:
			{
				DTRandomItemInfo info = gameData.GetDTRandomItemInfo(nTid);
				return info != null ? info.GetItemName() : string.Empty;
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// The attribute icon of the common atlas; empty for no attribute.
	/// </summary>
	public static string GetAttrIconSpriteName(E_ATTRIBUTE_TYPE attributeType)
	{
		switch (attributeType)
		{
			case E_ATTRIBUTE_TYPE.FIRE:
				return "icon_attr_fire";
			case E_ATTRIBUTE_TYPE.WATER:
				return "icon_attr_water";
			case E_ATTRIBUTE_TYPE.THUNDER:
				return "icon_attr_thunder";
		}

		return string.Empty;
	}

	/// <summary>
	/// Shows a sprite of the atlas named by the resource table row nAtlasResTid. bAddRef loads the
	/// atlas through the atlas manager, counting one more user of it; without it an atlas already
	/// loaded is used as it is (for icons that change often), and only a missing one is loaded.
	/// </summary>
	public static void SetAtlasAndSpr(int nAtlasResTid, UISprite spr, string strSpriteName, bool bAddRef = true)
	{
		if (spr == null)
			return;

		DTResourcesInfo resInfo = GameDataManager.GetClass().GetDTResourcesInfo(nAtlasResTid);
		if (resInfo != null && UIAtlasManager.Instance != null &&
			Enum.IsDefined(typeof(E_ATLAS_TYPE), resInfo.StrFileName))
		{
			E_ATLAS_TYPE atlasType = (E_ATLAS_TYPE)Enum.Parse(typeof(E_ATLAS_TYPE), resInfo.StrFileName);
			UIAtlas atlas = null;

			if (bAddRef == false && (int)atlasType < UIAtlasManager.Instance.uiAtlas.Length)
				atlas = UIAtlasManager.Instance.uiAtlas[(int)atlasType];

			if (atlas == null)
				UIAtlasManager.Instance.LoadUIAtlasMatCopyString(resInfo.StrFileName, ref atlas);

			spr.atlas = atlas;
		}

		spr.spriteName = strSpriteName;
	}

	/// <summary>
	/// Tints the sprite with a table colour (red, green, blue, 0..255); alpha stays.
	/// </summary>
	public static void SetTextureColor(List<int> rgb, UISprite spr)
	{
		if (spr == null || rgb == null || rgb.Count < 3)
			return;

		spr.color = new Color(rgb[0] / 255.0f, rgb[1] / 255.0f, rgb[2] / 255.0f, spr.color.a);
	}
	#endregion
}
