/*
 * Holds the label, description text and icon that GuildGuide.Show fills for one buff.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffGuideSlot : MonoBehaviour {

	// 필요골드
	[SerializeField]public Text m_LevelLabel;

	// 설명글
	[SerializeField]public Text m_Explanation;

	// 아이콘
	[SerializeField]public Image m_IconImage;
}
