/*
 * Sets the line spacing and the font size of every GUIText in guis before calling InitGuis.
 */
using UnityEngine;

public class DebugConsoleEVTAFEN : DebugConsole 
{
	const float LINE_SPACE = 0.04f;
	const int FONT_SIZE = 20;
	public DebugConsoleEVTAFEN()
	{
	}
	
	public override void Init()
	{
		base.lineSpacing = LINE_SPACE;
		foreach( GameObject _go in this.guis )
		{
			_go.GetComponent< GUIText >().fontSize = FONT_SIZE;
		}

		this.InitGuis();
	}
}
