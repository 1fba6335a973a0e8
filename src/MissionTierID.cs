/// <summary>
/// Enum of mission tiers, with NONE at 0 and tiers numbered from 2.
/// </summary>
public class MissionTierID {
	public enum ID {
		NONE = 0, Tier_01 = 2, Tier_02 = 3, Tier_03 = 4,
	};
};
