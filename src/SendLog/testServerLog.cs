using System.Collections.Generic;
using UnityEngine;

namespace SendLog
{
    /// <summary>
    /// The request log of a test build: the WWW wrapper pushes one line per request while an
    /// instance is alive (Get is null otherwise).
    /// </summary>
    public class testServerLog : MonoBehaviour
    {
        public static testServerLog Get { get; private set; }

        public List<string> Lines = new List<string>();

        private void Awake()
        {
            Get = this;
        }

        private void OnDestroy()
        {
            if (Get == this)
            {
                Get = null;
            }
        }

        public void Push(string line)
        {
            Lines.Add(line);
        }
    }
}
