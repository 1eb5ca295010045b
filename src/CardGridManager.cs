/*
 * Runs a memory matching game on a grid of cards. Awake sizes the grid from the main camera, deals
 * shuffled pairs and a second later highlights a random bonus card. Update turns clicks and
 * touches into world points for TouchAtPoint, which flips the first pick, then either locks and
 * scores a matched pair or queues a mismatched pair to be turned back. firstCard and secondCard
 * hold the picks in progress, while cardList, cardDoneList and cardWrongList hold all cards,
 * matched cards and mismatched cards still showing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardGridManager : MonoBehaviour
{
    public GameObject card;
    public float[,] cardGrid;
    [Header("GUI Interact")]
    public Transform lkFinalLocation;
    public Transform lkStartLocation;

    [Header("Grid Info")]
    public int columnsGrid = 6;
    public int rowsGrid = 5;
    public int verticalGrid;
    public float offsetDis;

    public float horizontalGrid;

    [HideInInspector]
    public List<GameObject> cardList;
    [HideInInspector]
    public List<GameObject> cardDoneList;
    [HideInInspector]
    public List<GameObject> cardWrongList;

    [HideInInspector]
    public GameObject firstCard;
    [HideInInspector]
    public GameObject secondCard;

    [HideInInspector]
    public CardPlayGUIControl gameControl;

    [HideInInspector]
    public float zSorter;

    public GameObject touchEffect;
    public Vector2 effectLoc;
    private float loopTimeLimit = 1;

    public int cardChooseNumb;
    public GameObject cardChooseEffect;
    public GameObject currentCardChooseEffect;

    public float cardWidth;

    // Use this for initialization
    void Awake()
    {
        // LoadData runs first so a subclass can read its settings before any card exists.
        LoadData();
        gameControl = GetComponent<CardPlayGUIControl>();
        zSorter = 2f;
        // Half-height and half-width of the view in world units, both in integer math; e.g. size 5
        // on 1920 by 1080 gives 5 and 5 * 1920 / 1080 = 8.
        verticalGrid = (int)Camera.main.orthographicSize;
        horizontalGrid = verticalGrid * Screen.width / Screen.height;
        reLoadCard();
        // The highlight waits at (100, 100, 10), off the view, until MarkChooseCard moves it onto
        // a card.
        currentCardChooseEffect = Instantiate(cardChooseEffect, new Vector3(100, 100, 10), transform.rotation);
        Invoke("MarkChooseCard", 1f);
    }

    public virtual void MarkChooseCard()
    {
        // Equal counts mean every card is matched, so the highlight is parked off view; otherwise
        // random picks repeat until one lands on an unmatched card.
        if (cardList.Count == cardDoneList.Count)
        {
            currentCardChooseEffect.transform.position = new Vector3(100, 100, 10);
            return;
        }
        do
        {
            cardChooseNumb = Random.Range(0, cardList.Count);
            var loc = (Vector2)cardList[cardChooseNumb].transform.position;
            currentCardChooseEffect.transform.position = new Vector3(loc.x, loc.y, -1f);
        }
        while (cardDoneList.Contains(cardList[cardChooseNumb]));
    }

    public virtual void LoadData()
    {

    }

    public virtual void SpawnCard(int x, int y, int cardType)
    {
        var _card = Instantiate(card);
        // With horizontalGrid 8, verticalGrid 5 and the default 6 by 5 grid, deskGap is 15.5 / 5 =
        // 3.1 and deskGapV is 9.5 / 6, about 1.58.
        var deskGap = (horizontalGrid * 2 - 0.5f) / (columnsGrid-1);
        var deskGapV = (verticalGrid * 2 - 0.5f) / (rowsGrid+1);
        var cardSize = _card.GetComponent<CardControl>().cardFront.GetComponent<Renderer>().bounds.size.x;
        cardWidth = cardSize * 0.7f;
        // Scales the card so cardWidth * 2.4 fits the gap less 0.35; e.g. a front sprite 1 unit
        // wide gives cardWidth 0.7 and scale 2.75 / 1.68, about 1.64.
        var shrink = (deskGap-0.35f) / (cardWidth*2.4f);
        _card.transform.localScale = new Vector3(shrink, shrink, shrink);
        // With the numbers above, columns run from x -7.75 to 7.75 and row 0 sits at y -4.15.
        _card.transform.position = new Vector3(-(horizontalGrid - 0.25f) + x * deskGap, -verticalGrid + 0.5f + cardWidth / 2f + y * deskGapV);
        _card.GetComponent<CardControl>().gridColumn = x;
        _card.GetComponent<CardControl>().gridRow = y;
        _card.GetComponent<CardControl>().SetCardType(cardType);
        _card.GetComponent<CardControl>().FlipCardDown();
        cardList.Add(_card);
    }

    public Vector3 GridPosition(int x, int y)
    {
        var deskGap = (horizontalGrid * 2 - 0.5f) / (columnsGrid - 1);
        var deskGapV = (verticalGrid * 2 - 0.5f) / (rowsGrid + 1);

        return new Vector3(-(horizontalGrid - 0.25f) + x * deskGap, -verticalGrid + 0.5f + cardWidth / 2f + y * deskGapV);
    }

    public virtual void SpawnNewCard(int x, int y, int cardType)
    {

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            var loc = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector2 pos = new Vector2(loc.x, loc.y);
            effectLoc = pos;
            PlayEffect();

            TouchAtPoint(pos);
        }
        if (Input.touchCount > 0)
        {
            var touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                // touch.position is in screen pixels, so it is converted to world space as in the
                // mouse path.
                Vector2 pos = Camera.main.ScreenToWorldPoint(touch.position);
                effectLoc = pos;
                PlayEffect();

                TouchAtPoint(pos);
            }

            // The point is passed again when the touch ends; for the card just picked this returns
            // early, as it is now firstCard and face up.
            if (touch.phase == TouchPhase.Ended)
            {
                Vector2 pos = Camera.main.ScreenToWorldPoint(touch.position);
                TouchAtPoint(pos);
            }
        }
    }

    public void TouchAtPoint(Vector2 touchPos)
    {
        // A zero-length ray returns the collider under the point, if any; the hit object is used
        // as a card through its CardControl.
        RaycastHit2D cardHit = Physics2D.Raycast(touchPos, Vector2.zero);
        if (cardHit.collider != null)
        {
            var touchCardTarget = cardHit.collider.gameObject;
            Debug.Log("Select Card: " + touchCardTarget);

            if (touchCardTarget.GetComponent<CardControl>().isFaceUp)
            {
                return;
            }

            if (touchCardTarget.GetComponent<CardControl>().isLock)
            {
                return;
            }

            if (firstCard == touchCardTarget)
            {
                return;
            }

            if (firstCard == null)
            {
                firstCard = touchCardTarget;
                touchCardTarget.GetComponent<CardControl>().FlipCardUp();
                // Turns down any mismatched pair still showing right away instead of waiting for
                // the pending ClearCard.
                ClearCard();
            }
            else if (secondCard == null)
            {
                secondCard = touchCardTarget;
                if (firstCard.GetComponent<CardControl>().cardTypeNumb == secondCard.GetComponent<CardControl>().cardTypeNumb)
                {
                    secondCard.GetComponent<CardControl>().FlipCardUp();
                    firstCard.GetComponent<CardControl>().LockCard();
                    secondCard.GetComponent<CardControl>().LockCard();
                    cardDoneList.Add(firstCard);
                    cardDoneList.Add(secondCard);

                    //score
                    if (cardList.IndexOf(firstCard) == cardChooseNumb || cardList.IndexOf(secondCard) == cardChooseNumb)
                    {
                        // A pair holding the highlighted card, found by its index in cardList,
                        // scores 5 and moves the highlight; other pairs score 2.
                        GetComponent<CardPlayGUIControl>().IncreaseScore(5);
                        MarkChooseCard();
                    }
                    else
                    {
                        GetComponent<CardPlayGUIControl>().IncreaseScore(2);
                    }


                    // Integer Random.Range excludes the upper bound, so types run 1 to 6; the base
                    // SpawnNewCard is empty, so only a subclass refills the cells.
                    int cardType = UnityEngine.Random.Range(1, 7);
                    SpawnNewCard(firstCard.GetComponent<CardControl>().gridColumn, firstCard.GetComponent<CardControl>().gridRow, cardType);

                    int cardType2 = UnityEngine.Random.Range(1, 7);
                    SpawnNewCard(secondCard.GetComponent<CardControl>().gridColumn, secondCard.GetComponent<CardControl>().gridRow, cardType2);

                    firstCard = null;
                    secondCard = null;



                    // The matched cards move to lkFinalLocation after 1 s, leaving time for the
                    // second card's flip.
                    Invoke("MoveToTheEnd", 1f);
                }
                else
                {
                    // Both cards stay visible until ClearCard runs 1.25 s later.
                    firstCard.GetComponent<CardControl>().FlipCardUp();
                    secondCard.GetComponent<CardControl>().FlipCardUp();
                    cardWrongList.Add(firstCard);
                    cardWrongList.Add(secondCard);
                    firstCard = null;
                    secondCard = null;

                    Invoke("ClearCard", 1.25f);
                }
            }
        }
    }

    public virtual void MoveToTheEnd()
    {
        foreach (var _card in cardDoneList)
        {
            if (_card.transform.position != lkFinalLocation.position)
            {
                _card.GetComponent<CardControl>().SetDestination(lkFinalLocation.position, 0.5f);
            }
        }
        // No cards are added in the base game, so it ends once every dealt card is matched.
        if (cardDoneList.Count >= cardList.Count)
        {
            gameControl.OverGame();
            UnityAdCenter.instance.ShowRewardVideoAd();
        }
    }

    public virtual void ClearCard()
    {
        foreach (var _card in cardWrongList)
        {
            _card.GetComponent<CardControl>().FlipCardDown();
        }

        // Walking backwards keeps indices valid while removing; each card FlipCardDown turned has
        // already cleared isFaceUp and is dropped.
        for (var i = cardWrongList.Count - 1; i >= 0; i--)
        {
            if (!cardWrongList[i].GetComponent<CardControl>().isFaceUp)
            {
                cardWrongList.Remove(cardWrongList[i]);
            }
        }
    }

    public void reLoadCard()
    {
        //random array
        foreach (var _card in cardList)
        {
            Destroy(_card);
        }

        cardGrid = new float[columnsGrid, rowsGrid];
        // Each type is added twice so every card has a partner, e.g. 6 x 5 gives 15 pairs; with an
        // odd cell count the last cell is left empty.
        int totalCardType = columnsGrid * rowsGrid / 2;
        var cardTypeNumb = new List<int>();
        for (var x = 0; x < totalCardType; x++)
        {
            var cardType = UnityEngine.Random.Range(1, 7);
            cardTypeNumb.Add(cardType);
            cardTypeNumb.Add(cardType);
        }
        cardTypeNumb = ShuffleList(cardTypeNumb);
        var count = 0;
        // Cells fill column by column; once types run out, the break ends only the inner loop, but
        // each later cell hits it at once.
        for (var x = 0; x < columnsGrid; x++)
        {
            for (var y = 0; y < rowsGrid; y++)
            {
                cardGrid[x, y] = UnityEngine.Random.Range(0.0f, 1.0f);
                if (count >= cardTypeNumb.Count)
                {
                    break;
                }
                var cardType = cardTypeNumb[count++];
                SpawnCard(x, y, cardType);
            }
        }
    }

    /// <summary>
    /// Moves items one by one from a random index into a new list, giving a random order and
    /// leaving the input list empty.
    /// </summary>
    List<E> ShuffleList<E>(List<E> inputList)
    {
        List<E> randomList = new List<E>();

        int randomIndex = 0;
        while (inputList.Count > 0)
        {
            randomIndex = UnityEngine.Random.Range(0, inputList.Count); //Choose a random object in the list
            randomList.Add(inputList[randomIndex]); //add it to the new, random list
            inputList.RemoveAt(randomIndex); //remove to avoid duplicates
        }

        return randomList; //return the new random list
    }

    public void PlayEffect()
    {
        StartCoroutine("EffectLoop");
    }

    /// <summary>
    /// The effect takes effectLoc when it starts, so later taps do not move it; its sound is muted
    /// and it is destroyed after loopTimeLimit seconds of scaled time.
    /// </summary>
    IEnumerator EffectLoop()
    {
        GameObject effectPlayer = Instantiate(touchEffect, effectLoc, transform.rotation);
        if (effectPlayer.GetComponent<AudioSource>())
        {
            effectPlayer.GetComponent<AudioSource>().enabled = false;
        }
        yield return new WaitForSeconds(loopTimeLimit);
        Destroy(effectPlayer);
    }
}
