/*
 * Endless variant of the grid: the goal count of matched cards comes from the level saved in
 * PlayerPrefs, each match is replaced by two new cards sliding in from lkStartLocation, and the
 * game ends once the matched count reaches the goal. A label shows goal minus matched cards.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardGridChallenge : CardGridManager
{
    public int currentCardNumber;
    public int goalCardNumber = 50;

    public Text goalCardText;

    public override void LoadData()
    {
        // Reads the level stored by CardPlaySceneTransition.GoToGameLevel, default 1; levels 1, 2
        // and 3 need 50, 100 and 200 matched cards, any other value 50.
        var levelSelect = PlayerPrefs.GetInt("LevelSelected", 1);
        switch (levelSelect)
        {
            case 1:
                goalCardNumber = 50;
                break;
            case 2:
                goalCardNumber = 100;
                break;
            case 3:
                goalCardNumber = 200;
                break;
            default:
                goalCardNumber = 50;
                break;
        }
        var left = goalCardNumber - cardDoneList.Count;
        goalCardText.text = "Card Left: "+left;
    }

    public override void MarkChooseCard()
    {
        // Matched cards stay in cardList, so the counts are equal only when every card is matched;
        // otherwise the loop below retries random indices until it hits an unmatched card.
        if (cardList.Count == cardDoneList.Count)
        {
            currentCardChooseEffect.transform.position = new Vector3(100, 100, 10);
            return;
        }
        do
        {
            cardChooseNumb = Random.Range(0, cardList.Count);
            var loc = (Vector2)cardList[cardChooseNumb].transform.position;
            // Unlike the base version, the Vector2 cast leaves the marker at z 0.
            currentCardChooseEffect.transform.position = loc;
        }
        while (cardDoneList.Contains(cardList[cardChooseNumb]));
    }

    public override void ClearCard()
    {
        foreach (var _card in cardWrongList)
        {
            _card.GetComponent<CardControl>().FlipCardDown();
        }

        for (var i = cardWrongList.Count - 1; i >= 0; i--)
        {
            if (!cardWrongList[i].GetComponent<CardControl>().isFaceUp)
            {
                cardWrongList.Remove(cardWrongList[i]);
            }
        }

        goalCardText.text = "Card Left: "+(goalCardNumber-cardDoneList.Count);
    }
    public override void MoveToTheEnd()
    {
        foreach (var _card in cardDoneList)
        {
            if (_card.transform.position != lkFinalLocation.position)
            {
                _card.GetComponent<CardControl>().SetDestination(lkFinalLocation.position, 0.5f);
            }
        }
        // Cards keep spawning, so the end comes from the goal count rather than from matching
        // every card; e.g. goal 50 ends the game at 50 matched.
        if (cardDoneList.Count >= goalCardNumber)
        {
            goalCardText.text = "Game Complete";
            gameControl.OverGame();
            UnityAdCenter.instance.ShowRewardVideoAd();
        }
        else
        {
            goalCardText.text = "Card Left: " + (goalCardNumber - cardDoneList.Count);
        }
    }

    public override void SpawnNewCard(int x, int y, int cardType)
    {
        var _card = Instantiate(card);
        var deskGap = (horizontalGrid * 2 - 0.5f) / (columnsGrid - 1);
        var deskGapV = (verticalGrid * 2 - 0.5f) / (rowsGrid + 1);
        var cardSize = _card.GetComponent<CardControl>().cardFront.GetComponent<Renderer>().bounds.size.x;
        cardWidth = cardSize * 0.7f;
        var shrink = (deskGap - 0.35f) / (cardWidth * 2.4f);
        _card.transform.localScale = new Vector3(shrink, shrink, shrink);
        _card.transform.position = lkStartLocation.position;
        // Same cell layout as CardGridManager.SpawnCard, but the card starts at lkStartLocation
        // and after 1 s slides into its cell over 0.5 s.
        _card.GetComponent<CardControl>().SetDestinationDelay(new Vector3(-(horizontalGrid - 0.25f) + x * deskGap, -verticalGrid + 0.5f + cardWidth / 2f + y * deskGapV), 0.5f, 1f);
        _card.GetComponent<CardControl>().gridColumn = x;
        _card.GetComponent<CardControl>().gridRow = y;
        _card.GetComponent<CardControl>().SetCardType(cardType);
        _card.GetComponent<CardControl>().FlipCardDown();
        cardList.Add(_card);
    }
}
