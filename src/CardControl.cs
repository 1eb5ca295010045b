/*
 * Card object that slides between positions and flips about its Y axis. Update lerps it toward
 * target once any delay has run down, and SetDestination or SetDestinationDelay restart the move
 * from where the card stands. The flip coroutines turn it a step at a time until the Y angle
 * passes 180, with isAnimationProcessing marking a flip in progress. FlipCardDown, FlipCardUp and
 * FlipCardAround cancel a running flip and start their own, FlipCard waits for it, and isLock
 * blocks every flip request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardControl : MonoBehaviour
{
    private const float FLIP_LIMIT_DEGREE = 180f;
    
    [Header("Card Status")]
    public bool isFaceUp;

    public int fps = 120;
    public int rotateDegreePerSecond = 360;
    public float rotationSpeed = 0.4f;

    private float waitTime;
    private bool isAnimationProcessing;
    public GameObject cardFront;
    public string cardTheme;
    public int cardTypeNumb;

    public int gridColumn;
    public int gridRow;

    public bool isLock;

    float t = 0f;
    Vector3 startPosition;
    public Vector3 target;
    float timeToReachTarget;
    private float currentDelayTime;

    void Awake()
    {
        // With the defaults 0.4 / 120 is about 0.0033 s, shorter than a frame, so a flip steps
        // about once per frame.
        waitTime = rotationSpeed / fps;
        // Start and target begin equal, so Update leaves the card in place until a destination is
        // set.
        startPosition = target = transform.position;
    }

    void Update()
    {
        if(currentDelayTime > 0)
        {
            currentDelayTime -= Time.deltaTime;
        }
        else
        {
            if (startPosition != target)
            {
                // t grows by deltaTime over the travel time, so with time 0.5 the card covers the
                // path in half a second; Lerp clamps t above 1, so the card then stays on target.
                t += Time.deltaTime / timeToReachTarget;
                transform.position = Vector3.Lerp(startPosition, target, t);
                currentDelayTime = 0;
                
            }
        }
    }

    public void SetDestination(Vector3 destination, float time)
    {
        t = 0f;
        startPosition = transform.position;
        timeToReachTarget = time;
        target = destination;
    }

    public void SetDestinationDelay(Vector3 destination, float time, float delayTime)
    {
        currentDelayTime = delayTime;
        t = 0f;
        startPosition = transform.position;
        timeToReachTarget = time;
        target = destination;
    }

    public void SetCardType(int cardType)
    {
        cardTypeNumb = cardType;
        // Builds a Resources path, e.g. type 3 gives FrenzyCard/Item03Card; the sprite must sit
        // under a Resources folder with that name.
        string path = "FrenzyCard/Item0" + cardType + "Card";
        cardFront.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(path);
    }

    public void LockCard()
    {
        isLock = true;
    }

    private void OnMouseDown()
    {
    }

    public void OpenCard()
    {
    }

    public void CloseCard()
    {
    }

    public void FlipCard()
    {
        if(isAnimationProcessing)
        {
            return;
        }

        if(isLock)
        {
            return;
        }

        StartCoroutine(Flip());
    }

    IEnumerator Flip()
    {
        isAnimationProcessing = true;
        var done = false;

        while (!done)
        {
            // Scaling by deltaTime keeps the turn rate at rotateDegreePerSecond, e.g. 360 at 60
            // fps gives 6 degrees per step.
            var degree = rotateDegreePerSecond * Time.deltaTime;

            if (!isFaceUp)
            {
                degree = -degree;
            }

            transform.Rotate(new Vector3(0, degree, 0));

            // eulerAngles.y is reported in 0 to 360, so the turn ends on the first step past 180,
            // and that step is undone.
            if (FLIP_LIMIT_DEGREE < transform.eulerAngles.y)
            {
                transform.Rotate(new Vector3(0, -degree, 0));
                done = true;
            }
            yield return new WaitForSeconds(waitTime);
        }

        isFaceUp = !isFaceUp;
        isAnimationProcessing = false;
    }

    public void FlipCardDown()
    {
        if (isAnimationProcessing)
        {
            // Cancels a running flip so this one starts from the current angle; it also stops any
            // other coroutine on this component.
            StopAllCoroutines();
            isAnimationProcessing = false;
        }

        if (isLock)
        {
            return;
        }

        StartCoroutine(FlipDown());
    }
    IEnumerator FlipDown()
    {
        isAnimationProcessing = true;
        var done = false;

        while (!done)
        {
            var degree = rotateDegreePerSecond * Time.deltaTime;
            // StartCoroutine runs up to the first yield at once, so isFaceUp is already false when
            // FlipCardDown returns; ClearCard relies on this.
            isFaceUp = false;
            degree = Mathf.Abs(degree);

            transform.Rotate(new Vector3(0, degree, 0));

            if (FLIP_LIMIT_DEGREE < transform.eulerAngles.y)
            {
                transform.Rotate(new Vector3(0, -degree, 0));
                done = true;
            }
            yield return new WaitForSeconds(waitTime);
        }

        isAnimationProcessing = false;
    }

    public void FlipCardUp()
    {
        if (isAnimationProcessing)
        {
            StopAllCoroutines();
            isAnimationProcessing = false;
        }

        if (isLock)
        {
            return;
        }

        StartCoroutine(FlipUp());
    }
    IEnumerator FlipUp()
    {
        isAnimationProcessing = true;
        var done = false;

        while (!done)
        {
            var degree = rotateDegreePerSecond * Time.deltaTime;
            isFaceUp = true;
            // Negative steps turn the card back from 180; the step that crosses 0 wraps the angle
            // to near 360, passes the check and is undone, leaving the card near 0.
            degree = -Mathf.Abs(degree);

            transform.Rotate(new Vector3(0, degree, 0));

            if (FLIP_LIMIT_DEGREE < transform.eulerAngles.y)
            {
                transform.Rotate(new Vector3(0, -degree, 0));
                done = true;
            }
            yield return new WaitForSeconds(waitTime);
        }

        isAnimationProcessing = false;
    }

    public void FlipCardAround()
    {
        if (isAnimationProcessing)
        {
            StopAllCoroutines();
        }

        if (isLock)
        {
            return;
        }

        StartCoroutine(FlipAround());
        // After 1.5 s the card turns face down again through FlipCardDown, which still skips it if
        // locked by then.
        Invoke("FlipCardDown", 1.5f);
    }
    IEnumerator FlipAround()
    {
        isAnimationProcessing = true;
        var done = false;

        while (!done)
        {
            var degree = rotateDegreePerSecond * Time.deltaTime;
            isFaceUp = true;
            degree = -Mathf.Abs(degree);

            transform.Rotate(new Vector3(0, degree, 0));

            if (FLIP_LIMIT_DEGREE < transform.eulerAngles.y)
            {
                transform.Rotate(new Vector3(0, -degree, 0));
                done = true;
            }
            yield return new WaitForSeconds(waitTime);
        }

        isAnimationProcessing = false;
    }
}
