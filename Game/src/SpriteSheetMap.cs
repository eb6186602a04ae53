/*
 * Shows one named sprite from a sheet on a quad. Start takes the current texture's name as the
 * sheet name, and RemapSprite loads that sheet and finds the entry named originalSpriteName. In
 * play mode it swaps in the shared sheet material and gives a copy of the mesh UVs for that entry.
 * Outside play mode it sets the shared material's texture offset and scale instead. Unless
 * lockScale is set, it then sizes the object to the sprite's pixel size.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SpriteSheetMap : MonoBehaviour
{
    public string originalSpriteName;
    public bool lockScale;

    private string originalTextureName;

    public SpriteSheetMap()
    {
        originalSpriteName = "original";
    }

    public virtual void Start()
    {
        Renderer renderer = this.gameObject.renderer;
        if (!renderer.material)
        {
            return;
        }
        // The texture name is taken once, before RemapSprite replaces the material, and it picks
        // which sheet to load.
        originalTextureName = renderer.material.mainTexture.name;
        RemapSprite();
    }

    public virtual void RemapSprite()
    {
        Renderer renderer = this.gameObject.renderer;
        if (!renderer)
        {
            return;
        }
        bool inEditor = !Application.isPlaying;
        MeshFilter meshFilter = null;
        if (!inEditor)
        {
            meshFilter = ((MeshFilter)this.gameObject.GetComponent(typeof(MeshFilter)));
            if (!meshFilter)
            {
                return;
            }
            // Only quads with exactly four vertices are remapped at runtime; any other mesh is
            // left unchanged.
            if (Extensions.get_length(meshFilter.mesh.vertices) != 4)
            {
                return;
            }
        }
        else
        {
            originalTextureName = renderer.sharedMaterial.mainTexture.name;
        }
        string spriteName = originalSpriteName.ToLower();
        // A name without a dot gets ".png", so "original" is looked up as "original.png", while
        // "hero.jpg" stays as it is.
        int lastDot = spriteName.LastIndexOf("."[0]);
        if (lastDot == -1)
        {
            spriteName = Boo.Lang.Runtime.RuntimeServices.op_Addition(spriteName, ".png");
        }
        SpriteSheet spriteSheet = SpriteSheetManager.GetSpriteSheet(originalTextureName);
        if (spriteSheet == null || spriteSheet.sheetData.spriteEntries == null)
        {
            return;
        }
        if (!inEditor)
        {
            // The sheet material is applied before the entry search, so even when no entry
            // matches, the renderer shows the whole sheet through the original UVs.
            renderer.material = spriteSheet.sheetMaterial;
        }
        int i = 0;
        SpriteSheetEntry[] spriteSheetEntryArray = spriteSheet.sheetData.spriteEntries;
        for (int entryCount = spriteSheetEntryArray.Length; i < entryCount; i++)
        {
            string entryName = spriteSheetEntryArray[i].name.ToLower();
            if (entryName == spriteName)
            {
                if (!inEditor)
                {
                    Mesh mesh = (Mesh)UnityEngine.Object.Instantiate(meshFilter.mesh);
                    mesh.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(originalSpriteName, "_SpriteMesh");
                    // Entry positions count down from the top of the image, and UV v counts up, so
                    // y is flipped. On a 512×512 sheet, an entry at (64,128) sized 32×64 gives
                    // top-left (0.125, 0.75) and bottom-right (0.1875, 0.625).
                    Vector2 uvTopLeft = new Vector2(spriteSheetEntryArray[i].pos.x / spriteSheet.sheetData.size.x, (spriteSheet.sheetData.size.y - spriteSheetEntryArray[i].pos.y) / spriteSheet.sheetData.size.y);
                    Vector2 uvBottomRight = new Vector2((spriteSheetEntryArray[i].pos.x + spriteSheetEntryArray[i].size.x) / spriteSheet.sheetData.size.x, (spriteSheet.sheetData.size.y - (spriteSheetEntryArray[i].pos.y + spriteSheetEntryArray[i].size.y)) / spriteSheet.sheetData.size.y);
                    Vector2[] uvs = new Vector2[4];
                    // Corners are written as top-right, top-left, bottom-right, bottom-left, which
                    // has to match the quad's vertex order.
                    uvs[0] = new Vector2(uvBottomRight.x, uvTopLeft.y);
                    uvs[1] = uvTopLeft;
                    uvs[2] = uvBottomRight;
                    uvs[3] = new Vector2(uvTopLeft.x, uvBottomRight.y);
                    mesh.uv = uvs;
                    mesh.Optimize();
                    meshFilter.mesh = mesh;
                }
                else
                {
                    // Works out the entry's bottom-left corner in UV space; the same 32×64 entry
                    // at (64,128) gives offset (0.125, 0.625) and scale (0.0625, 0.125).
                    Vector2 texOffset = new Vector2(spriteSheetEntryArray[i].pos.x / spriteSheet.sheetData.size.x, (spriteSheetEntryArray[i].pos.y + spriteSheetEntryArray[i].size.y) / spriteSheet.sheetData.size.y);
                    Vector2 texScale = new Vector2(spriteSheetEntryArray[i].size.x / spriteSheet.sheetData.size.x, spriteSheetEntryArray[i].size.y / spriteSheet.sheetData.size.y);
                    texOffset.y = 1 - texOffset.y;
                    renderer.sharedMaterial.mainTextureOffset = texOffset;
                    renderer.sharedMaterial.mainTextureScale = texScale;
                }
                float unitsPerPixel = 0.008203125f;
                if (!this.lockScale)
                {
                    // Each pixel becomes 0.008203125 units, so a 32×64 sprite gets a local scale
                    // of (0.2625, 0.525, 1).
                    Vector3 scale = new Vector3(spriteSheetEntryArray[i].size.x * unitsPerPixel, spriteSheetEntryArray[i].size.y * unitsPerPixel, 1);
                    Transform parent = this.gameObject.transform.parent;
                    if ((bool)parent)
                    {
                        // Dividing by the parent's world scale keeps the sprite's world size
                        // fixed; under a parent scaled 2, the local scale is halved.
                        scale.x = scale.x / parent.lossyScale.x;
                        scale.y = scale.y / parent.lossyScale.y;
                    }
                    this.gameObject.transform.localScale = scale;
                }
                return;
            }
        }
    }

    public virtual void Main()
    {
    }
}
