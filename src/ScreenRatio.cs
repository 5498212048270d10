/*
 * Resizes this object's RectTransform so that its sprite's pixel size scales with the screen
 * width. It needs an Image with a sprite on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenRatio : MonoBehaviour
{
    private RectTransform anchor;

    private Image image;

    private Vector2 size;

    /// <summary>
    /// Starts at -1, which a positive computed scale never equals, so the first Update always
    /// writes a size.
    /// </summary>
    private float scale = -1.0f;

    private void Start()
    {
        anchor = GetComponent<RectTransform>();
        image = GetComponent<Image>();

        size = new Vector2(
            Mathf.Abs(image.sprite.rect.width),
            Mathf.Abs(image.sprite.rect.height)
        );
    }

    private void Update()
    {
        // Example: a screen 1760 wide and a sprite 500 wide give 1760 / 500 / 1.76 * 0.95 = 1.9,
        // so a 500x300 sprite becomes 950x570.
        var scale = Screen.width / size.x / 1.76f * 0.95f;

        if (scale != this.scale)
        {
            anchor.sizeDelta = size * scale;
            this.scale = scale;
        }
    }
}
