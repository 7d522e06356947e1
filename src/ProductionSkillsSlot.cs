/*
 * A UI skill slot that holds a state, an index and a serialized SkillsItem, plus Image and Text
 * references for a caller to fill. Start, Update and the click handler are empty, so the slot
 * stores data and reacts to nothing itself.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ProductionSkillsSlot : MonoBehaviour, IPointerClickHandler {

   public enum SlotState { EMPTY, FULL, SIZE }

   [SerializeField]
   private SlotState skillSlotState;
   [SerializeField]
   private int slotIndex;
   [SerializeField]
   private SkillsItem skillItemData;

   public  Image skillIconSprite;
   public  Text skillLevelLabel;
   public  Text skillRequiredLevelLabel;
   public  Text skillRequiredSPLabel;

   public SlotState SkillSlotState { 
      get { return skillSlotState; } 
      set { skillSlotState = value; } 
   }
   public int SlotIndex { 
      get { return slotIndex; } 
      set { slotIndex = value; }
   }

   /// <summary>
   /// There is no setter, so skillItemData is assigned only through the serialized field.
   /// </summary>
   public SkillsItem SkillItemData { 
      get { return skillItemData; } 
   }

	void Start () {		
	}

   void Update()
	{
	}

   void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	{
	}

}
