/*
 * Lets the player draw a card by clicking this object, and dims the refresh icon to half alpha
 * once the refresh count reported by CardGamelogic reaches RefreshDeckAmount. A click does nothing
 * while the home overlay is shown. When refreshes are used up and the deck is empty, a click plays
 * the invalid-move sound instead of drawing.
 */
using UnityEngine;
using CardGameFramework;

public class DrawCardTrigger : MonoBehaviour
{
    public CardGamelogic cardGameLogic;
    public SpriteRenderer refreshIcon;

    /// <summary>
    /// Stays false until the first RefreshCardEvent, so the icon starts fully opaque.
    /// </summary>
    bool outOfRefresh;

    private void OnEnable()
    {
        SetSpriteRendererAlpha(refreshIcon, 1f);
        CardGamelogic.RefreshCardEvent += OutOfRefreshCard;
    }

    private void OnDisable()
    {
        CardGamelogic.RefreshCardEvent -= OutOfRefreshCard;
    }

    void OutOfRefreshCard(int refreshCount)
    {
        // For example, with RefreshDeckAmount 3, counts of 3 or more dim the icon and lower counts
        // restore it.
        if (refreshCount >= CardGamelogic.RefreshDeckAmount)
        {
            outOfRefresh = true;
            SetSpriteRendererAlpha(refreshIcon, 0.5f);
        }
        else
        {
            outOfRefresh = false;
            SetSpriteRendererAlpha(refreshIcon, 1f);
        }
    }

    void SetSpriteRendererAlpha(SpriteRenderer s, float alphaValue)
    {
        if (s != null)
        {
            Color iconColour = s.color;
            iconColour.a = alphaValue;
            s.color = iconColour;
        }
    }

    /// <summary>
    /// Unity calls this only when the mouse is released over the same collider it was pressed on.
    /// </summary>
    void OnMouseUpAsButton()
    {
        if (UIManager.Instance.currentState == UIState.HOME_OVERLAY)
        {
            return;
        }
        // If refreshes are used up but cards remain in the deck, the draw still goes ahead.
        if (outOfRefresh && cardGameLogic.CardsOnDeck.Count == 0)
        {
            SoundController.Instance.PlaySound(SoundController.Instance.invalidMoveSound, 0.1f);
            return;
        }

        cardGameLogic.DrawCard();
    }
}
