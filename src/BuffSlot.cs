/*
 * Holds a buff description string, serialized for the editor and exposed through a property.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffSlot : MonoBehaviour
{
	[SerializeField]
	private string buffDescription;

	public string BuffDescription
	{
		get
		{
			return this.buffDescription;
		}
		set
		{
			this.buffDescription = value;
		}
	}
}
