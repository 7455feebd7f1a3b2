/*
 * Scrolls an endless backdrop by leapfrogging two background groups: once the front group has
 * moved to or past endPosition, the other group is placed just right of it and becomes the new
 * front. Laps are counted while no level change is running. After levelSwapLimit laps, a four-step
 * sequence runs over the next laps, restyling the group being moved each time. Its third step
 * advances GameController.CURRENT_LEVEL and switches the far layers to that level's sprites, so
 * levelAssets needs an entry for every value CURRENT_LEVEL takes.
 */
using System;
using UnityEngine;

[Serializable]
public class BackgroundGroup
{
    public Transform transform;
    public SpriteRenderer front;
    public SpriteRenderer middle;
    public SpriteRenderer background;

    public void setPosition(Vector3 position) {
        transform.position = position;
    }

    public Vector3 getPosition() {
        return transform.position;
    }
}

[Serializable]
public class LevelAsset
{
    public Sprite front;
    public Sprite middle1;
    public Sprite middle2;
    public Sprite middle3;
    public Sprite background;
    public Sprite background2;
    public Sprite background3;
    public Sprite jauh1;
    public Sprite jauh2;
    public Sprite jauh3;
}

public class BackgroundManager : MonoBehaviour
{
    public float endPosition;
    public int levelSwapLimit = 5;
    /// <summary>
    /// Only indices 0 and 1 are used, toggled by (frontIndex + 1) % 2; the group at the other index
    /// is the one repositioned and restyled.
    /// </summary>
    public BackgroundGroup[] backgrounds;
    public LevelAsset[] levelAssets;
    public Sprite swapBackground;
    public Transform background2Transform;
    public SpriteRenderer background2;
    public Transform background3Transform;
    public SpriteRenderer background3;
    public Transform jauhTransform;
    public SpriteRenderer[] jauh1;
    public SpriteRenderer[] jauh2;
    public SpriteRenderer[] jauh3;

    private int frontIndex;
    private int swapCounter;
    /// <summary>
    /// 0 means no level change is running; 1 to 4 name the step shouldSwapAsset takes next, one
    /// step per lap.
    /// </summary>
    private int swappingLevelProgress;
    private Vector3 background2Position;
    private Vector3 background3Position;
    private Vector3 jauhPosition;
    private bool transitionInProgress;
    private float lastUpdate;

    void Start()
    {
        frontIndex = 1;
        swapCounter = 0;
        // Starting positions are saved so step 3 of shouldSwapAsset can put these moving layers
        // back where they began.
        background2Position = background2Transform.position;
        background3Position = background3Transform.position;
        jauhPosition = jauhTransform.position;
    }

    void FixedUpdate()
    {
        // Runs at most once per 2 seconds of real time; since lastUpdate starts at 0, nothing
        // happens in the first 2 seconds.
        if(Time.realtimeSinceStartup - lastUpdate < 2.0f)
        {
            return;
        }
        if(backgrounds[frontIndex].getPosition().x <= endPosition && !transitionInProgress) {
            transitionInProgress = true;
            shouldSwapAsset();
            // The other group is placed one middle-sprite width to the right, e.g. a front at x =
            // -20 with a 20-wide middle puts it at x = 0.
            float xOffset = backgrounds[frontIndex].middle.bounds.size.x;
            Vector3 nextPosition = backgrounds[frontIndex].getPosition() + new Vector3(xOffset, 0.0f, 0.0f);
            backgrounds[(frontIndex + 1) % 2].setPosition(nextPosition);
            frontIndex = (frontIndex + 1) % 2;
            // When step 4 sets progress back to 0 earlier in this same call, this lap is already
            // counted toward the next level change.
            if(swappingLevelProgress == 0) {
                swapCounter++;
                checkSwapCounter();
            }
            transitionInProgress = false;
            lastUpdate = Time.realtimeSinceStartup;
        }
    }

    void shouldSwapAsset()
    {
        if(swappingLevelProgress == 0)
        {
            return;
        }
        else if(swappingLevelProgress == 1)
        {
            // Each step edits only the group about to be placed right of the current front.
            backgrounds[(frontIndex + 1) % 2].middle.sprite = levelAssets[GameController.CURRENT_LEVEL].middle3;
            swappingLevelProgress++;
        }
        else if(swappingLevelProgress == 2)
        {
            backgrounds[(frontIndex + 1) % 2].front.sprite = null;
            backgrounds[(frontIndex + 1) % 2].middle.sprite = swapBackground;
            backgrounds[(frontIndex + 1) % 2].background.sprite = null;
            swappingLevelProgress++;
        }
        else if(swappingLevelProgress == 3)
        {
            // The level index advances before the new sprites are read, so they come from the next
            // level.
            GameController.upgradeLevel();
            backgrounds[(frontIndex + 1) % 2].front.sprite = levelAssets[GameController.CURRENT_LEVEL].front;
            backgrounds[(frontIndex + 1) % 2].middle.sprite = levelAssets[GameController.CURRENT_LEVEL].middle1;
            backgrounds[(frontIndex + 1) % 2].background.sprite = levelAssets[GameController.CURRENT_LEVEL].background;
            background2.sprite = levelAssets[GameController.CURRENT_LEVEL].background2;
            background3.sprite = levelAssets[GameController.CURRENT_LEVEL].background3;
            replaceJauh();
            background2Transform.position = background2Position;
            background3Transform.position = background3Position;
            jauhTransform.position = jauhPosition;
            swappingLevelProgress++;
        }
        else if(swappingLevelProgress == 4)
        {
            backgrounds[(frontIndex + 1) % 2].front.sprite = levelAssets[GameController.CURRENT_LEVEL].front;
            backgrounds[(frontIndex + 1) % 2].middle.sprite = levelAssets[GameController.CURRENT_LEVEL].middle2;
            backgrounds[(frontIndex + 1) % 2].background.sprite = levelAssets[GameController.CURRENT_LEVEL].background;
            swappingLevelProgress = 0;
        }

    }

    void replaceJauh()
    {
        foreach(SpriteRenderer renderer in jauh1)
        {
            renderer.sprite = levelAssets[GameController.CURRENT_LEVEL].jauh1;
        }
        foreach(SpriteRenderer renderer in jauh2)
        {
            renderer.sprite = levelAssets[GameController.CURRENT_LEVEL].jauh2;
        }
        foreach(SpriteRenderer renderer in jauh3)
        {
            renderer.sprite = levelAssets[GameController.CURRENT_LEVEL].jauh3;
        }
    }

    /// <summary>
    /// With the default limit of 5, the fifth completed lap starts a level
    /// change and the count restarts.
    /// </summary>
    void checkSwapCounter()
    {
        if(swapCounter >= levelSwapLimit)
        {
            swappingLevelProgress = 1;
            swapCounter = 0;
        }
    }
}
