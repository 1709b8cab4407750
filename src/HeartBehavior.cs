/*
 * Animates one floating heart or swirl sprite in a minigame. HeartManager places it through
 * Initialize. Each physics step then moves it vertically by a fixed amount and fades it in, then
 * out, by appearSpeed. When a heart fades out fully it reports back to its HeartManager before
 * destroying itself, while a swirl just destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartBehavior : MonoBehaviour
{
    private RectTransform rectTransform;
    private Image image;
    private float floatSpeed;
    private float appearSpeed;
    private bool isAppearing = true;
    private bool isHeart;

    private HeartManager heartManager;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        image = GetComponent<Image>();

        // Starting transparent means the sprite only appears as UpdateAlpha raises it.
        SetAlpha(0);
    }
       
    private void FixedUpdate()
    {
        UpdatePosition();
        UpdateAlpha();
    }

    //Spawn/ManualControl
    public void Initialize(float scale, float rotation, Vector2 position, float FloatSpeed, float AppearSpeed, HeartManager hManager, bool isH)
    {
        rectTransform.localScale = new Vector3(scale, scale, 1);
        rectTransform.localEulerAngles = new Vector3(0, 0, rotation);
        rectTransform.anchoredPosition = position;
        isHeart = isH;
        // Hearts rise and swirls sink, since a positive y moves an anchored position up.
        floatSpeed = (isHeart ? 1 : -1) * FloatSpeed;

        appearSpeed = AppearSpeed;
        heartManager = hManager;
    }

    private void UpdatePosition()
    {
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, rectTransform.anchoredPosition.y + floatSpeed);
    }

    private void UpdateAlpha()
    {
        if(isAppearing)
        {
            // With appearSpeed 0.01, the sprite takes 100 physics steps to fade in and another 100
            // to fade out.
            SetAlpha(image.color.a + appearSpeed);
            if (image.color.a >= 1f)
                isAppearing = false;
        }
        else
        {
            SetAlpha(image.color.a - appearSpeed);
            if (image.color.a <= 0f)
            {
                // Only hearts are counted by HeartManager, so only hearts decrement its counter.
                if (isHeart) heartManager.RemoveHeart();
                Destroy(this.gameObject);
            }
        }
    }

    private void SetAlpha(float a)
    {
        // Clamping to 0..1 guarantees the >= 1 and <= 0 checks above are reached exactly.
        image.color = new Color(image.color.r, image.color.g, image.color.b, Mathf.Max(Mathf.Min(a, 1f), 0f));
    }
}
