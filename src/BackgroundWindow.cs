/*
 * Keeps this window's object alive across scene loads.
 */
using UnityEngine;
using DRAVATRO_LayerWindow;

public class BackgroundWindow : Window {

	protected override void Awake()
	{
		base.Awake();

		Object.DontDestroyOnLoad(gameObject);
	}
}
