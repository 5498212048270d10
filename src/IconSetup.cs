/*
 * Component that replaces the sprite shown by its assigned Image when Setup is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconSetup : MonoBehaviour
{
    public Image image;

    public void Setup(Sprite sprite)
    {
        image.sprite = sprite;
    }
}
