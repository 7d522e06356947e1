/// <summary>
/// Desc: Factory pattern implementation to create a stage of story, chaosgate, forest
/// </summary>
using System;

public class ForestGeneratorFactory
{
	/// <summary>
	/// Only "Forest" and "ChaosGate" are accepted; any other string, null included, throws.
	/// </summary>
	public static ForestGenerator_Base Create(ForestGenerator _pForestGenerator, string _strForestType)
	{
		switch (_strForestType)
		{
			case "Forest":
				return new ForestGenerator_Forest(_pForestGenerator);
			case "ChaosGate":
				return new ForestGenerator_ChaosGate(_pForestGenerator);
		}
		throw new Exception("_strForestType is Error!");
	}
}
