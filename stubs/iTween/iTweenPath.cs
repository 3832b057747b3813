// Replacement for iTween's path component: a named list of nodes placed in a scene.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = string.Empty;
    public List<Vector3> nodes = new List<Vector3>();

    /// <summary>The nodes of the named path in the loaded scene, or null.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        foreach (GameObject go in PlayerLoop.Objects)
        {
            iTweenPath p = go.GetComponent<iTweenPath>();
            if (p != null && p.pathName == requestedName) return p.nodes.ToArray();
        }
        return null;
    }
}
