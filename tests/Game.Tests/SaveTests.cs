/*
 * Checks that what DragonManager and AdventureManager hold reads back after a Restart. A purchase,
 * an unlock, gems and XP are written without an explicit save call, while the generated adventures
 * go through SaveAllData. The adventures are also checked against the duration data and for
 * distinct locations.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The save: what the managers write on a state exit or an XP gain reads back after a restart.
/// </summary>
public class SaveTests : GameTest
{
	[Fact]
	public void DragonDataLoadsAndTheSaveReadsBackAfterARestart()
	{
		Boot();
		DragonManager l_Manager = DragonManager.Instance;
		Assert.Equal(7, l_Manager.DragonData.m_Dragons.Count);
		Assert.NotEmpty(l_Manager.FashionData.m_Fashions);
		Assert.NotEmpty(l_Manager.LandscapingData.m_Landscapings);

		l_Manager.BuyItem("Braebyrn_Head1");
		l_Manager.UnlockDragon(DragonID.Crumpets);
		l_Manager.AddGems(25);
		l_Manager.AddXP(10);

		Restart();
		l_Manager = DragonManager.Instance;
		// 75 is the starting 50 plus the 25 added.
		Assert.Equal(75, l_Manager.Gems);
		Assert.Equal(10, l_Manager.CurrentDragon.m_CurrentXP);
		Assert.True(l_Manager.IsItemBought("Braebyrn_Head1"));
		Assert.True(l_Manager.IsDragonUnlocked(DragonID.Crumpets));
		AssertNoErrors();
	}

	[Fact]
	public void AdventuresAreGeneratedFromTheDataAndKept()
	{
		Boot();
		var l_Adventures = AdventureManager.Instance.m_CurrentAdventures;
		Assert.InRange(l_Adventures.Count, 2, 4);
		long[] l_Durations = AdventureManager.Instance.Data.m_DurationDatas.Select(d => d.m_Duration).ToArray();
		Assert.All(l_Adventures, a => Assert.Contains(a.m_Data.m_Duration, l_Durations));
		Assert.Equal(l_Adventures.Count, l_Adventures.Select(a => a.m_Location).Distinct().Count());
		string l_Before = string.Join(",", l_Adventures.Select(a => a.m_Location + ":" + a.m_Type));

		SaveGameManager.Instance.SaveAllData();
		Restart();
		// The adventures read back in reverse order, so the list is reversed before the locations
		// and types are compared.
		Assert.Equal(l_Before, string.Join(",", AdventureManager.Instance.m_CurrentAdventures.AsEnumerable().Reverse().Select(a => a.m_Location + ":" + a.m_Type)));
		AssertNoErrors();
	}
}
