/*
 * The SpriteRenderer on this object shows the entry of sprites at TextManager's current language
 * index. It is set once in Awake and again on every languageChanged event until OnDestroy
 * unsubscribes.
 */
using UnityEngine;
using TorvoLor.Framework;

public class LanguageDependentSprite : MonoBehaviour
{
    public Sprite[] sprites;

    private SpriteRenderer _spriteRenderer;

    private void Awake()
    {
        this._spriteRenderer = this.transform.GetComponent<SpriteRenderer>();
        this.UpdateSprite();
        TextManager.languageChanged += TextManager_languageChanged;
    }

    private void OnDestroy()
    {
        TextManager.languageChanged -= TextManager_languageChanged;
    }

    void TextManager_languageChanged()
    {
        UpdateSprite();
    }

    private void UpdateSprite()
    {
        int langIndex = TextManager.currentLanguageIndex;
        // A language index at or past the end of sprites keeps the sprite already shown.
        if(langIndex < sprites.Length)
        {
            _spriteRenderer.sprite = sprites[langIndex];
        }
    }
}
