// Stand-in for the Google billing plug-in's product details; the game only passes lists of them.
public class GoogleSkuInfo
{
}
