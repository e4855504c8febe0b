/*
 * Declares a MonoBehaviour with two parameterless public methods, plus a ServerData class in the
 * AssemblyCSharp namespace.
 */
using UnityEngine;

public class JSONSerializer : MonoBehaviour {

    public void SaveToJSON()
    {
    }

    public void LoadFromJSON()
    {
    }
}

namespace AssemblyCSharp
{
    public class ServerData
    {
    }
}
