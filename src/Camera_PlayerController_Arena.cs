using UnityEngine;

public class Camera_PlayerController_Arena : MonoBehaviour
{
}
