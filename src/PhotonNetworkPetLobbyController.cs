/*
 * Keeps a lobby pet in step across the network: the owning client sends its local position and
 * facing each tick, and remote copies store what they receive and ease toward it in FixedUpdate.
 * RPCs let the owner set the remote step size, play animations and attacks on a pet found by view
 * id, play sounds, and destroy the pet.
 */
using Spine;
using Spine.Unity;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PhotonNetworkPetLobbyController : Photon.MonoBehaviour
{
	private Vector3 realPosition;

	private string tempLayerName;

	private float movementspeed;

	private bool isRealPositionPassed;

	private void Start()
	{
	}

	private void Update()
	{
		if (GameInformation.SceneName == "Mine")
		{
			gameObject.SetActive(false);
		}
	}

	private void FixedUpdate()
	{
		// The first nonzero x received snaps a remote copy straight to the reported position,
		// once, so it doesn't slide in from where it spawned.
		if (!isRealPositionPassed && realPosition.x != 0f)
		{
			isRealPositionPassed = true;
			if (PhotonNetwork.connected && !GetComponent<PhotonView>().isMine && photonView.isOwnerActive)
			{
				base.transform.localPosition = new Vector3(0f, base.transform.localPosition.y, base.transform.localPosition.z);
				base.transform.localPosition = realPosition;
			}
		}
		if (!PhotonNetwork.connected || photonView.isMine || !photonView.isOwnerActive)
		{
			return;
		}
		Vector3 localPosition = base.transform.localPosition;
		// Within 0.4 of the target on x it steps at half speed, and within 0.1 it stops, so the
		// pet settles instead of jittering. For example, with target 5 and current 5.3 it moves
		// toward 5.2 by at most movementspeed/2.
		if (localPosition.x < realPosition.x + 0.4f && localPosition.x > realPosition.x - 0.4f)
		{
			if (localPosition.x < realPosition.x + 0.1f && localPosition.x > realPosition.x - 0.1f)
			{
				return;
			}
			if (localPosition.x > realPosition.x)
			{
				base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, new Vector3(base.transform.localPosition.x - 0.1f, realPosition.y, realPosition.z), movementspeed / 2f);
			}
			else
			{
				base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, new Vector3(base.transform.localPosition.x + 0.1f, realPosition.y, realPosition.z), movementspeed / 2f);
			}
		}
		else
		{
			// Farther away it chases a point 1 unit past its current x at full speed. y and z are
			// pulled toward the target in every moving branch.
			if (localPosition.x > realPosition.x)
			{
				base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, new Vector3(base.transform.localPosition.x - 1f, realPosition.y, realPosition.z), movementspeed);
			}
			else
			{
				base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, new Vector3(base.transform.localPosition.x + 1f, realPosition.y, realPosition.z), movementspeed);
			}
		}
	}

	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (PhotonNetwork.connected)
		{
			// The write order and the read order must match: position, then FlipX.
			if (stream.isWriting)
			{
				stream.SendNext(base.transform.localPosition);
				stream.SendNext(GetComponent<SkeletonAnimation>().skeleton.FlipX);
			}
			else
			{
				realPosition = (Vector3)stream.ReceiveNext();
				GetComponent<SkeletonAnimation>().skeleton.FlipX = (bool)stream.ReceiveNext();
			}
		}
	}

	[PunRPC]
	public void PetLobbyAnim(bool loop, string anim, int Id)
	{
		PhotonView.Find(Id).GetComponent<Pet_LobbyControlEvent>().pet.state.SetAnimation(0, anim, loop);
	}

	[PunRPC]
	public void PetMovementspeed(float movementspeed)
	{
		// movementspeed starts at zero, so remote copies stay put on x until this RPC arrives.
		this.movementspeed = movementspeed;
	}

	[PunRPC]
	public void PetShowBullet(string attackAnim, float totNumAttack, float[] frameAtk, int Id)
	{
		StartCoroutine(PhotonView.Find(Id).GetComponent<LobbyPetClick>().SetAttack(attackAnim, totNumAttack, frameAtk.ToList()));
	}

	[PunRPC]
	public void PetPlaySFX(string audioName)
	{
		// The sound plays only while this renderer is visible to the main camera.
		if (GetComponent<Renderer>().IsVisibleFrom(Camera.main))
		{
			SoundManager.Instance.PlaySFX(audioName, false, 0f, 1f, -1f);
		}
	}

	[PunRPC]
	public void DestroyPet()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
