/*
 * Base for event data: an id, a type, and an Init that reads server info and user JSON.
 */
using SimpleJSON;
using UnityEngine;

public abstract class AbstaractEventDataHandler : ScriptableObject
{
	public int EventID { get; protected set; }

	public int EventType { get; protected set; }

	public abstract void Init(JSONNode infoData, JSONNode userData);
}
