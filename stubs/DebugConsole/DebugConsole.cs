// Stand-in for the DebugConsole community script: an on-screen log of the last lines (kept as text; nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

public class DebugConsole : MonoBehaviour
{
	/// <summary>Space between lines, as a fraction of the screen height.</summary>
	public float lineSpacing = 0.05f;
	public int maxMessages = 15;
	/// <summary>One text object a line, made by InitGuis.</summary>
	public List<GameObject> guis = new List<GameObject>();
	/// <summary>The lines shown, oldest first.</summary>
	public List<string> messages = new List<string>();

	public virtual void Init()
	{
		InitGuis();
	}

	/// <summary>Makes the line objects, lineSpacing apart from the top of the screen down.</summary>
	protected void InitGuis()
	{
		for (int i = guis.Count; i < maxMessages; i++)
		{
			GameObject line = new GameObject("DebugConsole line " + i);
			line.transform.SetParent(transform, false);
			line.transform.localPosition = new Vector3(0f, 1f - i * lineSpacing, 0f);
			line.AddComponent<GUIText>();
			guis.Add(line);
		}
	}

	public void Log(string message)
	{
		messages.Add(message);
		if (messages.Count > maxMessages)
		{
			messages.RemoveAt(0);
		}
	}
}
