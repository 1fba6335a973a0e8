namespace DRAVATRO_LayerWindow
{
	public class SceneID
	{
		// Each value but None names a scene, Resources/Scenes/<name>.
		public enum ID
		{
			None = 0,
			Adventure,
			BreathTraining,
			ChooseCharacter,
			Fashion,
			FlightTraining,
			Gameplay,
			Navigation,
			RaftTraining,
			Shop,
		}
	}
}
