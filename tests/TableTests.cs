/*
 * Loads the game's data tables from the Logo scene and reads known rows back through
 * GameDataManager's getters: the base set through StartLoadBaseDataTables and
 * m_bBaseDownloadComplete, the full set through StartLoadDataTables and m_bDownloadComplete.
 */
using Xunit;

public class TableTests
{
	[Fact]
	public void BaseTablesLoadAndReadBackThroughTheGameGetters()
	{
		Play.Start("Logo");
		GameDataManager data = GameDataManager.GetClass();
		// The base load starts only once the text table answers for 111.
		Play.Until(() => data.GetText(111) != "", 10);

		data.StartLoadBaseDataTables();
		Play.Until(() => data.m_bBaseDownloadComplete, 300);

		Assert.Equal("Cave Goblin", data.GetDTMonsterInfo(50001).GetName());
		Assert.Equal(201, data.GetDTMonsterInfo(50001).nMobResTid);

		DTEquipItemInfo sword = data.GetDTEquipItemInfo(10001);
		// The item row stores a text id, so its name is read through GetText.
		Assert.Equal("Training Sword", data.GetText(sword.nTidForName));
		Assert.Equal(100, sword.nAtk);
		Assert.Equal(10, sword.nMaxLv);
		Assert.Equal(the_nine_define.E_EQUIP_TYPE.WEAPON, sword.m_equipType);
	}
}

public class TableLookupTests
{
	static GameDataManager Loaded()
	{
		Play.Start("Logo");
		GameDataManager data = GameDataManager.GetClass();
		data.StartLoadDataTables();
		Play.Until(() => data.m_bDownloadComplete, 300);
		return data;
	}

	/// <summary>Groups that a parser keys by an encoded column are found by their plain id.</summary>
	[Fact]
	public void GroupsAreFoundByTheirPlainIds()
	{
		GameDataManager data = Loaded();

		Assert.Equal(1, data.GetChapterTidForStageTid(the_nine_define.E_CHAPTER_LEVEL.Normal, 101));
		Assert.NotEmpty(data.GetDTQuestListByGroup(1));
		Assert.NotNull(data.GetRaidBattleWaveAreaInfoList(90302));
		Assert.Single(data.GetDTNPCInfo(80001).m_nTownTids);
	}
}
