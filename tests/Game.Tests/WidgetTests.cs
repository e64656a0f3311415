/*
 * Tests the UI pieces of the update stage and the helpers behind them. These are the loading
 * screen and its timing, the progress bar, the tip dialog, and the atlas and font loader. They
 * also cover bundle loading and freeing, the background image, the sprite, label and button
 * factory, the image button and the game-speed component. Most tests reset the scene, set the
 * atlas fields by hand through Scene.Atlas, and then advance time with Scene.Frames. Tests that
 * load from the CDN use Scene.ChannelCdn on a sample copy.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class WidgetTests
{
	static LoadingScreenC ShowLoading(int type)
	{
		Scene.Reset();
		Scene.Anchor();
		MyUISettingsC.atlasAutoUpdate = Scene.Atlas("autoupdate");
		LoadingScreenC screen = LoadingScreenC.getInstance();
		screen.show(type);
		return screen;
	}

	[Fact]
	public void LoadingScreenShowsProgressAndChangesItsTipEveryThreeSeconds()
	{
		LoadingScreenC screen = ShowLoading(LoadingScreenC.CODE_UPDATE);
		screen.setPrgress("half", 150);
		// Progress is clamped to 100, here from 150.
		Assert.Equal(100, screen.barValue);
		Scene.Frames(0.5f);
		Assert.Contains("[label \"half\"", Scene.Screen());
		Assert.Matches("loading/loading[1-4].jpg", Scene.Find<SimpleBgC>("bgs").Url);
		Assert.Equal("win/blackImage.png", Scene.Find<SimpleBgC>("backBg").Url);

		UILabel tip = GameObject.Find("topContain").GetComponentInChildren<UILabel>();
		string first = tip.text;
		Scene.Frames(2.4f);
		// At 2.9 s after showing, the first tip is still in place. Six more 3-second steps must
		// show at least two different tips.
		Assert.Equal(first, tip.text);
		var tips = new System.Collections.Generic.HashSet<string>();
		for (int i = 0; i < 6; i++)
		{
			Scene.Frames(3);
			tips.Add(tip.text);
		}
		Assert.True(tips.Count > 1);
		Assert.True(GameObject.Find("LoadingScreenC").activeInHierarchy);

		screen.dispose();
		EngineHost.Frame();
		// dispose removes the screen within one frame, and getInstance then makes a new instance.
		Assert.Null(GameObject.Find("LoadingScreenC"));
		Assert.NotSame(screen, LoadingScreenC.getInstance());
	}

	[Fact]
	public void LoadingScreenStaysOneSecondAtLeastAndClosesItselfAfterThirteen()
	{
		LoadingScreenC screen = ShowLoading(LoadingScreenC.ENTER_LOAD);
		Scene.Frames(0.5f);
		screen.hide();
		// hide at 0.5 s still leaves the screen up at 0.9 s. At 1.3 s the panel is part-way
		// through fading out.
		Scene.Frames(0.4f);
		Assert.NotNull(GameObject.Find("LoadingScreenC"));
		Scene.Frames(0.4f);
		Assert.InRange(Scene.Find<UIPanel>("mcContain").alpha, 0.1f, 0.9f);

		// Shown again during the fade-out: the fade stops.
		screen.show(LoadingScreenC.ENTER_LOAD);
		// The screen was shown again at about 1.3 s. It stays through 12.8 more seconds and is
		// gone after 13.8, closing on its own after about 13 seconds.
		Scene.Frames(12.8f);
		Assert.NotNull(GameObject.Find("LoadingScreenC"));
		Scene.Frames(1);
		Assert.Null(GameObject.Find("LoadingScreenC"));
	}

	[Fact]
	public void ProgressBarLoadsItsAtlasAndSizesItsParts()
	{
		using (Scene.ChannelCdn(Scene.Sample()))
		{
			GameObject top = new GameObject("top");
			top.AddComponent<UIPanel>().depth = 7;
			LoadProgressBarC bar = UICreateC.create<LoadProgressBarC>(top);
			GameObject effect = new GameObject("effect");
			bar.setText("loading");
			bar.setValue(50);
			bar.AddProgressEffect(effect.transform);
			Scene.Frames(0.2f);

			UISlicedSprite bg = Scene.Find<UISlicedSprite>("Background");
			UISlicedSprite fg = Scene.Find<UISlicedSprite>("Foreground");
			UISprite tip = Scene.Find<UISprite>("tipBg");
			UILabel label = bar.GetComponentInChildren<UILabel>();
			Assert.Equal("autoupdate", fg.atlas.name);
			// At value 50 the foreground is half the 1136 width: 568.
			Assert.Equal(568, fg.width);
			Assert.Equal("loading", label.text);
			// The effect object is reparented under the tip sprite.
			Assert.Same(tip.transform, effect.transform.parent);

			bar.setDepth(10);
			// setDepth stacks the four widgets from 10 upwards. The panel above the tip is
			// expected at depth 8.
			Assert.Equal(new[] { 10, 11, 12, 13, 8 }, new[] { bg.depth, fg.depth, tip.depth, label.depth, tip.transform.parent.GetComponent<UIPanel>().depth });
			bar.setValue(100);
			Assert.Equal(1136, fg.width);
		}
	}

	[Fact]
	public void TipDialogButtonsRunTheirCallbackAndClose()
	{
		Scene.Reset();
		Scene.Anchor();
		UIAtlas atlas = MyUISettingsC.atlasAutoUpdate = Scene.Atlas("autoupdate", "Button_defaultImage 12", "Button_pressedImage 12");
		UIFont font = MyUISettingsC.assetFont = new GameObject("font").AddComponent<UIFont>();
		int clicked1 = 0, clicked2 = 0;

		TipDialogC.Show("one", () => clicked1++);
		Scene.Frames(0.3f);
		Assert.Contains("[label \"one\"", Scene.Screen());
		Assert.Contains("[label \"确定\"", Scene.Screen());
		Assert.Null(GameObject.Find("Button2"));
		GameObject button1 = GameObject.Find("Button1");
		UISprite skin = button1.GetComponentInChildren<UISprite>();
		// A single button is centred at x 0. With two buttons, Button2 sits at x 100.
		Assert.Equal(0, button1.transform.localPosition.x);
		Assert.Same(atlas, skin.atlas);
		Assert.Equal(UIBasicSprite.Type.Sliced, skin.type);
		// The skin is sliced because its sprite has a border, and it is 135 wide.
		Assert.Equal(135, skin.width);
		Assert.Same(font, button1.GetComponentInChildren<UILabel>().bitmapFont);
		button1.SendMessage("OnPress", true);
		Assert.Equal("Button_pressedImage", skin.spriteName);
		NGUIHost.Click("Button1");
		EngineHost.Frame();
		// After a click and one frame the skin is back to its default sprite, the callback has run
		// once and the dialog is removed.
		Assert.Equal("Button_defaultImage", skin.spriteName);
		Assert.Equal(1, clicked1);
		Assert.False(TipDialogC.IsOpen());
		Assert.Null(GameObject.Find("TipDialog"));

		TipDialogC.Show("two", () => clicked1++, () => clicked2++, "A", "B");
		Scene.Frames(0.3f);
		Assert.Contains("[label \"A\"", Scene.Screen());
		Assert.Equal(100, GameObject.Find("Button2").transform.localPosition.x);
		NGUIHost.Click("Button2");
		Assert.Equal(new[] { 1, 1 }, new[] { clicked1, clicked2 });

		// A callback that opens another dialog leaves it open.
		TipDialogC.Show("four", () => TipDialogC.Show("five", null));
		Scene.Frames(0.3f);
		NGUIHost.Click("Button1");
		Scene.Frames(0.3f);
		Assert.Contains("[label \"five\"", Scene.Screen());

		TipDialogC.Show("three", () => clicked1++);
		// Style 1 adds a close button. Closing this way does not run the callback, so clicked1
		// stays at 1.
		TipDialogC.style = 1;
		Scene.Frames(0.3f);
		NGUIHost.Click("close");
		EngineHost.Frame();
		Assert.Equal(1, clicked1);
		Assert.False(TipDialogC.IsOpen());
	}

	[Fact]
	public void LoadResourceLoadsEachMissingAtlasAndFontInTurn()
	{
		string data = Scene.Temp() + "/Game/Assets";
		string dir = data + "/StreamingAssets/fs2Res/uiatlas/";
		foreach (string name in new[] { "iconantlas2", "iconantlas3", "iconantlas4" })
			Scene.Bundle(dir + name + ".ab", name + ".atlas=" + name + "_sprite 5 5");
		Scene.Bundle(dir + "font.ab", "MyDanicFont.font=");
		Scene.Reset(RuntimePlatform.WindowsEditor, data);
		// An atlas that is already set is kept and not loaded again.
		UIAtlas number = MyUISettingsC.number = Scene.Atlas("number");

		new GameObject("loader").AddComponent<LoadResourceC>();
		Scene.Frames(0.3f);
		Assert.Same(number, MyUISettingsC.number);
		Assert.Equal("MyDanicFont", MyUISettingsC.font.name);
		// iconantlas1 is missing: the ones after it still load.
		Assert.Null(MyUISettingsC.atlas);
		Assert.Equal(new[] { "iconantlas2", "iconantlas3", "iconantlas4" },
			new[] { MyUISettingsC.atlas2.name, MyUISettingsC.atlas3.name, MyUISettingsC.atlas4.name });
		Assert.NotNull(MyUISettingsC.atlas3.GetSprite("iconantlas3_sprite"));
	}

	[Fact]
	public void BundleAssetsLoadByTypeAndClearAllFreesOnlyTheUpdateStage()
	{
		Scene.Reset();
		string file = Scene.Temp() + "/ui.ab";
		Scene.Bundle(file, "note.txt=hello", "autoupdate.atlas=win3bg 480 250", "heiti_font.font=");
		AssetBundle bundle = new WWW("file://" + file).assetBundle;
		// An empty name loads the first asset of the requested type.
		Assert.Equal("hello", ((TextAsset)UtilsC.ABLoad(bundle, string.Empty, typeof(TextAsset))).text);
		UIFont font = (UIFont)UtilsC.ABLoad(bundle, "heiti_font", typeof(UIFont));
		UIAtlas update = (UIAtlas)UtilsC.ABLoad(bundle, "autoupdate", typeof(UIAtlas), true);
		// Passing true as the last argument unloads the bundle after the atlas is taken, so the
		// bundle compares equal to null.
		Assert.True(bundle == null);
		Assert.Equal(480, update.GetSprite("win3bg").width);

		Texture texture = update.texture;
		MyUISettingsC.atlasAutoUpdate = update;
		MyUISettingsC.assetFont = font;
		UIAtlas game = MyUISettingsC.atlas = Scene.Atlas("iconantlas1");
		MyUISettingsC.ClearAll();
		Assert.Null(MyUISettingsC.atlasAutoUpdate);
		Assert.Null(MyUISettingsC.assetFont);
		// ClearAll destroys the update-stage atlas, its texture and the font, and nulls their
		// fields. The game atlas stays.
		Assert.True(update == null && texture == null && font == null);
		Assert.True(game != null && MyUISettingsC.atlas == game);
	}

	[Fact]
	public void BackgroundLoadsFromTheCdnOnWindowsAndFromTheLocalFolderElsewhere()
	{
		string sample = Scene.Sample();
		using (Cdn cdn = Scene.ChannelCdn(sample))
		{
			string loaded = null;
			SimpleBgC bg = UICreateC.createSimpleBgC(new GameObject("p"), "loading/loading2.jpg", 0, 0, 200, 100);
			bg.loadOverFun = url => loaded = url;
			bg.depth = 4;
			bg.flip = UIBasicSprite.Flip.Vertically;
			bg.pivot = UIWidget.Pivot.Left;
			Scene.Frames(0.1f);
			UITexture pic = bg.GetComponentInChildren<UITexture>();
			// On Windows the image comes from the CDN, fetched once. The callback receives the
			// relative name, not the full URL.
			Assert.Equal("loading/loading2.jpg", loaded);
			Assert.Equal(1, cdn.Count("loading2.jpg"));
			Assert.NotNull(pic.mainTexture);
			Assert.Equal(new[] { 200, 100, 4 }, new[] { pic.width, pic.height, pic.depth });
			Assert.Equal(UIBasicSprite.Flip.Vertically, pic.flip);
			Assert.Equal(UIWidget.Pivot.Left, pic.pivot);
			bg.setGray(true);
			// Greying sets the texture colour to black.
			Assert.Equal(Color.black, pic.color);

			Texture texture = pic.mainTexture;
			bg.Unload();
			// Unload destroys the loaded texture as well as clearing the widget's reference.
			Assert.True(texture == null);
			Assert.Null(pic.mainTexture);
		}

		string persistent = Scene.Temp();
		Directory.CreateDirectory(persistent + "/fs2Res/images");
		File.WriteAllText(persistent + "/fs2Res/images/local.png", "");
		// On Android a bare file name is read from fs2Res/images under the persistent path.
		Scene.Reset(RuntimePlatform.Android, sample + "/none.apk", persistent);
		SimpleBgC local = UICreateC.createSimpleBgC(new GameObject("p"), "local.png");
		Scene.Frames(0.1f);
		Assert.NotNull(local.GetComponentInChildren<UITexture>().mainTexture);
	}

	[Fact]
	public void WidgetFactoryTakesTheFirstAtlasThatHoldsTheSprite()
	{
		Scene.Reset();
		GameObject parent = new GameObject("p") { layer = 5 };
		MyUISettingsC.atlas = Scene.Atlas("a1", "plain");
		MyUISettingsC.atlas2 = Scene.Atlas("a2", "framed 4", "plain");
		MyUISettingsC.atlas3 = Scene.Atlas("a3", "framed 4");

		// "framed" is missing from atlas, so it is taken from atlas2, the first atlas that holds
		// it. Its border makes it sliced, and it keeps the sprite's 10×10 size and the parent's
		// layer.
		UISprite framed = UICreateC.createUISprite(parent, "framed", 5, 6);
		Assert.Same(MyUISettingsC.atlas2, framed.atlas);
		Assert.Equal(UIBasicSprite.Type.Sliced, framed.type);
		Assert.Equal(new[] { 10, 10, 5 }, new[] { framed.width, framed.height, framed.gameObject.layer });
		Assert.Same(parent.transform, framed.transform.parent);
		Assert.Equal(6, framed.transform.localPosition.y);
		Assert.Null(GameObject.Find("testGameObject"));

		GameObject clicked = null;
		UISprite plain = UICreateC.createUISprite(parent, "plain", 0, 0, go => clicked = go);
		// "plain" exists in both atlas and atlas2, and the earlier slot, atlas, wins.
		Assert.Same(MyUISettingsC.atlas, plain.atlas);
		Assert.Equal(UIBasicSprite.Type.Simple, plain.type);
		plain.SetDimensions(30, 20);
		// The box collider follows the sprite's new size.
		Assert.Equal(30, plain.GetComponent<BoxCollider>().size.x);
		plain.gameObject.SendMessage("OnClick");
		Assert.Same(plain.gameObject, clicked);
		// A sprite in no atlas is still created, with a null atlas.
		Assert.Null(UICreateC.createUISprite(parent, "none").atlas);

		UILabel label = UICreateC.createLabel(parent, "hi", 1, 2, 50, 20);
		Assert.Equal(new object[] { "hi", UIWidget.Pivot.Left, UILabel.Overflow.ResizeFreely, 50 }, new object[] { label.text, label.pivot, label.overflowMethod, label.width });
		Assert.Equal(UILabel.Overflow.ShrinkContent, UICreateC.createNormalLabel(parent, "n").overflowMethod);
		Assert.Equal(Color.black, (Color)UICreateC.createBlackLabel(parent, "b").color);

		ButtonC button = UICreateC.createButton(parent, "ok", 3, 4);
		Assert.Equal("mybutton", button.name);
		Assert.Equal(-10, button.transform.localPosition.z);
		EngineHost.Frame();
		// The button's label text is set only after a frame has run.
		Assert.Equal("ok", button.label.text);

		UISlicedSprite sliced = UICreateC.createUISlicedSprite(parent, "framed", MyUISettingsC.atlas3, 1, 2, -1, 3);
		Assert.Equal(new[] { 3, 10 }, new[] { sliced.depth, sliced.width });
		Assert.Equal(-1, sliced.transform.localPosition.z);
	}

	[Fact]
	public void ImageButtonSwapsSpritesOnHoverAndPress()
	{
		Scene.Reset();
		GameObject go = new GameObject("button");
		UISprite sprite = UICreateC.createUISprite(go, "normal");
		ImageButtonTestC button = go.AddComponent<ImageButtonTestC>();
		button.normalSprite = "normal";
		button.hoverSprite = "hover";
		button.pressedSprite = "pressed";
		EngineHost.Frame();
		go.SendMessage("OnHover", true);
		Assert.Equal("hover", sprite.spriteName);
		go.SendMessage("OnPress", true);
		Assert.Equal("pressed", sprite.spriteName);
		go.SendMessage("OnPress", false);
		Assert.Equal("normal", sprite.spriteName);
	}

	[Fact]
	public void LastDelaySetsTheGameSpeedAndTheFixedStep()
	{
		Scene.Reset();
		new GameObject("speed").AddComponent<LastDelay>().timeScale = 0.5f;
		EngineHost.Frame();
		EngineHost.Frame();
		Assert.Equal(0.5f, Time.timeScale);
		// A time scale of 0.5 gives a fixed step of 0.0165. After two frames the clock stands at
		// 1.5 frame times.
		Assert.Equal(0.0165f, Time.fixedDeltaTime, 4);
		Assert.Equal(EngineHost.FrameTime * 1.5f, Time.time, 4);
	}
}
