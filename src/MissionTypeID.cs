/// <summary>
/// Enum of mission types, with NONE at 0 and types numbered from 2.
/// </summary>
public class MissionTypeID {
	public enum ID {
		NONE = 0, Type_01 = 2, Type_02 = 3,
	};
};
