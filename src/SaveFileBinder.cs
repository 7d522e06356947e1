/*
 * Lets the binary formatter build only UserInfo and CharInfo from save files, matched by full type
 * name. Any other name makes it throw SerializationException.
 */
using System;
using System.Runtime.Serialization;

internal sealed class SaveFileBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(UserInfo).FullName)
        {
            return typeof(UserInfo);
        }
        if (typeName == typeof(CharInfo).FullName)
        {
            return typeof(CharInfo);
        }
        throw new SerializationException("Unexpected type in save file: " + typeName);
    }
}
