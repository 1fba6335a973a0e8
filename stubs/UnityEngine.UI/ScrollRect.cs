// Stands in for UnityEngine.UI.ScrollRect: content position, normalized position, dragging, inertia and onValueChanged; no elasticity.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	// Content is laid out as in Unity's scroll view template: anchored left for horizontal scrolling, top for vertical.
	// The scrollable length is the content's sizeDelta less this object's rect; along an axis where it is not
	// positive, the normalized position is kept as set and drags do not move it.
	public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;

		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		public Vector2 velocity { get; set; }

		Vector2 m_Normalized;
		Vector2 m_Reported;
		Vector2 m_PrevContent;
		bool m_Dragging;

		public Vector2 normalizedPosition
		{
			get
			{
				Vector2 l_Hidden = Hidden();
				Vector2 l_Position = m_Normalized;
				if (l_Hidden.x > 0f)
				{
					l_Position.x = -content.anchoredPosition.x / l_Hidden.x;
				}
				if (l_Hidden.y > 0f)
				{
					l_Position.y = 1f - content.anchoredPosition.y / l_Hidden.y;
				}
				return l_Position;
			}
			set
			{
				m_Normalized = value;
				Vector2 l_Hidden = Hidden();
				if (l_Hidden.x > 0f || l_Hidden.y > 0f)
				{
					Vector2 l_Content = content.anchoredPosition;
					if (l_Hidden.x > 0f)
					{
						l_Content.x = -value.x * l_Hidden.x;
					}
					if (l_Hidden.y > 0f)
					{
						l_Content.y = (1f - value.y) * l_Hidden.y;
					}
					content.anchoredPosition = l_Content;
				}
				Report();
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return normalizedPosition.x; }
			set
			{
				velocity = new Vector2(0f, velocity.y);
				normalizedPosition = new Vector2(value, normalizedPosition.y);
			}
		}

		public float verticalNormalizedPosition
		{
			get { return normalizedPosition.y; }
			set
			{
				velocity = new Vector2(velocity.x, 0f);
				normalizedPosition = new Vector2(normalizedPosition.x, value);
			}
		}

		public void StopMovement()
		{
			velocity = Vector2.zero;
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			m_Dragging = true;
			velocity = Vector2.zero;
		}

		public void OnDrag(PointerEventData eventData)
		{
			Move(eventData.delta);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			m_Dragging = false;
		}

		void LateUpdate()
		{
			float l_DeltaTime = Time.deltaTime;
			if (content == null || l_DeltaTime <= 0f)
			{
				return;
			}
			if (m_Dragging)
			{
				velocity = Vector2.Lerp(velocity, (content.anchoredPosition - m_PrevContent) / l_DeltaTime, l_DeltaTime * 10f);
			}
			else if (velocity != Vector2.zero)
			{
				// Unity's inertia: the default deceleration rate, stopping under 1 unit per second.
				velocity *= System.MathF.Pow(0.135f, l_DeltaTime);
				velocity = new Vector2(Mathf.Abs(velocity.x) < 1f ? 0f : velocity.x, Mathf.Abs(velocity.y) < 1f ? 0f : velocity.y);
				Move(velocity * l_DeltaTime);
			}
			m_PrevContent = content.anchoredPosition;
			// Also reports content moved by other scripts.
			Report();
		}

		// Moves the content along the scrollable axes, kept within its scrollable length.
		void Move(Vector2 i_Delta)
		{
			Vector2 l_Hidden = Hidden();
			if (l_Hidden.x <= 0f && l_Hidden.y <= 0f)
			{
				return;
			}
			Vector2 l_Content = content.anchoredPosition;
			if (horizontal && l_Hidden.x > 0f)
			{
				l_Content.x = Mathf.Clamp(l_Content.x + i_Delta.x, -l_Hidden.x, 0f);
			}
			if (vertical && l_Hidden.y > 0f)
			{
				l_Content.y = Mathf.Clamp(l_Content.y + i_Delta.y, 0f, l_Hidden.y);
			}
			content.anchoredPosition = l_Content;
			Report();
		}

		Vector2 Hidden()
		{
			RectTransform l_View = GetComponent<RectTransform>();
			if (content == null || l_View == null)
			{
				return Vector2.zero;
			}
			return content.sizeDelta - new Vector2(l_View.rect.width, l_View.rect.height);
		}

		void Report()
		{
			Vector2 l_Position = normalizedPosition;
			if (l_Position.x != m_Reported.x || l_Position.y != m_Reported.y)
			{
				m_Reported = l_Position;
				onValueChanged.Invoke(l_Position);
			}
		}
	}
}
