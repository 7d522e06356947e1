/*
 * Notice popup that caps the auto-sized font of its message text at 20 when shown and closes on OK
 * with a tap sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMapNoticeScreen : ActiveScreen
{
    public override void Show()
    {
        base.Show();
        
        gameObject.transform.GetChild(0).GetChild(2).GetComponent<Text>().resizeTextMaxSize = 20;
    }

    public override void OnBack()
    {
        base.OnBack();
    }

    #region OnClickEvents
    public void OnOkButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        this.OnBack();
    }
    #endregion
}
