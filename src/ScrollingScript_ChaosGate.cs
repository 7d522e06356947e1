/*
 * Prepares the shared ScrollingScript for chaos gate stages. The piece width comes from the sprite
 * at BackLayer[LayerIndex], and renderers is rebuilt from FirstLayer 0 to 4. Run moves nothing, so
 * the background stays where it was placed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollingScript_ChaosGate : ScrollingScript_Method
{
	public override void Init()
	{
		GameObject pGame = ScrollingScript.Instance.layer.BackLayer[ScrollingScript.Instance.LayerIndex];
		//value =  75.8 / 가로갯수
		ScrollingScript.Instance.value = pGame.GetComponent<SpriteRenderer>().size.x;
		// Replaces any earlier list, and it needs FirstLayer to hold at least five entries.
		ScrollingScript.Instance.renderers = new List<Renderer>();
		ScrollingScript.Instance.renderers.Add(ScrollingScript.Instance.layer.FirstLayer[0].GetComponent<Renderer>());
		ScrollingScript.Instance.renderers.Add(ScrollingScript.Instance.layer.FirstLayer[1].GetComponent<Renderer>());
		ScrollingScript.Instance.renderers.Add(ScrollingScript.Instance.layer.FirstLayer[2].GetComponent<Renderer>());
		ScrollingScript.Instance.renderers.Add(ScrollingScript.Instance.layer.FirstLayer[3].GetComponent<Renderer>());
		ScrollingScript.Instance.renderers.Add(ScrollingScript.Instance.layer.FirstLayer[4].GetComponent<Renderer>());
	}

	public override bool Run()
	{
		return true;
	}
}
