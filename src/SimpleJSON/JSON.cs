/*
 * Static entry points that delegate to JSONNode.Parse. The three-argument form also narrows the
 * result to its MainKey child and returns that child's retCode through AsInt.
 */
using UnityEngine;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }

        public static int Parse(string aJSON, string MainKey, out JSONNode jSONNode)
        {
            jSONNode = JSONNode.Parse(aJSON);
            jSONNode = jSONNode[MainKey];

            int retValue = jSONNode["retCode"].AsInt;

            return retValue;
        }
    }
}
