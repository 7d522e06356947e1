using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;

// Token: 0x020003BE RID: 958
public abstract class AbstractAttendenceEventScreen : ActiveScreen
{
	// Token: 0x0600140F RID: 5135 RVA: 0x00037A18 File Offset: 0x00035E18
	public override void Show()
	{
		// Once today's check-in is done the screen stays hidden; overrides that run after
		// base.Show still execute.
		AttendenceEventDataHandler eventData = EventManager.Instance.GetEventData<AttendenceEventDataHandler>();
		// The day buttons are buttonsParent's children, one for each day of the event.
		this.attendenceObject = new GameObject[eventData.MaxCount];
		for (int i = 0; i < eventData.MaxCount; i++)
		{
			this.attendenceObject[i] = this.buttonsParent.GetChild(i).gameObject;
		}
		if (eventData.TodayAttendence)
		{
			return;
		}
		base.Show();
	}

	// Token: 0x06001410 RID: 5136
	protected abstract void AttendenceAnimation();

	// Token: 0x06001411 RID: 5137
	protected abstract void AfterServerFunction(JSONNode node);

	// Token: 0x06001412 RID: 5138 RVA: 0x000034BC File Offset: 0x000018BC
	private void ButtonFocusAnimation()
	{
	}

	// Token: 0x06001413 RID: 5139 RVA: 0x00037A40 File Offset: 0x00035E40
	public void OnClickAttendenceButton(int day)
	{
		AttendenceEventDataHandler eventData = EventManager.Instance.GetEventData<AttendenceEventDataHandler>();
		if (eventData.TodayAttendence)
		{
			return;
		}
		// Only the button whose day equals MyCount responds. MyCount counts check-ins already
		// made, so it names the next day on a 0-based button array.
		if (eventData.MyCount != day)
		{
			return;
		}
		this.AttendenceAnimation();
		// The animation starts before the request, so the server reply and the animation end can
		// arrive in either order.
		base.StartCoroutine(EventServerFunction.Execute(eventData.EventID, eventData.EventType, 0, new UnityAction<JSONNode>(this.AfterServerFunction), true));
	}

	// Token: 0x04001464 RID: 5220
	[Space]
	[SerializeField]
	protected Transform buttonsParent;

	// Token: 0x04001465 RID: 5221
	protected GameObject[] attendenceObject;

	// Token: 0x04001466 RID: 5222
	[SerializeField]
	protected GameObject attendenceAnimation;
}
