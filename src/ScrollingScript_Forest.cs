/*
 * Prepares the shared ScrollingScript for forest stages. The piece width comes from the sprite at
 * BackLayer[LayerIndex], and renderers is rebuilt from FirstLayer 0 to 4. Every Run then lets the
 * background wrap as the camera moves.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollingScript_Forest : ScrollingScript_Method
{
	public override void Init()
	{
		GameObject pGame = ScrollingScript.Instance.layer.BackLayer[ScrollingScript.Instance.LayerIndex];
		//value =  75.8 / 가로갯수
		ScrollingScript.Instance.value = pGame.GetComponent<SpriteRenderer>().size.x;
		// The order added here is only a starting order, since MoveBackground re-sorts renderers
		// by x after each move.
		ScrollingScript.Instance.renderers = new List<Renderer>();
		ScrollingScript.Instance.renderers.Add(ScrollingScript.Instance.layer.FirstLayer[0].GetComponent<Renderer>());
		ScrollingScript.Instance.renderers.Add(ScrollingScript.Instance.layer.FirstLayer[1].GetComponent<Renderer>());
		ScrollingScript.Instance.renderers.Add(ScrollingScript.Instance.layer.FirstLayer[2].GetComponent<Renderer>());
		ScrollingScript.Instance.renderers.Add(ScrollingScript.Instance.layer.FirstLayer[3].GetComponent<Renderer>());
		ScrollingScript.Instance.renderers.Add(ScrollingScript.Instance.layer.FirstLayer[4].GetComponent<Renderer>());
	}

	public override bool Run()
	{
		// Runs once per frame from ScrollingScript.Update.
		ScrollingScript.Instance.MoveBackground();
		return true;
	}
}
