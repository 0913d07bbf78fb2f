/*
 * Base for scanners that work over loaded Unity objects. Scan<TObject> hands each loaded object of
 * a type to a handler, and GetFullAssetDatabase returns the game's combined asset database.
 */
using UnityEngine;

namespace WKLocalizationDebugger.Scanners;

public abstract class ObjectScanner : IScanner
{
    public abstract void Scan();
    public WKAssetDatabase GetFullAssetDatabase() => CL_AssetManager.GetFullCombinedAssetDatabase();
    public void Scan<TObject>(System.Action<TObject> objectHandler) where TObject : UnityEngine.Object
    {
        if (objectHandler == null) return;

        var objects = Resources.FindObjectsOfTypeAll<TObject>();
        if (objects == null || objects.Length == 0) return;
        for (var i = 0; i < objects.Length; i++)
        {
            objectHandler(objects[i]);
        }
    }
}
