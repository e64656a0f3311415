/*
 * Drives the code-update stage end to end against a local HTTP server that stands in for the CDN.
 * Each test resets the shared game state with Scene.Reset, builds the update scene with
 * Scene.CodeUpdate, and then advances simulated time with Scene.Frames before it asserts. The
 * tests check what lands on screen, in the local fs2Res folder and in static fields. The Cdn
 * request log shows how many downloads were made, and Failing forces 404 answers so that the retry
 * and dialog paths run.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class CodeUpdateTests
{
	const string CDN_RES = "/cdn/share/client/android1/fs2Res/";

	/// <summary>
	/// Looks SDKLogo up by name in the assembly that the update loaded, so the test passes only
	/// when the downloaded work bundle supplied the component.
	/// </summary>
	static Component Logo(GameObject root) { return root.GetComponent(SceneData.assembly.GetType("SDKLogo")); }

	[Fact]
	public void WindowsEditorDownloadsNewerCodeThenUsesTheLocalCopy()
	{
		string sample = Scene.Sample();
		Scene.Reset(RuntimePlatform.WindowsEditor, sample + "/Game/Assets");
		using (Cdn cdn = new Cdn(sample + "/cdn"))
		{
			GameObject root = Scene.CodeUpdate();
			Scene.Frames(0.5f);
			// After half a second the loading screen shows a progress label ending in a percent
			// sign, and a non-empty tip under topContain.
			Assert.Matches("LoadingScreenC(.|\n)*label \"正在.*%\"", Scene.Screen());
			Assert.Matches("topContain.*\n *gameObject \\[label \"[^\"]+\"", Scene.Screen());
			Scene.Frames(1.5f);
			// By 2 seconds the channel's resource root is set and both bundles are byte-identical
			// copies of the CDN files, written into the local fs2Res folder.
			Assert.Equal("/android1", UrlManagerC.serverRootPath);
			foreach (string bundle in new[] { "message_protobuf.unity3d", "work.unity3d" })
				Assert.Equal(File.ReadAllBytes(sample + CDN_RES + bundle), File.ReadAllBytes(sample + "/fs2Res/" + bundle));
			Assert.Equal("2", File.ReadAllText(sample + "/fs2Res/codeVersion.txt"));
			Assert.Equal("message_protobuf", SceneData.protoBuff3.GetName().Name);
			Assert.Equal(new Version(2, 0, 0, 0), SceneData.assembly.GetName().Version);
			Assert.NotNull(Logo(root));
			// Handing over tears down the loading screen and releases the update-stage atlas.
			Assert.Null(GameObject.Find("LoadingScreenC"));
			Assert.Null(MyUISettingsC.atlasAutoUpdate);

			// The next start finds the local copy current: nothing is downloaded again.
			Scene.Reset(RuntimePlatform.WindowsEditor, sample + "/Game/Assets");
			Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + cdn.Port);
			root = Scene.CodeUpdate();
			Scene.Frames(2);
			// The Cdn instance keeps its log across both starts, so a count of 1 means the second
			// start made no download.
			Assert.Equal(1, cdn.Count("work.unity3d"));
			Assert.Equal(new Version(2, 0, 0, 0), SceneData.assembly.GetName().Version);
			Assert.NotNull(Logo(root));
		}
	}

	[Fact]
	public void AndroidReadsTheApkAndTakesTheChannelIdFromTheSdk()
	{
		string sample = Scene.Sample();
		// The apk holds sdkConfig.txt with first word "false", so the channel id has to come from
		// the Android side.
		Scene.Reset(RuntimePlatform.Android, Scene.Apk(sample, "false yijie fengshen 1000"), sample + "/persistent");
		using (Cdn cdn = new Cdn(sample + "/cdn"))
		{
			GameObject root = Scene.CodeUpdate();
			Scene.Frames(0.1f);
			// At 0.1 s the only Java call is the request for the channel id, and no id has arrived
			// yet.
			Assert.Equal(new[] { "com.unity3d.player.UnityPlayer.currentActivity.GetChannelID" }, AndroidJavaObject.calls);
			Assert.Null(SDKPlatformC.ChannelID);
			// Simulates the SDK's reply: "qudao 1001" supplies channel "qudao" and id 1001, which
			// also becomes the market number.
			root.SendMessage("ReceiveChannelID", "qudao 1001");
			Scene.Frames(2);
			Assert.Equal("1001", SDKPlatformC.ChannelID);
			Assert.Equal(1001, ServerConfigC.market);
			Assert.Equal("qudao", ServerConfigC.channel);
			Assert.Equal("/android1", UrlManagerC.serverRootPath);
			Assert.Equal("2", File.ReadAllText(sample + "/persistent/fs2Res/codeVersion.txt"));
			Assert.NotNull(Logo(root));
			// The atlas and the channel id both go on to the version check; it runs once.
			Assert.Equal(1, cdn.Count("version_android.txt"));
		}
	}

	[Fact]
	public void OtherPlatformsAndServerResourcesHandOverAtOnce()
	{
		// On iPhone the update stage is skipped; SDKLogoDLL is attached and no loading screen
		// appears.
		Scene.Reset(RuntimePlatform.IPhonePlayer);
		GameObject root = Scene.CodeUpdate();
		Scene.Frames(0.2f);
		Assert.NotNull(root.GetComponent<SDKLogoDLL>());
		Assert.Null(GameObject.Find("LoadingScreenC"));

		Scene.Reset(RuntimePlatform.WindowsEditor);
		// With server resources on, the Windows editor also hands over at once.
		UrlManagerC.serverRes = true;
		root = Scene.CodeUpdate();
		Scene.Frames(0.2f);
		Assert.NotNull(root.GetComponent<SDKLogoDLL>());
	}

	[Fact]
	public void SdkConfigGivesPlatformChannelMarketAndVersion()
	{
		Scene.Reset();
		// Fields in order: package-all flag, platform, channel, channel id, version. Because the
		// flag is true, no Java call is made.
		ServerConfigC.SdkConfig = "true qihoo qh 7 1.2";
		SDKPlatformC.Init();
		Assert.True(SDKPlatformC.IsPackageAll);
		Assert.Equal(SDKPlatformCType.qihoo, SDKPlatformC.CUR_PLATFORM);
		Assert.Equal("qh", ServerConfigC.channel);
		Assert.Equal("1.2", SDKPlatformC.version);
		Assert.Equal("7", SDKPlatformC.ChannelID);
		Assert.Empty(AndroidJavaObject.calls);

		// Names are found whatever their case; those only the second definition had come last.
		ServerConfigC.SdkConfig = "false uc";
		SDKPlatformC.Init();
		Assert.Equal(SDKPlatformCType.UC, SDKPlatformC.CUR_PLATFORM);
		ServerConfigC.SdkConfig = "false quick_overseas";
		SDKPlatformC.Init();
		// quick_overseas sits 12 places after theone in the numbering that SceneData receives.
		Assert.Equal((int)SDKPlatformCType.theone + 12, SceneData.CUR_PLATFORM);

		ServerConfigC.SdkConfig = "false nosdk";
		SDKPlatformC.Init();
		Assert.False(SDKPlatformC.IsPackageAll);
		// "nosdk" clears IsPackageAll but leaves the platform from the previous Init unchanged.
		Assert.Equal(SDKPlatformCType.quick_overseas, SDKPlatformC.CUR_PLATFORM);

		ServerConfigC.SdkConfig = "false nothere";
		// An unknown platform name throws ArgumentException. A first word that is not a boolean
		// throws FormatException.
		Assert.Throws<ArgumentException>(() => SDKPlatformC.Init());
		ServerConfigC.SdkConfig = "yes local";
		Assert.Throws<FormatException>(() => SDKPlatformC.Init());
	}

	[Fact]
	public void FailedDownloadsAreRetriedThenADialogTriesAgain()
	{
		string sample = Scene.Sample();
		Scene.Reset(RuntimePlatform.WindowsEditor, sample + "/Game/Assets");
		GameObject root;
		// The server is disposed after 0.2 s, so the version comparison that follows fails and
		// shows dialog 20006 with a reconnect button.
		using (new Cdn(sample + "/cdn"))
		{
			root = Scene.CodeUpdate();
			Scene.Frames(0.2f);
		}
		// The server is gone when the versions are compared.
		Scene.Frames(1);
		Assert.Contains("[label \"" + LangC.getValue("20006") + "\"", Scene.Screen());
		Assert.Contains("[label \"重连\"", Scene.Screen());

		using (Cdn cdn = new Cdn(sample + "/cdn"))
		{
			// The new server has a fresh log, so its counts cover only the retry round.
			cdn.Failing.Add("work.unity3d");
			Assert.True(NGUIHost.Click("Button1"));
			Scene.Frames(1);
			Assert.Equal(1, cdn.Count("version_android.txt"));
			// work.unity3d is requested 5 times before dialog 20007 appears, while the version
			// file is fetched only once.
			Assert.Equal(5, cdn.Count("work.unity3d"));
			Assert.Contains("[label \"" + LangC.getValue("20007") + "\"", Scene.Screen());

			cdn.Failing.Clear();
			Assert.True(NGUIHost.Click("Button1"));
			Scene.Frames(1.5f);
			// Once the failure is cleared, a second click finishes the update, with
			// message_protobuf downloaded once.
			Assert.Equal(1, cdn.Count("message_protobuf.unity3d"));
			Assert.NotNull(Logo(root));
		}
	}

	[Fact]
	public void EscapeAsksBeforeQuitting()
	{
		string sample = Scene.Sample();
		Scene.Reset(RuntimePlatform.WindowsEditor, sample + "/Game/Assets");
		using (new Cdn(sample + "/cdn"))
		{
			Scene.CodeUpdate();
			Scene.Frames(0.3f);
			EngineHost.PressKey(KeyCode.Escape);
			Scene.Frames(0.3f);
			string screen = Scene.Screen();
			// Escape opens a quit dialog with a confirm button and a cancel button.
			Assert.Contains("[label \"确定要退出游戏吗？\"", screen);
			Assert.Contains("[label \"确定退出\"", screen);
			Assert.Contains("[label \"取消退出\"", screen);

			// Button2 cancels: after one frame the dialog is closed and no quit has been
			// requested.
			Assert.True(NGUIHost.Click("Button2"));
			EngineHost.Frame();
			Assert.False(TipDialogC.IsOpen());
			Assert.False(EngineHost.QuitAsked);

			EngineHost.PressKey(KeyCode.Escape);
			Scene.Frames(0.3f);
			// Button1 confirms, and the quit is requested right away, without an extra frame.
			Assert.True(NGUIHost.Click("Button1"));
			Assert.True(EngineHost.QuitAsked);
		}
	}
}
