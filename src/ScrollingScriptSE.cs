/*
 * Drives one parallax layer: each delta it receives moves it by delta divided by ratio (ground
 * layers stay still), and when looping it recycles child pieces that have scrolled off-camera to
 * the opposite end. Awake captures the children sorted by x and randomizes their layout, and
 * ChutChut keeps that list sorted as pieces wrap. On ground layers, each block event from
 * MissionManager raycasts the Water layer along y = -4 and hides foliage items over water spans.
 * The latest hits are kept in fields and reapplied to every recycled piece.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScrollingScriptSE: MonoBehaviour
{
    /// <summary>
    /// Divisor for the incoming delta, so larger values scroll slower; ratio 4 turns a delta of 2
    /// into a 0.5 translation.
    /// </summary>
    public float ratio;
    public bool ground;

    public bool directionRight;

    public bool isLinkedToCamera;
    public bool isLooping;
    /// <summary>
    /// Children paired with their first SpriteRenderer and kept in left-to-right x order; ChutChut
    /// relies on that order and on at least two entries.
    /// </summary>
    private List<KeyValuePair<Transform, SpriteRenderer>> backgroundPart;

    private TrackingCamera camera;

    private float previousBlockDistance, previousBlockLocation;

    /// <summary>
    /// Margin added at both ends of each water scan and to each side of every hidden span.
    /// </summary>
    private float additionalOffset = 1;
    public Transform[] itemsParents;

    /// <summary>
    /// Hits from the latest water scan, reused when recycled pieces are filtered again; null until
    /// the first block event.
    /// </summary>
    private RaycastHit2D[] rightRayHits;
    private RaycastHit2D[] leftRayHits;

    /// <summary>
    /// Hides direct children of parent whose world x lies strictly between min and max; deeper
    /// descendants and items exactly on a bound stay as they are.
    /// </summary>
    void DisableItemsInLimit(float min, float max, Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform item = parent.GetChild(i);

            if (item.position.x > min && item.position.x < max)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    void EnableItems(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform item = parent.GetChild(i);
            item.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Casts two equally long rays over the block so each water collider is seen from both sides.
    /// For example, with location 10, distance 20 and margin 1, the rightward ray starts at 9, the
    /// leftward ray starts at 31, and both are 22 long.
    /// </summary>
    private void OnNewBlockAppear(float previousBlockDistance, float nextBlockLocation)
    {
        LayerMask water = LayerMask.GetMask("Water");
        float rayLength = previousBlockDistance + 2 * additionalOffset;
        Vector2 rayHitPoint = new Vector2(x:previousBlockLocation - additionalOffset, -4);
        rightRayHits = Physics2D.RaycastAll(rayHitPoint, Vector2.right, rayLength, water);

        rayHitPoint = new Vector2(x: previousBlockLocation + previousBlockDistance + additionalOffset, -4);
        leftRayHits = Physics2D.RaycastAll(rayHitPoint, Vector2.left, rayLength, water);

        DisableItemsBetweenRayHits(additionalOffset, rightRayHits, leftRayHits, itemsParents);

        // Must follow the scan: the rays use the old location, and the new value becomes the start
        // for the next block.
        this.previousBlockLocation = nextBlockLocation;
    }

    /// <summary>
    /// Pairs rightward hit i with leftward hit n-1-i to bound one water span, widens it by the
    /// margin on both sides and hides matching items of every parent. For example, hits at x 5 and
    /// 12 with margin 1 hide items strictly between 4 and 13. If the hit counts differ, nothing is
    /// hidden and an error is logged.
    /// </summary>
    private void DisableItemsBetweenRayHits(float additionalOffset, RaycastHit2D[] rightRayHits, RaycastHit2D[] leftRayHits, params Transform[] itemsParents)
    {
        if (rightRayHits.Length == leftRayHits.Length)
        {
            for (int i = 0; i < rightRayHits.Length; i++)
            {
                int inverted = rightRayHits.Length - (i + 1);
                float lineMax = leftRayHits[inverted].point.x + additionalOffset; //maximum x point of line
                float lineMin = rightRayHits[i].point.x - additionalOffset; //minimal x point of line
                for (int j = 0; j < itemsParents.Length; j++)
                {
                    DisableItemsInLimit(lineMin, lineMax, itemsParents[j]);
                }
            }
        }
        else
        {
            Debug.LogError("AHTUNG");
        }
    }

    /// <summary>
    /// Subscribes only for ground layers, and only if MissionManager exists at Awake time. Sorting
    /// first matters because Shuffle places pieces in list order.
    /// </summary>
    void Awake()
    {
        if (ground && MissionManager.Instance)
        {
            MissionManager.Instance.OnNextBlockPositionSettlement += OnNewBlockAppear;
        }

        if(isLooping)
        {
            backgroundPart = new List<KeyValuePair<Transform, SpriteRenderer>>();
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                backgroundPart.Add(new KeyValuePair<Transform, SpriteRenderer>(child, child.GetComponentInChildren<SpriteRenderer>()));
            }

            backgroundPart = backgroundPart.OrderBy(t => t.Key.position.x).ToList();
            
            Shuffle();
        }
    }

    /// <summary>
    /// Lays the pieces end to end, starting from a random piece and keeping their cyclic order. For
    /// example, four pieces of width 10 with a random offset of 23 give index 2 and remainder 3, so
    /// startX = camX - 20 - 3 + 10 = camX - 13. Pieces 2, 3, 0 and 1 then sit at camX - 13, -3, +7
    /// and +17.
    /// </summary>
    private void Shuffle()
    {
        float sumAllWidth = 0;
        var allWidth = new float[backgroundPart.Count];
        for (var j = 0; j < backgroundPart.Count; j++)
        {
            var size = backgroundPart[j].Value.bounds.max - backgroundPart[j].Value.bounds.min;
            allWidth[j] = size.x;
            sumAllWidth += size.x;
        }

        var spawnOffset = UnityEngine.Random.Range(0, sumAllWidth);
        var meanWidth = sumAllWidth / backgroundPart.Count;
        var indexOffset = Mathf.FloorToInt(spawnOffset / meanWidth);
        var xOffset = spawnOffset - (meanWidth * indexOffset);

        var startX = Camera.main.transform.position.x - (sumAllWidth / 2) - xOffset + meanWidth;
        for (var j = 0; j < backgroundPart.Count; j++)
        {
            var index = indexOffset + j;
            // One subtraction is enough to wrap, because indexOffset never exceeds Count, even
            // when the random offset equals the total width.
            index = index >= backgroundPart.Count ? index - backgroundPart.Count : index;

            var startPos = backgroundPart[index].Key.position;
            var shift = 0f;
            // Adds the real widths of the pieces already placed, so pieces of unequal width still
            // meet edge to edge.
            for (int i = 0; i < j; i++)
            {
                var partIndex = indexOffset + i;
                partIndex = partIndex >= backgroundPart.Count ? partIndex - backgroundPart.Count : partIndex;
                shift += allWidth[partIndex];
            }

            backgroundPart[index].Key.position = new Vector3(startX + shift, startPos.y, startPos.z);
        }
       
        backgroundPart = backgroundPart.OrderBy(t => t.Key.position.x).ToList();
    }

    void Start()
    {
        camera = Camera.main.GetComponent<TrackingCamera>();
    }

    /// <summary>
    /// Direction comes from the sign of the raw delta, even on ground layers where the translation
    /// is zeroed; a zero delta counts as leftward.
    /// </summary>
    public void Move(float delta)
    {
        directionRight = delta > 0;

        if (ground)
        {
            delta = 0;
        }
        else
        {
            delta /= ratio;
        }

        Vector3 vec = new Vector3(x: delta, y: 0);

        transform.Translate(vec);

        ChutChut();
    }

    /// <summary>
    /// Editor helper: fills itemsParents with each child's FoliageParent, leaving null where a
    /// child has none.
    /// </summary>
    [ContextMenu("Find Foliages")]
    void FindFoliages()
    {
        itemsParents = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++) {
            itemsParents[i] = transform.GetChild(i).FindChild("FoliageParent");
        }
    }

    void FixedUpdate2()
    {
        directionRight = camera.direction > 0;

        float delta;

        if (ground)
        {
            delta = 0;
        }
        else
        {
            delta = camera.cameraSpeed / ratio;
        }

        Vector3 vec = new Vector3(x: delta, y: 0);
        vec *= Time.deltaTime;

        transform.Translate(vec);

        if(isLinkedToCamera)
        {
            Camera.main.transform.Translate(vec);
        }

        ChutChut();
    }

    /// <summary>
    /// Wraps at most one piece per call. Moving right, once the second piece is left of the camera
    /// and not visible, the first piece moves to the last piece's x plus that piece's width and
    /// goes to the end of the list. Moving left mirrors this using the next-to-last piece, placing
    /// the last piece one of its own widths before the first. For ground layers, the moved piece's
    /// last child is shown again and then filtered against the stored water hits.
    /// </summary>
    private void ChutChut()
    {
        if (isLooping)
        {
            var firstChild = backgroundPart.FirstOrDefault();
            var firstChild_1 = backgroundPart[1];
            var lastChild = backgroundPart.Last();
            var lastChild_1 = backgroundPart[backgroundPart.Count - 2];

            if (directionRight)
            {
                if (firstChild.Key != null)
                {
                    if (firstChild_1.Key.position.x < Camera.main.transform.position.x &&
                        RendererExtensions.IsVisibleFrom(firstChild_1.Value, Camera.main) == false)
                    {
                        var lastPosition = lastChild.Key.position;
                        var lastSize = lastChild.Value.bounds.max - lastChild.Value.bounds.min;
                        firstChild.Key.position = new Vector3(lastPosition.x + lastSize.x, firstChild.Key.position.y, firstChild.Key.position.z);

                        if (ground)
                        {
                            var childTransform = firstChild.Key.GetChild(firstChild.Key.childCount - 1);
                            EnableItems(childTransform);
                            DisableItemsBetweenRayHits(additionalOffset, rightRayHits, leftRayHits, childTransform);
                        }
                        
                        backgroundPart.RemoveAt(0);
                        backgroundPart.Add(firstChild);
                    }
                }
            }
            else
            {
                if (lastChild_1.Key.position.x > Camera.main.transform.position.x &&
                    RendererExtensions.IsVisibleFrom(lastChild_1.Value, Camera.main) == false)
                {
                    var firstposition = firstChild.Key.transform.position;
                    var lastSize = lastChild.Value.bounds.max - lastChild.Value.bounds.min;
                    lastChild.Key.position = new Vector3(firstposition.x - lastSize.x, lastChild.Key.position.y,
                        lastChild.Key.position.z);

                    if (ground)
                    {
                        var childTransform = lastChild.Key.GetChild(lastChild.Key.childCount - 1);
                        EnableItems(childTransform);
                        DisableItemsBetweenRayHits(additionalOffset, rightRayHits, leftRayHits, childTransform);
                    }
                    
                    backgroundPart.RemoveAt(backgroundPart.Count - 1);
                    backgroundPart.Insert(0, lastChild);
                }
            }
        }
    }

    private IEnumerator RemoveInMoment(Transform foliage)
    {
        EnableItems(foliage);

        yield return null; // wait for one frame

        DisableItemsBetweenRayHits(additionalOffset, rightRayHits, leftRayHits, foliage);
    }
    

}
