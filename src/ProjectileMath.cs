using UnityEngine;

public static class ProjectileMath
{
	/// <summary>
	/// The launch velocity, under Physics.gravity, of a throw from i_From that peaks at the height
	/// i_Height (world y) and comes down on i_To.
	/// </summary>
	public static Vector3 GetVelocityFromHeight(Vector3 i_From, Vector3 i_To, float i_Height)
	{
		float l_Gravity = -Physics.gravity.y;
		float l_Rise = Mathf.Max(i_Height - i_From.y, 0f);
		float l_Fall = Mathf.Max(i_Height - i_To.y, 0f);
		float l_Up = System.MathF.Sqrt(2f * l_Gravity * l_Rise);
		float l_Time = (l_Up + System.MathF.Sqrt(2f * l_Gravity * l_Fall)) / l_Gravity;

		Vector3 l_Velocity = (i_To - i_From) / l_Time;
		l_Velocity.y = l_Up;
		return l_Velocity;
	}

	/// <summary>
	/// The same, less the velocity the body already has (an impulse to add).
	/// </summary>
	public static Vector3 GetVelocityFromHeight(Vector3 i_From, Vector3 i_To, float i_Height, Vector3 i_CurrentVelocity)
	{
		return GetVelocityFromHeight(i_From, i_To, i_Height) - i_CurrentVelocity;
	}
}
