/*
 * Runs one play session. Init builds the world, camera, earthquake manager, ghost, GUI and
 * background layers. Entities made through InstantiateEntity have this game set before their
 * Create runs. Each frame, Update drives every registered Updatable, moves dead ones aside and
 * destroys them a frame later, spawns disco balls as the conga line grows, and advances
 * difficulty. ModifyCongaScore scales awards by a streak multiplier, updates the GUI total and
 * triggers game over at scoreLimit.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using Object = UnityEngine.Object;
public class Game : BaseMonoBehaviour
{
	public World worldPrefab;
    public CameraController cameraPrefab;
    public EarthquakeManager earthquakeManagerPrefab;
    public Ghost ghostPrefab;
    public DiscoBall discoBallPrefab;
    public GUILayer GUILayerPrefab;
    public int scoreLimit;
    public int discoBallThreshold;
    public Transform explosionPrefab;
    public GUIScore guiScorePrefab;
    public Color scoreColorPos;
    public Color scoreColorNeg;
    public Color scoreColorModifier;
    public BackgroundLayer backgroundLayerPrefab;
    public float layerHeight;

    [HideInInspector] public World world;
    [HideInInspector] public EarthquakeManager earthquakeManager;
    [HideInInspector] public CameraController camera;

    GUILayer GUILayer;
    public SeedRandom rand { get; set; }

    int totalScore;
    float lastScoreUpdate;
    int numRecentScoreUpdates;
    Vector2 lastScoreUpdateLoc;
    int lastDiscoBallThreshold;
    int scoreModifier = 1;

    List<Updatable> updatables = new List<Updatable>();
    List<Updatable> updatablePurgatory = new List<Updatable>();

    public float difficultyMultiplier = 1f;
    ValueInterpolator difficultyInterpolator = new ValueInterpolator();

    int frame;
    public static Game currentGame;
	public void Init()
	{
        currentGame = this;
        rand = new SeedRandom();
		world = InstantiateEntity(worldPrefab);
        world.CreateWorld();
        // The camera must exist before the earthquake manager is given it and before the ghost is
        // made, because Ghost.Create reads game.camera.
        camera = InstantiateEntity(cameraPrefab);
        earthquakeManager = InstantiateEntity(earthquakeManagerPrefab);
        earthquakeManager.Init(camera);
        Ghost ghost = InstantiateEntity(ghostPrefab);

        GUILayer = InstantiateEntity(GUILayerPrefab);

        // Layers are layerHeight tall and keep the prefab's aspect ratio, and each next one sits
        // one height higher and half a width further right. A height of 10 and a 20 by 10
        // background give a width of 20, so the layers start at (-20, -5) and (-10, 5).
        float height = layerHeight;
        float width = backgroundLayerPrefab.backgroundPrefab.width / backgroundLayerPrefab.backgroundPrefab.height * height;
        float offset = -height * .5f;
        float x = -width;
        for (int i = 0; i < 2; i++)
        {
            BackgroundLayer layer = InstantiateEntity(backgroundLayerPrefab);
            layer.Init(x, offset, height);
            offset += height;
            x += width * .5f;
        }
        SoundManager.PlaySFX("MusicLoop");

        difficultyInterpolator = new ValueInterpolator(1f);
        difficultyInterpolator.addTarget(1f, 20f);
        difficultyInterpolator.addTarget(1.5f, 60f);
        difficultyInterpolator.addTarget(2f, 120f);
        difficultyInterpolator.addTarget(2.5f, 200f);
	}

    public void AddUpdatable(Updatable updatable)
    {
        updatables.Add(updatable);
    }

    public void RemoveUpdatable(Updatable updatable)
    {
        updatables.Remove(updatable);
    }

    public void Update()
    {
        float deltaTime = Time.deltaTime;
        // Entities found dead last frame are destroyed below, after this frame's updates, so an
        // object removed from updatables survives until the following frame.
        List<Updatable> previousPurgatory = new List<Updatable>();
        previousPurgatory.AddRange(updatablePurgatory);
        updatablePurgatory.Clear();
        for (int i = 0; i < updatables.Count; i++)
        {
            updatables[i].UpdateEntity(deltaTime);
        }
        for (int i = 0; i < updatables.Count; i++)
        {
            if (updatables[i].IsDead())
            {
                updatablePurgatory.Add(updatables[i]);
                // Stepping i back keeps the element that shifted into slot i from being skipped.
                updatables.RemoveAt(i);
                i--;
            }
        }
        for (int i = 0; i < previousPurgatory.Count; i++)
        {
            Updatable updatable = previousPurgatory[i];
            updatable.DestroyEntity();
        }

        // C# widens the uint and int mix to long, so congaSize - discoBallThreshold cannot wrap.
        // With a threshold of 5, a line of 6 raises the mark from 0 to 5 and spawns one ball, and
        // reaching 11 raises it to 10. The mark moves one step per frame.
        uint congaSize = world.level.personManager.GetCongaSize();
        if (congaSize > lastDiscoBallThreshold + discoBallThreshold)
        {
            lastDiscoBallThreshold += discoBallThreshold;
            SpawnDiscoBall();
        }
        if (congaSize < lastDiscoBallThreshold)
        {
            // Lowers the mark by whole thresholds until it is at most congaSize minus the
            // threshold, or until it reaches 0. With a mark of 10, a threshold of 5 and a line of
            // 7, it goes 10, 5, 0.
            while (lastDiscoBallThreshold > congaSize - discoBallThreshold && lastDiscoBallThreshold > 0)
            {
                lastDiscoBallThreshold -= discoBallThreshold;
            }
        }
        difficultyMultiplier = difficultyInterpolator.update(deltaTime);

        // Every three quick non-negative awards raise the multiplier by one: 0 to 2 recent updates
        // give 1, 3 to 5 give 2, and 6 give 3. Only a rise shows a popup, placed at the last
        // award's position.
        int newScoreModifier = numRecentScoreUpdates / 3 + 1;
        if (newScoreModifier != scoreModifier)
        {
            if (newScoreModifier > scoreModifier)
            {
                GUIScore score = InstantiateEntity(guiScorePrefab);
                score.Init(lastScoreUpdateLoc, "Score Modifier X" + newScoreModifier, scoreColorModifier);
            }
            scoreModifier = newScoreModifier;
        }
    }

    void SpawnDiscoBall()
    {
        DiscoBall discoBall = InstantiateEntity(discoBallPrefab);
        discoBall.Init(Mathf.Lerp(camera.GetBottomLeft().x, camera.GetTopRight().x, .9f));
    }

    public List<T> GetEntities<T>() where T : UpdatableEntity
    {
        List<T> entities = new List<T>();
        for (int i = 0; i < updatables.Count; i++)
        {
            if (updatables[i] is T)
            {
                entities.Add(updatables[i] as T);
            }
        }

        return entities;
    }

    public T InstantiateEntity<T>(T original) where T : Entity
    {
        return InstantiateEntity(original, Vector2.zero);
    }
    public T InstantiateEntity<T>(T original, Vector2 loc) where T : Entity
    {
        T entity = Object.Instantiate(original, new Vector3(loc.x,loc.y,original.transform.position.z), Quaternion.identity) as T;
        RegisterEntity(entity);
        return entity;
    }

    public T InstantiateEntityCached<T>(T original) where T : Entity
    {
        T entity = AutoCachedObject.InstantiateCached(original);
        RegisterEntity(entity);
        return entity;
    }
    /// <summary>
    /// game is assigned before Create so that Create can already use it.
    /// </summary>
    public void RegisterEntity(Entity entity)
    {
        entity.game = this;
        entity.Create();
    }

    public SeedRandom getRand()
    {
        return rand;
    }

    public World GetWorld()
    {
        return world;
    }

    public float GetTime()
    {
        return Time.time;
    }

    public void ModifyCongaScore(Vector2 location, int score)
    {
        // The multiplier applies before the total and the shown text, so a 10-point award at
        // modifier 2 adds 20 and shows +20.
        score *= scoreModifier;
        totalScore += score;
        GUILayer.UpdateScore(totalScore);
        // Game over on the award that reaches or passes scoreLimit, even one that jumps past it.
        if (totalScore >= scoreLimit && totalScore - score < scoreLimit)
        {
            OnGameOver();
        }
        float timeSinceLastScoreUpdate = GetTime() - lastScoreUpdate;
        // lastScoreUpdate starts at 0, so an award made before Time.time reaches 5 already counts
        // toward the streak. A negative award or a gap of more than five seconds resets the
        // streak.
        if (score >= 0 && timeSinceLastScoreUpdate <= 5f)
        {
            numRecentScoreUpdates++;
        }
        else
        {
            numRecentScoreUpdates = 0;
        }
        lastScoreUpdate = GetTime();
        lastScoreUpdateLoc = location;

        // A zero award prints 0 with no sign and uses the negative colour.
        string scoreString = (score > 0 ? "+" : string.Empty) + score;
        Color color = score > 0 ? scoreColorPos : scoreColorNeg;
        GUIScore guiScore = InstantiateEntity(guiScorePrefab);
        guiScore.Init(location, scoreString, color);
    }

    public void OnGameOver()
    {
        Debug.Log("Game Over: " + totalScore);
        GUILayer.SetGameOver(totalScore);
    }

    public void Explode(Vector2 loc, float scale)
    {
        // The explosion is a plain Transform that is never registered as an entity. Its size
        // varies from 0.5 to 1.5 times, its z lies between -8 and -7, and its animation rate
        // varies from 0.7 to 1.3 times, rounded to whole images per second.
        scale *= rand.Range(.5f, 1.5f);
        Transform explosion = Object.Instantiate(explosionPrefab);
        explosion.position = new Vector3(loc.x, loc.y, -8f + rand.Range(0f, 1f));
        explosion.localScale = new Vector3(scale, scale, 1f);
        explosion.GetComponent<CustomTextureAnimation>().imagesPerSecond = Mathf.RoundToInt(explosion.GetComponent<CustomTextureAnimation>().imagesPerSecond * rand.Range(.7f, 1.3f));
        explosion.Rotate(Vector3.forward, rand.Range(0, 360));
    }
}
