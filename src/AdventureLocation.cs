/// <summary>
/// Indexes AdventureWindow.m_Indicators and names the keys "id_Adv_Location" + (value + 1) + "_Name".
/// </summary>
public enum AdventureLocation
{
	VillageOfBookEnd,
	JurassicTrek,
	Faerie,
	Forest,
	Mountains,
	Castle
}
