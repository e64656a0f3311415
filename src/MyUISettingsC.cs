/// <summary>
/// Shared atlases and fonts. atlasAutoUpdate and assetFont belong to the code-update stage; the
/// others are the game's, loaded by LoadResourceC.
/// </summary>
public class MyUISettingsC
{
	public static UIAtlas atlasAutoUpdate;
	public static UIFont assetFont;
	public static UIFont font;
	public static UIAtlas number;
	public static UIAtlas atlas;
	public static UIAtlas atlas2;
	public static UIAtlas atlas3;
	public static UIAtlas atlas4;

	/// <summary>
	/// Frees what the code-update stage loaded for itself; the game's atlases and font stay.
	/// </summary>
	public static void ClearAll()
	{
		UtilsC.Destory(atlasAutoUpdate);
		atlasAutoUpdate = null;
		UtilsC.Destory(assetFont);
		assetFont = null;
	}
}
