/*
 * Maps a widget style name plus a property key to a value. Most values are sprite names; some are
 * numbers kept as text or other style names. The table is built once, on the first call to init,
 * push or getValue. Each entry is stored under name + "." + key. getValue throws when a pair was
 * never pushed.
 */
using System.Collections.Generic;

public class StyleC {
    /// <summary>
    /// With this separator, ("Button", "upSkin") becomes the key "Button.upSkin".
    /// </summary>
    private static string KEY_SEPARATOR = ".";
    /// <summary>
    /// A null table means not built yet. All lookups check it first.
    /// </summary>
    private static Dictionary<string, string> dicCss = null;

    public StyleC() {
    }

    public static void init() {
        // Repeated calls return at once. The table is assigned before the pushes, so the init
        // check inside push does not re-enter here.
        if (dicCss != null) return;
        dicCss = new Dictionary<string, string>();
        // Each button style pushes one entry per visual state it supports. Asking for a state a
        // style never pushed throws in getValue.
        push("Button", "upSkin", "Button_defaultImage");
        push("Button", "downSkin", "Button_pressedImage");
        push("Button", "disabledSkin", "Button_disabledImage");
        push("Button", "overSkin", "Button_defaultImage");
        push("Button", "selectedUpSkin", "Button_pressedImage");

        //TabButton
        push("TabButton", "tabUpSkin", "tab_normal");
        push("TabButton", "tabDownSkin", "tab_selected");


        // In the login style, every state except up uses the green image.
        push("Button_login", "upSkin", "btnBlue_bg");
        push("Button_login", "downSkin", "btnGreen_bg");
        push("Button_login", "disabledSkin", "btnGreen_bg");
        push("Button_login", "overSkin", "btnGreen_bg");
        push("Button_login", "selectedUpSkin", "btnGreen_bg");

        // All five states use the same image, so this button looks the same when pressed or
        // disabled.
        push("Button_red", "upSkin", "button_bg_red");
        push("Button_red", "downSkin", "button_bg_red");
        push("Button_red", "disabledSkin", "button_bg_red");
        push("Button_red", "overSkin", "button_bg_red");
        push("Button_red", "selectedUpSkin", "button_bg_red");

        // buttonListNormal
        push("ButtonSwitch", "upSkin", "buttonListNormal");
        push("ButtonSwitch", "downSkin", "buttonListNormal");
        push("ButtonSwitch", "selectedUpSkin", "buttonListSelected");
        push("ButtonSwitch", "disabledSkin", "buttonListNormal");
        push("ButtonSwitch", "overSkin", "buttonListNormal");

        //buttonListNormal2
        push("ButtonSwitch2", "upSkin", "buttonListNormal2");
        push("ButtonSwitch2", "downSkin", "buttonListNormal2");
        push("ButtonSwitch2", "selectedUpSkin", "buttonListSelected2");
        push("ButtonSwitch2", "overSkin", "buttonListNormal2");

        //宠物培养面板的按钮
        push("ButtonPetGrowUp", "upSkin", "petPromote");
        push("ButtonPetGrowUp", "downSkin", "petPromotePress");
        push("ButtonPetGrowUp", "selectedUpSkin", "petPromote");
        push("ButtonPetGrowUp", "disabledSkin", "petPromoteDisable");
        push("ButtonPetGrowUp", "overSkin", "petPromote");
        push("ButtonNext", "upSkin", "nextBtnNormal");
        push("ButtonNext", "downSkin", "nextBtnPress");
        push("ButtonNext", "selectedUpSkin", "nextBtnPress");
        push("ButtonNext", "disabledSkin", "nextBtnDisable");
        push("ButtonNext", "overSkin", "nextBtnNormal");

        //在线奖励界面是时间用的按钮

        push("onlineAwardLeftBtn", "upSkin", "arrow_left_2");
        push("onlineAwardLeftBtn", "downSkin", "arrow_left_2");
        push("onlineAwardLeftBtn", "selectedUpSkin", "arrow_left_2");
        push("onlineAwardLeftBtn", "disabledSkin", "arrow_left_2");
        push("onlineAwardLeftBtn", "overSkin", "arrow_left_2");

        push("onlineAwardRightBtn", "upSkin", "arrow_right_2");
        push("onlineAwardRightBtn", "downSkin", "arrow_right_2");
        push("onlineAwardRightBtn", "selectedUpSkin", "arrow_right_2");
        push("onlineAwardRightBtn", "disabledSkin", "arrow_right_2");
        push("onlineAwardRightBtn", "overSkin", "arrow_right_2");

        // btnDotNormal  btnDotSelected   当前第几本面板指示按钮
        push("ButtonDot", "upSkin", "btnDotNormal");
        push("ButtonDot", "downSkin", "btnDotNormal");
        push("ButtonDot", "selectedUpSkin", "btnDotSelected");
        push("ButtonDot", "disabledSkin", "btnDotNormal");
        push("ButtonDot", "overSkin", "btnDotNormal");


        //closeButton
        push("closeButton", "upSkin", "close_up");
        push("closeButton", "downSkin", "close_press");
        push("closeButton", "overSkin", "close_up");

        push("closeBtn", "upSkin", "closebtn_up");
        push("closeBtn", "downSkin", "closebtn_press");
        push("closeBtn", "overSkin", "closebtn_up");

        //moneyLabel
        push("moneyLabel", "gold", "money_3");
        push("moneyLabel", "copper", "money_1");
        push("moneyLabel", "bindgold", "money_2");
        push("moneyLabel", "bindcopper", "money_0");

        // This style uses selectedSkin rather than selectedUpSkin, so callers must ask for that
        // exact key.
        push("ToggleButton", "upSkin", "TabbedPane_top_tab_defaultImage");
        push("ToggleButton", "downSkin", "TabbedPane_top_tab_pressedImage");
        push("ToggleButton", "overSkin", "TabbedPane_top_tab_rolloverImage");
        push("ToggleButton", "selectedSkin", "TabbedPane_top_tab_pressedImage");

        // tabGap holds the number 5 as text, so a caller must parse it. Its other keys are image
        // names.
        push("TabbedPane", "tabGap", "5");
        push("TabbedPane", "contentRoundImage", "defaultBaseboard2");
        push("TabbedPane", "upSkin", "Button_defaultImage");
        push("TabbedPane", "downSkin", "Button_pressedImage");
        push("TabbedPane", "overSkin", "Button_defaultImage");
        push("TabbedPane", "selectedSkin", "Button_pressedImage");


        // CheckBox and RadioButton each push eight keys, with separate selected variants of up,
        // down, over and disabled.
        push("CheckBox", "upSkin", "CheckBox_defaultImage");
        push("CheckBox", "downSkin", "CheckBox_pressedImage");
        push("CheckBox", "overSkin", "CheckBox_rolloverImage");
        push("CheckBox", "disabledSkin", "CheckBox_disabledImage");
        push("CheckBox", "selectedUpSkin", "CheckBox_selectedImage");
        push("CheckBox", "selectedDownSkin", "CheckBox_pressedSelectedImage");
        push("CheckBox", "selectedOverSkin", "CheckBox_rolloverSelectedImage");
        push("CheckBox", "selectedDisabledSkin", "CheckBox_disabledSelectedImage");

        push("CheckDots", "normal", "btnDotNormal");
        push("CheckDots", "selected", "btnDotSelected");

        push("RadioButton", "upSkin", "RadioButton_defaultImage");
        push("RadioButton", "downSkin", "RadioButton_pressedImage");
        push("RadioButton", "overSkin", "RadioButton_rolloverImage");
        push("RadioButton", "disabledSkin", "RadioButton_disabledImage");
        push("RadioButton", "selectedUpSkin", "RadioButton_selectedImage");
        push("RadioButton", "selectedDownSkin", "RadioButton_pressedSelectedImage");
        push("RadioButton", "selectedOverSkin", "RadioButton_rolloverSelectedImage");
        push("RadioButton", "selectedDisabledSkin", "RadioButton_disabledSelectedImage");



        // Each progress bar style pairs a track image with a bar image. The green, red and yellow
        // styles share one track.
        push("ProgressBar", "trackSkin", "realm_time_bar_bg");
        push("ProgressBar", "barSkin", "realm_time_bar");

        push("ProgressBarGreen", "trackSkin", "progressBar_bg1");
        push("ProgressBarGreen", "barSkin", "progressBar_fg2");

        push("ProgressBarRed", "trackSkin", "progressBar_bg1");
        push("ProgressBarRed", "barSkin", "progressBar_fg1");

        push("ProgressBarYellow", "trackSkin", "progressBar_bg1");
        push("ProgressBarYellow", "barSkin", "progressBar_fg3");

        // These values are style names, not images. A second getValue with that name and
        // "trackSkin" or "barSkin" gives the images.
        push("ProgressBarGreenFac", "FacSkin", "ProgressBarGreen");
        push("ProgressBarRedFac", "FacSkin", "ProgressBarRed");

        // ComboBox and TextInput both use ComboBox_defaultImage for their input or up state.
        push("ComboBox", "inputSkin", "ComboBox_defaultImage");
        push("ComboBox", "listSkin", "alert_bg");

        push("TextInput", "upSkin", "ComboBox_defaultImage");
        push("TextInput", "disabledSkin", "ComboBox_defaultImage");

        // NumberInput shows the same icon for up, over and down.
        push("NumberInput", "upSkin", "numberIcon");
        push("NumberInput", "overSkin", "numberIcon");
        push("NumberInput", "downSkin", "numberIcon");

    }

    private static void push(string name, string key, string val) {
        if (null == dicCss) init();
        // Dictionary.Add throws on a duplicate key, so each name and key pair may be pushed only
        // once.
        dicCss.Add(getKey(name, key), val);
    }

    private static string getKey(string name, string key) {
        string[] arr = { name, KEY_SEPARATOR, key };
        // The parts are joined in order, so "ButtonDot" and "upSkin" give "ButtonDot.upSkin".
        return StringProfile(arr);
    }

    /// <summary>
    /// Joins the strings with no separator. An empty argument list gives an empty string.
    /// </summary>
    public static string StringProfile(params string[] arr) {
        System.Text.StringBuilder item = new System.Text.StringBuilder();
        for (int i = 0, len = arr.Length; i < len; i++)
        {
            item.Append(arr[i]);
        }
        return item.ToString();
    }

    public static string getValue(string name, string key) {
        if (null == dicCss) init();
        // The dictionary indexer throws KeyNotFoundException for a pair that was never pushed. No
        // default value is returned.
        return dicCss[getKey(name, key)];
    }
}
