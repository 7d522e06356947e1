/*
 * Loops a parallax background. Start picks a stage strategy that sets the piece width (value) and
 * fills renderers with the FirstLayer pieces, and Update runs that strategy every frame. When
 * MoveBackground sees the rightmost piece on screen, it moves the leftmost piece of every layer
 * one width past the rightmost one. When the leftmost piece is visible instead, the rightmost
 * piece moves one width before it. Each move re-sorts every list by local x and lines up the
 * animation children with the pieces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScrollingScript : MonoBehaviour
{
	private static ScrollingScript instance;
	/// <summary>
	/// Set only in Awake, with no lookup. Strategies read it in Init, which runs from Start after
	/// Awake.
	/// </summary>
	public static ScrollingScript Instance
	{
		get 
		{
			return instance;
		}
	}

	public ScrollingScript.LayerPosition layerPosition;
	public ScrollingScript.Layer layer;
	public List<Renderer> renderers;
	public int LayerIndex;
	/// <summary>
	/// Width of one background piece; the strategy's Init replaces this default of 20 with a sprite
	/// width.
	/// </summary>
	public float value = 20f;
	public ScrollingScript_Method m_pScrollingScript = null;

	public List<int> indexs = new List<int>();

	//스크립트 재생 부분
	private void Awake()
	{
		ScrollingScript.instance = this;
	}

	//value에 Foreground 이미지의 너비를 넣는다.
	//RenderList에 Forground 이미지를 넣는다.
	private void Start()
	{
		try
		{
			// The factory returns null for stages other than Forest and ChaosGate, so Init then
			// throws here and the catch throws again.
			m_pScrollingScript = ScrollingScript_Method.GetScrollingScriptType();
			m_pScrollingScript.Init();
		}
		catch (Exception e)
		{
			throw e;
		}
	}

	//moveBackground 함수를 실행한다.
	private void Update()
	{
		try
		{
			// Called every frame; with no strategy set this throws each time.
			m_pScrollingScript.Run();
		}
		catch (Exception e)
		{
			throw e;
		}
	}

	public void MoveBackground()
	{
		// Indexes 0 and Count - 1 are the leftmost and rightmost pieces because SortLayer keeps
		// the lists sorted by x. With pieces at 0, 20, 40, 60, 80 and value 20, seeing the piece
		// at 80 moves the piece at 0 to 100, and sorting gives 20 to 100.
		if (renderers[renderers.Count - 1].IsVisibleFrom(Camera.main))
		{
			SetPosition(0, renderers.Count - 1, true);
			SortLayer();
		}
		else if (renderers[0].IsVisibleFrom(Camera.main))
		{
			SetPosition(renderers.Count - 1, 0, false);
			SortLayer();
		}
	}

	/// <summary>
	/// Looks up six animation prefabs named after the current map. It then lines up the animation
	/// children for the first five entries of each layer.
	/// </summary>
	void Animation()
	{
		GameObject backAnimAssetbundle = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
			GameInformation.animationPrefabBundleUrl,
			GameInformation.animationPrefabBundleVersion,
			GameInformation.map + "_BackLayer");
		GameObject firstAnimAssetbundle = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
			GameInformation.animationPrefabBundleUrl,
			GameInformation.animationPrefabBundleVersion,
			GameInformation.map + "_FirstLayer");
		GameObject frontAnimAssetbundle = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
			GameInformation.animationPrefabBundleUrl,
			GameInformation.animationPrefabBundleVersion,
			GameInformation.map + "_FrontLayer");
		GameObject secondAnimAssetbundle = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
			GameInformation.animationPrefabBundleUrl,
			GameInformation.animationPrefabBundleVersion,
			GameInformation.map + "_SecondLayer");
		GameObject secondAnimBAssetbundle = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
			GameInformation.animationPrefabBundleUrl,
			GameInformation.animationPrefabBundleVersion,
			GameInformation.map + "_SecondLayerB");
		GameObject thirdAnimAssetbundle = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
			GameInformation.animationPrefabBundleUrl,
			GameInformation.animationPrefabBundleVersion,
			GameInformation.map + "_ThirdLayer");

		Vector3 temp = Vector3.zero;
		for (int i = 0; i < 5; i += 1)
		{
			SetAnimPosition(this.layer.BackLayer[i].transform, i);
			SetAnimPosition(this.layer.FirstLayer[i].transform, i);
			SetAnimPosition(this.layer.SecondLayer[i].transform, i);
			SetAnimPosition(this.layer.ThirdLayer[i].transform, i);
			SetAnimPosition(this.layer.FrontLayer[i].transform, i);
		}
	}

	/// <summary>
	/// Clones the prefab under parent at local origin with unit scale.
	/// </summary>
	void InstantiateAnimation(GameObject Anim, Transform parent)
	{
		GameObject animationObject = UnityEngine.Object.Instantiate<GameObject>(Anim);
		animationObject.transform.parent = parent;
		animationObject.transform.localPosition = UnityEngine.Vector3.zero;
		animationObject.transform.localScale = UnityEngine.Vector3.one;
	}

	//백그라운드를 정열한다.
	private void SortLayer()
	{
		// 이미지 X 절대좌표 15, -14, -42 로 배치및 정렬
		this.renderers.Sort(delegate (Renderer x1, Renderer x2)
		{
			if (x1.transform.localPosition.x < x2.transform.localPosition.x)
			{
				return -1;
			}
			return 1;
		});

		// 애니메이션 X 절대좌표 15, -14, -42 로 배치및 정렬
		this.layer.BackLayer.Sort(delegate (GameObject x1, GameObject x2)
		{
			if (x1.transform.localPosition.x < x2.transform.localPosition.x)
			{
				return -1;
			}
			return 1;
		});
		this.layer.FrontLayer.Sort(delegate (GameObject x1, GameObject x2)
		{
			if (x1.transform.localPosition.x < x2.transform.localPosition.x)
			{
				return -1;
			}
			return 1;
		});
		this.layer.FirstLayer.Sort(delegate (GameObject x1, GameObject x2)
		{
			if (x1.transform.localPosition.x < x2.transform.localPosition.x)
			{
				return -1;
			}
			return 1;
		});
		this.layer.SecondLayer.Sort(delegate (GameObject x1, GameObject x2)
		{
			if (x1.transform.localPosition.x < x2.transform.localPosition.x)
			{
				return -1;
			}
			return 1;
		});
		this.layer.ThirdLayer.Sort(delegate (GameObject x1, GameObject x2)
		{
			if (x1.transform.localPosition.x < x2.transform.localPosition.x)
			{
				return -1;
			}
			return 1;
		});
	}

	//배경의 위치를 조절합니다.
	private void SetPosition(int SetIndex, int refIndex, bool plus)
	{
		// A positive offset places the moved piece right of the reference piece, and a negative
		// one places it left.
		float offsetX = 0f;
		if (plus)
		{
			offsetX = this.value;
		}
		else
		{
			offsetX = -this.value;
		}

		// 포어그라운드 X 포지션
		this.layer.BackLayer[SetIndex].transform.localPosition = new Vector3(this.layer.BackLayer[refIndex].transform.localPosition.x + offsetX, this.layer.BackLayer[SetIndex].transform.localPosition.y, this.layer.BackLayer[SetIndex].transform.parent.transform.localPosition.z);
		this.layer.FirstLayer[SetIndex].transform.localPosition = new Vector3(this.layer.FirstLayer[refIndex].transform.localPosition.x + offsetX, this.layer.FirstLayer[SetIndex].transform.localPosition.y, this.layer.FirstLayer[refIndex].transform.localPosition.z);
		this.layer.SecondLayer[SetIndex].transform.localPosition = new Vector3(this.layer.SecondLayer[refIndex].transform.localPosition.x + offsetX, this.layer.SecondLayer[SetIndex].transform.localPosition.y, this.layer.SecondLayer[SetIndex].transform.parent.transform.localPosition.z);
		this.layer.ThirdLayer[SetIndex].transform.localPosition = new Vector3(this.layer.ThirdLayer[refIndex].transform.localPosition.x + offsetX, this.layer.ThirdLayer[SetIndex].transform.localPosition.y, this.layer.ThirdLayer[SetIndex].transform.parent.transform.localPosition.z);
		this.layer.FrontLayer[SetIndex].transform.localPosition = new Vector3(this.layer.FrontLayer[refIndex].transform.localPosition.x + offsetX, this.layer.FrontLayer[SetIndex].transform.localPosition.y, this.layer.FrontLayer[SetIndex].transform.parent.transform.localPosition.z);

		Vector3 temp = Vector3.zero;
		// SetIndex only chooses a parent here, so all five animation slots under each layer's
		// parent are lined up again.
		for (int i = 0; i < 5; i += 1)
		{
			SetAnimPosition(this.layer.BackLayer[SetIndex].transform, i);
			SetAnimPosition(this.layer.FirstLayer[SetIndex].transform, i);
			SetAnimPosition(this.layer.SecondLayer[SetIndex].transform, i);
			SetAnimPosition(this.layer.ThirdLayer[SetIndex].transform, i);
			SetAnimPosition(this.layer.FrontLayer[SetIndex].transform, i);
		}
	}

	/// <summary>
	/// Needs this hierarchy: the parent's child 0 holds the animation objects, and children 1 to 5
	/// are the pieces. The animation at index iCnt takes the x of sibling iCnt + 1 and keeps its y
	/// and z; for iCnt 2, animation 2 gets sibling 3's x. This uses sibling order, which sorting
	/// the lists does not change.
	/// </summary>
	private void SetAnimPosition(Transform tr, int iCnt)
	{
		Vector3 temp = tr.parent.GetChild(0).GetChild(iCnt).transform.localPosition;
		temp.x = tr.parent.GetChild(iCnt+1).transform.localPosition.x;
		tr.parent.GetChild(0).GetChild(iCnt).transform.localPosition = temp;
	}

	/// <summary>
	/// One list per depth. Back, First, Second, Third and Front are indexed by the same positions
	/// as renderers, so each needs at least as many entries as renderers and at least five for the
	/// animation loops.
	/// </summary>
	[Serializable]
	public struct Layer
	{
		public List<GameObject> BackLayer;

		public List<GameObject> FirstLayer;

		public List<GameObject> FrontLayer;

		public List<GameObject> SecondLayer;

		public List<GameObject> SecondLayerB;

		public List<GameObject> ThirdLayer;
	}

	/// <summary>
	/// Has no Serializable attribute, so Unity does not save or show its fields in the inspector.
	/// </summary>
	public struct LayerPosition
	{
		public GameObject backLayerPositionAnimation1;

		public GameObject backLayerPositionAnimation2;

		public GameObject firstLayerPositionAnimation1;

		public GameObject firstLayerPositionAnimation2;

		public GameObject frontLayerPositionAnimation1;

		public GameObject frontLayerPositionAnimation2;

		public GameObject secondLayerPositionAnimation1;

		public GameObject secondLayerPositionAnimation2;

		public GameObject secondLayerPositionAnimation1B;

		public GameObject secondLayerPositionAnimation2B;

		public GameObject thirdLayerPositionAnimation1;

		public GameObject thirdLayerPositionAnimation2;
	}
}
