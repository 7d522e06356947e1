/*
 * Exposes hit and death flags that are set from outside. GamePause always returns true, and the
 * Unity callbacks do nothing.
 */
using UnityEngine;

public class PetGuildController : MonoBehaviour
{
	public bool m_Hit;

	public bool m_Die;

	private void Start()
	{
	}

	public bool GamePause()
	{
		return true;
	}

	public bool Hit()
	{
		return m_Hit;
	}

	public bool Die()
	{
		return m_Die;
	}

	private void Update()
	{
	}
}
