/*
 * Runs game components that no host scene contains by building their GameObjects in code, filling
 * their fields the way a scene would, and letting the stub engine run them. Small helpers place
 * objects at world positions (Go, On, Cam, Mover, Solid, Body) and give them sprites of a known
 * width (Art, Shown). Other helpers feed Input before a step (Pointer, Finger, Hold). Each test
 * moves time on with Engine.Step or Frames, then checks positions, velocities, counts and fields,
 * and most end with NoExceptions. Static game state such as Player.magnetOn and
 * SpecialEffectsHelper.Instance outlives a test, so the tests that use it set or clear it
 * themselves.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Components no host scene carries, put on GameObjects built here as a scene would and run by the engine.</summary>
public class ComponentTests : EngineTest
{
    /// <summary>
    /// Half the view's width in world units, taking the view as 10 units tall on the 1920 by 1080
    /// stub screen: 5 × 1920 / 1080 ≈ 8.889. With the camera at x 0, 1440 px lands at HalfWidth / 2
    /// ≈ 4.444.
    /// </summary>
    const float HalfWidth = 5 * 1920 / 1080f;

    /// <summary>
    /// Moves by step on each fixed update, so C3 gets exactly one step of motion per fixed tick.
    /// </summary>
    class Push : MonoBehaviour
    {
        public Vector3 step;
        void FixedUpdate() => transform.position += step;
    }

    /// <summary>
    /// The MainCamera tag lets Camera.main find this camera, and z −10 puts it in front of objects
    /// at z 0.
    /// </summary>
    static Camera Cam(float x = 0) => Go("Main Camera", x, 0, tag: "MainCamera", z: -10).AddComponent<Camera>();

    /// <summary>
    /// The object is parented first and positioned afterwards, so x, y and z are always world
    /// coordinates. Setting the position before a SetParent with worldPositionStays false would
    /// keep those values as local ones and shift the object by the parent's position.
    /// </summary>
    static GameObject Go(string name, float x = 0, float y = 0, Transform parent = null, string tag = "Untagged", float z = 0)
    {
        var go = new GameObject(name) { tag = tag };
        if (parent)
            go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static T On<T>(string name, float x = 0, float y = 0) where T : Component => Go(name, x, y).AddComponent<T>();

    /// <summary>
    /// Pixel width by 100 pixels, at 100 pixels per unit with a centred pivot, so the world width
    /// is pixels / 100: 100 gives 1 unit and 2000 gives 20.
    /// </summary>
    static Sprite Art(int pixels) => Sprite.Create(new Texture2D(pixels, 100), new Rect(0, 0, pixels, 100), new Vector2(0.5f, 0.5f), 100);

    static SpriteRenderer Shown(GameObject go, int pixels = 100)
    {
        var renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = Art(pixels);
        return renderer;
    }

    /// <summary>
    /// Gravity is off, so the body moves only by a velocity the code under test sets, or when a
    /// test moves its transform.
    /// </summary>
    static Rigidbody2D Body(GameObject go)
    {
        var body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        return body;
    }

    static GameObject Solid(GameObject go, bool trigger = false)
    {
        go.AddComponent<BoxCollider2D>().isTrigger = trigger;
        return go;
    }

    /// <summary>
    /// A Player-tagged 1 by 1 box with a body. The body matters because the stub physics only
    /// reports pairs in which at least one collider has a Rigidbody2D in its parents.
    /// </summary>
    static GameObject Mover(string name, float x = 0, float y = 0) => Body(Solid(Go(name, x, y, tag: "Player"))).gameObject;

    static void Near(float expected, float actual, float tolerance = 1e-3f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
        Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");

    /// <summary>
    /// Input is set before the step, so components that read Input during that frame see the new
    /// pointer.
    /// </summary>
    static void Pointer(float x, float y, bool held)
    {
        Input.SetMouse(new Vector3(x, y), held);
        Engine.Step();
    }

    /// <summary>
    /// Touches sit at y 540, the middle of the 1080-pixel screen.
    /// </summary>
    static void Finger(float x, TouchPhase phase)
    {
        Input.SetTouches(new Touch { position = new Vector2(x, 540), phase = phase });
        Engine.Step();
    }

    /// <summary>
    /// The keys are released without a further step, so the release is only seen by the next step
    /// the caller takes.
    /// </summary>
    static void Hold(float seconds, params KeyCode[] keys)
    {
        foreach (var key in keys)
            Input.SetKey(key, true);
        Frames(seconds);
        foreach (var key in keys)
            Input.SetKey(key, false);
    }

    /// <summary>
    /// The no-draw circle is parked at (−1000, −1000), away from every touch, so it blocks nothing
    /// unless a test moves it.
    /// </summary>
    static DrawLineMouse DrawTool()
    {
        var draw = On<DrawLineMouse>("Drawer");
        draw.linePrefab = Engine.Prefab(() => new GameObject("Line", typeof(LineRenderer)));
        draw.circle = Engine.Prefab(() => new GameObject("Dot"));
        draw.circle2D = On<CircleCollider2D>("No-draw zone", -1000, -1000);
        return draw;
    }

    /// <summary>
    /// Both managers are disabled. The Plane is a mover at the origin carrying CoinsScript; a coin
    /// moved to the origin overlaps it, and the Plane's body is what lets the stub report that
    /// contact.
    /// </summary>
    static ScoreManager ScoreKeeper()
    {
        On<AchievementManager>("GamePrefsManager").enabled = false;
        var score = On<ScoreManager>("Score");
        score.enabled = false;
        Mover("Plane").AddComponent<CoinsScript>();
        return score;
    }

    /// <summary>
    /// A trigger circle with no body, so it only gets contacts from a body carrier such as the
    /// Plane. Its Animator holds the Poof bool that the coin tests read.
    /// </summary>
    static GameObject Coin(float x, string tag = "Coins")
    {
        var coin = Go("Coin", x, 0, tag: tag);
        coin.AddComponent<Animator>();
        coin.AddComponent<CircleCollider2D>().isTrigger = true;
        return coin;
    }

    [Fact]
    public void C1_HazardsSwingRollBurstWeighDieAndBreakBarriers()
    {
        Cam();
        // Starting 10 above the chains, the plane touches none of them until it is moved to the
        // origin.
        var plane = Mover("Plane", 0, 10);
        (Chain chain, Rigidbody2D rock) Hang(Transform parent, float x)
        {
            // A trigger box with inactive sparks at its spot and a rock on a body 3 units below;
            // the checks watch the rock's x velocity.
            var chain = Solid(Go("Chain", x, 0, parent), true).AddComponent<Chain>();
            (chain.particle = Go("Sparks", x, 0)).SetActive(false);
            return (chain, Body(chain.rock = Go("Rock", x, -3)));
        }
        var chains = Go("Chains").transform;
        // Two chains share the Chains parent and a third hangs under another parent, so a sibling
        // of the touched chain can be compared with a chain elsewhere.
        var (touched, sibling, elsewhere) = (Hang(chains, 0), Hang(chains, 30), Hang(Go("Other chains").transform, -30));
        Frames(0.1f);
        Assert.Equal(-1.5f, touched.rock.velocity.x);
        Frames(2.1f);
        Assert.Equal(1.5f, touched.rock.velocity.x);
        // Moving the plane onto the first chain makes a trigger contact on the next fixed step.
        // The sparks are expected to show and the chain to be destroyed, and == null is true for a
        // destroyed Unity object.
        plane.transform.position = Vector3.zero;
        Frames(0.2f);
        Assert.True(touched.chain.particle.activeSelf);
        Assert.True(touched.chain == null);
        Frames(2.2f);
        Assert.Equal((1.5f, -1.5f), (sibling.rock.velocity.x, elsewhere.rock.velocity.x));

        var boulder = Shown(Go("Boulder", 20, 0)).gameObject;
        var rolling = Body(boulder);
        // At x 20 the boulder is expected to wait as kinematic while the camera is at 0, then roll
        // left at 3 units per second once the camera is at 15; after 1 s that puts it at x ≈ 20 −
        // 3 = 17.
        On<RollingBoulder>("Slope").boulder = boulder;
        Frames(0.5f);
        Assert.True(rolling.isKinematic);
        Camera.main.transform.position = new Vector3(15, 0, -10);
        Frames(1);
        Assert.Equal(new Vector2(-3, 0), rolling.velocity);
        Near(17, boulder.transform.position.x, 0.1f);

        var rim = On<BoxCollider2D>("Geyser", 0, -30);
        // The jet is a child of the rim's object. Its gravity modifier is expected to cycle 2.6,
        // 20, 2.6, with the rim's collider off for at least 138 steps in between and on again
        // afterwards.
        var jet = Go("Jet", 0, -30, rim.transform).AddComponent<ParticleSystem>();
        jet.gameObject.AddComponent<GeyzerControl>();
        Frames(1);
        Assert.Equal(2.6f, jet.gravityModifier);
        Frames(4.1f);
        Assert.Equal(20f, jet.gravityModifier);
        // The check runs on every step rather than once, so any single frame with the rim enabled
        // during the burst fails.
        for (int i = 0; i < 138; i++, Engine.Step())
            Assert.False(rim.enabled);
        Frames(0.2f);
        Assert.Equal(2.6f, jet.gravityModifier);
        Frames(1.5f);
        Assert.True(rim.enabled);

        // The zone's z angle is expected to set the body's gravityScale: 46/90 ≈ 0.511 at 45°, 2 −
        // 136/90 ≈ 0.489 at 135°, and about 0 at −1°. Each turn is followed by 0.05 s of frames so
        // the new angle has been seen.
        var weighed = Body(new GameObject("Gravity zone", typeof(Gravity)));
        weighed.transform.rotation = Quaternion.Euler(0, 0, 45);
        Frames(0.05f);
        Near(46 / 90f, weighed.gravityScale);
        weighed.transform.rotation = Quaternion.Euler(0, 0, 135);
        Frames(0.05f);
        Near(2 - 136 / 90f, weighed.gravityScale);
        weighed.transform.rotation = Quaternion.Euler(0, 0, -1);
        Frames(0.05f);
        Near(0, weighed.gravityScale, 0.02f);

        var target = On<HealthScript>("Target");
        // The step lets the destruction take effect before the null check.
        target.Damage(1);
        Engine.Step();
        Assert.True(target == null);

        // The ram's box spans x −0.5 to 0.5 at y −60 and overlaps both blocks, which span 0 to 1
        // and −1 to 0. Only the block tagged Barriers is expected to be destroyed.
        Mover("Ram", 0, -60).AddComponent<DamageScript>();
        var (barrier, wall) = (Solid(Go("Barrier", 0.5f, -60, tag: "Barriers")), Solid(Go("Wall", -0.5f, -60)));
        Frames(0.1f);
        Assert.True(barrier == null && wall != null);
        NoExceptions();
    }

    [Fact]
    public void C2_DecorMovesRotatesScrollsFadesReskinsSpreadsAndLoops()
    {
        var cam = Cam();
        cam.transform.rotation = Quaternion.Euler(0, 0, 30);
        var wiggler = On<VerticalWiggling>("Wiggler", 0, 2);
        var spinner = On<sylaro_rotate>("Spinner");
        spinner.rotate_z = 30;
        var water = Shown(Go("Water"));
        water.gameObject.AddComponent<sylaro_UVScroller>().speedX = 0.25f;
        var (river, pond) = (Shown(Go("River")), Shown(Go("Pond")));
        river.gameObject.AddComponent<sylaro_UVScroller>().speedY = -1;
        // All three renderers share one material. The scrollers' offsets are read through
        // .material, while the shared material, seen through pond, which has no scroller, must
        // keep a zero offset.
        water.sharedMaterial = river.sharedMaterial = pond.sharedMaterial = new Material();
        var board = On<BillBoard>("Board");
        var mover = On<Move>("Mover");
        mover.transform.rotation = Quaternion.Euler(0, 0, 90);
        (mover.speed, mover.direction) = (2, Vector3.right);
        var bullet = On<MoveScript>("Bullet");
        var copy = new GameObject("Copy", typeof(Image), typeof(CopyAlpha)).GetComponent<Image>();
        (copy.GetComponent<CopyAlpha>().fromColor = On<Image>("Source")).color = new Color(1, 1, 1, 0.25f);

        // The fader stays inactive while its AlphaController is added and filled, and is activated
        // only once alpha, image and exceptFor are set, so the controller starts with them in
        // place.
        var fader = Go("Fader");
        fader.SetActive(false);
        var (tinted, kept) = (Shown(Go("Tinted", 0, 0, fader.transform)), Shown(Go("Kept", 0, 0, fader.transform)));
        var alpha = fader.AddComponent<AlphaController>();
        (alpha.alpha, alpha.image, alpha.exceptFor) = (0.3f, On<Image>("Panel"), new List<SpriteRenderer> { kept });
        fader.SetActive(true);

        var skins = Go("Rocks");
        var (small, large) = (Shown(Go("Small", 0, 0, skins.transform), 100), Shown(Go("Large", 0, 0, skins.transform), 200));
        // Sprites are matched by width: lavaSprites[1] is 100 px like Small, and lavaSprites[0] is
        // 200 px like Large.
        var reskin = skins.AddComponent<TEST>();
        (reskin.lavaSprites, reskin.numBiome) = (new[] { Art(200), Art(100) }, 1);

        var mounts = On<RandomMount>("Mounts");
        (mounts.mount0, mounts.numMount) = (Engine.Prefab(() => new GameObject("Mount")), 10);
        var platforms = On<CreateRandomMiddlegroundPlatform>("Platforms");
        platforms.PrefabPlatformL1 = Engine.Prefab(() => new GameObject("L1"));
        platforms.PrefabPlatformL2 = Engine.Prefab(() => new GameObject("L2"));
        platforms.numPlatform = 3;

        float low = 9, high = -9;
        // 180 steps make 3 seconds here. The mover, turned 90° so its right points up, goes 2
        // units per second to (0, 6); the spinner reaches 30 × 3 = 90°; the river scrolls −1 × 3 =
        // −3.
        for (int i = 0; i < 180; i++, Engine.Step())
            (low, high) = (Mathf.Min(low, wiggler.transform.position.y), Mathf.Max(high, wiggler.transform.position.y));
        Assert.InRange(low, 2 - 1e-4f, high);
        Assert.InRange(high - low, 0.9f * wiggler.amplitude, 2 * wiggler.amplitude + 1e-4f);
        Near(90, spinner.transform.rotation.eulerAngles.z, 0.05f);
        Near(new Vector3(0.75f, 1.5f), water.material.mainTextureOffset, 0.01f);
        Near(new Vector3(0, -3), river.material.mainTextureOffset, 0.01f);
        Assert.Equal(Vector2.zero, pond.sharedMaterial.mainTextureOffset);
        Assert.True(board.transform.rotation == cam.transform.rotation);
        Near(new Vector3(0, 6), mover.transform.position, 0.01f);
        Near(new Vector3(-30, 0), bullet.transform.position, 0.01f);
        Assert.Equal(new Color(0.75f, 0.75f, 0.75f, 1), copy.color);
        Assert.Equal((0.3f, 0.3f), (alpha.image.color.a, kept.color.a));
        alpha.SetColor(Color.red);
        Assert.Equal((new Color(1, 0, 0, 0.3f), new Color(1, 1, 1, 0.3f)), (tinted.color, kept.color));
        Assert.Equal((reskin.lavaSprites[1], reskin.lavaSprites[0]), (small.sprite, large.sprite));
        // A random layout must have between 1 and count children, and every pair of them more than
        // 20 units apart.
        void Spread(Transform parent, int count)
        {
            var spots = parent.Cast<Transform>().Select(t => t.position).ToList();
            Assert.InRange(spots.Count, 1, count);
            Assert.All(spots, a => Assert.All(spots.Where(b => b != a), b => Assert.True(Vector3.Distance(a, b) > 20)));
        }
        Spread(mounts.transform, 10);
        Spread(platforms.transform, 6);

        // The cloud is 1 unit wide at x 5. With the camera at 10 it sits 5 left of centre and in
        // view. With the camera at 20 it is 15 left, past the half view of 8.889 plus its own half
        // width of 0.5, so it is expected to be destroyed.
        var cloud = Shown(Go("Cloud", 5, 3)).gameObject.AddComponent<CloudDestroyer>();
        cam.transform.position = new Vector3(10, 0, -10);
        Engine.Step();
        Assert.True(cloud != null);
        cam.transform.position = new Vector3(20, 0, -10);
        Engine.Step();
        Assert.True(cloud == null);

        // Four 2000 px tiles, 20 units each, with centres 20 apart. A strip built from 20 covers x
        // 10 to 90, and its end centres are 60 apart.
        Transform Strip(float from)
        {
            var strip = Go("Strip");
            for (int i = 0; i < 4; i++)
                Shown(Go("Tile", from + 20 * i, 0, strip.transform), 2000);
            return strip.transform;
        }
        void Glide(float to, params Transform[] strips)
        {
            // The camera moves 0.1 per step until it is within 0.05 of the target. Each strip must
            // then still cover the view from camera x − HalfWidth to camera x + HalfWidth and keep
            // its 60-unit span. For the glide to 100, that means the sky strip must have moved
            // tiles ahead.
            for (var step = new Vector3(to > cam.transform.position.x ? 0.1f : -0.1f, 0); Mathf.Abs(cam.transform.position.x - to) > 0.05f; Engine.Step())
                cam.transform.position += step;
            foreach (var strip in strips)
            {
                var xs = strip.Cast<Transform>().Select(t => t.position.x).OrderBy(x => x).ToList();
                Assert.InRange(cam.transform.position.x, xs[0] - 10 + HalfWidth, xs[3] + 10 - HalfWidth);
                Near(60, xs[3] - xs[0]);
            }
        }
        var sky = Strip(20);
        sky.gameObject.AddComponent<ScrollingScript>().isLooping = true;
        Glide(100, sky);
        var ground = Strip(100);
        ground.gameObject.AddComponent<GroundScrolling>().isLooping = true;
        Glide(20, ground, sky);
        NoExceptions();
    }

    [Fact]
    public void PlatformsThatCannotAllFitAreLeftOutInsteadOfSoughtForever()
    {
        var platforms = On<CreateRandomMiddlegroundPlatform>("Platforms");
        platforms.PrefabPlatformL1 = platforms.PrefabPlatformL2 = Engine.Prefab(() => new GameObject("Platform"));
        platforms.numPlatform = 20;
        // If fitting 20 platforms never ended, the step would never return. Running it on a
        // background thread with a 10-second Join turns that into a failure, and IsBackground
        // keeps a stuck thread from holding the process open.
        var start = new System.Threading.Thread(Engine.Step) { IsBackground = true };
        start.Start();
        Assert.True(start.Join(10000));
        Assert.InRange(platforms.transform.childCount, 1, 39);
    }

    [Fact]
    public void ALoopingLayerMovingLeftPutsItsLastTileRightBeforeTheFirst()
    {
        var cam = Cam();
        var layer = Go("Layer");
        layer.SetActive(false);
        // Tiles 10, 20 and 30 units wide, with a left-edge pivot (0, 0.5), so each tile's x is its
        // left edge and a wrong placement shows as a gap.
        foreach (var width in new[] { 1000, 2000, 3000 })
            Go("Tile", parent: layer.transform).AddComponent<SpriteRenderer>().sprite =
                Sprite.Create(new Texture2D(width, 100), new Rect(0, 0, width, 100), new Vector2(0, 0.5f), 100);
        // As with C2's fader, the component is added while the layer is inactive and started only
        // after isLooping and ratio are set.
        var scrolling = layer.AddComponent<ScrollingScriptSE>();
        (scrolling.isLooping, scrolling.ratio) = (true, 2);
        layer.SetActive(true);
        // Camera and layer are moved by hand, 600 moves of 0.2 left (120 units), with Move called
        // directly rather than by steps.
        for (int i = 0; i < 600; i++)
        {
            cam.transform.position += Vector3.left * 0.2f;
            scrolling.Move(-0.2f);
        }
        var tiles = layer.GetComponentsInChildren<SpriteRenderer>().OrderBy(t => t.transform.position.x).ToList();
        // Sorted by x, each tile's right edge must meet the next tile's left edge.
        for (int i = 1; i < tiles.Count; i++)
            Near(tiles[i - 1].bounds.max.x, tiles[i].bounds.min.x);
        NoExceptions();
    }

    [Fact]
    public void SortingScriptShowsTheWorldsOwnItemsWhenItsParentsStopShort()
    {
        var sorting = On<SortingScript>("Block");
        var (forest, snow) = (Go("Forest foliage", parent: sorting.transform), Go("Snow foliage", parent: sorting.transform));
        (sorting.itemsByBiome, sorting.whiteItems) = (new[] { forest.transform }, new[] { snow.transform });
        // Snow starts inactive, so its being shown after ChangeBiome(1) can be seen.
        snow.SetActive(false);
        sorting.ChangeBiome(1);
        Assert.True(!forest.activeSelf && snow.activeSelf);
    }

    [Fact]
    public void TestReskinsFromTheIceOrRockSetByWidthAndKeepsUnmatchedSprites()
    {
        var skins = Go("Rocks");
        var (small, odd) = (Shown(Go("Small", 0, 0, skins.transform), 100), Shown(Go("Odd", 0, 0, skins.transform), 300));
        var oddSprite = odd.sprite;
        var reskin = skins.AddComponent<TEST>();
        (reskin.rockSprites, reskin.iceSprites) = (new[] { Art(100) }, new[] { Art(100), Art(102) });
        reskin.numBiome = 2;
        Engine.Step();
        Assert.Equal((reskin.iceSprites[1], oddSprite), (small.sprite, odd.sprite));
        reskin.numBiome = 0;
        Engine.Step();
        Assert.Same(reskin.rockSprites[0], small.sprite);
        NoExceptions();
    }

    [Fact]
    public void HealthScriptSurvivesDamageThatLeavesHpAboveZero()
    {
        var target = On<HealthScript>("Target");
        target.hp = 3;
        target.Damage(2);
        Engine.Step();
        Assert.Equal((true, 1), (target != null, target.hp));
    }

    [Fact]
    public void C3_CamerasFollowChaseShareATextureAndInterpolate()
    {
        var cam = Cam();
        // The main camera itself carries the body that the chase camera is expected to drive at
        // (3, 0).
        var chased = Body(cam.gameObject);
        var follower = On<FollowCamera>("Follower");
        (follower.person, follower.offset) = (Go("Person", 3, 4).transform, new Vector3(1, 1, -10));
        var pilot = On<FollowWaypointsScript>("Pilot");
        (pilot.enabled, pilot.maxSpeed) = (false, 3);
        var chase = cam.gameObject.AddComponent<MonitionCamera>();
        (chase.player, chase.waypointScript) = (Go("Plane", -10, 0), pilot);
        var side = new GameObject("Side camera").AddComponent<Camera>();
        var compound = new GameObject("Compound camera", typeof(Camera), typeof(CompoundCamera)).GetComponent<Camera>();
        var smooth = new GameObject("Smooth", typeof(InterpolatedTransform), typeof(Push), typeof(InterpolatedTransformUpdater));
        smooth.GetComponent<Push>().step = Vector3.right;

        Engine.Step();
        Near(new Vector3(4, 0, -10), follower.transform.position);
        Near(-10, cam.ScreenToWorldPoint(new Vector3(Screen.width / 10f, 0, 0)).x);
        Assert.Same(side.targetTexture, cam.targetTexture);
        Assert.Equal((1920, 1080, null), (side.targetTexture.width, side.targetTexture.height, compound.targetTexture));

        follower.person.position = new Vector3(7, 2, 0);
        // The plane goes a quarter view width ahead of the camera, at the camera's z + 10 = 0.
        chase.player.transform.position = cam.transform.position + new Vector3(HalfWidth / 2, 0, 10);
        Engine.Step();
        Near(new Vector3(8, 0, -10), follower.transform.position);
        Near(new Vector3(3, 0), chased.velocity);
        for (int i = 0; i < 10; i++)
        {
            Engine.Step();
            // The push moves 1 unit per 0.02 s tick. The interpolated x is expected to lag one
            // tick and blend by the time since that tick: at fixedTime 0.1 and time 0.11, 0.1 /
            // 0.02 − 1 + 0.01 / 0.02 = 4.5.
            Near(System.MathF.Round(Time.fixedTime / 0.02f) - 1 + (Time.time - Time.fixedTime) / 0.02f, smooth.transform.position.x);
        }
        NoExceptions();
    }

    [Fact]
    public void C4_CheckpointManagerRespawnsAtTheLastCheckpointThePlayerTouched()
    {
        var manager = On<CheckpointManager>("Checkpoint Manager");
        var (player, ghost) = (Mover("Player"), Mover("Ghost", 0, -5));
        // Checkpoints are trigger boxes, and a touch is reported because the mover's body is in
        // the pair.
        GameObject Flag(float x) => Solid(Go("Checkpoint", x, 0), true).AddComponent<Checkpoint>().gameObject;
        var (first, second) = (Flag(5), Flag(10));
        void MoveTo(GameObject who, float x)
        {
            who.transform.position = new Vector3(x, 0, 0);
            Frames(0.1f);
        }
        MoveTo(player, 5);
        Assert.Same(first, manager.currentCheckpoint);
        MoveTo(player, 10);
        // Ghost is also a Player-tagged mover. Its touching the first flag after the player
        // reached the second must not move the checkpoint back.
        MoveTo(ghost, 5);
        Assert.Same(second, manager.currentCheckpoint);
        player.transform.position = new Vector3(30, 3, 0);
        manager.RespawnPlayer();
        Near(second.transform.position, player.transform.position);
        NoExceptions();
    }

    [Fact]
    public void C5_CountersScoreCoinsMeasureDistanceAndPlayEffects()
    {
        // The flag is static and carries over between tests; with it off, a coin is expected to
        // poof at once.
        Player.magnetOn = false;
        Cam(12.9f);
        var score = ScoreKeeper();
        var coin = Coin(5);
        var text = On<Text>("Distance");
        var distance = text.gameObject.AddComponent<TextDistance>();
        var runner = On<DistanceCount>("Runner", 3, 4);
        Exclamation Mark(string name) => new GameObject(name, typeof(Animator), typeof(SpriteRenderer)).AddComponent<Exclamation>();
        var (first, last) = (Mark("First"), Mark("Last"));
        // Cleared because the static outlives each test's objects and could still point at a
        // helper from an earlier test.
        SpecialEffectsHelper.Instance = null;
        ParticleSystem Effect(string name) => Engine.Prefab(() => new GameObject(name, typeof(ParticleSystem))).GetComponent<ParticleSystem>();
        var effects = On<SpecialEffectsHelper>("Effects");
        (effects.smokeEffect, effects.fireEffect) = (Effect("Smoke"), Effect("Fire"));
        // Smoke lasts 0.5 s, so 0.6 s after the explosion only the fire clone is expected to
        // remain, and 4.5 s later none.
        effects.smokeEffect.startLifetime = 0.5f;
        Engine.Step();

        // Moving the coin onto the Plane at the origin scores 100 and sets Poof within 0.05 s, and
        // the coin is gone 0.2 s later.
        coin.transform.position = Vector3.zero;
        Frames(0.05f);
        Assert.Equal((100, true), (score.presentScore, coin.GetComponent<Animator>().GetBool("Poof")));
        Frames(0.2f);
        Assert.True(coin == null);
        Assert.Equal((5, 5, "DISTANCE: 12"), (runner.distance, distance.distance, text.text));
        Assert.Equal((last, first.GetComponent<Animator>()), (Exclamation.Instance, first.anim));

        effects.Explosion(new Vector3(3, 2, 0));
        var spawned = Object.FindObjectsOfType<ParticleSystem>();
        Assert.Equal(new[] { "Fire(Clone)", "Smoke(Clone)" }, spawned.Select(p => p.name).OrderBy(n => n));
        Assert.All(spawned, p => Near(new Vector3(3, 2, 0), p.transform.position));
        Frames(0.6f);
        Assert.Equal("Fire(Clone)", Assert.Single(Object.FindObjectsOfType<ParticleSystem>()).name);
        Frames(4.5f);
        Assert.Empty(Object.FindObjectsOfType<ParticleSystem>());
        NoExceptions();
    }

    [Fact]
    public void CoinsScriptWithTheMagnetPoofsLaterAndIgnoresUntaggedObjects()
    {
        var score = ScoreKeeper();
        var (coin, second, rock) = (Coin(5), Coin(8), Go("Rock", -5));
        rock.AddComponent<CircleCollider2D>().isTrigger = true;
        Engine.Step();
        Player.magnetOn = true;
        try
        {
            coin.transform.position = Vector3.zero;
            Frames(0.1f);
            // With the magnet on, a coin scores at once but sets Poof only later: the first is
            // still false after 0.1 s and true 0.2 s later, the second false after 0.2 s and true
            // 0.1 s after that. The untagged rock must add no score and survive.
            Assert.Equal((100, false), (score.presentScore, coin.GetComponent<Animator>().GetBool("Poof")));
            second.transform.position = rock.transform.position = Vector3.zero;
            Frames(0.2f);
            Assert.Equal((200, true, false), (score.presentScore, coin.GetComponent<Animator>().GetBool("Poof"), second.GetComponent<Animator>().GetBool("Poof")));
            Frames(0.1f);
            Assert.True(second.GetComponent<Animator>().GetBool("Poof"));
            Frames(0.2f);
            Assert.True(coin == null && rock != null);
        }
        finally { Player.magnetOn = false; }
        NoExceptions();
    }

    [Fact]
    public void C6_DrawingToolsDrawLinesTrailsAndDragObjects()
    {
        var cam = Cam();
        var draw = DrawTool();
        Frames(8);
        Assert.Equal(75, draw.ink);
        // The stroke runs from 480 px to 1536 px in 96 px moves. Ink is expected to fall 1 per 108
        // px over the ten Moved touches, 10 × 96 / 108 ≈ 8.89, and to climb back to 75 within 2 s.
        for (int i = 0; i <= 11; i++)
            Finger(480 + 96 * i, i == 0 ? TouchPhase.Began : i == 11 ? TouchPhase.Ended : TouchPhase.Moved);
        Input.SetTouches();
        Near(75 - 10 * 96 / 108f, (float)draw.ink, 0.01f);
        Frames(2);
        Assert.Equal(75, draw.ink);
        var line = Assert.Single(draw.RendererList);
        Assert.Equal(("line #1", "Line"), (line.name, line.tag));
        Assert.InRange(line.numPositions, 40, 200);
        // Points must rise strictly in x and stay within HalfWidth / 2 ≈ 4.444, the world x of
        // 1440 px, the last Moved touch; the Ended touch at 1536 px must add no point beyond it.
        for (int i = 1; i < line.numPositions; i++)
            Assert.InRange(line.GetPosition(i).x, line.GetPosition(i - 1).x + 1e-4f, HalfWidth / 2);
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Dot(Clone)"));
        // The second stroke runs from 1536 px back to 960 px, world x 0.6 × HalfWidth ≈ 5.33 down
        // to 0, so every point must lie in that range.
        for (int i = 0; i <= 6; i++)
            Finger(1536 - 96 * i, i == 0 ? TouchPhase.Began : i == 6 ? TouchPhase.Ended : TouchPhase.Moved);
        Input.SetTouches();
        Frames(2);
        var second = draw.RendererList[1];
        Assert.InRange(second.numPositions, 20, 100);
        for (int i = 0; i < second.numPositions; i++)
            Assert.InRange(second.GetPosition(i).x, -1e-3f, 0.6f * HalfWidth + 1e-3f);

        var drawing = On<Drawing>("Drawing");
        drawing.material = new Material();
        var trail = new GameObject("Trail", typeof(LineRenderer), typeof(TestLine)).GetComponent<LineRenderer>();
        cam.gameObject.AddComponent<Mouse>();
        // A 3D BoxCollider at z 3 is expected to be dragged with the pointer to x HalfWidth / 2,
        // keeping its own z.
        var crate = Go("Crate", z: 3).AddComponent<BoxCollider>().transform;
        Engine.Step();
        for (int i = 0; i <= 30; i++)
            Pointer(960 + 16 * i, 540, true);
        Frames(0.1f);
        Assert.InRange(trail.numPositions, 20, 40);
        Near(new Vector3(0, 0, -5), trail.GetPosition(0), 0.35f);
        Near(new Vector3(HalfWidth / 2, 0, -5), trail.GetPosition(trail.numPositions - 1));
        Near(new Vector3(HalfWidth / 2, 0, 3), crate.position);
        var straight = GameObject.Find("Line0").GetComponent<LineRenderer>();
        Assert.Same(drawing.material, straight.material);
        // Releasing at (1440, 810): 810 px is three quarters up the screen, world y 2.5 for a view
        // 10 units tall. The straight line must run from the press point (0, 0) to (HalfWidth / 2,
        // 2.5), and the trail must be cleared.
        Pointer(1440, 810, false);
        Engine.Step();
        Assert.Equal(0, trail.numPositions);
        Assert.Equal((Vector3.zero, new Vector3(HalfWidth / 2, 2.5f, 0)), (straight.GetPosition(0), straight.GetPosition(1)));
        Pointer(960, 540, true);
        Assert.NotNull(GameObject.Find("Line1"));
        NoExceptions();
    }

    [Fact]
    public void DrawLineMouseSkipsAMoveLongerThanTheInkLeft()
    {
        Cam();
        var draw = DrawTool();
        Frames(1);
        Finger(480, TouchPhase.Began);
        var before = draw.ink;
        // One second of refill leaves 5 to 12 ink, short of the 12 that a 12 × 108 px move would
        // cost. That move must be skipped with the ink unchanged, while the next 108 px move costs
        // 1.
        Assert.InRange(before, 5, 12);
        Finger(480 + 12 * 108, TouchPhase.Moved);
        Assert.Equal(before, draw.ink);
        Finger(480 + 108, TouchPhase.Moved);
        Near((float)before - 1, (float)draw.ink, 0.01f);
        NoExceptions();
    }

    [Fact]
    public void DrawLineMouseStartsNoLineOnItsNoDrawCircle()
    {
        Cam();
        var draw = DrawTool();
        // The circle moves to the origin, where the screen centre (960 px) lands. A touch there
        // must start no line; one at 480 px, world x −4.444, outside the circle, must start one.
        draw.circle2D.transform.position = Vector3.zero;
        Frames(1);
        Finger(960, TouchPhase.Began);
        Assert.Empty(draw.RendererList);
        Finger(480, TouchPhase.Began);
        Assert.Single(draw.RendererList);
        NoExceptions();
    }

    [Fact]
    public void C7_ShooterSampleStartsMovesWithinTheViewAndEndsAtTheFinishLine()
    {
        GameObject player = null, finish = null;
        // Scenes are registered as builders. player and finish are captured each time Stage1 is
        // built, so they refer to the newest copy.
        Engine.AddScene("Menu", () =>
        {
            Cam();
            On<MenuScript>("Menu");
        });
        Engine.AddScene("Stage1", () =>
        {
            Cam();
            (player = Mover("Player")).AddComponent<PlayerScript>();
            finish = Go("Finish");
            Solid(Go("Finish line", -5, 0, finish.transform), true).AddComponent<HitFinishLine>();
        });
        // guiY counts from the top and is turned into a screen y counted from the bottom: 720
        // gives 360, and 360 gives 720. The press and the release each take one step.
        void Click(float guiY)
        {
            Pointer(960, Screen.height - guiY, true);
            Pointer(960, Screen.height - guiY, false);
        }
        // The finish line is a trigger box at x −5. Putting the player on it is expected to
        // destroy the player and add GameOverScript to the finish object.
        void Cross()
        {
            player.transform.position = new Vector3(-5, 0, 0);
            Frames(0.1f);
            Assert.True(player == null);
            Assert.NotNull(finish.GetComponent<GameOverScript>());
        }
        SceneManager.LoadScene("Menu");
        Engine.Step();
        Click(720);
        Assert.Equal("Stage1", SceneManager.GetActiveScene().name);

        Hold(1, KeyCode.RightArrow, KeyCode.UpArrow);
        // After 1 s of right and up, the player is expected to be held at the view's top-right
        // edge, (HalfWidth, 5).
        Near(new Vector3(HalfWidth, 5, 0), player.transform.position);
        Hold(0.1f, KeyCode.LeftArrow);
        Near(HalfWidth - 5, player.transform.position.x, 0.01f);

        Cross();
        Click(360);
        // output holds the printed console text. Three pieces around the load message mean Stage1
        // was loaded twice, once from the menu and once by this restart click.
        Assert.True(player != null && output.ToString().Split("[scene] Stage1 loaded").Length == 3);
        Cross();
        Click(720);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        NoExceptions();
    }

    [Fact]
    public void C8_NicerOutlineAddsEightOffsetCopiesAndBenchmark03SpawnsTexts()
    {
        var outline = On<NicerOutline>("Label");
        var label = outline.gameObject.AddComponent<Text>();
        (label.resizeTextForBestFit, label.fontSize, label.resizeTextMaxSize) = (true, 20, 21);
        var corners = new[] { new Vector3(0, 0, 0), new Vector3(10, 5, 0) };
        var mesh = new VertexHelper();
        foreach (var corner in corners)
            mesh.AddVert(new UIVertex { position = corner, color = new Color32(255, 255, 255, 255) });
        // Two vertices go in and 18 come out: eight shifted copies of the pair plus the pair
        // itself.
        outline.ModifyMesh(mesh);
        var vertices = new List<UIVertex>();
        mesh.GetUIVertexStream(vertices);
        Assert.Equal(18, vertices.Count);
        var offsets = new[] { (1, -1), (1, 1), (-1, -1), (-1, 1), (1, 0), (-1, 0), (0, -1), (0, 1), (0, 0) };
        Color32 shade = outline.effectColor;
        // Vertex v is corner v % 2 shifted by offsets[v / 2]. For example, v 5 is corner (10, 5)
        // moved by (−1, −1) to (9, 4). The first 16 vertices take the effect colour, and the last
        // two stay white.
        for (int v = 0; v < 18; v++)
        {
            Near(corners[v % 2] + new Vector3(offsets[v / 2].Item1, offsets[v / 2].Item2), vertices[v].position);
            Assert.Equal(v < 16 ? (shade.r, shade.a) : ((byte)255, (byte)255), (vertices[v].color.r, vertices[v].color.a));
        }

        // The default spawn type is expected to make TextMeshPro objects showing "@" at size 96.
        // SpawnType 1 makes legacy TextMesh objects using the given font and that font's material.
        On<Benchmark03>("Bench").NumberOfNPC = 5;
        var legacy = On<Benchmark03>("Legacy bench");
        (legacy.SpawnType, legacy.NumberOfNPC, legacy.TheFont) = (1, 4, new Font());
        Engine.Step();
        Assert.Equal(5, Object.FindObjectsOfType<TextMeshPro>().Count(t => (t.text, t.fontSize) == ("@", 96f)));
        Assert.Equal(4, Object.FindObjectsOfType<TextMesh>().Count(t => (t.text, t.font, t.GetComponent<Renderer>().sharedMaterial) == ("@", legacy.TheFont, legacy.TheFont.material)));
        NoExceptions();
    }
}
