/*
 * Abstract base for the per-stage background setup. GetBackgroundScrollType maps the current
 * stage's forest type to a concrete strategy, Link attaches the host component, and Init, which
 * needs that link, does the setup.
 */
using UnityEngine;

public abstract class Forest_BackgroundScroll_Method
{
    protected Forest_BackgroundScroll m_pBackgroundScroll = null;

    protected Forest_BackgroundScroll_Method()
    {   }

    public void Link(Forest_BackgroundScroll _pBackgroundScroll) { this.m_pBackgroundScroll = _pBackgroundScroll; }

    public abstract void Init();

    public static Forest_BackgroundScroll_Method GetBackgroundScrollType()
    {
        switch (ForestGenerator.GetForestType(GameInformation.StageAvailable))
        {
            case "Forest": // 1  ~ 9 Stage Forest
                return new Forest_BackgroundScroll_Forest();
            case "None":   // Tutorial
               // Tutorial and unrecognized types return null, and the host then skips setup.
               return null;
            case "Boss":
                return new Forest_BackgroundScroll_Boss();
            case "ChaosGate":
                return new Forest_BackgroundScroll_ChaosGate();
            default:
                return null;
        }   
    }
}
