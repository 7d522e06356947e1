/*
 * Lets the local player tap a lobby pet to play its one-shot Skill animation, sound and timed
 * bullets, and sends each of these to other clients through Photon RPCs. OnPointerClick ignores
 * the tap while a loading panel is open, on pets owned by another client, while chat blocks
 * touches, or while a skill is already running. An accepted tap sets isClick and the control
 * event's isSkill flag. CompleteAnimation clears both after the Skill clip's length and returns
 * the pet to Idle, while SetAttack spawns totalNumberSkill bullets at delays taken from
 * frameForSkill.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Text.RegularExpressions;

public class LobbyPetClick : OnClickNPC {
	
	
	/// <summary>
	/// Blocks overlapping skills: it is set on an accepted click and cleared only by
	/// CompleteAnimation.
	/// </summary>
	bool isClick;
	
	/// <summary>
	/// When true, bullets after the first use numbered animation names such as Skill2; when false,
	/// every bullet uses the base name.
	/// </summary>
	[SerializeField] bool skillDifferent;
    [SerializeField] float totalNumberSkill ;
    /// <summary>
    /// Delay in seconds before each bullet, measured from the previous one; it needs at least
    /// totalNumberSkill entries.
    /// </summary>
    [SerializeField] System.Collections.Generic.List<float> frameForSkill;

    Spine.Unity.SkeletonAnimation skeletonAnimation;
	 
	public override void OnPointerClick (PointerEventData data)
	{
		LoadingWindowScreen loadingWindow = (UIScreenManager.Instance.GetActiveScreen ("LoadingWindowPanel")) as LoadingWindowScreen;
        LoadingWindowScreen loadingWindow2 = (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2")) as LoadingWindowScreen;
        LoadingWindowScreen loadingWindow3 = (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3")) as LoadingWindowScreen;
        if (loadingWindow != null || loadingWindow2 != null || loadingWindow3 != null){
			return;
		}

		// In a networked session only the owning client may trigger the skill; when offline or
		// without a PhotonView, this check is skipped.
		if(PhotonNetwork.connected && GetComponent<PhotonView>() != null && GetComponent<PhotonView>().isMine == false)
			return;

		if(ChatUI.chatUi.isAbleToTouchObject == false)
			return;

		if (isClick == true)
			return;

		 
		
		
		if(skeletonAnimation == null)
		{
			skeletonAnimation = GetComponent <Spine.Unity.SkeletonAnimation>();
		}	

		isClick = true;

		GetComponent <Pet_LobbyControlEvent>().isSkill = true;

		StartCoroutine(CompleteAnimation());

		// Drops the first 2 and last 12 characters of the object name, then any digits, hyphens
		// and whitespace, to get the key for sound and bullet names; a 20-character name keeps
		// characters 2 to 7.
		string checkName = Regex.Replace (name.Substring (2, name.Length-14), "[\\d-]", string.Empty);
		checkName = Regex.Replace(checkName, @"\s", string.Empty);


		// The skill starts only if track 0 is empty or the current animation is not already Skill.
		if (skeletonAnimation.state.GetCurrent(0) == null || skeletonAnimation.AnimationName != "Skill") 
		{
			PlaySFX(checkName + "Skill");
						
			skeletonAnimation.state.SetAnimation( 0,"Skill",false );

			StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill));


			if(PhotonNetwork.connected && GetComponent<PhotonView>() != null)
			{
				// Other clients replay the non-looping Skill animation and the same bullet
				// schedule on the view with this viewID.
				GetComponent<PhotonView>().RPC("PetLobbyAnim",PhotonTargets.Others,false,"Skill",GetComponent<PhotonView>().viewID );

				GetComponent<PhotonView>().RPC("PetShowBullet", PhotonTargets.Others, "Skill", totalNumberSkill, frameForSkill.ToArray(), GetComponent<PhotonView>().viewID);
			}			        

			skeletonAnimation.state.TimeScale = 1f;
		}	
		
	}

	IEnumerator CompleteAnimation()
	{     

		// Waits for the full length of the Skill clip from the skeleton data, so the flags stay
		// set for one playthrough.
		yield return new WaitForSeconds(skeletonAnimation.skeletonDataAsset.GetSkeletonData(true ).FindAnimation ("Skill").duration);

        GetComponent <Pet_LobbyControlEvent>().isSkill = false;
        isClick = false;

        skeletonAnimation.state.SetAnimation( 0,"Idle",true);
		GetComponent <Pet_LobbyControlEvent>().petLobbyBehaviourEvent = Pet_LobbyControlEvent.PetLobbyBehaviourEvent.Idle;
	} 


    /// <summary>
    /// counter runs from 1 while it is at most totNumAttack, so a value of 2.5 gives two bullets.
    /// The waits add up: frames [0.3, 0.5] spawn bullets at 0.3 s and 0.8 s. When offline or
    /// without a PhotonView, the coroutine ends before spawning anything.
    /// </summary>
    public IEnumerator SetAttack(string attackAnim, float totNumAttack, System.Collections.Generic.List<float> frameAtk) {

        for (int counter = 1; counter <= totNumAttack; counter++) {

            yield return new WaitForSeconds(frameAtk[counter - 1]);

            string batchNameStart = string.Empty;
           
            if (PhotonNetwork.connected && GetComponent<PhotonView>() != null){                

                if (GetComponent<PhotonView>().isMine){                   
                    batchNameStart = Regex.Replace(name.Substring (2, name.Length - 14), "[\\d-]", string.Empty);
                }else{
                    // Non-owners drop only the last 12 characters before removing digits and
                    // hyphens.
                    batchNameStart = Regex.Replace(name.Substring (0, name.Length - 12) , "[\\d-]", string.Empty);
                }
            }else{
                yield break;
            }

			batchNameStart = Regex.Replace(batchNameStart, @"\s", string.Empty);

			GameObject petBullet;


			// Spawns at the pet the prefab named by the key plus Bullet, taken from the animation
			// prefab bundle at the current bundle version.
			petBullet = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, batchNameStart + "Bullet"), gameObject.transform.position, Quaternion.identity);


			
			
			petBullet.transform.localScale = Vector3.one;
			// With no parent, localPosition is the world position, so this replaces the spawn
			// point: x becomes 0, y follows the pet and z is -0.1.
			petBullet.transform.localPosition = new Vector3(0, transform.position.y, -0.1f);



			
			if(counter == 1 || skillDifferent == false)
			{
				petBullet.GetComponent <Spine.Unity.SkeletonAnimation>().AnimationName = attackAnim;
				petBullet.GetComponent<Pet_CollectionBullet>().attackName = attackAnim;
			}else
			{
				petBullet.GetComponent <Spine.Unity.SkeletonAnimation>().AnimationName = attackAnim + counter;	
				petBullet.GetComponent<Pet_CollectionBullet>().attackName = attackAnim + counter;
			}
							
				// A flipped pet sends its bullet toward +7 and an unflipped one toward -7. One of
				// the two named exceptions gets 0, and the other keeps the prefab's own distance.
				if (GetComponent <Spine.Unity.SkeletonAnimation>().skeleton.FlipX == true) {
					petBullet.GetComponent <Spine.Unity.SkeletonAnimation>().skeleton.FlipX = true;

					if(batchNameStart.Equals("Hillary") == false && batchNameStart.Equals("Alexia") == false)
                		petBullet.GetComponent <Pet_CollectionBullet>().distance = 7f;
					else if(batchNameStart.Equals("Hillary"))
						petBullet.GetComponent <Pet_CollectionBullet>().distance = 0f;
					
				}else {
					petBullet.GetComponent <Spine.Unity.SkeletonAnimation>().skeleton.FlipX = false;

					if(batchNameStart.Equals("Hillary") == false  && batchNameStart.Equals("Alexia") == false)
                		petBullet.GetComponent <Pet_CollectionBullet>().distance = -7f;
					else if(batchNameStart.Equals("Hillary"))
						petBullet.GetComponent <Pet_CollectionBullet>().distance = 0f;
				}
					
					petBullet.GetComponent <Pet_CollectionBullet>().origPosition = transform.position.x;
					petBullet.GetComponent <Pet_CollectionBullet>().canMove = true;
					petBullet.GetComponent <Pet_CollectionBullet>().CheckDirectAttack();
			
		}
    }

	/// <summary>
	/// Plays the clip locally and, when connected with a PhotonView, asks the other clients to play
	/// the same name.
	/// </summary>
	public void PlaySFX(string audioName){
		
		SoundManager.Instance.PlaySFX(audioName,false);

		if(GetComponent<PhotonView>() != null && PhotonNetwork.connected == true)
		{
			GetComponent<PhotonView>().RPC ("PetPlaySFX", PhotonTargets.Others, audioName);
		}
	}
}
