/*
 * Static helpers: logging wrappers over UnityEngine.Debug with an optional context object, a
 * reflection query for the editor game view size, conversion of a layer mask to a layer index, and
 * loading a text asset from Resources.
 */
using UnityEngine;
using VoxelBusters.DebugPRO;
using VoxelBusters.DebugPRO.Internal;
using System;

public static class Utilities {  

    public static void DebugLog(object textToPrint, UnityEngine.Object contextGameObject = null)
    {        
        UnityEngine.Debug.Log(textToPrint, contextGameObject);
    }
    public static void DebugLogError(object textToPrint, UnityEngine.Object contextGameObject = null)
    {
        UnityEngine.Debug.LogError(textToPrint, contextGameObject);
    }
    public static void DebugLogWarning(object textToPrint, UnityEngine.Object contextGameObject = null)
    {
        UnityEngine.Debug.LogWarning(textToPrint, contextGameObject);
    }
    public static Vector2 GetMainGameViewSize()
    {
        // Reaches the internal UnityEditor.GameView type by reflection, so it works only where the
        // UnityEditor assembly is loaded.
        System.Type T = System.Type.GetType("UnityEditor.GameView,UnityEditor");
        System.Reflection.MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        System.Object Res = GetSizeOfMainGameView.Invoke(null, null);
        return (Vector2)Res;
    }

    public static int GetLayerNumber(LayerMask layerMask)
    {
        int layerNumber = 0;
        int layer = layerMask.value;
        // Counts halvings until the value drops to 1 or less, which gives the index of the highest
        // set bit: 256 gives 8, 10 gives 3, and 0 or 1 give 0.
        while (layer > 1)
        {
            layer = layer / 2;
            layerNumber++;
        }
        return layerNumber;
    }    
    /// <summary>
    /// Read Texfile from resources folder
    /// Do not include extension
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string LoadResourceTextfile(string path)
    {

        // Resources.Load returns null when no text asset exists at the path.
        TextAsset targetFile = Resources.Load<TextAsset>(path);
        return targetFile.text;
    }
}
