/*
 * Base attendance-event screen: Show maps the day buttons and stays hidden once today is already
 * checked in. A click on the current day plays the subclass animation and sends the check-in to
 * the server, whose reply goes to AfterServerFunction.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;

public abstract class AbstractAttendenceEventScreen : ActiveScreen
{
	public override void Show()
	{
		AttendenceEventDataHandler eventData = EventManager.Instance.GetEventData<AttendenceEventDataHandler>();
		// The day buttons are buttonsParent's children, one for each day of the event.
		this.attendenceObject = new GameObject[eventData.MaxCount];
		for (int i = 0; i < eventData.MaxCount; i++)
		{
			this.attendenceObject[i] = this.buttonsParent.GetChild(i).gameObject;
		}
		// Returning before base.Show leaves the screen unshown, but attendenceObject is already
		// filled for subclasses that go on after calling this.
		if (eventData.TodayAttendence)
		{
			return;
		}
		base.Show();
	}

	protected abstract void AttendenceAnimation();

	protected abstract void AfterServerFunction(JSONNode node);

	private void ButtonFocusAnimation()
	{
	}

	public void OnClickAttendenceButton(int day)
	{
		AttendenceEventDataHandler eventData = EventManager.Instance.GetEventData<AttendenceEventDataHandler>();
		if (eventData.TodayAttendence)
		{
			return;
		}
		// Only the button whose day equals MyCount counts; earlier or later days are ignored.
		if (eventData.MyCount != day)
		{
			return;
		}
		this.AttendenceAnimation();
		base.StartCoroutine(EventServerFunction.Execute(eventData.EventID, eventData.EventType, 0, new UnityAction<JSONNode>(this.AfterServerFunction), true));
	}

	[Space]
	[SerializeField]
	protected Transform buttonsParent;

	protected GameObject[] attendenceObject;

	[SerializeField]
	protected GameObject attendenceAnimation;
}
