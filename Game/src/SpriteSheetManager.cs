/*
 * Caches sprite sheets by lowercase name in one static list. GetSpriteSheet searches that list
 * first. On a miss it reads the sheet's XML from the read-only SpriteSheets folder, builds a
 * Transparent/Diffuse material over the texture loaded from Resources/SpriteSheets, then caches
 * and returns the sheet. ClearSpriteSheetCache empties the list, so later calls load the sheets
 * again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SpriteSheetManager : MonoBehaviour
{
    public SpriteSheetManager()
    {
    }

    public virtual void Start()
    {
    }

    [NonSerialized]
    public static UnityScript.Lang.Array listSheets = new UnityScript.Lang.Array();

    public static void ClearSpriteSheetCache()
    {
        listSheets.Clear();
    }

    public static SpriteSheet GetSpriteSheet(string sheetName)
    {
        // Matching ignores case because stored names are lowercased as well, so "Ball" and "ball"
        // find the same cached sheet.
        string lowerName = sheetName.ToLower();
        SpriteSheet spriteSheet = null;
        SpriteSheet[] spriteSheetArray = (SpriteSheet[])listSheets.ToBuiltin(typeof(SpriteSheet));
        IEnumerator enumerator = spriteSheetArray.GetEnumerator();
        while (enumerator.MoveNext())
        {
            object arrayElement = enumerator.Current;
            if (!(arrayElement is SpriteSheet))
            {
                arrayElement = Boo.Lang.Runtime.RuntimeServices.Coerce(arrayElement, typeof(SpriteSheet));
            }
            spriteSheet = (SpriteSheet)arrayElement;
            if (spriteSheet.sheetData.name == lowerName)
            {
                return spriteSheet;
            }
        }
        // Only a cache miss reaches the file read. A null result is not cached, so each later
        // request for that name reads the file again.
        string path = BLEEDIO.GetReadOnlyPath("SpriteSheets/");
        SpriteSheetData spriteSheetData = new SpriteSheetData();
        spriteSheetData = (SpriteSheetData)BLEEDXML.ReadObjectFromXML(spriteSheetData, path, sheetName);
        // No sheet file: the callers leave their object as it is.
        if (spriteSheetData == null)
        {
            return null;
        }
        spriteSheetData.name = sheetName.ToLower();
        Shader shader = Shader.Find("Transparent/Diffuse");
        spriteSheet = new SpriteSheet();
        spriteSheet.sheetData = spriteSheetData;
        spriteSheet.sheetMaterial = new Material(shader);
        spriteSheet.sheetTexture = (Texture)Resources.Load(Boo.Lang.Runtime.RuntimeServices.op_Addition("SpriteSheets/", sheetName), typeof(Texture));
        spriteSheet.sheetMaterial.mainTexture = spriteSheet.sheetTexture;
        spriteSheet.sheetMaterial.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(sheetName, "_SpriteSheetMaterial");
        listSheets.Push(spriteSheet);
        return spriteSheet;
    }

    public virtual void Main()
    {
    }
}
