/*
 * Moves a UI cloud right by a random per-cloud amount on each physics step and wraps it to the
 * left once it passes the right bound.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloudBehavior : MonoBehaviour
{
    public RectTransform CanvasTransform;
    public float MinSpeed, MaxSpeed;

    private float minX, maxX;
    private float posX, posY, speed;

    private RectTransform rectTransform;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();

        // The bound is half the canvas width plus 105% of the cloud's width, e.g. a canvas of 2000
        // and a cloud of 200 give ±1210.
        maxX = CanvasTransform.rect.width / 2 + (rectTransform.rect.width * 1.05f);
        minX = -maxX;

        posX = rectTransform.anchoredPosition.x;
        posY = rectTransform.anchoredPosition.y;

        speed = Random.Range(MinSpeed, MaxSpeed);
    }

    private void FixedUpdate()
    {
        // Speed is in anchored units per FixedUpdate, not scaled by time.
        posX += speed;
        rectTransform.anchoredPosition = new Vector2(posX, posY);

        if (posX > maxX)
            posX = minX;
    }
}
