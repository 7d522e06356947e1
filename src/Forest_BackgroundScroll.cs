/*
 * Holds the forest background's layer objects, per-layer tuning values and sprite renderer arrays
 * for a stage-specific strategy to use. At Start it picks a strategy from the current stage type,
 * links itself to it and runs its Init. Tutorial and unknown stage types get no strategy, and
 * nothing is set up.
 */
using UnityEngine;
using System.Collections.Generic;

public class Forest_BackgroundScroll : MonoBehaviour
{
    static    public  Forest_BackgroundScroll forestBackgroundScroll = null;
    public	  GameObject backLayer;
	public	  GameObject secondLayer;
	public	  GameObject secondLayerB;
	public	  GameObject thirdLayer;
	public	  GameObject firstLayer;
    public    GameObject frontLayer;
    
	public	  float addedValueToBackLayer;
	public	  float addedValueToSecondLayer;
	public	  float addedValueToSecondLayerB;
	public	  float addedValueToThirdLayer;
	public	  float addedValueToFirstLayer;
    public    float addedValueToFrontLayer;

	public	  float backLayerSpeed;
	public	  float secondLayerSpeed;
	public	  float secondLayerSpeedB;
	public	  float thirdLayerSpeed;
	public	  float firstLayerSpeed;
    public float frontLayerSpeed;
    
	public	  float backLayerUpSpeed;
	public	  float secondLayerUpSpeed;
	public	  float secondLayerUpSpeedB;
	public	  float thirdLayerUpSpeed;
	public	  float firstLayerUpSpeed;
    public float frontLayerUpSpeed;

    private   bool isOrigPosDone;
	private	  bool isReadyToFollowCamera;

    /// <summary>
    /// Filled by the Forest and Boss strategies' Init and keyed by layer name; the Chaos Gate
    /// strategy does not fill it.
    /// </summary>
    public Dictionary<string, SpriteRenderer[]> layer;

    public SpriteRenderer[] BackLayer;
    public SpriteRenderer[] FrontLayer;
    public SpriteRenderer[] FirstLayer;
    public SpriteRenderer[] SecondLayer;
    public SpriteRenderer[] ThirdLayer;


    public GameObject GridBox;

    Forest_BackgroundScroll_Method m_pScroll_Method = null;

    private void Start()
    {
        m_pScroll_Method = Forest_BackgroundScroll_Method.GetBackgroundScrollType();
        if (m_pScroll_Method == null)
            return;
        // Link must come before Init, since Init reads the linked host.
        m_pScroll_Method.Link(this);
        m_pScroll_Method.Init();
    }
}
