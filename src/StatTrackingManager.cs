using UnityEngine;
using System.Collections.Generic;
using CardGameFramework;
using TMPro;

/// <summary>
/// Keeps the running game's score, moves, combos, draws and time and shows them on the game screen. A card
/// reaching the foundations or the pile scores, more in a combo of such moves in a row. Each undoable move
/// keeps its points in PreviousMovePoints, one entry per move in the undo list, so an undo takes them back.
/// </summary>
public class StatTrackingManager : MonoBehaviour {

	public static int PlayerScore;
	public static int PlayerMoves;
	public static float GameTimer;
	public static int NumberOfCombo;
	public static int numberOfDrawCard;
	public static List<int> PreviousMovePoints = new List<int>();

	const int POINTS_PER_CARD = 10;

	public TextMeshProUGUI ScoreText;
	public TextMeshProUGUI MovesText;
	public TextMeshProUGUI TimerText;

	private CardGamelogic gamelogic;


	/// <summary>
	/// A resumed game brings its saved stats back; any other game starts from zero.
	/// </summary>
	void OnEnable()
	{
		if (PlayerStateController.HasSavedData)
		{
			CardGameData data = PlayerStateController.m_CardGameData;
			PlayerScore = data.ScoreCount;
			PlayerMoves = data.MovesCount;
			GameTimer = data.GameTimer;
			NumberOfCombo = data.NumberOfCombo;
			numberOfDrawCard = data.NumberOfDrawCard;
			PreviousMovePoints = new List<int> (data.PreviousMovePoints);
		}
		else
		{
			ResetStats ();
		}

		CardGamelogic.FinishDealCardsEvent += CardGamelogic_FinishDealCardsEvent;
		CardGamelogic.RestartGameEvent += CardGamelogic_RestartGameEvent;
		CardGamelogic.CardMovedToPileEvent += CardGamelogic_CardMovedToPileEvent;
		CardGamelogic.DrawCardEvent += CardGamelogic_DrawCardEvent;
	}

	void OnDisable()
	{
		CardGamelogic.FinishDealCardsEvent -= CardGamelogic_FinishDealCardsEvent;
		CardGamelogic.RestartGameEvent -= CardGamelogic_RestartGameEvent;
		CardGamelogic.CardMovedToPileEvent -= CardGamelogic_CardMovedToPileEvent;
		CardGamelogic.DrawCardEvent -= CardGamelogic_DrawCardEvent;
	}

	void Update()
	{
		if (UIManager.Instance.currentState == UIState.GAME)
		{
			GameTimer += Time.deltaTime;
		}

		CountMoves ();
		UpdateTexts ();
	}

	void ResetStats()
	{
		PlayerScore = 0;
		PlayerMoves = 0;
		GameTimer = 0f;
		NumberOfCombo = 0;
		numberOfDrawCard = 0;
		PreviousMovePoints = new List<int> ();
	}

	void UpdateTexts()
	{
		ScoreText.text = PlayerScore.ToString ();
		MovesText.text = PlayerMoves.ToString ();
		TimerText.text = string.Format ("{0}:{1:00}", (int)GameTimer / 60, (int)GameTimer % 60);
	}

	void CardGamelogic_FinishDealCardsEvent (CardGamelogic obj)
	{
		gamelogic = obj;
	}

	void CardGamelogic_RestartGameEvent (CardGamelogic obj)
	{
		ResetStats ();
	}

	void CardGamelogic_DrawCardEvent (CardGamelogic obj, CardBehaviour card)
	{
		numberOfDrawCard++;
	}

	/// <summary>
	/// Keeps one entry per move in the undo list once the deal has finished: a new move counts and gets an
	/// entry of no points, an undone move takes its entry's points off the score.
	/// </summary>
	void CountMoves()
	{
		if (gamelogic == null || !gamelogic.isFinishDealCard || UndoController.Instance == null)
			return;

		int movesCount = UndoController.Instance.MoveList.Count;

		while (PreviousMovePoints.Count < movesCount)
		{
			PreviousMovePoints.Add (0);
			PlayerMoves++;
		}

		if (PreviousMovePoints.Count > movesCount)
		{
			while (PreviousMovePoints.Count > movesCount)
			{
				PlayerScore -= PreviousMovePoints [PreviousMovePoints.Count - 1];
				PreviousMovePoints.RemoveAt (PreviousMovePoints.Count - 1);
			}
			NumberOfCombo = ScoredMovesInARow (PreviousMovePoints.Count - 1);
		}
	}

	/// <summary>
	/// A move whose cards reach the foundations or the pile scores POINTS_PER_CARD times its combo: one more
	/// than the scoring moves just before it.
	/// </summary>
	void CardGamelogic_CardMovedToPileEvent (CardGamelogic obj)
	{
		CountMoves ();

		int last = PreviousMovePoints.Count - 1;
		if (last < 0 || PreviousMovePoints [last] == 0)
		{
			NumberOfCombo = ScoredMovesInARow (last - 1) + 1;
		}

		int points = POINTS_PER_CARD * NumberOfCombo;
		PlayerScore += points;
		if (last >= 0)
		{
			PreviousMovePoints [last] += points;
		}
	}

	int ScoredMovesInARow(int lastMove)
	{
		int count = 0;
		for (int i = lastMove; i >= 0 && PreviousMovePoints [i] > 0; i--)
		{
			count++;
		}
		return count;
	}
}
