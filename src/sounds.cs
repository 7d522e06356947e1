using UnityEngine;

/// <summary>
/// Plays the attached AudioSource while the player behaviour is Idle, starting it again once it has ended.
/// </summary>
public class sounds : MonoBehaviour {
public AudioClip shootSound;

private AudioSource source;

void Awake() {
source = GetComponent<AudioSource>();
}

void Update() {
if(PlayerControlEvent.playerBehaviourEvent == PlayerControlEvent.PlayerBehaviourEvent.Idle && !source.isPlaying) {
source.Play();
}
}
}
