/*
 * Runs the plane shop, a carousel of plane objects browsed with arrow buttons or swipes, whose
 * prices, purchases and chosen plane are kept in PlayerPrefs. Start places the carousel between
 * the two arrow buttons, loads the owned flags and then steps silently to the saved plane. Each
 * later step slides the old plane out and the new one in through MoveAndChangeAlpha, then
 * refreshes the price and lock display through PriceManager. PurchaseButton spends the saved
 * 'Largest score' as coins, saves the owned flags and refreshes the same display. Other scripts
 * reach the shop through the static Instance and the onPlaneBuyButton event.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class BuyPlanes : MonoBehaviour
{
    /// <summary>
    /// Prices are indexed by plane and are read only for planes not yet owned.
    /// </summary>
    private int[] priceArray = new int[] { 10, 6500, 13500 };
    private static BuyPlanes _Instance;
    public GameObject[] planesArray;
    public Text notEnoughCoinText;
    public Image shadow;
    public TextMeshProUGUI priceText;
    public GameObject lockButton;
    [HideInInspector]
    public List<bool> boughtPlane;
    /// <summary>
    /// Records whether the lock overlay is shown, so the shadow fades only when that state changes.
    /// </summary>
    private bool isPreviousLock;

    public int currentPlane;
    public GameObject leftButPlane;
    public GameObject rightButPlane;

    private Coroutine activeCoroutine;

    /// <summary>
    /// Raised after each animated step between planes and after each purchase, but not during
    /// Start's silent steps.
    /// </summary>
    public event Action onPlaneBuyButton;

    /// <summary>
    /// This is where the shown plane rests. CalculatePlanePosition overwrites it in Start and keeps
    /// only this z.
    /// </summary>
    private Vector3 planeMoveAnimationBasePosition = new Vector3(5.81f, -3.02f, -2);
    private float planeMoveAnimationTime = 0.5f;
    /// <summary>
    /// Planes leave and enter 3 world units to the side of the rest position.
    /// </summary>
    private Vector3 planeMoveAnimationOffset = Vector3.right * 3;

    public static BuyPlanes Instance
    {
        get
        {
            return _Instance;
        }
    }

    public bool isCurrentPlaneBought
    {
        get
        {
            return boughtPlane[currentPlane];
        }
    }

    /// <summary>
    /// Finds the midpoint of the left and right arrow buttons in canvas units, each as anchorMax
    /// times the canvas size plus the outer offset. It scales that point by screen size over canvas
    /// size into pixels and converts it to a world point with the main camera. The result becomes
    /// the rest position, and the first plane is moved there keeping its own z.
    /// </summary>
    void CalculatePlanePosition()
    {
        RectTransform leftButRectTansform = (RectTransform)leftButPlane.transform;
        RectTransform rightButRectTansform = (RectTransform)rightButPlane.transform;
        RectTransform rootTransform = (RectTransform)transform.root;

        float canvasHeight = rootTransform.offsetMax.y - rootTransform.offsetMin.y;
        canvasHeight -= canvasHeight * 5 / 1080;
        float canvasWidth = rootTransform.offsetMax.x - rootTransform.offsetMin.x;

        float buttoRightX = rightButRectTansform.anchorMax.x * canvasWidth + rightButRectTansform.offsetMax.x;
        float buttoLeftX = leftButRectTansform.anchorMax.x * canvasWidth + leftButRectTansform.offsetMin.x;

        float buttoRightY = rightButRectTansform.anchorMax.y * canvasHeight + rightButRectTansform.offsetMax.y;
        float buttoLeftY = leftButRectTansform.anchorMax.y * canvasHeight + leftButRectTansform.offsetMin.y;

        Vector3 between = new Vector3((buttoRightX + buttoLeftX) / 2, (buttoRightY + buttoLeftY) / 2, 0);

        Canvas canvas = rootTransform.GetComponent<Canvas>();

        between.y = between.y * (Screen.height / canvasHeight);
        between.x = between.x * (Screen.width / canvasWidth);

        Vector3 convertedPoint = Camera.main.ScreenToWorldPoint(between);
        convertedPoint.z = planeMoveAnimationBasePosition.z;

        //PUT PLANE ABOVE LEFT_BUTTON IF FLYING LINE
        float heightAboveButton = SceneManager.GetActiveScene().buildIndex != 1 ? -30 / planesArray[0].transform.localScale.x : 0;
        convertedPoint.y += heightAboveButton;
        planeMoveAnimationBasePosition = convertedPoint;
        planesArray[0].transform.position = new Vector3(convertedPoint.x, convertedPoint.y, planesArray[0].transform.position.z);
    }

    private void Awake()
    {
        _Instance = this;
    }

    /// <summary>
    /// Returns the saved selection index, or 0 when nothing has been saved.
    /// </summary>
    public static int CurrentPlane()
    {
        return PlayerPrefs.GetInt("Current Plane", 0); ;
    }

    private void Start()
    {
        // This runs first because the silent steps below slide planes to the rest position it
        // computes.
        CalculatePlanePosition();
        this.currentPlane = 0;

        // The swipe events are static, so OnDestroy has to remove these handlers again.
        SwipeDetector.SwipeRight += Right;
        SwipeDetector.SwipeLeft += Left;

        //SET BOOLEAN PLANE
        boughtPlane = new List<bool>();

        for (int i = 0; i < planesArray.Length; i++)
        {
            // The default "100" owns only the first plane. Digit i belongs to plane i, any nonzero
            // digit counts as owned, and planes past the end of the string count as not owned.
            string boughtPlaneString = PlayerPrefs.GetString("bought plane", "100");
            int intV = i >= boughtPlaneString.Length ? 0 : (int)Char.GetNumericValue(boughtPlaneString[i]);
            boughtPlane.Add(Convert.ToBoolean(intV));
        }

        //CHECK BOUGHT LEFT_RIGHT BUTTONS
        PlaneButtonsManager();
        leftButPlane.gameObject.SetActive(false);

        int currentPlane = PlayerPrefs.GetInt("Current Plane", 0);

        // SideSelection has no yield return, and with zero time MoveAndChangeAlpha finishes
        // without yielding, so each StartCoroutine here runs to completion before the next. A
        // saved index of 2 steps from 0 to 1 to 2.
        for (int i = 0; i < currentPlane; i++)
            StartCoroutine(SideSelection(true, true));

        PriceManager();
    }

    public void Turn(bool flag)
    {
        gameObject.SetActive(flag);
    }

    public void Left()
    {
        // The swipe events still reach the shop while Turn(false) hides it.
        if (!gameObject.activeInHierarchy) return;
        AudioContainer.PlaySound(SoundType.ButtonSound);
        StartCoroutine(SideSelection(false));
    }

    public void Right()
    {
        if (!gameObject.activeInHierarchy) return;
        AudioContainer.PlaySound(SoundType.ButtonSound);
        StartCoroutine(SideSelection(true));
    }

    private IEnumerator SideSelection(bool isRight, bool immediately = false)
    {
        // When both arrows are hidden, a swipe does nothing.
        if (!leftButPlane.activeSelf && !rightButPlane.activeSelf)
            yield break;

        int newCurrentPlane = currentPlane + (isRight ? 1 : -1);

        int lastPlane = newCurrentPlane;

        if (newCurrentPlane > boughtPlane.Count - 1)
        {
            lastPlane = boughtPlane.Count - 1;
        }
        else if (newCurrentPlane < 0)
        {
            lastPlane = 0;
        }

        // A step past either end of the list does nothing and leaves the arrows as they were.
        if (newCurrentPlane < 0 || newCurrentPlane >= planesArray.Length)
            yield break;

        leftButPlane.SetActive(false);
        rightButPlane.SetActive(false);

        float executionTime = immediately ? 0 : planeMoveAnimationTime;
        // The old plane slides against the step direction (left when going right) and fades to
        // alpha 0, tinted white if owned and gray if not.
        StartCoroutine(MoveAndChangeAlpha(planesArray[currentPlane].transform,
                                          planeMoveAnimationBasePosition,
                                          planeMoveAnimationBasePosition + (isRight ? -planeMoveAnimationOffset : planeMoveAnimationOffset),
                                          boughtPlane[currentPlane] ? Color.white : Color.gray,
                                          0f,
                                          executionTime,
                                          false));

        // The new plane starts on the side the step points to and settles at the rest position at
        // full alpha.
        Vector3 newPlanePos = planeMoveAnimationBasePosition - (isRight ? -planeMoveAnimationOffset : planeMoveAnimationOffset);
        StartCoroutine(MoveAndChangeAlpha(planesArray[newCurrentPlane].transform,
                                          newPlanePos,
                                          planeMoveAnimationBasePosition,
                                          boughtPlane[currentPlane + (isRight ? 1 : -1)] ? Color.white : Color.gray,
                                          1f,
                                          executionTime,
                                          true));

        currentPlane += isRight ? 1 : -1;
        leftButPlane.SetActive(true);
        rightButPlane.SetActive(true);

        // The first plane hides only the left arrow and the last hides only the right one; with a
        // single plane, only the left arrow is hidden.
        if (currentPlane == 0)
        {
            leftButPlane.SetActive(false);
        }
        else if (currentPlane == planesArray.Length - 1)
        {
            rightButPlane.SetActive(false);
        }

        // Immediate steps from Start skip this; Start calls PriceManager once afterward. The event lets the menu
        // turn the world buttons off while a plane not bought is shown.
        if (!immediately)
        {
            PriceManager();
            onPlaneBuyButton?.Invoke();
        }
    }

    /// <summary>
    /// Animates x and y only, because both ends take the transform's z. Alpha starts from the
    /// current value, read after the tint is set. Easing uses MenuManager.Sinerp for ease-out and
    /// Coserp otherwise. Zero time snaps to the end without yielding; otherwise each frame eases
    /// elapsed / time, e.g. 0.25 s into 0.5 s gives 0.5 before easing, and once that reaches 1 the
    /// exact end values are written.
    /// </summary>
    private IEnumerator MoveAndChangeAlpha(Transform transform, Vector3 from, Vector3 destination, Color color, float destinationAlpha, float time, bool easeOut)
    {
        var alphaController = transform.GetComponent<AlphaController>();

        alphaController.SetColor(color);
        float startAlpha = alphaController.alpha;
        float alphaOffest = destinationAlpha - startAlpha;

        destination.z = from.z = transform.position.z;
        Vector3 startPosition = from;
        Vector3 offest = destination - startPosition;

        Func<float, float, float, float> easingFunc = null;

        if (easeOut)
        {
            easingFunc = MenuManager.Sinerp;
        }
        else
        {
            easingFunc = MenuManager.Coserp;
        }

        if (time == 0)
        {
            transform.position = destination;
            alphaController.SetAlpha(destinationAlpha);
        }
        else
        {
            float startTime = Time.time;
            while (true)
            {
                float percentage = (Time.time - startTime) / time;

                if (percentage >= 1)
                    break;

                percentage = easingFunc(0, 1, percentage);
                transform.position = startPosition + offest * percentage;
                alphaController.SetAlpha(startAlpha + alphaOffest * percentage);

                yield return null;
            }

            transform.position = destination;
            alphaController.SetAlpha(destinationAlpha);
        }
    }


    public void PurchaseButton()
    {
        // Coins are the saved 'Largest score'; pressing on a plane already owned does nothing.
        int coinMachine = PlayerPrefs.GetInt("Largest score");

        if (boughtPlane[currentPlane] == false)//IF CURRENT IS NoT BOUGHT 
        {
            if (priceArray[currentPlane] > coinMachine)//IF COINS IS NOT SUFFICIENT
            {
                // Stopping the previous message lets a new press restart it instead of running two
                // at once.
                if (activeCoroutine != null)
                    StopCoroutine(activeCoroutine);

                activeCoroutine = StartCoroutine(MenuManager.DisappearingText(notEnoughCoinText, "NOT ENOUGH COINS"));
            }
            else//IF COINS ARE SUFFICIENT
            {
                int tempValue = coinMachine - priceArray[currentPlane];
                PlayerPrefs.SetInt("Largest score", tempValue);
                boughtPlane[currentPlane] = true;

                string tempString = string.Empty;

                // Flags are saved as one digit per plane in list order, e.g. owned, not owned,
                // owned gives "101", the form Start reads back.
                foreach (bool v in boughtPlane)
                {
                    int intV = Convert.ToInt32(v);
                    tempString += intV.ToString();
                }

                PlayerPrefs.SetString("bought plane", tempString);
                // This call comes after the flag is set, so PriceManager saves this plane as the
                // current one and fades the lock out.
                PriceManager();
                planesArray[currentPlane].GetComponent<AlphaController>().SetColor(Color.white);

                if (onPlaneBuyButton != null)
                    onPlaneBuyButton();
            }
        }
    }

    public void PriceManager()
    {
        // Only owned planes are saved as the selection, so the plane Start restores is one this
        // code recorded as owned.
        if (boughtPlane[currentPlane])
            PlayerPrefs.SetInt("Current Plane", currentPlane);

        int price = priceArray[currentPlane];
        bool isBought = boughtPlane[currentPlane];

        priceText.text = isBought ? string.Empty : priceArray[currentPlane].ToString();
        lockButton.GetComponent<Image>().raycastTarget = !isBought;
        lockButton.GetComponent<Button>().enabled = !isBought;

        // True only when the lock state flips. Since isPreviousLock starts false, the first plane
        // shown that is not owned fades the lock in, and the next owned one fades it out.
        if (isBought && isPreviousLock || !isBought && !isPreviousLock)
        {
            StartCoroutine(ShadowLockingPlane(!isBought, 0.3f, shadow,
                  lockButton.GetComponent<Image>(), priceText));
        }

        isPreviousLock = !isBought;
    }

    /// <summary>
    /// Over animTime, fades the shadow between alpha 0 and 0.5 and the lock image and price text
    /// between 0 and 1. SmoothStep clamps its fraction, so the pass where fract goes past 1 writes
    /// the end values before the loop stops.
    /// </summary>
    IEnumerator ShadowLockingPlane(bool isLock, float animTime, Image shadowImage,
                                   Image smallLocklImage, TextMeshProUGUI priceText)
    {
        float startTime = Time.time;
        Color black = new Color(0, 0, 0);

        while (true)
        {
            float fract = (Time.time - startTime) / animTime;

            black.a = isLock ? Mathf.SmoothStep(0, 0.5f, fract) : Mathf.SmoothStep(0.5f, 0, fract);
            Color white = new Color(1, 1, 1);
            white.a = isLock ? Mathf.SmoothStep(0, 1, fract) : Mathf.SmoothStep(1, 0, fract);

            shadowImage.color = black;
            smallLocklImage.color = new Color(1, 1, 1, white.a); //white
            priceText.color = new Color(1, 199 / 255f, 34 / 255f, white.a);

            if (fract > 1 || fract < 0)
                break;

            yield return null;
        }
    }

    private void PlaneButtonsManager()
    {
        // In Start, CalculatePlanePosition has just put the first plane exactly at the rest x, so
        // this branch hides the left arrow.
        if (planesArray[0].transform.position.x == planeMoveAnimationBasePosition.x)
        {
            leftButPlane.SetActive(false);
        }
        else if (planesArray[planesArray.Length - 1].transform.position.x == 0)
        {
            rightButPlane.SetActive(false);
        }
    }

    /// <summary>
    /// Removes the handlers from the static swipe events so they stop calling into a destroyed
    /// shop.
    /// </summary>
    private void OnDestroy()
    {
        SwipeDetector.SwipeRight -= Right;
        SwipeDetector.SwipeLeft -= Left;
    }
}
