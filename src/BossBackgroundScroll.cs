/*
 * Shifts parallax background layers by fixed per-layer steps scaled by a caller's multiplier, so
 * deeper layers move farther than nearer ones. Vertical moves touch only the back, third and
 * second layers. Horizontal moves also shift the front layer, in the opposite direction. Each call
 * adds to the current local position, so offsets build up over calls, and an Up followed by a Down
 * with the same multiplier cancels out.
 */
using UnityEngine;

public class BossBackgroundScroll : MonoBehaviour {



	[SerializeField]
	private GameObject backLayer;
	[SerializeField]
	private GameObject thirdLayer;
	[SerializeField]
	private GameObject secondLayer;
	[SerializeField]
	private GameObject firstLayer;
	[SerializeField]
	private GameObject frontLayer;
	public float backValue;
	public float thirdValue;
	public float secondValue;
	public float firstValue;
	public float frontValue;

	/// <summary>
	/// Raises the back, third and second layers by 0.7, 0.55 and 0.4 units times multiplier; with
	/// multiplier 2 they rise 1.4, 1.1 and 0.8.
	/// </summary>
	public void BackgroundUpMove(float multiplier) {
		backLayer.transform.localPosition = new Vector3 (backLayer.transform.localPosition.x,
			backLayer.transform.localPosition.y + 0.7f*multiplier, backLayer.transform.localPosition.z);
		thirdLayer.transform.localPosition = new Vector3 (thirdLayer.transform.localPosition.x,
			thirdLayer.transform.localPosition.y+ 0.55f*multiplier, thirdLayer.transform.localPosition.z);
		secondLayer.transform.localPosition = new Vector3 (secondLayer.transform.localPosition.x,
			secondLayer.transform.localPosition.y+ 0.4f*multiplier, secondLayer.transform.localPosition.z);
    }
    

    /// <summary>
    /// Exact mirror of BackgroundUpMove; a negative multiplier makes either method move the other
    /// way.
    /// </summary>
    public void BackgroundDownMove(float multiplier) {
		backLayer.transform.localPosition = new Vector3 (backLayer.transform.localPosition.x,
			backLayer.transform.localPosition.y - 0.7f*multiplier, backLayer.transform.localPosition.z);
		thirdLayer.transform.localPosition = new Vector3 (thirdLayer.transform.localPosition.x,
			thirdLayer.transform.localPosition.y-0.55f*multiplier, thirdLayer.transform.localPosition.z);
		secondLayer.transform.localPosition = new Vector3 (secondLayer.transform.localPosition.x,
			secondLayer.transform.localPosition.y-0.4f*multiplier, secondLayer.transform.localPosition.z);
    }

    /// <summary>
    /// With multiplier 1, on x the back layer moves +0.4, the third +0.16 and the second +0.1.
    /// </summary>
    public void BackgroundRightMove(float multiplier) {
		backLayer.transform.localPosition = new Vector3 (backLayer.transform.localPosition.x + 0.4f*multiplier,
			backLayer.transform.localPosition.y, backLayer.transform.localPosition.z);
		thirdLayer.transform.localPosition = new Vector3 (thirdLayer.transform.localPosition.x + 0.16f*multiplier,
			thirdLayer.transform.localPosition.y, thirdLayer.transform.localPosition.z);
		secondLayer.transform.localPosition = new Vector3 (secondLayer.transform.localPosition.x + 0.1f*multiplier,
			secondLayer.transform.localPosition.y, secondLayer.transform.localPosition.z);
		// The front layer gets a negative step, so it slides against the other layers, -0.2 for
		// multiplier 1.
		frontLayer.transform.localPosition = new Vector3 (frontLayer.transform.localPosition.x + -0.2f*multiplier,
			frontLayer.transform.localPosition.y, frontLayer.transform.localPosition.z);
    }

    public void BackgroundLeftMove(float multiplier) {
		backLayer.transform.localPosition = new Vector3 (backLayer.transform.localPosition.x - 0.4f*multiplier,
			backLayer.transform.localPosition.y, backLayer.transform.localPosition.z);
		thirdLayer.transform.localPosition = new Vector3 (thirdLayer.transform.localPosition.x - 0.16f*multiplier,
			thirdLayer.transform.localPosition.y, thirdLayer.transform.localPosition.z);
		secondLayer.transform.localPosition = new Vector3 (secondLayer.transform.localPosition.x - 0.1f*multiplier,
			secondLayer.transform.localPosition.y, secondLayer.transform.localPosition.z);
		// Subtracting -0.2 adds 0.2, which keeps the front layer moving opposite to the others, as
		// in BackgroundRightMove.
		frontLayer.transform.localPosition = new Vector3 (frontLayer.transform.localPosition.x - -0.2f*multiplier,
			frontLayer.transform.localPosition.y, frontLayer.transform.localPosition.z);
    }
}
