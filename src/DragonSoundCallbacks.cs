/*
 * Defines three private parameterless methods, Footsteps, Wingflap and Smell, whose bodies are
 * empty.
 */
using UnityEngine;

public class DragonSoundCallbacks : MonoBehaviour
{
	private void Footsteps()
	{

	}

	private void Wingflap()
	{

	}

	private void Smell()
	{

	}
}
