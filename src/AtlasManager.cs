using com.welnora.module.atlas;
using LitJson;
using UnityEngine;

/// <summary>
/// Finds the atlas that holds a picture, and the picture's sprite name, from the ids of the
/// game's data: armies are "103_" and their id, army parts "icon_" and theirs, props their bare
/// id, commanders "102_" (GameDataController.getCommanderLogoName). Commander, skill and prop
/// skill atlases come from the atlas table (data/atlas/atlas, read on the first such lookup;
/// GameDataController.getAltasPathById).
/// </summary>
public static class AtlasManager
{
	/// <summary>
	/// Ids below 2000 are armies, up to 9100 army parts, above that props.
	/// </summary>
	public static UIAtlas getItemAtlas(int itemId)
	{
		if (itemId < 2000)
			return getArmyAtlas();
		if (itemId < 9101)
			return getElementAtlas(itemId);
		return getPropItemAtlas(itemId);
	}

	public static UIAtlas getAtlasById(AtlasType type, int id, string subType = null)
	{
		if (GameData.Instance.atlasDataModules.Count == 0)
			GameData.Instance.atlasDataModules = GameData.Instance.moduleFactory.createAltasDataModuleList(JsonMapper.ToObject(Resources.Load<TextAsset>("data/atlas/atlas").text));
		return load(GameData.Instance.controller.getAltasPathById(type, id, subType));
	}

	public static UIAtlas getArmyAtlas() { return load("atlas/ArmyAtlas"); }
	public static UIAtlas getPkArmyAtlas() { return load("atlas/PkArmyAtlas"); }
	public static UIAtlas getNPCArmyAtlas() { return load("atlas/NPCArmyAtlas"); }
	public static UIAtlas getElementAtlas(int elementId) { return load("atlas/ElementAtlas"); }
	public static UIAtlas getPropAtlas() { return load("atlas/PropAtlas"); }
	public static UIAtlas getPropItemAtlas(int propId) { return getPropAtlas(); }
	public static UIAtlas getCommanderTalentAtlas() { return load("atlas/CommanderTalentAtlas"); }

	public static string getArmySpriteName(int armyId) { return "103_" + armyId; }
	public static string getPkArmySpriteName(int armyId) { return "103_" + armyId; }
	public static string getPkArmyHeadSpriteName(int armyId) { return "103_" + armyId + "_1"; }
	public static string getElementIconName(int elementId) { return "icon_" + elementId; }
	public static string getPropItemName(int propId) { return propId.ToString(); }
	public static string getCommanderTalentIconName(int talentId) { return "talent_" + talentId; }
	public static string getCommanderSpeakIconName(int commanderId) { return GameData.Instance.controller.getCommanderLogoName("e", commanderId); }

	private static UIAtlas load(string path)
	{
		return Resources.Load<UIAtlas>(path);
	}
}
