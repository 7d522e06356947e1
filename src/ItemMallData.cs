/// <summary>
/// Plain data for one shop slot; the numbered notes list the displayed fields, and labels 1 and 2
/// share one field here.
/// </summary>
public class ItemMallData
{
    //슬롯이 표현할 데이터
    //0. 창 타이틀 표시용
    private string slotTitle1;
    //1. 슬롯 라벨
    //2. 슬롯 서브 설명
    private string slotTitle2;
    //3. 슬롯 아이콘
    private string slotIconName;
    //4. 슬롯 배경
    private string slotIconBackgroundName;
    //5. 슬롯 화폐 아이콘(화폐가 0원이면 null로 표시)
    private string slotCurrencyIcon;
    //6. 슬롯 화폐 표시
    private string slotCurrencyLabel;
    //7. 슬롯 베스트 밸류 표시장치(돈 아낄 수 있는 슬롯은 이 부분이 true)
    private bool isBestValue;
    //8. 슬롯 item묶음 설명
    private string slotDescription;
    //9. 슬롯 아이템 숫자, DB개별 ID 체크
    private int slotId;

    public ItemMallData itemMallData;
    /// <summary>
    /// Stays -1 unless a caller sets a type.
    /// </summary>
    public int itemType = -1;//-1은 다른 데이터

    public ItemMallData()
    {
        // Self-reference, so itemMallData always points back to this same object.
        itemMallData = this;
    }

    public string SlotTitle1
    {
        get
        {
            return slotTitle1;
        }
        set
        {
            slotTitle1 = value;
        }
    }
    public string SlotTitle2
    {
        get
        {
            return slotTitle2;
        }
        set
        {
            slotTitle2 = value;
        }
    }
    public string SlotIconName
    {
        get
        {
            return slotIconName;
        }
        set
        {
            slotIconName = value;
        }
    }
    public string SlotIconBackgroundName
    {
        get
        {
            return slotIconBackgroundName;
        }
        set
        {
            slotIconBackgroundName = value;
        }
    }
    public string SlotCurrencyIcon
    {
        get
        {
            return slotCurrencyIcon;
        }
        set
        {
            slotCurrencyIcon = value;
        }
    }
    public string SlotCurrencyLabel
    {
        get
        {
            return slotCurrencyLabel;
        }
        set
        {
            slotCurrencyLabel = value;
        }
    }
    public bool IsBestValue
    {
        get
        {
            return isBestValue;
        }
        set
        {
            isBestValue = value;
        }
    }
    public string SlotDescription
    {
        get
        {
            return slotDescription;
        }
        set
        {
            slotDescription = value;
        }
    }
    public int SlotId
    {
        get
        {
            return slotId;
        }
        set
        {
            slotId = value;
        }
    }
}
