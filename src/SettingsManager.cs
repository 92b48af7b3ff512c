/*
 * Binds the music and sound-effect sliders to the audio manager and saved preferences. Start loads
 * the stored BGM and SFX values into the sliders. Each change handler applies the slider value as
 * a volume and saves it at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour {

    [SerializeField]
    private Slider bgmSlider;
    [SerializeField]
    private Slider sfxSlider;

    private float bgmValue, sfxValue;

    void Start() {
        InitializeVolumes();
    }

    void InitializeVolumes() {
        // A missing key reads as 0.
        bgmValue = PlayerPrefs.GetFloat("BGM");
        sfxValue = PlayerPrefs.GetFloat("SFX");

        bgmSlider.value = bgmValue;
        sfxSlider.value = sfxValue;
    }
    public void OnBGMValueChanged() {
        bgmValue = bgmSlider.value;
        static_audiomanager.getInstance.SetVolume(bgmValue, AudioClipType.BGM);
        PlayerPrefs.SetFloat("BGM", bgmValue);
        PlayerPrefs.Save();
    }
    public void OnSFXValueChanged() {
        sfxValue = sfxSlider.value;
        static_audiomanager.getInstance.SetVolume(sfxValue, AudioClipType.SFX);
        PlayerPrefs.SetFloat("SFX", sfxValue);
        PlayerPrefs.Save();
    }

    public void OnClickClose() {
        static_audiomanager.getInstance.PlaySound("AudioSFX/button_1", transform, false, false);
        // Removes the panel at once, in the same frame as the click sound.
        DestroyImmediate(gameObject);
    }
}
