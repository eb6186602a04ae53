/// <summary>
/// Names which texture group is in use; None (0) is the default.
/// </summary>
public enum TextureSetEnum 
{
	None,
	FrontEndTextures,
	InGameTextures
}
