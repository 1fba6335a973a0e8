using UnityEngine;

/// <summary>
/// Data-only component carrying the tattoo texture; it has no behaviour of its own.
/// </summary>
public class FashionItemTattoo : MonoBehaviour
{
	// Set in Editor
    public Texture m_Texture = null;
}
