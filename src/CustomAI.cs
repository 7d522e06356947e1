/*
 * Chains condition nodes that each run as a coroutine. A node whose condition holds starts the
 * next node and then runs its own action. A failing node restarts the previous node and runs that
 * node's action. The constructor links each node to the next one, and the static field records the
 * state of the node started most recently.
 */
using System;
using System.Collections;
using UnityEngine;

public class CustomAI
{
	private Func<bool> m_func;

	private Action m_action;

	public CustomAI m_PrevNode;

	private CustomAI m_NextNodes;

	private BehaviorState m_behaviorState;

	public static BehaviorState staticState;

	private WaitForEndOfFrame m_WaitForEndOfFrame;

	public BehaviorState m_BehaviorState => m_behaviorState;

	public CustomAI()
	{
	}

	public CustomAI(Func<bool> func, BehaviorState behaviorState, CustomAI node = null, Action action = null)
	{
		if (node != null)
		{
			m_NextNodes = node;
			m_NextNodes.m_PrevNode = this;
		}
		m_action = action;
		m_func = func;
		m_behaviorState = behaviorState;
	}

	public void Start()
	{
		staticState = m_behaviorState;
		CoroutineHandler.Instance.StartCoroutine(FuncEnumerator());
	}

	private IEnumerator FuncEnumerator()
	{
		yield return m_WaitForEndOfFrame;
		if (!m_func())
		{
			if (m_PrevNode != null)
			{
				// The restarted node waits in its coroutine before checking, so the previous
				// node's action below runs before that check.
				m_PrevNode.Start();
			}
			if (m_PrevNode != null && m_PrevNode.m_action != null)
			{
				m_PrevNode.m_action();
			}
		}
		else
		{
			if (m_NextNodes != null)
			{
				m_NextNodes.Start();
			}
			if (m_action != null)
			{
				m_action();
			}
		}
		yield return m_WaitForEndOfFrame;
	}
}
