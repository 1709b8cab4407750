/*
 * Runs the minigame's mood level, a 0-255 value shown as a grey background. SpawnHeart adds a
 * rising heart and raises the level. While no hearts are on screen the level decays each physics
 * step, and swirls spawn faster as it falls. Reaching 255 ends the minigame in success; falling
 * below LowestLevel ends it in failure. Either end is reported once to the ApplicationManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartManager : MonoBehaviour
{

    public Vector2 ScaleRange = new Vector2(0.9f, 1.3f);
    public float RotateAmount = 15f;
    public float CanvasW = 2732;
    public float CanvasH = 2048;

    private float floatSpeed = 3;
    private float appearSpeed = 0.01f;

    public GameObject HeartPrefab;
    public GameObject SwirlPrefab;

    public float UpdateAmount = 0.5f;
    public float DecreaseAmount = -1f;
    public float SwirlSpawnRate = 2f;
    public float LowestLevel = 65;
    public float InitialLevel = 195;

    public Enums.Animals Animal;

    private int heartCounter, swirlCounter;
    private float swirlSpawnRate;

    /// <summary>
    /// Starts at InitialLevel, so the default background grey is 195/255, about 0.76.
    /// </summary>
    private float level; //max 255
    private Image image;

    private float timer;
    private bool isEnd = false;

    private void Awake()
    {
        image = GetComponent<Image>();
        level = InitialLevel;
        UpdateBackground();

        swirlSpawnRate = SwirlSpawnRate;
    }

    private void FixedUpdate()
    {
        // Decay runs only while no heart is alive. DecreaseAmount is added, so -1 lowers the level
        // by one per physics step.
        if(!isEnd && heartCounter == 0)
        {
            IncreaseLevel(DecreaseAmount);

            if(level < InitialLevel)
            {
                // The timer fires a swirl once it passes the current rate and then resets.
                if (timer > swirlSpawnRate)
                {
                    SpawnSwirl();
                    timer = 0;
                }

                timer += Time.deltaTime;

                // With InitialLevel 195 and SwirlSpawnRate 2, a level from 68.25 to below 97.5
                // spawns swirls every 0.5 s. Below 68.25 they spawn every 0.25 s, until the level
                // drops under 65 and the game ends.
                if (InitialLevel * 0.5f > level && level >= InitialLevel * 0.35f)
                    swirlSpawnRate = SwirlSpawnRate/4;
                else if (InitialLevel * 0.35f > level)
                    swirlSpawnRate = SwirlSpawnRate/8;
                else
                    swirlSpawnRate = SwirlSpawnRate;
            }
        }
    }

    public void SpawnHeart()
    {
        // Ignored after the end, so late taps cannot change the level.
        if (isEnd) return;

        float scale = Random.Range(ScaleRange.x, ScaleRange.y);
        Vector2 position = new Vector2(Random.Range(-CanvasW/2, CanvasW/2), Random.Range(-CanvasH/2, CanvasH/2));
        float rotate = Random.Range(-RotateAmount, RotateAmount);

        // Sprites are parented to this object and so are removed with it.
        GameObject heart = Instantiate(HeartPrefab, transform);
        HeartBehavior heartBehavior = heart.GetComponent<HeartBehavior>();
        heartBehavior.Initialize(scale, rotate, position, floatSpeed, appearSpeed, this, true);

        heartCounter++;
        // Each heart adds UpdateAmount once; at 0.5, 120 hearts take the level from 195 to 255.
        IncreaseLevel(UpdateAmount);
    }

    public void RemoveHeart()
    {
        heartCounter--;
    }

    private void EndInteraction(bool isSuccess)
    {
        // isEnd stops both FixedUpdate and SpawnHeart from reaching IncreaseLevel again, so the
        // result is reported once.
        isEnd = true;

        GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>().EndInteraction(isSuccess, Animal);
    }

    private void SpawnSwirl()
    {
        float scale = Random.Range(ScaleRange.x, ScaleRange.y);
        Vector2 position = new Vector2(Random.Range(-CanvasW / 2, CanvasW / 2), Random.Range(-CanvasH / 2, CanvasH / 2));
        float rotate = Random.Range(-RotateAmount, RotateAmount);

        GameObject swirl = Instantiate(SwirlPrefab, transform);
        HeartBehavior heartBehavior = swirl.GetComponent<HeartBehavior>();
        heartBehavior.Initialize(scale, rotate, position, floatSpeed, appearSpeed, this, false);

        swirlCounter++;
    }

    private void IncreaseLevel(float amount)
    {
        level += amount;
        // Success is checked first; a level between LowestLevel and 255 only repaints the
        // background, leaving it at its last grey when either end is reached.
        if (level >= 255)
            EndInteraction(true);
        else if (level >= LowestLevel)
            UpdateBackground();
        else
            EndInteraction(false);
    }

    private void UpdateBackground()
    {
        // The level maps linearly to grey, 255 being white.
        image.color = new Color(level / 255, level / 255, level / 255, 1);
    }
}
