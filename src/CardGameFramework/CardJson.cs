/*
 * Builds JSON save strings for the pyramid and classic solitaire modes. Each converter fills a
 * fresh serializable data object. The deck, table and drawn card lists are converted card by card
 * through ToCardData, the undo history comes from UndoController's MoveList, and scores, timers
 * and counters are copied from static fields on StatTrackingManager and CardGamelogic.
 * Newtonsoft.Json then writes the object with indentation. The classes below define the saved
 * shape, with CardData as the value record for one card's suit, number, slot, id and blocker
 * count.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CardGameFramework
{
    /// <summary>
    /// Save/Load data
    /// </summary>
    public static class CardJson
    {
        /// <summary>
        /// GameMode is stored as given. This converter writes no deck or draw option, so those keep
        /// the CardGameData defaults: an empty deck and a draw option of 1.
        /// </summary>
        public static string ConvertPyramidDataToJSON(CardGamelogic cardlogic, int GameMode)
        {
            PyramidCardGameData savedData = new PyramidCardGameData(GameMode);

            //Save game stats
            SaveListOfCardGameData(ref savedData.cardGameData, cardlogic);
            // Pile cards go into the PyramidCardGameData list, not into CardGameData.
            SaveCards(cardlogic.CardsOnPile, savedData.CardsOnPile);
            SaveUndoMoves(ref savedData.cardGameData);
            SaveStats(ref savedData.cardGameData);

            //Convert; the moves' Vector3 offsets refer to themselves through 'normalized', which is skipped
            return JsonConvert.SerializeObject(savedData, Formatting.Indented, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });

        }

        public static string ConvertClassicDataToJSON(ClassicSolitaireLogic classicLogic)
        {
            ClassicSolitaireGameData savedData = new ClassicSolitaireGameData();

            //Save Deck
            if (CardGamelogic.m_carddeck != null)
            {
                // Every deck card is stored with slot 0 and no blockers.
                foreach (var card in CardGamelogic.m_carddeck.cards)
                {
                    savedData.cardGameData.deck.Add(new CardData(card, 0));
                }
            }
            // Copied from a static field, so it reflects the current global draw setting.
            savedData.cardGameData.DrawCardOption = CardGamelogic.CardsPerDraw;

            //Save CardsOnTable
            //Create a copy of list and sort it based on cardslot
            List<CardBehaviour> saveList = classicLogic.CardsOnTable.ToList();
            // Sorting a copy leaves CardsOnTable untouched and orders cards by ascending CardSlot;
            // for example, slots 5, 2, 9 are saved as 2, 5, 9. List.Sort is not stable, so cards
            // with equal slots may change their relative order.
            saveList.Sort((CardBehaviour card1, CardBehaviour card2) =>
            {
                if (card1.CardSlot > card2.CardSlot)
                    return 1;
                else if (card1.CardSlot == card2.CardSlot)
                    return 0;
                else
                    return -1;

            });

            // Passing the sorted list makes SaveListOfCardGameData save it instead of the logic's
            // own table order.
            SaveListOfCardGameData(ref savedData.cardGameData, classicLogic, saveList);
            SaveStats(ref savedData.cardGameData);

            #region Save Classic Solitaire exclusive Variables
            // Adds one CardFoundationData per foundation, in foundation order, each holding its
            // cards in list order.
            foreach (var item in classicLogic.Foundations)
            {
                List<CardData> listOfCardToSave = new List<CardData>();
                SaveCards(item.CardsOnFoundation, listOfCardToSave);
                savedData.CardsOnFoundations.Add(new CardFoundationData(listOfCardToSave));
            }

            SaveUndoMoves(ref savedData.cardGameData);
            #endregion

            return JsonConvert.SerializeObject(savedData, Formatting.Indented);
        }


        #region -------- Helper methods to save Data------------
        /// <summary>
        /// Appends the moves in MoveList order; with no UndoController instance, MoveData stays
        /// empty.
        /// </summary>
        static void SaveUndoMoves(ref CardGameData cardGameData)
        {
            if (UndoController.Instance != null)
            {
                foreach (var item in UndoController.Instance.MoveList)
                {
                    cardGameData.MoveData.Add(item.ToCardMoveData());
                }
            }
        }

        /// <summary>
        /// Takes a snapshot of the static counters at the moment of the call.
        /// </summary>
        static void SaveStats(ref CardGameData cardGameData)
        {
            cardGameData.ScoreCount = StatTrackingManager.PlayerScore;
            cardGameData.MovesCount = StatTrackingManager.PlayerMoves;
            cardGameData.GameTimer = StatTrackingManager.GameTimer;
            cardGameData.NumberOfCombo = StatTrackingManager.NumberOfCombo;
            cardGameData.NumberOfDrawCard = StatTrackingManager.numberOfDrawCard;
            cardGameData.PreviousMovePoints = StatTrackingManager.PreviousMovePoints;
            cardGameData.UndoCount = CardGamelogic.UndoCount;
            cardGameData.HintCount = CardGamelogic.HintCount;
        }

        /// <summary>
        /// Fills the three shared card lists in the order deck, table, drawn. When
        /// sortedCardsOnTable is null, the table is saved in the logic's own order.
        /// </summary>
        static void SaveListOfCardGameData(ref CardGameData gameData, CardGamelogic gamelogic, List<CardBehaviour> sortedCardsOnTable = null)
        {
            SaveCards(gamelogic.CardsOnDeck, gameData.CardsOnDeck);
            if (sortedCardsOnTable != null)
            {
                SaveCards(sortedCardsOnTable, gameData.CardsOnTable);
            }
            else { SaveCards(gamelogic.CardsOnTable, gameData.CardsOnTable); }
            SaveCards(gamelogic.DrawnCards, gameData.DrawnCards);
        }

        /// <summary>
        /// Appends to the target list, so two calls on the same target duplicate entries; an empty
        /// source adds nothing.
        /// </summary>
        static void SaveCards(List<CardBehaviour> listToSave, List<CardData> savedList)
        {
            int count = listToSave.Count;
            for (int i = 0; i < count; i++)
            {
                savedList.Add(listToSave[i].ToCardData());
            }
        }

        /// <summary>
        /// An extension method, so any CardBehaviour can be turned into a CardData with its slot
        /// and blocker count.
        /// </summary>
        public static CardData ToCardData(this CardBehaviour card)
        {
            return new CardData(card.GetCard(), card.CardSlot, card.numberOfBlockerCards);
        }
        #endregion
    }


    #region ------------- Define Serializable Data object
    [Serializable]
    public class CardGameData
    {
        /// <summary>
        /// Neither converter here sets this field, so it is saved as 1.
        /// </summary>
        public int NumberOfSuits = 1;
        public int MovesCount;
        public int ScoreCount;
        public float GameTimer;
        public int NumberOfCombo;
        public int NumberOfDrawCard;
	    public int HintCount;
        public int UndoCount;
        public int DrawCardOption = 1;
        public List<int> PreviousMovePoints = new List<int>();
        public List<CardData> CardsOnTable = new List<CardData>();
        public List<CardData> DrawnCards = new List<CardData>();
        public List<CardData> CardsOnDeck = new List<CardData>();
        public List<CardData> deck = new List<CardData>();

        public List<CardMoveData> MoveData = new List<CardMoveData>();
    }

    [Serializable]
    public class ClassicSolitaireGameData
    {
        /// <summary>
        /// Allocated in the constructor together with CardsOnFoundations, so the converter can add
        /// to both at once.
        /// </summary>
        public CardGameData cardGameData;

        public ClassicSolitaireGameData()
        {
            cardGameData = new CardGameData();
            CardsOnFoundations = new List<CardFoundationData>();
        }


        public List<CardFoundationData> CardsOnFoundations;
    }

    //saving Pyramid game
    [Serializable]
    public class PyramidCardGameData
    {
        public CardGameData cardGameData;
        public List<CardData> CardsOnPile;

        /// <summary>
        /// Whatever int the caller passes is stored unchanged.
        /// </summary>
        public int GameMode;
        public PyramidCardGameData(int gamemode)
        {
            GameMode = gamemode;
            CardsOnPile = new List<CardData>();
            cardGameData = new CardGameData();
        }
    }

    [Serializable]
    public class CardFoundationData
    {
        public List<CardData> cardsOnFoundation;
        /// <summary>
        /// Keeps the list it is given rather than copying it.
        /// </summary>
        public CardFoundationData(List<CardData> cardsData)
        {
            cardsOnFoundation = cardsData;
        }
    }

    /// <summary>
    /// A struct, so each saved CardData is an independent value.
    /// </summary>
    [Serializable]
    public struct CardData
    {
        public int Suit;
        public int Number;
        public int CardSlot;
        public int Id;

        //way to handle blocker virus deck
        public int NumberOfBlockerCards;


        /// <summary>
        /// Suit, number and id are read once here, so later changes to the Card do not affect the
        /// record; blocks defaults to 0.
        /// </summary>
        public CardData(Card card, int cardSlot, int blocks = 0)
        {
            Suit = card.GetCardSuitIntValue();
            Number = card.GetCardIntValue();
            Id = card.GetCardID();
            CardSlot = cardSlot;
            NumberOfBlockerCards = blocks;
        }
    }

    /// <summary>
    /// Use to parse move game object on each move
    /// </summary>
    public class CardMoveData
    {
        public MoveType MoveType;

        //Data to spawn back when replay
        public int numberOfCardsDraw; //if it is DrawCard

        public List<PyramidCardMoveData> pyramidValidMove;

        public ClassicSolitaireMoveData classicValidMove;
        public SpiderFoundationMoveData spiderFoundationMove;
    }

    public class SpiderFoundationMoveData
    {
        public CardData KingCard;
        public CardData UnblockCard;
        public int TopMostSlot;
        /// <summary>
        /// Holds another CardMoveData, so moves nest inside one another when serialized.
        /// </summary>
        public CardMoveData previousMove;
    }
    public class ClassicSolitaireMoveData
    { 
        public CardData movedCard;

        public CardData previousParentCard;

        public CardData blockedCard;

        public int previousSlot;

    }

    public class PyramidCardMoveData
    {
        public CardData card;

        /// <summary>
        /// Initialized to empty lists, so a move with no entries serializes as [] rather than null.
        /// </summary>
        public List<ValidMoveInfo> moveInfo = new List<ValidMoveInfo>();

        public List<CardData> blockedCards = new List<CardData>();
    }
    #endregion
}
