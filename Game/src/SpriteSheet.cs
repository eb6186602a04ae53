/*
 * Plain serializable data for a sprite sheet: each entry's name, pixel position, offset and size,
 * the sheet's overall size, and its loaded material and texture.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteSheetEntry
{
    public string name;
    public Vector2 pos;
    public Vector2 offset;
    public Vector2 size;
}

[Serializable]
public class SpriteSheetData
{
    public string name;
    public Vector2 size;
    public SpriteSheetEntry[] spriteEntries;
}

[Serializable]
public class SpriteSheet
{
    public SpriteSheetData sheetData;
    public Material sheetMaterial;
    public Texture sheetTexture;
}
