using UnityEngine;

/// <summary>
/// The dragon's request speech bubble, kept across scenes by RequestManager. It floats over the
/// dragon's head; its animator plays the in, out and success states.
/// </summary>
public class RequestBubble : MonoBehaviour
{
	public SpriteRenderer m_Icon;
	public Animator m_Animator;
	[AnimatorParameter("m_Animator")]
	public string m_In, m_Out, m_Success, m_OutSuccess;
	public Vector3 m_Offset = Vector3.up * 0.5f;

	void LateUpdate()
	{
		if (Dragon.Exists() && !Dragon.IsDestroyed())
		{
			transform.position = Dragon.Instance.m_HeadTransform.position + m_Offset;
		}
	}

	public void SetSprite(Sprite i_Sprite)
	{
		m_Icon.sprite = i_Sprite;
	}

	public void PlayIn()
	{
		m_Animator.SetTrigger(m_In);
	}

	public void PlayOut()
	{
		m_Animator.SetTrigger(m_Out);
	}

	public void PlaySuccess()
	{
		m_Animator.SetTrigger(m_Success);
	}

	public void PlayOutSuccess()
	{
		m_Animator.SetTrigger(m_OutSuccess);
	}

	/// <summary>
	/// The reward goes through the dragon's collectables: orbs around it in Nurture, banked XP
	/// otherwise.
	/// </summary>
	public void SpawnOrbs(int i_XP)
	{
		Singleton<DragonManager>.Instance.SpawnXP(i_XP);
	}
}
