/*
 * Maps key combinations to actions and checks every registered combination once per frame in
 * LateUpdate. A combination fires when all of its keys except the last are held and the last key
 * goes down in that same frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommandKey : Singleton<CommandKey>
{
    private struct CommandData
    {
        private Action m_Action;
        private KeyCode[] m_KeyCodes;

        public CommandData(Action _action, KeyCode[] _keyCodes)
        {
            m_Action = _action;
            m_KeyCodes = _keyCodes;
        }

        public bool KeyCheck()
        {
            // At least one key code is required, because the last element is always read below.
            // With exactly one key, only the GetKeyDown check applies.
            if (m_KeyCodes.Length > 1)
            {
                for (var i = 0; i < m_KeyCodes.Length - 1; i++)
                {
                    if (Input.GetKey(m_KeyCodes[i]))
                        continue;
                    return false;
                }
            }

            if (Input.GetKeyDown(m_KeyCodes[m_KeyCodes.Length - 1]))
            {
                m_Action();
                return true;
            }

            return false;
        }
    }

    private List<CommandData> commanDatas;

    public void Add(Action action, params KeyCode[] keyCodes)
    {
        if (commanDatas == null)
            commanDatas = new List<CommandData>();

        commanDatas.Add(new CommandData(action, keyCodes));
    }

    private void LateUpdate()
    {
        if (commanDatas == null || commanDatas.Count < 1)
            return;

        foreach (var data in commanDatas)
        {
            data.KeyCheck();
        }
    }
}
