/*
 * Pairs a StreamType tag with an untyped payload, so readers cast m_data according to m_type.
 */
using UnityEngine;

public struct StreamData
{
    public StreamType m_type;
    public object m_data;

    public StreamData(StreamType _type, object obj)
    {
        m_type = _type;
        m_data = obj;
    }
}
