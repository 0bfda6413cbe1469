/*
 * Localises a UI Text by treating its starting text as a lookup key. It fills in the translated
 * value at start and again on every language change, optionally in upper case.
 */
using SmartLocalization;

using UnityEngine;
using UnityEngine.UI;

public class LocTxt : MonoBehaviour
{
    public bool ToUpper;
    private Text txt;
    private string key;

    // Use this for initialization
    private void Start ()
    {
        txt = GetComponent<Text>();
        // The key must be read before the first replacement, because the text is overwritten from
        // then on.
        key = txt.text;
        OnChangeLanguage(GameEnvironment.Translator);
        GameEnvironment.Translator.OnChangeLanguage += OnChangeLanguage;
    }

    private void OnChangeLanguage (LanguageManager languageManager)
    {
        txt.text = GameEnvironment.GetTextValue(key);
        if (ToUpper)
        {
            txt.text = txt.text.ToUpper();
        }
    }

    private void OnDestroy ()
    {
        // Unsubscribing stops the translator from calling into a destroyed component.
        GameEnvironment.Translator.OnChangeLanguage -= OnChangeLanguage;
    }
}
