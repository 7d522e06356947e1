/*
 * Empty MonoBehaviour base that Portal_Normal and Portal_Tutorial both derive from.
 */
using UnityEngine;

public class Portal_Base : MonoBehaviour
{
}
