/*
 * A colour swatch button: Initialize tints it and stores its index, and a press plays the click
 * sound and then passes that index to the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CharacterCustomizationColorButton : MonoBehaviour {
    [SerializeField] private Image image;
    private int colorIndex = -1;
    private Action<int> onPress;

    internal void Initialize(int colorIndex, Color color, Action<int> onPress) {
        this.colorIndex = colorIndex;
        image.color = color;
        this.onPress += onPress;
    }

    public void OnButtonPressed() {
        BasicUI.PlayClickAudioClipExternal();
        onPress?.Invoke(colorIndex);
    }
}
