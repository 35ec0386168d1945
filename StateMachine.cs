/*
 * Holds an owner with a current state, a previous state and an optional global state. Each state
 * method receives the owner as an argument, so one state object can serve many owners. Update and
 * HandleMessage consult both the global and current states, and ChangeState keeps Exit and Enter
 * in order.
 */
using UnityEngine;
//状态基准类
public class StateMachine<T>
{
	// State Machine的所有者
	private T m_pOwner;

	// 当前状态
	private State<T> m_pCurrentState;

	// 前一个状态
	private State<T> m_pPreviousState;

	// 一个全局状态
	private State<T> m_pGlobalState;

	public StateMachine(T _owner)
    {
        m_pOwner = _owner ;
        m_pCurrentState = null ;
        m_pPreviousState = null ;
        m_pGlobalState = null ;
    }
	
	public void SetCurrentState(State<T> s)   {m_pCurrentState = s;}
	public void SetGlobalState(State<T> s)    {m_pGlobalState = s;}
	public void SetPreviousState(State<T> s)  {m_pPreviousState = s;}
	
	public State<T> GetCurrentState() { return m_pCurrentState;}
	public State<T> GetGlobalState()  { return m_pGlobalState;}
	public State<T> GetPreState() { return m_pPreviousState;}
	
	// 通过执行当前状态和全局状态来更新户状态机(每次时钟间隔的时候调用)
	public void Update()
	{
		// 如果存在全局状态，执行它
		if (m_pGlobalState != null) m_pGlobalState.Execute(m_pOwner);
		// 同样如果存在当前状态，执行它
        if (m_pCurrentState != null) m_pCurrentState.Execute(m_pOwner);
	}
	
	//状态机使用的信息传送方法
    public bool HandleMessage(Telegram telegram)
    {
        // The current state gets the telegram first; the global state sees it only when the
        // current state is null or returns false.
        if (m_pCurrentState != null && m_pCurrentState.OnMessage(m_pOwner, telegram))
        {
            return true;
        }

        if (m_pGlobalState != null && m_pGlobalState.OnMessage(m_pOwner, telegram))
        {
            return true;
        }

        return false;
    }




	// change to a new state
	public void InitState(State<T> newState)
	{
        // Unlike ChangeState, this does not call Exit on the replaced state, and it clears the
        // previous state.
        if (newState != null)
        {
            //设置当前状态
            m_pCurrentState = newState;
            //执行当前状态的enter方法
            m_pCurrentState.Enter(m_pOwner);
            //设置状态机的preState为空
            m_pPreviousState = null;
        }
        else
        {
            //设置当前状态为空
            m_pCurrentState = null;
            //设置状态机状态preState为空
            m_pPreviousState = null;
        }
	}

	/// <summary>
	/// Leaves no current state, so Update runs only the global state until a new state is set.
	/// </summary>
	public void ExitState()
	{
		//记录本次被改变的状态
		m_pPreviousState = m_pCurrentState;
		//首先执行current state的exit方法
		if (m_pCurrentState != null)
			m_pCurrentState.Exit(m_pOwner);
		//设置一个状态机上的null state
		m_pCurrentState = null;
	}
	
	//切换状态
    public void ChangeState(State<T> newState)
    {
        if (newState == null)
        {
            return;
        }

        // The old state's Exit runs before the new state's Enter. Passing in the current state
        // exits it and then re-enters it.
        m_pPreviousState = m_pCurrentState;

        if (m_pPreviousState != null)
        {
            m_pPreviousState.Exit(m_pOwner);
        }

        m_pCurrentState = newState;
        m_pCurrentState.Enter(m_pOwner);
    }
	
	// change state back to the previous state
	public void RevertToPreviousState()
	{
		// After one revert, the previous state is the one just left, so two reverts swap back.
		// With no previous state, ChangeState ignores the call.
		ChangeState(m_pPreviousState);
	}
	
	// 检查是否处于这个状态
	public bool IsInState(State<T> state)
	{
		if (state==m_pCurrentState) return true;
		return false;
	}
	// 检查是否处于这个状态
	public bool IsPreState(State<T> state)
	{
		if (m_pPreviousState==state) return true;
		return false;
	}
	
	
}
