/*
 * Attendance screen that makes only the current day clickable and plays a Spine effect on it. It
 * shows a confirmation once both the effect has ended and the server has replied, whichever comes
 * last.
 */
using System;
using SimpleJSON;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class OpenAttendenceEventScreen : AbstractAttendenceEventScreen
{
	public override void Show()
	{
		base.Show();
		AttendenceEventDataHandler dataHandler = EventManager.Instance.GetEventData<AttendenceEventDataHandler>();
		// attendenceObject is indexed by MyCount and the listener passes MyCount too, so the base
		// check day == MyCount passes for this button.
		this.attendenceObject[dataHandler.MyCount].AddComponent<Button>().onClick.AddListener(delegate()
		{
			this.OnClickAttendenceButton(dataHandler.MyCount);
		});
		this.activeButton = this.attendenceObject[dataHandler.MyCount];
		// Clears the daily-rewards back hook that EventManager added, so backing out of daily
		// rewards does not open this screen again.
		DailyRewardsScreen.onBackAction = null;
	}

	protected override void AfterServerFunction(JSONNode node)
	{
		// If the effect already ended, the reply is shown at once; otherwise it is kept for
		// AnimationState_End.
		if (this.endAttendenceAnimation)
		{
			this.OpenMessage(node["Count"].AsInt);
			return;
		}
		this.data = node;
	}

	protected override void AttendenceAnimation()
	{
		SkeletonAnimation skeletonAnimation = this.attendenceAnimation.GetComponent<SkeletonAnimation>();
		this.attendenceAnimation.GetComponent<Transform>().position = this.activeButton.transform.position;
		this.attendenceAnimation.SetActive(true);
		skeletonAnimation.OneShotStart();
		skeletonAnimation.AnimationState.End += this.AnimationState_End;
	}

	private void AnimationState_End(TrackEntry trackEntry)
	{
		// The flag makes only the first End event count, and the message opens here only if the
		// reply came first.
		if (!this.endAttendenceAnimation)
		{
			this.endAttendenceAnimation = true;
			if (this.data != null)
			{
				this.OpenMessage(this.data["Count"].AsInt);
			}
		}
	}

	private void OpenMessage(int myCount)
	{
		DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1) as DynamicErrorScreen;
		AttendenceEventDataHandler eventData = EventManager.Instance.GetEventData<AttendenceEventDataHandler>();
		dynamicErrorScreen.InitializeMessage(myCount + "일차 출석 완료!\n보상은 메일함을 확인해 주세요.");
		dynamicErrorScreen.onOkayButtonClick = (UnityAction)Delegate.Combine(dynamicErrorScreen.onOkayButtonClick, new UnityAction(this.OnBack));
	}

	public override void OnBack()
	{
		DynamicErrorScreen activeScreen = UIScreenManager.Instance.GetActiveScreen<DynamicErrorScreen>();
		if (activeScreen != null)
		{
			activeScreen.onOkayButtonClick = (UnityAction)Delegate.Remove(activeScreen.onOkayButtonClick, new UnityAction(this.OnBack));
		}
		base.OnBack();
	}

	private bool endAttendenceAnimation;

	private JSONNode data;

	private GameObject activeButton;
}
