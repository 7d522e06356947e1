/*
 * Runs one unit's behavior tree. Init wires the unit's UnitController into a search-then-move
 * sequence and creates the coroutine, so it must run before StartBT. StartBT and StopBT run or
 * pause that coroutine, which ticks the tree at each frame end.
 */
using System.Collections;
using UnityEngine;

public class BT_Normal : BT_base
{
	private IEnumerator behaviorProcess;

	private UnitController unitController;

	private Sequence root = new Sequence();

	private Selector selector = new Selector();

	private Sequence sequence = new Sequence();

	private MoveForTarget moveForTarget = new MoveForTarget();

	private SearchTarget searchTarget = new SearchTarget();

	public override void Init()
	{
		unitController = base.gameObject.GetComponent<UnitController>();
		unitController.Init();
		// The sequence keeps its children on a stack, so searchTarget runs before moveForTarget,
		// and moving happens only after a successful search.
		root.AddChild(sequence);
		sequence.AddChild(moveForTarget);
		sequence.AddChild(searchTarget);
		moveForTarget.unitController = unitController;
		searchTarget.unitController = unitController;
		behaviorProcess = BehaviorProcess();
	}

	public override void StartBT()
	{
		StartCoroutine(behaviorProcess);
	}

	public override void StopBT()
	{
		StopCoroutine(behaviorProcess);
	}

	public override IEnumerator BehaviorProcess()
	{
		// Ends for good on the first tick where the tree fails.
		while (root.Action())
		{
			Debug.Log("BT is Run");
			yield return new WaitForEndOfFrame();
		}
		Debug.Log("behavior process exit");
	}
}
