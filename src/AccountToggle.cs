/*
 * Pairs a UI toggle with a key name; indexing with a string is true only when it equals KeyName by
 * ordinal comparison.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class AccountToggle
{
    [TextArea(0, 1)]
    public string KeyName;
    public Toggle toggle;

    public bool this[string name]
    {
        get { return String.Equals(KeyName, name); }
    }
}
