/*
 * Controls a channel selection panel. Start hides the channel list, shows the current channel view
 * and starts the inherited InitChannel coroutine, whose callback shows the view again. OpenChannel
 * swaps the view for the list and slides the list up over 0.1 seconds. ResetButton puts the closed
 * layout back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Serializable holder for a single channel name.
/// </summary>
[Serializable]
class ChannelInfo
{
	public string ChannelName;
}

public class ChannelContainer : ChannelParent
{
	private static ChannelContainer instance;
	public static ChannelContainer Get
	{
		get
		{
			// Finds the component lazily if Get is used before Awake has stored it.
			if (instance == null)
				instance = FindObjectOfType<ChannelContainer>();
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public GameObject ChannelContainerObject;
	public GameObject CurrentChannelView;

	public void Start()
	{
		// init
		Init(true);

		CurrentChannelView.gameObject.SetActive(true);
		ChannelContainerObject.gameObject.SetActive(false);

		// 채널 데이터를 가져와서 채널정보를 초기화한다
		StartCoroutine(InitChannel(delegate
		{
			CurrentChannelView.gameObject.SetActive(true);
		}));
	}

	public void OpenChannel()
	{
		firetLoad = true;
		// The channel kept from the last pick becomes the one to connect to; a first opening makes its file, which a pick then writes.
		GetComponentInParent<CharSelChannelSelectScreen>().CheckForPreviousChannel();
		// Moving the list to its lower start point first makes every opening slide from the same
		// place.
		ChannelContainerObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-483f, -750f);
		ChannelContainerObject.gameObject.SetActive(true);
		CurrentChannelView.gameObject.SetActive(false);

		SoundManager.Instance.PlaySFX("ButtonTap");
		StartCoroutine(MovingAnim(0.1f));
	}

	public void ResetButton()
	{
		ChannelContainerObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-483f, -750f);
		CurrentChannelView.gameObject.SetActive(true);
		ChannelContainerObject.gameObject.SetActive(false);
	}

	IEnumerator MovingAnim(float AnimTimer)
	{
		float fTime = 0;

		// On the last pass fTime goes past AnimTimer, and Lerp clamps t at 1, so the list always
		// ends exactly at (-483, -309).
		while (fTime < AnimTimer)
		{
			fTime += Time.deltaTime;
			ChannelContainerObject.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(new Vector2(-483f, -750f), new Vector2(-483f, -309f), fTime / AnimTimer);
			yield return fTime;
		}
	}
}
