/*
 * A Unity shop screen where the player swipes through a horizontal strip of laser panels and
 * spends gems to buy or select a laser. Start places each child panel of Laser1 one screen width
 * apart, shifts the strip so the first panel shows, binds every button to BuyLaser with a fixed
 * name and price, and then syncs the labels through BuyButtonStatus. BuyLaser reads and writes the
 * PlayerPrefs keys "gems", "Laser" plus a name, and "Laser", and the shop keeps no ownership state
 * of its own. Update dims the arrow at either end of the strip and turns each swipe into a
 * one-panel move, animated by swiperight or swipeleft.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Tapjoy;

public class shop : MonoBehaviour
{
    /// <summary>
    /// Sound handles returned by AudioCenter.loadSound in Start and later passed to
    /// AudioCenter.playSound.
    /// </summary>
    int swipe;
    int item;
    /// <summary>
    /// Parent whose children are the panels. Its anchoredPosition.x tells Update which panel is
    /// showing.
    /// </summary>
    public GameObject Laser1;
    public GameObject[] Lasers;
    /// <summary>
    /// Running total used in Start to place the panels. Because the field starts at 0, the first
    /// child lands at one Screen.width. With a width of 1080 and three children, they sit at 1080,
    /// 2160 and 3240.
    /// </summary>
    float BuyPanelPosition;
    float BuyScreenPosition;
    /// <summary>
    /// BuyLaser shows this when the player has too few gems. It is hidden at start and by
    /// NotEnoughModalClose.
    /// </summary>
    public GameObject NotEnoughModal;
    public Button NotEnoughModalClose;
    public Button back;
    public Button defaultlaser;
    public Button candy;
    public Button rainbow;
    public Button widow;
    public Button tiger;
    public Button bubbles;
    public Button pencil;
    public Button eraser;
    public Button snake;
    public Button bob;
    public Button toby;
    public Button dingo;
    public Button biggles;
    public Button cardinal;
    public Button apollo;
    public Button fine;

    int gems;
    /// <summary>
    /// Set by Update to "left" or "right" when a swipe is handled.
    /// </summary>
    string theSwipe;
    Vector3 startPosition = Vector3.zero;
    Vector3 endPosition = Vector3.zero;
    /// <summary>
    /// Assigned in Update just before a slide starts. It refers to Laser1's RectTransform, the same
    /// one held in rt.
    /// </summary>
    RectTransform myRectTransform2;

    void Start()
    {
        // Hiding the modal first means the scene opens without it, whatever its state in the
        // editor.
        NotEnoughModal.SetActive(false);
        swipe = AudioCenter.loadSound ("Resources/Audio/swipe.mp3");
        item = AudioCenter.loadSound ("Resources/Audio/item.mp3");
        foreach (Transform t in Laser1.transform)
        {
            BuyPanelPosition += Screen.width;
            RectTransform rt = t.gameObject.GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(BuyPanelPosition, 0);
            Debug.Log(t);
        }

        // The strip moves left by one width, so the first child, placed at Screen.width, shows on
        // screen. After this, x equals -Screen.width on the first panel and
        // -childCount*Screen.width on the last. With four children and a width of 1080, those are
        // -1080 and -4320, the two values Update compares against.
        RectTransform rt2 = Laser1.GetComponent<RectTransform>();
        rt2.anchoredPosition = rt2.anchoredPosition + new Vector2(-Screen.width, 0);

        back.onClick.AddListener(() => {Back();});
        // Each lambda captures a fixed name and price. The name must match both the PlayerPrefs
        // key suffix and the "<Name>Buy" GameObject that BuyLaser looks up.
        defaultlaser.onClick.AddListener(() => {BuyLaser("Default", 0);});
        candy.onClick.AddListener(() => {BuyLaser("Candy", 50);});
        rainbow.onClick.AddListener(() => {BuyLaser("Rainbow", 100);});
        widow.onClick.AddListener(() => {BuyLaser("Widow", 100);});
        tiger.onClick.AddListener(() => {BuyLaser("Tiger", 250);});
        bubbles.onClick.AddListener(() => {BuyLaser("Bubbles", 400);});
        pencil.onClick.AddListener(() => {BuyLaser("Pencil", 500);});
        eraser.onClick.AddListener(() => {BuyLaser("Eraser", 500);});
        snake.onClick.AddListener(() => {BuyLaser("Snake", 1000);});
        bob.onClick.AddListener(() => {BuyLaser("Bob", 1500);});
        toby.onClick.AddListener(() => {BuyLaser("Toby", 1500);});
        dingo.onClick.AddListener(() => {BuyLaser("Dingo", 1500);});
        biggles.onClick.AddListener(() => {BuyLaser("Biggles", 1500);});
        cardinal.onClick.AddListener(() => {BuyLaser("Cardinal", 2000);});
        apollo.onClick.AddListener(() => {BuyLaser("Apollo", 2500);});
        fine.onClick.AddListener(() => {BuyLaser("Fine", 3000);});
        NotEnoughModalClose.onClick.AddListener(()=>{CloseNotEnoughModal();});
        // Runs after the listeners are wired so that labels reflect the purchases and selection
        // saved in earlier sessions.
        BuyButtonStatus();
    }
    
    void CloseNotEnoughModal()
    {
        NotEnoughModal.SetActive(false);
    }

    void Back()
    {
        // Leaves the shop. Purchases and selection have already been written to PlayerPrefs when
        // they happened.
        Application.LoadLevel("Level");
    }


    /// <summary>
    /// A click on a laser not yet owned tries to buy it. A click on an owned laser selects it.
    /// Buying does not select, so a fresh purchase needs a second click to become active.
    /// </summary>
    void BuyLaser(string LaserName, int LaserPrice)
    {
        if(PlayerPrefs.GetString("Laser" + LaserName) != ("purchased"))
        {
            // A missing "gems" key reads as 0, so the Default laser at price 0 is always
            // affordable. With 120 gems, Tiger at 250 opens the modal. With 300 gems, the purchase
            // leaves 50.
            if(PlayerPrefs.GetInt("gems")>=LaserPrice)
            {
                AudioCenter.playSound(item);
                int currentGem = PlayerPrefs.GetInt("gems");
                currentGem -= LaserPrice;
                PlayerPrefs.SetInt("gems", currentGem);
                // Needs an object tagged GemCount with a Text component, so the on-screen count
                // matches the stored value.
                Text gemCount = GameObject.FindWithTag("GemCount").GetComponent<Text>();
                gemCount.text = currentGem.ToString();
                PlayerPrefs.SetString("Laser" + LaserName, "purchased");
                // The label is found by name, "<Name>Buy", not through the Button field, so that
                // scene object must exist.
                GameObject buyButton = GameObject.Find(LaserName + "Buy");
                buyButton.GetComponentInChildren<Text>().text = "A C T I V A T E";
            }
            else
            {
                NotEnoughModal.SetActive(true);

            }
        }
        else if (PlayerPrefs.GetString("Laser" + LaserName) == ("purchased"))
        {
            AudioCenter.playSound(item);

            PlayerPrefs.SetString("Laser", LaserName);
            // Runs before this button is relabelled. It turns the previously active laser back to
            // "A C T I V A T E", then the lines after it mark this one "A C T I V E".
            BuyButtonStatus();
            GameObject buyButton = GameObject.Find(LaserName + "Buy");
            buyButton.GetComponentInChildren<Text>().text = "A C T I V E";
        }
    }

    /// <summary>
    /// For each laser it checks the "Laser&lt;Name&gt;" key. An owned laser gets "A C T I V A T E",
    /// or "A C T I V E" if "Laser" holds its name. Unowned buttons keep whatever text they already
    /// have. Since "Laser" stores one name, at most one block ends with "A C T I V E".
    /// </summary>
    void BuyButtonStatus()
    {
        if (PlayerPrefs.GetString("LaserDefault") == ("purchased"))
        {
            defaultlaser.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Default"))
            {
                defaultlaser.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserCandy") == ("purchased"))
        {
            candy.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Candy"))
            {
                candy.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserRainbow") == ("purchased"))
        {
            rainbow.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Rainbow"))
            {
                rainbow.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserWidow") == ("purchased"))
        {
            widow.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Widow"))
            {
                widow.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserTiger") == ("purchased"))
        {
            tiger.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Tiger"))
            {
                tiger.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserDotty") == ("purchased"))
        {
            widow.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Dotty"))
            {
                widow.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserBubbles") == ("purchased"))
        {
            bubbles.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Bubbles"))
            {
                bubbles.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserPencil") == ("purchased"))
        {
            pencil.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Pencil"))
            {
                pencil.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserEraser") == ("purchased"))
        {
            eraser.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Eraser"))
            {
                eraser.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserSnake") == ("purchased"))
        {
            snake.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Snake"))
            {
                snake.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserBob") == ("purchased"))
        {
            bob.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Bob"))
            {
                bob.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserToby") == ("purchased"))
        {
            toby.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Toby"))
            {
                toby.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserDingo") == ("purchased"))
        {
            dingo.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Dingo"))
            {
                dingo.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserBiggles") == ("purchased"))
        {
            biggles.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Biggles"))
            {
                biggles.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserCardinal") == ("purchased"))
        {
            cardinal.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Cardinal"))
            {
                cardinal.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
        if (PlayerPrefs.GetString("LaserApollo") == ("purchased"))
        {
            apollo.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Apollo"))
            {
                apollo.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
      if (PlayerPrefs.GetString("LaserFine") == ("purchased"))
        {
            fine.GetComponentInChildren<Text>().text = "A C T I V A T E";
            if (PlayerPrefs.GetString("Laser") == ("Fine"))
            {
                fine.GetComponentInChildren<Text>().text = "A C T I V E";
            }
        }
    }

    void Update()
    {
        
        RectTransform rt = Laser1.GetComponent<RectTransform>();
        // Exact float equality works here because the strip's resting x is always a whole multiple
        // of Screen.width. At the last panel, the right arrow drops to 20% alpha.
        if(rt.anchoredPosition.x == (Laser1.transform.childCount * -Screen.width))
        {
            Image RightArrow = GameObject.FindWithTag("RightArrow").GetComponent<Image>();
            Color color = RightArrow.color;
            color.a = 0.2f;
            RightArrow.color = color;
        }
        else
        {
            Image RightArrow = GameObject.FindWithTag("RightArrow").GetComponent<Image>();
            Color color = RightArrow.color;
            color.a = 1f;
            RightArrow.color = color;
        }

        // At the first panel, x = -Screen.width, so the left arrow is dimmed.
        if(rt.anchoredPosition.x == -Screen.width) 
        {
            Image LeftArrow = GameObject.FindWithTag("LeftArrow").GetComponent<Image>();
            Color color = LeftArrow.color;
            color.a = 0.2f;
            LeftArrow.color = color;
        }
        else
        {
            Image LeftArrow = GameObject.FindWithTag("LeftArrow").GetComponent<Image>();
            Color color = LeftArrow.color;
            color.a = 1f;
            LeftArrow.color = color;
        }

        // A left swipe moves one panel forward unless the last panel is showing or a slide is still
        // between panels. The new position is written at once, and the coroutine then animates
        // toward it in place of the slide before.
        if(rt.anchoredPosition.x != (Laser1.transform.childCount * -Screen.width) && rt.anchoredPosition.x % Screen.width == 0)
        {
            // The swipe is read only when the guard above passes, so a swipe made at the last
            // panel or mid-slide is ignored.
            if(SwipeController.isLeft())
            {
                AudioCenter.playSound(swipe);
                theSwipe = "left";
                myRectTransform2 = Laser1.GetComponent<RectTransform> ();
                // The target is written at once, so myRectTransform2.anchoredPosition below equals
                // that target. swiperight adds a width back to get the starting point. From -1080,
                // a swipe targets -2160, and the slide starts at -2160 + 1080 = -1080.
                rt.anchoredPosition = rt.anchoredPosition + new Vector2(-Screen.width, 0);
                // Stopping any running slide keeps just one coroutine writing the strip position.
                StopAllCoroutines();
                // The coroutine's first step runs inside StartCoroutine and puts the strip back at
                // its old spot. From then until it arrives, x is not a multiple of the width,
                // which blocks further swipes.
                StartCoroutine(swiperight(rt.anchoredPosition, myRectTransform2.anchoredPosition));
            }
        }

        // A right swipe moves one panel back unless the first panel is showing or a slide is still
        // between panels.
        if(rt.anchoredPosition.x != -Screen.width && rt.anchoredPosition.x % Screen.width == 0)
        {
            if(SwipeController.isRight())
            {
                AudioCenter.playSound(swipe);
                theSwipe = "right";
                myRectTransform2 = Laser1.GetComponent<RectTransform> ();
                // Mirror of the left swipe. From -2160 the target is -1080, and swipeleft
                // subtracts a width to begin the slide at -2160.
                rt.anchoredPosition = rt.anchoredPosition + new Vector2(Screen.width, 0);
                StopAllCoroutines();
                StartCoroutine(swipeleft(rt.anchoredPosition, myRectTransform2.anchoredPosition));
            }
        }
    }

    /// <summary>
    /// Slides Laser1 from one width right of target to target. It runs until progress reaches 1 or
    /// StopAllCoroutines ends it.
    /// </summary>
    IEnumerator swiperight(Vector2 target, Vector2 moved)
    {
        float animSpeed = .06f; // the higher the faster the slide
        float progress = 0f;
        // This is the same RectTransform that Update moved.
        RectTransform myRectTransform = Laser1.GetComponent<RectTransform> ();


        while (progress < 1f)
        {
            // Vector2.Lerp clamps t to 1, so multiplying by 150 shortens the slide. At 60 fps,
            // progress grows by about 0.001 per frame, so t grows by about 0.15 and the panel
            // arrives in roughly 7 frames. The loop keeps running until progress reaches 1, about
            // 1 / 0.06 ≈ 16.7 seconds, or the next swipe, and writes the target position on every
            // frame.
            myRectTransform.anchoredPosition = Vector2.Lerp(moved - new Vector2(-Screen.width, 0), target, progress * 150);
            // Waiting for the end of the frame before advancing progress means each frame writes
            // one position.
            yield return new WaitForEndOfFrame();
            progress += Time.deltaTime * animSpeed;
        }
    }

    /// <summary>
    /// Same timing as swiperight. The start point is one width left of target, which matches the
    /// right swipe that moved the strip one width to the right.
    /// </summary>
    IEnumerator swipeleft(Vector2 target, Vector2 moved)
    {
        float animSpeed = .06f; // the higher the faster the slide
        float progress = 0f;
        RectTransform myRectTransform = Laser1.GetComponent<RectTransform> ();

        while (progress < 1f)
        {
            // The position is written again every frame until progress reaches 1, so the strip
            // stays held at target long after it arrives.
            myRectTransform.anchoredPosition = Vector2.Lerp(moved - new Vector2(Screen.width, 0), target, progress * 150);
            yield return new WaitForEndOfFrame();
            progress += Time.deltaTime * animSpeed;
        }
    }
}
