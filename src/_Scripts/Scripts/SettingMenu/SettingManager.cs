/*
 * Shows the on/off state of the music and sound-effect toggles in the settings menu and flips them
 * on button press, reading the BgmToggle and SoundToggle prefs.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour {

    public UISprite bt_bgm; //배경음악 버튼
    public UISprite bt_sound; //효과음 버튼

    public UILabel bgmLabel;
    public UILabel soundLabel;

    /// <summary>
    /// Refreshes every time the menu is shown, since the toggles may have changed elsewhere.
    /// </summary>
    void OnEnable()
    {
        ButtonCondition();
    }

    public void BgmMute()
    {
        BgmManager.Instance.ToggleMute();
        ButtonCondition();
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }
    public void SoundMute()
    {
        SoundManager.Instance.ToggleMute();
        // The refresh comes after the toggle because SoundManager.ToggleMute writes SoundToggle.
        // The click plays last, so it is silent once effects are muted.
        ButtonCondition();
        SoundManager.Instance.PlaySound(SoundManager.Instance.hitButton);
    }

    void ButtonCondition() //퍼즈되었을때 사운드 버튼 처리
    {
        int bgm = StatController.instance.GetPrefsInt("BgmToggle");
        // A value of 1 means on, giving a purple button and localized "on" text. Any other value,
        // including a missing key read as 0, shows off.
        if (bgm == 1)
        {
            bt_bgm.spriteName = "bt_purple";
            bgmLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Setting/set_sound_bt_on");
        }
        else
        {
            bt_bgm.spriteName = "bt_darkgray";
            bgmLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Setting/set_sound_bt_off");
        }

        int sound = StatController.instance.GetPrefsInt("SoundToggle");
        if (sound == 1)
        {
            bt_sound.spriteName = "bt_purple";
            soundLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Setting/set_sound_bt_on");
        }
        else
        {
            bt_sound.spriteName = "bt_darkgray";
            soundLabel.text = I2.Loc.LocalizationManager.GetTermTranslation("Setting/set_sound_bt_off");
        }
    }


}
