/*
 * Contract for behavior tree components: call Init first, then StartBT and StopBT drive
 * BehaviorProcess.
 */
using System.Collections;
using UnityEngine;

public abstract class BT_base : MonoBehaviour
{
	public abstract void Init();

	public abstract void StartBT();

	public abstract void StopBT();

	public abstract IEnumerator BehaviorProcess();
}
