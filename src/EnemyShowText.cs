/*
 * Animates one pooled damage number: it grows and rises quickly, then drifts upward while fading,
 * then is cleared and hidden. The caller sets the text and colour first, then calls
 * DamagePlayAnim, which schedules each phase with Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyShowText : MonoBehaviour {
	[SerializeField]
	private EnemyShowText showText;

	public Image critBackground;
	[SerializeField]
	private Text damageCounter;
	[SerializeField]
	private Text critLabel;
	[SerializeField]
	private Text posionLabel;

	bool isCritical;
	bool isCriticalSpawn;
	float critTimer;
	float TextTimer;


	GameObject spawnerLayer1;
	GameObject spawnerLayer2;
	GameObject spawnerLayer3;

	int nFontsize;
	float fHeightSize;
	float fStartFont;
	float fAddFont;
	float fMinusHeight;

	public Text DamageCounter{
		get{ return damageCounter; }
	}

	void Start(){

		if (damageCounter.font == null) {
			damageCounter.font = AssetBundleLoader.Instance.GetAssetBundleFont (GameInformation.textBundleLocation,
				GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
		}
	}
		
	//damage if will get 50~90 size animation
	public void DamagePlayAnim(int maxSize , int nHeight){
		nFontsize = maxSize;
		// In the ForestBoss scene, the caller's size is replaced by a fixed 30 and the text is
		// scaled down to 0.6.
		if (GameInformation.SceneName == "ForestBoss") {
			transform.localScale = new Vector3 (0.6f, 0.6f, transform.localScale.z);
			nFontsize = 30;
		}
		fHeightSize = (float)nHeight;
		fStartFont = 10;
		fMinusHeight = 0.01f;
		// The font grows from 10 toward the peak in steps of a tenth of the gap; a peak of 50
		// gives steps of 4.
		fAddFont = (nFontsize - fStartFont) / 10;

		damageCounter.transform.localPosition = new Vector2 (0, 0);
		damageCounter.gameObject.SetActive (true);
		damageCounter.fontSize = 10;
		// The growth phase ticks every 0.02 s until 0.2 s. The fade phase then ticks every 0.07 s
		// until TextStop2 at 0.9 s.
		InvokeRepeating ("TextMoving", 0f, 0.02f);
		Invoke ("TextStop1", 0.2f);
		Invoke ("TextStop2", 0.9f);
	}

	void TextStop1(){
		CancelInvoke ("TextMoving");
		InvokeRepeating ("TextSlow", 0f, 0.07f);
	}

	void TextStop2(){
		CancelInvoke ("TextSlow");
		TextReset ();
		DamageDuration ();
	}

	void TextReset(){
		damageCounter.fontSize = 0;
		DamageCounter.color = Color.white;
		damageCounter.text = string.Empty;
	}

	void TextSlow(){
		damageCounter.transform.localPosition = new Vector2 (damageCounter.transform.localPosition.x, damageCounter.transform.localPosition.y + 3 * fHeightSize );
		fMinusHeight += fMinusHeight;
		// Alpha drops by 0.1 per tick, so about ten fade ticks take the text from full opacity to
		// near zero.
		damageCounter.color = new Color (damageCounter.color.r, damageCounter.color.g, damageCounter.color.b, damageCounter.color.a-0.1f);
	}

	void TextMoving(){
		fStartFont += fAddFont;
		damageCounter.fontSize = (int)fStartFont;
		// Each tick rises by (12 - fMinusHeight) times the height factor, and fMinusHeight doubles
		// from 0.01 each tick, so the climb slows.
		damageCounter.transform.localPosition = new Vector2 (damageCounter.transform.localPosition.x, damageCounter.transform.localPosition.y + (12 - fMinusHeight ) * fHeightSize );
		fMinusHeight += fMinusHeight;
	}

	void DamageDuration()
	{

		gameObject.SetActive (false);
		// Only in ForestBoss is the object added back to the boss generator's pool.
		if (GameInformation.SceneName == "ForestBoss") {
			BossGenerator.bossGenerator.damageTextAnimPool.Add (gameObject);
		} else if (GameInformation.SceneName == "Guild Wars2") {
			gameObject.SetActive(false);
		}
	}
		

	public void CritDamage(){
		DamageCounter.color = Color.yellow;
	}

	public void Poison(){
		DamageCounter.color = posionLabel.color;
	}

	public void NormalColor(){
		DamageCounter.color = Color.white;
	}

	public void GreenColor(){
		DamageCounter.color = Color.green;
	}
}
