/*
 * Handles hits on ordinary stage enemies. Alive plays the hit sound and updates the HP bar, and
 * Die records kill statistics, empties the bar and starts the dying animation.
 */
using UnityEngine;

public class EnemyTakeDamage_Stage : EnemyTakeDamage
{
	public EnemyTakeDamage_Stage()
	{
	}

	public override void Run()
	{
		base.Run();
	}

	public override void Alive()
	{
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(this.m_pEnemyInfo.OriginalName + "Hit");
		if (this.m_pEnemyInfo.foregroundHp != null && GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed != "Charge")
		{
			// With 300 of 1000 HP left, the fill is 0.3. The bar is left alone while the skill in
			// use is Charge.
			float fillAmoun = this.m_pEnemyInfo.tempEnemyHp / this.m_pEnemyInfo.origEnemyHp;
			this.m_pEnemyInfo.ChangeForegroundHp(fillAmoun, true);
			if (PhotonNetwork.connected)
			{
				this.m_pEnemyInfo.transform.parent.GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, new object[]
				{
					fillAmoun,
					true,
					this.m_pEnemyInfo.transform.parent.GetComponent<PhotonView>().viewID
				});
			}
			this.m_pEnemyInfo.StartCoroutine(this.m_pEnemyInfo.SliderHpOff(fillAmoun, 2f));
		}
		this.m_pEnemyInfo.StartCoroutine(PlayerControlEvent.playerControlEvent.OnBattlingPlayer(false));
	}

	public override void Die()
	{
		this.m_pEnemyInfo.wasDead = true;
		MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(this.m_pEnemyInfo.OriginalName + "Dying");
		base.DiedUsedKill();
		this.ChangeForegroundHp();
		this.m_pEnemyInfo.GetComponent<EnemyControlEvent_Stage>().EnemyDyingAnim();
		// With the collider disabled, Unity physics contacts and raycasts no longer find the dead
		// enemy.
		this.m_pEnemyInfo.gameObject.GetComponent<CapsuleCollider>().enabled = false;
		this.m_pEnemyInfo.tempEnemyHp = -1f;
		PlayerController.playerController.isBattling = false;
	}
}
