/*
 * Slides an element to a target local position using a two-state machine. MoveTo stores the target
 * and enters the moving state. Each frame in that state steps the element toward the target. On
 * arrival it snaps to the target and returns to idle, and leaving the moving state fires the
 * move-end callbacks.
 */
using UnityEngine;
using DRAVATRO_StateMachine;

public class MenuSlider : MonoBehaviour
{
	private static int IDLE = (1 << 0);
	private static int MOVE = (1 << 1);

	public delegate void OnMoveEnd();
	
	private StateMachine m_SM;

	private Vector3 m_Target;

	public OnMoveEnd m_MoveEndCallbacks;
	
	// Use this for initialization
	void Awake () 
	{
		m_SM = new StateMachine();
		m_SM.AddState(IDLE);
		m_SM.AddCallback(IDLE, StateMachine.CallbackType.LOAD, OnIdleEnter);
	
		m_SM.AddState(MOVE);
		m_SM.AddCallback(MOVE, StateMachine.CallbackType.LOAD, OnMovingEnter);
		m_SM.AddCallback(MOVE, StateMachine.CallbackType.UPDATE, OnMovingUpdate);
		m_SM.AddCallback(MOVE, StateMachine.CallbackType.UNLOAD, OnMovingExit);
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_SM.OnUpdate();
	}

	public void MoveTo(Vector3 position)
	{
		m_Target = position;
		m_SM.SetState(MOVE);
	}

	private bool IsTargetReached()
	{
		// The target counts as reached within 10 units on both x and y; z is not checked.
		return (transform.localPosition.x <= m_Target.x + 10f && transform.localPosition.x >= m_Target.x - 10f &&
				transform.localPosition.y <= m_Target.y + 10f && transform.localPosition.y >= m_Target.y - 10f);
	}

	private void OnIdleEnter()
	{

	}

	private void OnMovingEnter()
	{

	}

	private void OnMovingUpdate()
	{
		// Moves at 2500 units per second; going through Vector2 drops z, so local z becomes zero.
		transform.localPosition = Vector2.MoveTowards(transform.localPosition, m_Target, Time.deltaTime * 2500f);

		if (IsTargetReached())
		{
			transform.localPosition = m_Target;

			m_SM.SetState(IDLE);
		}
	}

	private void OnMovingExit()
	{
		if (m_MoveEndCallbacks != null)
		{
			m_MoveEndCallbacks();
		}
	}
}
