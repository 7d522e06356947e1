using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Battle stats of one spawned companion. The spawner and the control events fill and change
/// them; damage code reads them.
/// </summary>
public class Pet_Info : MonoBehaviour
{
	public int petLevel;
	public int petStar;
	public int petAtkMin;
	public int petAtkMax;
	public int petDef;
	public float origPetHp;
	public float tempPetHp;

	public float Defence;
	public float Dodge;
	public float HitRate;
	public float CriticalRate;
	public float CriticalDamage;
	public float SkillDamage;
	public float DamageReflection;

	public bool isSummon;

	/// <summary>
	/// HP bar image; its parent is the bar that is shown and hidden.
	/// </summary>
	public GameObject foregroundHp;

	/// <summary>
	/// The stats as one comma separated string, sent to the other players' copies of this pet.
	/// </summary>
	public string GetStatString()
	{
		CultureInfo culture = CultureInfo.InvariantCulture;
		return string.Join(",", new string[]
		{
			petLevel.ToString(culture), petStar.ToString(culture), petAtkMin.ToString(culture), petAtkMax.ToString(culture), petDef.ToString(culture),
			origPetHp.ToString(culture), tempPetHp.ToString(culture), Defence.ToString(culture), Dodge.ToString(culture), HitRate.ToString(culture),
			CriticalRate.ToString(culture), CriticalDamage.ToString(culture), SkillDamage.ToString(culture), DamageReflection.ToString(culture)
		});
	}

	/// <summary>
	/// Takes over the stats written by GetStatString on the owner's side.
	/// </summary>
	public void SetStatString(string statString)
	{
		string[] stats = statString.Split(',');
		CultureInfo culture = CultureInfo.InvariantCulture;

		petLevel = int.Parse(stats[0], culture);
		petStar = int.Parse(stats[1], culture);
		petAtkMin = int.Parse(stats[2], culture);
		petAtkMax = int.Parse(stats[3], culture);
		petDef = int.Parse(stats[4], culture);
		origPetHp = float.Parse(stats[5], culture);
		tempPetHp = float.Parse(stats[6], culture);
		Defence = float.Parse(stats[7], culture);
		Dodge = float.Parse(stats[8], culture);
		HitRate = float.Parse(stats[9], culture);
		CriticalRate = float.Parse(stats[10], culture);
		CriticalDamage = float.Parse(stats[11], culture);
		SkillDamage = float.Parse(stats[12], culture);
		DamageReflection = float.Parse(stats[13], culture);
	}

	/// <summary>
	/// After the given seconds (2 by default), sets the HP bar fill and hides the bar.
	/// </summary>
	public IEnumerator SliderHpOff(float value, float seconds = 2f)
	{
		yield return new WaitForSeconds(seconds);

		if (foregroundHp == null)
		{
			yield break;
		}

		Image foregroundImage = foregroundHp.GetComponent<Image>();
		if (foregroundImage != null)
		{
			foregroundImage.fillAmount = value;
		}

		if (foregroundHp.transform.parent != null)
		{
			foregroundHp.transform.parent.gameObject.SetActive(false);
		}
	}
}
