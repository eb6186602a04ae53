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

    /// <summary>
    /// The sheet is found by the name of the current texture, so it must be read before RemapSprite
    /// swaps the material.
    /// </summary>
    public virtual void Start()
    {
        Renderer renderer = this.gameObject.renderer;
        if (!renderer.material)
        {
            return;
        }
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
        // In the editor it changes the shared material's offset and scale; in play mode it
        // rewrites the UVs of a copied quad mesh.
        bool flag = !Application.isPlaying;
        MeshFilter meshFilter = null;
        if (!flag)
        {
            meshFilter = ((MeshFilter)this.gameObject.GetComponent(typeof(MeshFilter)));
            if (!meshFilter)
            {
                return;
            }
            // UV rewriting assumes a four-vertex quad, so other meshes are left alone.
            if (Extensions.get_length(meshFilter.mesh.vertices) != 4)
            {
                return;
            }
        }
        else
        {
            originalTextureName = renderer.sharedMaterial.mainTexture.name;
        }
        string str = originalSpriteName.ToLower();
        // A name with no dot gets ".png" added, to match entry names such as "frame_01.png".
        int num = str.LastIndexOf("."[0]);
        if (num == -1)
        {
            str = Boo.Lang.Runtime.RuntimeServices.op_Addition(str, ".png");
        }
        SpriteSheet spriteSheet = SpriteSheetManager.GetSpriteSheet(originalTextureName);
        if (spriteSheet == null || spriteSheet.sheetData.spriteEntries == null)
        {
            return;
        }
        if (!flag)
        {
            renderer.material = spriteSheet.sheetMaterial;
        }
        int i = 0;
        SpriteSheetEntry[] spriteSheetEntryArray = spriteSheet.sheetData.spriteEntries;
        for (int num1 = spriteSheetEntryArray.Length; i < num1; i++)
        {
            string str1 = spriteSheetEntryArray[i].name.ToLower();
            if (str1 == str)
            {
                if (!flag)
                {
                    // Works on a copy, so other objects using the same mesh keep their UVs.
                    Mesh mesh = (Mesh)UnityEngine.Object.Instantiate(meshFilter.mesh);
                    mesh.name = Boo.Lang.Runtime.RuntimeServices.op_Addition(originalSpriteName, "_SpriteMesh");
                    // Top-left corner in UV, with v flipped because UVs grow upward. For a 512 px
                    // sheet, an entry at y 0 gives v = 1.
                    Vector2 vector2 = new Vector2(spriteSheetEntryArray[i].pos.x / spriteSheet.sheetData.size.x, (spriteSheet.sheetData.size.y - spriteSheetEntryArray[i].pos.y) / spriteSheet.sheetData.size.y);
                    Vector2 vector21 = new Vector2((spriteSheetEntryArray[i].pos.x + spriteSheetEntryArray[i].size.x) / spriteSheet.sheetData.size.x, (spriteSheet.sheetData.size.y - (spriteSheetEntryArray[i].pos.y + spriteSheetEntryArray[i].size.y)) / spriteSheet.sheetData.size.y);
                    Vector2[] vector2Array = new Vector2[4];
                    // The corner order must match the quad's vertex order: top-right, top-left,
                    // bottom-right, bottom-left.
                    vector2Array[0] = new Vector2(vector21.x, vector2.y);
                    vector2Array[1] = vector2;
                    vector2Array[2] = vector21;
                    vector2Array[3] = new Vector2(vector2.x, vector21.y);
                    mesh.uv = vector2Array;
                    mesh.Optimize();
                    meshFilter.mesh = mesh;
                }
                else
                {
                    Vector2 vector22 = new Vector2(spriteSheetEntryArray[i].pos.x / spriteSheet.sheetData.size.x, (spriteSheetEntryArray[i].pos.y + spriteSheetEntryArray[i].size.y) / spriteSheet.sheetData.size.y);
                    Vector2 vector23 = new Vector2(spriteSheetEntryArray[i].size.x / spriteSheet.sheetData.size.x, spriteSheetEntryArray[i].size.y / spriteSheet.sheetData.size.y);
                    // Flips to the bottom edge in UV space. Example: y 0 with height 64 on a 512
                    // sheet gives 1 - 0.125 = 0.875.
                    vector22.y = 1 - vector22.y;
                    renderer.sharedMaterial.mainTextureOffset = vector22;
                    renderer.sharedMaterial.mainTextureScale = vector23;
                }
                // World units per pixel. A 128 px sprite comes out 1.05 units wide.
                float single = 0.008203125f;
                if (!this.lockScale)
                {
                    Vector3 vector3 = new Vector3(spriteSheetEntryArray[i].size.x * single, spriteSheetEntryArray[i].size.y * single, 1);
                    Transform parent = this.gameObject.transform.parent;
                    if ((bool)parent)
                    {
                        // Dividing by the parent's scale keeps the world size the same when the
                        // object is nested.
                        vector3.x = vector3.x / parent.lossyScale.x;
                        vector3.y = vector3.y / parent.lossyScale.y;
                    }
                    this.gameObject.transform.localScale = vector3;
                }
                return;
            }
        }
    }

    public virtual void Main()
    {
    }
}
