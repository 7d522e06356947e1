using UnityEngine;

/// <summary>
/// Plays the attached AudioSource on every frame in which the player behaviour is Idle.
/// </summary>
public class sounds : MonoBehaviour {
public AudioClip shootSound;

private AudioSource source;

void Awake() {
source = GetComponent<AudioSource>();
}

void Update() {
if(PlayerControlEvent.playerBehaviourEvent == PlayerControlEvent.PlayerBehaviourEvent.Idle) {
source.Play();
}
}
}
