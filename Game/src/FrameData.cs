/// <summary>
/// Serializable holder pairing a texture with its texture offset and scale, pixel size, object
/// scale and position offset.
/// </summary>
[System.Serializable()]
public class FrameData {
    public UnityEngine.Texture tex;
    public UnityEngine.Vector2 v2TexOffset;
    public UnityEngine.Vector2 v2TexScale;
    public UnityEngine.Vector2 v2SizeInPixels;
    public UnityEngine.Vector3 v3ObjectScale;
    public UnityEngine.Vector3 v3PosOffset;
}
