/*
 * Turns a ScrollRect into a paged carousel. Setup spreads the content's children evenly over the
 * 0–1 normalized range, and the ScrollRect's value-changed event tracks the nearest page. Ending a
 * drag, tapping near an edge or calling SetPanel picks a target page that Update eases toward each
 * frame. Panel changes refresh optional dots and fire m_OnPanelChanged, content movement fires
 * m_OnMotion, and arrival fires m_OnRepositionComplete. SetComponents, which Awake calls, and
 * Setup must both run before paging works.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class ScrollRectHelper : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler {

    public delegate void Callback();
    public delegate void PanelCallback(int i_PreviousPanel, int i_CurrentPanel);
    public delegate void PositionCallback(Vector2 i_DeltaPos);

    // Events
    public Callback m_OnRepositionComplete;
    public PositionCallback m_OnMotion;
    public PanelCallback m_OnPanelChanged;

    #region sections
    [Header("SCROLL RECT")]
    public bool m_EnableAutoCenter = true;

    [Tooltip("Auto Center when the minimum velocity has been reached. (Set to 0 for instant auto center)")]
    public float m_MinVelocityThreshold;   // Auto Center when the min velocity has been reached. (Set to 0 for instant auto center)
    /// <summary>
    /// Minimum horizontal release speed for OnEndDrag to round toward the fling direction instead
    /// of to the nearest panel.
    /// </summary>
    public float m_RecenterVelocityThreshold = 100;
    public RectTransform m_Content;
    public float m_ScrollRepositionSpeed = 5;
    /// <summary>
    /// Fraction of the rect width at each edge that counts as a previous/next tap zone; 0.25 means
    /// the outer quarters.
    /// </summary>
    public float m_ClickPercentage = 0.25f;

    [Header("NEXT/PREVIOUS")]
    public bool m_EnableNextPrevious = false;	// Allow clicking on left/right to change to next/previous panel

    [Header("Sound")]
    [Enum( typeof(DRAVATRO_Audio.AudioID_Global) )]
    public string m_SlideSound;

    [Header("DOTS")]
    public bool m_EnableDots = false;
    public GameObject m_DotPrefab;
    public Transform m_DotsTransform;
    public Sprite m_SelectedDot;
    public Sprite m_UnselectedDot;
    #endregion

    Direction m_Direction;
    RectTransform m_ScrollRectTransform;
    bool m_HasBeenInitialized = false;
    bool m_StartReposition = false; // Whether to reposition or not (Lerp)
    bool m_HasBeenClicked = false;	// To ensure that no auto center happens when you clicked on the Next or Previous button

    /// <summary>
    /// -1 until Setup selects panel 0; SetCurrentPanel reports that first change as coming from
    /// panel 0.
    /// </summary>
    int m_CurrentPanel = -1;
    public int m_ItemCount = 0;	// Total panel/item count
    int m_PreviousPanel = 0;

    Vector2 m_DeltaPos;
    Vector2 m_PreviousPosition;

    float m_TargetScrollPosition = 0f;
    float m_GapPercentage = 0;	// Calculated based on total number of panel/item
    float m_CurrentVelocity = 0;

    // Spacing-based calculation
    float m_ItemWidth = 0;
    float m_TotalPadding = 0;
    float m_Spacing = 0;

    ScrollRect m_ScrollRect;

    // Dot related
    List<Image> m_DotsList = new List<Image>();
    GameObject m_CreatedDot;

    void Awake() {
        SetComponents();
    }

    void OnEnable() {
        m_TargetScrollPosition = 0;
        m_ScrollRect.velocity = Vector2.zero;
    }

    void Update() {
        // Reposition if required
        if (m_StartReposition) {
            // Depending on which direction, Lerp
            float targetPos;
            if (m_Direction == Direction.HORIZONTAL) {
                // Each frame covers a fixed fraction of the remaining gap (speed × deltaTime, e.g.
                // 5 × 0.016 = 8%), so the motion slows near the target and needs the tolerance
                // below to end.
                m_ScrollRect.horizontalNormalizedPosition = Mathf.Lerp(m_ScrollRect.horizontalNormalizedPosition, m_TargetScrollPosition, m_ScrollRepositionSpeed * Time.deltaTime);
                targetPos = m_ScrollRect.horizontalNormalizedPosition;
            }
            else {
                m_ScrollRect.verticalNormalizedPosition = Mathf.Lerp(m_ScrollRect.verticalNormalizedPosition, m_TargetScrollPosition, m_ScrollRepositionSpeed * Time.deltaTime);
                targetPos = m_ScrollRect.verticalNormalizedPosition;
            }

            if (Mathf.Abs(targetPos - m_TargetScrollPosition) <= 0.0001f) {
                // Arrival also clears m_HasBeenClicked so the next drag end can auto-center again.
                m_StartReposition = false;
                m_HasBeenClicked = false;

                // Invoke Callback
                if (m_OnRepositionComplete != null)
                    m_OnRepositionComplete();
            }
        }

        // Callback to notify the user that the panel has been scrolled
        m_DeltaPos.x = m_Content.anchoredPosition.x - m_PreviousPosition.x;
        m_DeltaPos.y = m_Content.anchoredPosition.y - m_PreviousPosition.y;
        if (m_DeltaPos.sqrMagnitude > 0 && m_OnMotion != null) {
            m_OnMotion(m_DeltaPos);
        }
        // Recorded after the check so the next frame measures only its own movement; SetPanel
        // resets this after an instant jump.
        m_PreviousPosition = m_Content.anchoredPosition;
    }

    void SetCurrentPanel(int i_Current) {
        m_PreviousPanel = m_CurrentPanel;
        m_CurrentPanel = i_Current;

        // Fire callback if there is one
        if (m_PreviousPanel != m_CurrentPanel && m_OnPanelChanged != null) {
            // Mathf.Clamp(p, 0, p) lifts only the initial -1 to 0: min is applied first, so -1
            // becomes 0, while any p ≥ 0 passes unchanged.
            m_OnPanelChanged(Mathf.Clamp(m_PreviousPanel, 0, m_PreviousPanel), m_CurrentPanel);
        }

        // Update Dots if there is any
        if (m_EnableDots) {
            for (int i = 0; i < m_DotsList.Count; i++) {
                // Dot index matches panel index, since Setup creates one dot per child in order.
                m_DotsList[i].sprite = (i == i_Current) ? m_SelectedDot : m_UnselectedDot;
            }
        }
    }

    // Change the indication of panel (for the buttons) while it's being scrolled around
    void UpdatePanel(Vector2 position) {
        // Called by onValueChanged with the normalized position; panel i owns x in (i·gap − gap/2,
        // i·gap + gap/2]. With 5 items the gap is 0.25, so x = 0.6 falls in (0.375, 0.625] and
        // selects panel 2. Only x is read, so vertical scrolling never changes the panel.
        for (int i = 0; i < m_ItemCount; i++) {
            if (position.x > (i * m_GapPercentage) - m_GapPercentage * 0.5f
                && position.x <= (i * m_GapPercentage) + m_GapPercentage * 0.5f
                && i != m_CurrentPanel) {
                SetCurrentPanel(i);
            }
        }
    }

    /// <summary>
    /// Instant mode jumps the ScrollRect and selects the panel now; otherwise only the target is
    /// set and Update eases there, with UpdatePanel switching the panel as each halfway point is
    /// crossed.
    /// </summary>
    void SetPanelPercentage(int i_Panel, bool i_Instant = false) {
        if (i_Instant) {
            if (m_Direction == Direction.HORIZONTAL) {
                m_ScrollRect.horizontalNormalizedPosition = i_Panel * m_GapPercentage;
            }
            else {
                m_ScrollRect.verticalNormalizedPosition = i_Panel * m_GapPercentage;
            }

            SetCurrentPanel(i_Panel);
        }
        else {
            m_StartReposition = true;
        }

        m_TargetScrollPosition = i_Panel * m_GapPercentage;
    }

    void ResetDelay() {
        m_ScrollRect.horizontalNormalizedPosition = 0;
        m_ScrollRect.verticalNormalizedPosition = 0;

        m_ScrollRect.velocity = Vector2.zero;
    }

    #region public functions
    public int CurrentPanel { get { return m_CurrentPanel; } }
    public ScrollRect ScrollRect { get { return m_ScrollRect; } }
    public RectTransform Content { get { return m_ScrollRect.content; } }
    public Vector2 DeltaPosition { get { return m_DeltaPos; } }

    public void Setup() {
        // Make sure we are already set
        if (!m_HasBeenInitialized) {
            SetComponents();
        }

        // Add listener whenever there is changed position
        m_ItemCount = m_Content.childCount;
        // Panels sit at evenly spaced normalized positions: with 5 children the gap is 1/4, so
        // panel 3 is at 0.75.
        m_GapPercentage = 1f / (m_ItemCount - 1);
        // Each call adds another listener and, with dots enabled, another set of dots.
        m_ScrollRect.onValueChanged.AddListener(UpdatePanel);

        // The content needs a HorizontalLayoutGroup here; its padding and spacing and the first
        // child's LayoutElement minWidth feed SetPosition's pixel math.
        HorizontalLayoutGroup layoutGroup = m_Content.GetComponent<HorizontalLayoutGroup>();
        m_TotalPadding = layoutGroup.padding.left + layoutGroup.padding.right;
        m_Spacing = layoutGroup.spacing;

        if (m_Content.childCount > 0) {
            m_ItemWidth = m_Content.GetChild(0).GetComponent<LayoutElement>().minWidth;

			// Initialize dots
			if (m_EnableDots) {
				for (int i = 0; i < m_ItemCount; i++) {
					m_CreatedDot = Instantiate<GameObject>(m_DotPrefab);
					m_CreatedDot.transform.SetParent(m_DotsTransform, false);
					m_DotsList.Add(m_CreatedDot.GetComponent<Image>());
				}
			}

			// Initialize Scroll Rect Position and Panel
			SetCurrentPanel(0);
			m_ScrollRect.horizontalNormalizedPosition = 0;
			m_ScrollRect.verticalNormalizedPosition = 0;
        }
    }

    public void SetPosition(int i_Panel, float i_Offset = 0) {
        // Pixel offset of the panel in the content, e.g. width 200, spacing 20, padding 40, panel
        // 3: 2·220 − 40 = 400, plus the offset, then clamped between 0 and the content's overhang
        // past the viewport.
        m_DeltaPos.x = (i_Panel - 1) * (m_ItemWidth + m_Spacing) - m_TotalPadding;
        m_DeltaPos.x += i_Offset;
        m_DeltaPos.x = Mathf.Clamp(m_DeltaPos.x, 0, m_Content.sizeDelta.x - m_ScrollRectTransform.sizeDelta.x);
        m_DeltaPos.y = m_Content.anchoredPosition.y;
        // Negated because moving content left reveals later panels; m_DeltaPos is reused as
        // scratch, and neither the current panel nor the target changes.
        m_Content.anchoredPosition = -m_DeltaPos;
    }

    public void SetPanel(int i_Panel, bool i_Instant = false) {
        if (i_Panel < 0 || i_Panel >= m_ItemCount) {
            return;
        }

        SetCurrentPanel(i_Panel);
        SetPanelPercentage(i_Panel, i_Instant);

        // After an instant jump the motion baseline moves too, so the next Update doesn't report
        // the jump through m_OnMotion.
        if (i_Instant) {
            m_PreviousPosition = m_Content.anchoredPosition;
        }
    }

    public void SetComponents() {
        m_HasBeenInitialized = true;

        m_ScrollRect = GetComponent<ScrollRect>();
        m_ScrollRectTransform = m_ScrollRect.GetComponent<RectTransform>();

        if (m_Content == null)
            m_Content = m_ScrollRect.content;

        m_Direction = (m_ScrollRect.horizontal) ? Direction.HORIZONTAL : Direction.VERTICAL;
        m_PreviousPosition = m_Content.anchoredPosition;
    }

    public void Reset(bool i_Instant = false) {
        if (i_Instant) {
            ResetDelay();
        }
        else {
            // Invoke looks the method up by its name string, so renaming ResetDelay breaks the
            // delayed path.
            Invoke("ResetDelay", 0.02f);
        }
    }

    public bool MinLimitReached() { return (m_CurrentPanel == 0); }
    public bool MaxLimitReached() { return (m_CurrentPanel == m_ItemCount - 1); }

    /// <summary>
    /// An eased move only sets the target, and the panel index then changes through UpdatePanel
    /// along the way; directMove writes the horizontal position at once and leaves the panel update
    /// to onValueChanged.
    /// </summary>
    public void GoToNext(bool directMove = false) {
        if (m_CurrentPanel < m_ItemCount - 1) {
            if (!directMove) {
                m_TargetScrollPosition = (m_CurrentPanel + 1) * m_GapPercentage;
                m_StartReposition = true;
            }
            else {
                m_ScrollRect.horizontalNormalizedPosition = (m_CurrentPanel + 1) * m_GapPercentage;
            }
        }
    }

    public void GoToPrevious(bool directMove = false) {
        if (m_CurrentPanel > 0) {
            if (!directMove) {
                m_TargetScrollPosition = (m_CurrentPanel - 1) * m_GapPercentage;
                m_StartReposition = true;
            }
            else {
                m_ScrollRect.horizontalNormalizedPosition = (m_CurrentPanel - 1) * m_GapPercentage;
            }
        }
    }

    #region event detection

    public void OnPointerClick(PointerEventData i_EventData) {
        if (m_EnableNextPrevious) {
            // A press that moved 10 pixels or less counts as a tap. Screen x is divided by the
            // rect width: with width 800 and 0.25, x ≤ 200 goes back and x ≥ 600 goes forward.
            if ((i_EventData.pressPosition - i_EventData.position).magnitude <= 10) {
                float clickPos = i_EventData.position.x / m_ScrollRectTransform.rect.width;

                if (clickPos <= m_ClickPercentage) {
                    // m_HasBeenClicked keeps OnEndDrag from replacing this move with its own
                    // recentering until the move finishes.
                    m_HasBeenClicked = true;
                    m_StartReposition = true;
                    GoToPrevious();
                }
                else if (clickPos >= 1 - m_ClickPercentage) {
                    m_HasBeenClicked = true;
                    m_StartReposition = true;
                    GoToNext();
                }
            }
        }
    }

    public void OnBeginDrag(PointerEventData i_EventData) {
        if (m_EnableAutoCenter) {
            // A move beyond 2 pixels hands control back to the finger by stopping any easing in
            // progress.
            if ((i_EventData.pressPosition - i_EventData.position).magnitude > 2) {
                m_StartReposition = false;
                m_HasBeenClicked = false;
            }
        }
    }

    public void OnEndDrag(PointerEventData i_EventData) {
        if (m_EnableAutoCenter && !m_HasBeenClicked) {
            int targetPanel = m_CurrentPanel;

            // Find target panel
            if (m_ScrollRect.velocity.x > m_RecenterVelocityThreshold) {
                Singleton<DRAVATRO_Audio.AudioManager>.Instance.Play( m_SlideSound, null );
                targetPanel = Mathf.Clamp(Mathf.FloorToInt(CurrentApproxPanel()), 0, m_ItemCount - 1);
            }
            else if (m_ScrollRect.velocity.x < -m_RecenterVelocityThreshold) {
                Singleton<DRAVATRO_Audio.AudioManager>.Instance.Play( m_SlideSound, null );
                targetPanel = Mathf.Clamp(Mathf.CeilToInt(CurrentApproxPanel()), 0, m_ItemCount - 1);
            }
            else {
                targetPanel = Mathf.Clamp(Mathf.RoundToInt(CurrentApproxPanel()), 0, m_ItemCount - 1);
            }

            // Now set the current panel to target panel
            if (targetPanel != m_CurrentPanel) {
                SetCurrentPanel(targetPanel);
            }

            // Eases to the current panel even when it is unchanged, so a short drag snaps back.
            SetPanelPercentage(m_CurrentPanel);
            m_StartReposition = true;
        }
    }

    float CurrentApproxPanel() {
        // Normalized x times (count − 1): with 5 items, 0.6 gives 2.4.
        float xVal = m_ScrollRect.horizontalNormalizedPosition;
        float panelInterval = 1f / (m_ItemCount - 1);
        return xVal / panelInterval;
    }

    #endregion

    public enum Direction {
        HORIZONTAL,
        VERTICAL
    };
    #endregion
}
