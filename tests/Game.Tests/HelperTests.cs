/*
 * Unit tests for helpers that are called throughout the game. They cover resource URL building for
 * each platform, screen fitting against the 1136×640 design size, number and URL formatting, scene
 * object lookup, and text and style tables. They also cover the local test server settings and a
 * whole-program run through example/start.sh. Each test either resets the scene itself or sets
 * only the static fields it reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class HelperTests
{
	[Fact]
	public void ResourcePathsFollowThePlatform()
	{
		// On Android, bundled files are read inside the apk through a jar:file URL, while the
		// writable resource root lies under the persistent path.
		Scene.Reset(RuntimePlatform.Android, "/data/app/game.apk", "/sdcard/game");
		Assert.Equal("jar:file:///data/app/game.apk!/assets/sdkConfig.txt", UrlManagerC.GetInlayFilePath("sdkConfig.txt"));
		Assert.Equal("jar:file:///data/app/game.apk!/assets/fs2Res/uiatlas/font.ab", UrlManagerC.ModelPath("font", "uiatlas"));
		Assert.Equal("file:///sdcard/game/fs2Res", UrlManagerC.GetRealResourcesRootPath());
		Assert.Equal("/sdcard/game/fs2Res", UrlManagerC.ResourcesRootPath());
		Assert.Equal("jar:file:///data/app/game.apk!/assets/fs2Res/audio/7.ab", UrlManagerC.GetAudioPath("7"));

		Scene.Reset(RuntimePlatform.WindowsPlayer, "C:/g/Game/Game_Data");
		// In a Windows player the writable fs2Res sits two folders above dataPath:
		// "C:/g/Game/Game_Data" gives "C:/g/fs2Res". The flag true selects the copy inside
		// dataPath instead.
		Assert.Equal("C:/g/fs2Res", UrlManagerC.ResourcesRootPath());
		Assert.Equal("file://C:/g/fs2Res", UrlManagerC.GetRealResourcesRootPath());
		Assert.Equal("file://C:/g/Game/Game_Data/fs2Res", UrlManagerC.GetRealResourcesRootPath(string.Empty, true));
		Assert.Equal("file://C:/g/Game/Game_Data/fs2Res/roles/hero.web", UrlManagerC.ModelPath("hero"));
		Assert.Equal("file://C:/g/Game/Game_Data/StreamingAssets/x", UrlManagerC.GetInlayFilePath("x"));

		Scene.Reset(RuntimePlatform.IPhonePlayer, "/app/Data");
		// iPhone bundled files live under Data/Raw. Module atlases use the .os extension and take
		// the sprite name as a query.
		Assert.Equal("file:///app/Data/Raw/fs2Res/uiatlas/main.os?icon", UrlManagerC.ModuleAtlasPath("main", "icon"));
		Assert.Equal("file:///app/Data/Raw/fs2Res/images/u21_b.png", UrlManagerC.GetHeadPath(2, 1, true));
		Assert.Equal("file:///app/Data/Raw/x", UrlManagerC.GetInlayFilePath("x"));
		Application.platform = RuntimePlatform.OSXEditor;
		// Switching to the OSX editor without a reset changes both the folder (StreamingAssets)
		// and the extension (.ab).
		Assert.Equal("file:///app/Data/StreamingAssets/fs2Res/uiatlas/main.ab", UrlManagerC.ModelPath("main", "uiatlas"));

		ServerConfigC.cdn_server = "cdn.game.example";
		UrlManagerC.serverRootPath = "/android1";
		Assert.Equal("http://cdn.game.example/android1/fs2Res/x.txt", UrlManagerC.GetServerFilePath("/x.txt"));
		UrlManagerC.serverRootPath = "/other";
		UrlManagerC.serverRes = true;
		// With serverRes set, the resource root is the CDN URL built from cdn_server and
		// serverRootPath.
		Assert.Equal("http://cdn.game.example/other/fs2Res", UrlManagerC.ResourcesRootPath());
		Assert.Equal("http://cdn.game.example/other/fs2Res/configs/a", UrlManagerC.GetConfigPath("a"));
	}

	[Fact]
	public void ScreenFittingKeepsTheDesignHeightOnWideScreensAndTheWidthOnNarrowOnes()
	{
		Scene.Reset();
		UIRoot root = new GameObject("UI Root (2D)").AddComponent<UIRoot>();
		Screen.width = 1920;
		Screen.height = 1080;
		// 1920×1080 is wider than the 1136:640 design, so the height stays 640 and the width
		// becomes 640×1920/1080 = 1137.8, truncated to 1137. The scale is 1080/640 = 1.6875.
		MapConfigC.updateScreen();
		Assert.Equal(new[] { 640, 1137, 640 }, new[] { root.manualHeight, MapConfigC.V_width, MapConfigC.V_height });
		Assert.Equal(1.6875f, MapConfigC.scaleRatio);
		Assert.True(MapConfigC.isNormalWin);

		Screen.width = 2048;
		Screen.height = 1536;
		MapConfigC.updateScreen();
		// 2048×1536 is narrower than the design, so the width stays 1136 and the height becomes
		// 1136×1536/2048 = 852.
		Assert.Equal(new[] { 852, 1136, 852 }, new[] { root.maximumHeight, MapConfigC.V_width, MapConfigC.V_height });
		Assert.False(MapConfigC.isNormalWin);

		MapConfigC.__originResolutionW = MapConfigC.__originResolutionH = 0;
		MapConfigC.InitResolution();
		Screen.width = 800;
		// The first call records 2048×1536, and the second keeps it even though the width is now
		// 800: the resolution is recorded only while the stored values are zero.
		MapConfigC.InitResolution();
		Assert.Equal(new[] { 2048, 1536 }, new[] { MapConfigC.__originResolutionW, MapConfigC.__originResolutionH });

		// With true, the smaller ratio wins: 1920/1136 = 1.69 against 1080/640 = 1.6875 gives
		// 1.6875, and 1000/1136 against 1.6875 gives 1000/1136.
		Assert.Equal(1.6875f, MainWinUtilC.calWinScale(1136, 640, true, 1920, 1080));
		Assert.Equal(994f / 640, MainWinUtilC.calWinScale(1136, 640, false, 1920, 1080), 4);
		Assert.Equal(1000f / 1136, MainWinUtilC.calWinScale(1136, 640, true, 1000, 1080), 4);
		Screen.height = 600;
		// The default uses the current screen, 800×600: 800/1136 = 0.704 is below 600/640.
		Assert.Equal(800f / 1136, MainWinUtilC.calWinScaleDefault(), 4);
	}

	[Fact]
	public void DataUtilsFormatsEncodesAndFindsSceneObjects()
	{
		Assert.Equal("1,234,567", DataUtils.ToMoneyForm(1234567));
		// Every UTF-8 byte is percent-encoded in lowercase hex, letters included. The character 中
		// takes three bytes.
		Assert.Equal("%61%0a%e4%b8%ad", DataUtils.UrlEncode("a\n中"));
		Assert.Equal(3, DataUtils.absInt(-3));
		Assert.Equal(1.5f, DataUtils.absFloat(-1.5f));

		Scene.Reset();
		GameObject anchor = Scene.Anchor();
		Assert.Same(anchor, DataUtils.getAnchorUIGo);
		Assert.Same(anchor, DataUtils.TopCamera);
		// Scene.Anchor names its root "CodeUpdate", so there is no camera under "UI Root (2D)"
		// until one is built below.
		Assert.Null(DataUtils.getUIRootCamera);
		GameObject uiRoot = new GameObject("UI Root (2D)");
		GameObject camera = new GameObject("Camera");
		camera.transform.parent = uiRoot.transform;
		Assert.Same(camera, DataUtils.getUIRootCamera);
	}

	[Fact]
	public void TextsAndStylesComeFromTheirTables()
	{
		Assert.Equal("确定要退出游戏吗？", LangC.getValue("20009"));
		// A missing key returns the key itself. A missing style pair throws KeyNotFoundException
		// instead.
		Assert.Equal("99999", LangC.getValue("99999"));
		Assert.Equal("Button_pressedImage", StyleC.getValue("Button", "downSkin"));
		Assert.Equal("ProgressBarGreen", StyleC.getValue("ProgressBarGreenFac", "FacSkin"));
		Assert.Equal("a.b", StyleC.StringProfile("a", ".", "b"));
		Assert.Throws<KeyNotFoundException>(() => StyleC.getValue("closeButton", "disabledSkin"));
	}

	[Fact]
	public void LocalTestSettingsFillTheServerFields()
	{
		SceneData.sId = "old";
		ServerConfigC.initLocalTest();
		Assert.Equal("testuser", SceneData.userID);
		Assert.Equal("cdn.game.example", SceneData.cdn_server);
		Assert.Equal(string.Empty, SceneData.sId);
		// serverURL is a format string whose six placeholders are, in order, platform, channel,
		// timestamp, openid, sign and flag.
		Assert.Equal("http://center.game.example/hhsy/center/api.php?r=serverlist&platform=p&channel=fengshen&timestamp=1&openid=o&sign=s&flag=f",
			string.Format(ServerConfigC.serverURL, "p", ServerConfigC.channel, 1, "o", "s", "f"));
	}

	[Fact]
	public void StartCommandRunsTheCodeUpdateAndTakesTypedCommands()
	{
		Stopwatch clock = Stopwatch.StartNew();
		// The last wait is never reached: the click on the quit dialog's first button ends the program.
		string output = Scene.Run("example/start.sh", "wait 0.5\nscreen\nwait 3\nkey Escape\nwait 0.5\nscreen\nclick Button1\nwait 120\n");
		// Finishing well under 110 s shows that the 120 s wait was never reached.
		Assert.True(clock.Elapsed.TotalSeconds < 110);
		Assert.Contains("loadServerDllToLocalScript:work.unity3d", output);
		Assert.Matches("LoadingScreenC(.|\n)*label \"正在.*%\"", output);
		Assert.Contains("SDKLogo started, work 2.0.0.0", output);
		Assert.Contains("[label \"确定退出\"", output);
		Assert.Contains("[label \"取消退出\"", output);
	}
}
