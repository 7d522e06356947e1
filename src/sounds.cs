using UnityEngine;

/// <summary>
/// Plays the attached AudioSource on every frame in which the player behaviour is NONE.
/// </summary>
public class sounds : MonoBehaviour {
public AudioClip shootSound;

private AudioSource source;

void Awake() {
source = GetComponent<AudioSource>();
}

void Update() {
if(PlayerControlEvent.playerBehaviourEvent == PlayerControlEvent.Behaviour.NONE) {
source.Play();
}
}
}
