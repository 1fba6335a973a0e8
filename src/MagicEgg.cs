/*
 * Drives a two-stage fill effect on a material. StartFill picks the half or full stage by
 * comparing the given curve to m_FullCurve, then sets the duration, colour pair and fill mapping
 * and records a start time. While a curve is set, Update calls UpdateFill each frame. UpdateFill
 * turns elapsed wall-clock time into normalized time, evaluates the curve and writes the fill and
 * colour to the shader. It calls End once the time reaches the curve's last key, and End runs the
 * callbacks and clears the curve.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class MagicEgg : MonoBehaviour
{
	public Material m_EggMaterial;
	public AnimationCurve m_HalfCurve;
	[Tooltip("Time in seconds")]
	public float m_HalfDuration;
	public AnimationCurve m_FullCurve;
	[Tooltip("Time in seconds")]
	public float m_FullDuration;
	public GameObject m_FX;
	public SpriteRenderer m_Lock;

	public Color m_InitialColor;
	public Color m_HalfColor;
	public Color m_FinalColor;

	/// <summary>
	/// While non-null, a fill is running; End sets it back to null so Update stops calling
	/// UpdateFill.
	/// </summary>
	private AnimationCurve m_CurrentCurve;
	private float m_CurrentDuration;
	private delegate float CurrentConversionFunction(float i_Value);
	private CurrentConversionFunction ConversionFunction;
	/// <summary>
	/// Uses wall-clock DateTime rather than Unity time, so the fill ignores Time.timeScale and
	/// pauses.
	/// </summary>
	private System.DateTime m_FillTimer;
	private float m_TimeEnd;

	private Color m_StartColor;
	private Color m_GoalColor;

	public delegate void endCallback();
	public endCallback m_endCallbacks;


// Use this for initialization
void Start ()
	{
	
	}
	
	// Update is called once per frame
void Update ()
	{
		if (m_CurrentCurve != null)
		{
			UpdateFill();
		}
	}

	public void SetLock(bool i_Lock)
	{
		m_Lock.enabled = i_Lock;
	}

	public float ConvertHalf(float i_Value)
	{
		// The half stage maps curve output 0..1 onto fill 0..0.724, so ConvertHalf(1) gives 0.724.
		return 0.724f * i_Value;
	}
	public float ConvertFull(float i_Value)
	{
		// The full stage continues from there, with ConvertFull(0) giving 0.724 and ConvertFull(1)
		// giving 1.
		return i_Value * 0.276f + 0.724f;
	}

	/// <summary>
	/// Linear blend per channel that is not clamped, so times above 1 overshoot i_To; alpha is not
	/// carried and the result takes Color's default alpha.
	/// </summary>
	public Color ConvertColor(Color i_From, Color i_To, float i_CurrentTime)
	{
		float rDiff = i_To.r - i_From.r;
		float gDiff = i_To.g - i_From.g;
		float bDiff = i_To.b - i_From.b;
		float currentR = i_CurrentTime * rDiff + i_From.r;
		float currentG = i_CurrentTime * gDiff + i_From.g;
		float currentB = i_CurrentTime * bDiff + i_From.b;
		return new Color(currentR, currentG, currentB);
	}

	public void StartFill(AnimationCurve i_Curve)
	{
		m_CurrentCurve = i_Curve;
		m_CurrentDuration = m_HalfDuration;
		m_StartColor = m_InitialColor;
		m_GoalColor = m_HalfColor;
		ConversionFunction = ConvertHalf;
		string curve = "Half";
		// Only reference equality with m_FullCurve selects the full stage; any other curve runs
		// with the half-stage settings.
		if (m_CurrentCurve == m_FullCurve)
		{
			m_CurrentDuration = m_FullDuration;
			m_StartColor = m_HalfColor;
			m_GoalColor = m_FinalColor;
			ConversionFunction = ConvertFull;
			curve = "Full";
		}
		m_FillTimer = System.DateTime.Now;
		SetFill(m_CurrentCurve.Evaluate(0));
		// The end time is the last key's time in normalized units, so a curve whose last key is at
		// 1 finishes after exactly m_CurrentDuration seconds.
		m_TimeEnd = m_CurrentCurve.keys[m_CurrentCurve.length - 1].time;
		if (m_FX != null)
		{
			m_FX.GetComponent<Animator>().SetBool(curve, true);
		}
	}

	public void SetFill(float i_Value)
	{
		m_EggMaterial.SetFloat("_FillEnd", i_Value);
	}

	public void SetColor(Color i_Color)
	{
		m_EggMaterial.SetColor("_Color", i_Color);
	}

	public void UpdateFill()
	{
		long ticks = System.DateTime.Now.Ticks - m_FillTimer.Ticks;
		TimeSpan elapsedSpan = new TimeSpan(ticks);
		// Normalized time, for example 1 second elapsed with a 2-second duration gives 0.5.
		float time = (float)elapsedSpan.TotalSeconds / m_CurrentDuration;
		float value = ConversionFunction(m_CurrentCurve.Evaluate(time));
		Color calcColor = ConvertColor(m_StartColor, m_GoalColor, time);
		SetFill(value);
		SetColor(calcColor);
		if (time >= m_TimeEnd)
		{
			End();
		}
	}

	private void End()
	{
		// Callbacks run before the curve is cleared.
		if (m_endCallbacks != null)
		m_endCallbacks();
		m_CurrentCurve = null;
	}
}
