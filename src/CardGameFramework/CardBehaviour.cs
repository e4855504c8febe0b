using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CardGameFramework
{
    /// <summary>
    /// The card on the table: its Card, the logic and the list that hold it, its slot, the cards it
    /// blocks and its run (parentCard, childCard: a child card's transform is parented to its
    /// parent card, so the run follows the card). Face-down means its back faces the camera
    /// (rotation y 0), face-up is rotation y 180.
    /// A press that does not travel is a tap and goes to gameLogic.OnTapCard; a press that travels
    /// drags the card under the pointer (OnBeginDragCard, OnDragEvent each frame, OnEndDragCard).
    /// When the logic reports an invalid move (OnInvalidMoveEvent) while it handles this card's tap
    /// or drag, the card plays its animator's TapCardTrigger or DragCardTrigger; the animator's
    /// states (OnFinishInvalidMoveOnTap/Drag) then call OnFinishAnimation and, for a drag,
    /// MoveBackToOriginalPosition.
    /// </summary>
    public class CardBehaviour : MonoBehaviour
    {
        public static event System.Action<GameObject> OnDragEvent;

        public CardGamelogic gameLogic;
        public List<CardBehaviour> myCardList;

        public int CardSlot;
        public int indexOnTableCards;
        public Vector3 initScale;
        public bool isDealt;

        /// <summary>
        /// Whether the player can tap or drag the card.
        /// </summary>
        public bool Interactable;

        /// <summary>
        /// True while one of the card's move or flip animations runs.
        /// </summary>
        public bool isInTransition;

        public CardBehaviour parentCard;
        public CardBehaviour childCard;

        /// <summary>
        /// The cards this card blocks; numberOfBlockerCards counts the cards that block this one.
        /// </summary>
        public List<CardBehaviour> BlockedCards = new List<CardBehaviour>();
        public int numberOfBlockerCards;

        // Pointer travel in world units below which a press is a tap.
        const float dragThreshold = 0.05f;
        const float flipDuration = 0.2f;
        static readonly Color inactiveColor = new Color(0.6f, 0.6f, 0.6f, 1f);

        private Card m_card;
        private Animator m_animator;
        private bool m_pressed;
        private bool m_dragging;
        private bool m_invalidMove;
        private Vector3 m_pressPosition;
        private Vector3 m_grabOffset;
        private Vector3 m_originalPosition;

        void Awake()
        {
            m_animator = GetComponent<Animator>();
        }

        public Card GetCard()
        {
            return m_card;
        }

        /// <summary>
        /// Sets the card, logic and list; the caller adds the card to the list.
        /// </summary>
        public void AssignCard(Card newCard, CardGamelogic logic, List<CardBehaviour> cardList)
        {
            m_card = newCard;
            gameLogic = logic;
            myCardList = cardList;
        }

        bool IsFaceDown()
        {
            return Vector3.Dot(transform.forward, Vector3.forward) > 0f;
        }

        /// <summary>
        /// This card blocks cardToBlock (covers it) until it leaves.
        /// </summary>
        public void AddBlockedCard(CardBehaviour cardToBlock)
        {
            BlockedCards.Add(cardToBlock);
            cardToBlock.numberOfBlockerCards++;
        }

        /// <summary>
        /// The last card blocking this one has gone: the card turns face-up if it was face-down
        /// and becomes playable.
        /// </summary>
        public void Unblock()
        {
            SetCardActive(true);
            if (IsFaceDown())
            {
                StartCoroutine(FlipCardCoroutine(transform.position, Quaternion.Euler(0f, 180f, 0f), flipDuration));
            }
        }

        /// <summary>
        /// Makes the card playable; changeColor also takes away the dim tint.
        /// </summary>
        public void SetCardActive(bool changeColor = true)
        {
            Interactable = true;
            if (changeColor)
                SetColor(Color.white);
        }

        /// <summary>
        /// Makes the card unplayable; changeColor also dims it.
        /// </summary>
        public void SetCardInActive(bool changeColor = true)
        {
            Interactable = false;
            if (changeColor)
                SetColor(inactiveColor);
        }

        void SetColor(Color color)
        {
            foreach (SpriteRenderer r in GetComponentsInChildren<SpriteRenderer>())
            {
                r.color = color;
            }
        }

        public void Undo(List<ValidMoveInfo> info)
        {
            gameLogic.UndoValidMove(this, info);
        }

        #region animations

        /// <summary>
        /// Moves the card to targetPosition (world, or local when worldSpace is false) over
        /// duration, shaped by curve, after delay; liftAmount raises it towards the camera midway.
        /// </summary>
        public IEnumerator MoveCardCoroutine(Vector3 targetPosition, float duration, AnimationCurve curve = null, bool worldSpace = true, System.Action onFinish = null, float delay = 0f, float liftAmount = 0f, bool playSound = false)
        {
            if (delay > 0f)
                yield return new WaitForSeconds(delay);
            if (playSound)
                SoundController.Instance.PlayDrawOneCardSound(0.2f);

            yield return Tween(targetPosition, null, duration, curve, worldSpace, liftAmount);

            if (onFinish != null)
                onFinish();
        }

        /// <summary>
        /// Turns the card to finalRotation while it moves to posWhenCompleteFlip (world).
        /// </summary>
        public IEnumerator FlipCardCoroutine(Vector3 posWhenCompleteFlip, Quaternion finalRotation, float duration, AnimationCurve curve = null, System.Action onFinish = null, bool playSound = false)
        {
            if (playSound)
                SoundController.Instance.PlayDrawOneCardSound(0.2f);

            yield return Tween(posWhenCompleteFlip, finalRotation, duration, curve);

            if (onFinish != null)
                onFinish();
        }

        /// <summary>
        /// Moves a card from the deck onto the drawn pile, face-up: index is its place in the
        /// pile (depth), offset its place in the fan of drawn cards.
        /// </summary>
        public IEnumerator DrawnCardAnimation(Transform drawnCardHolder, int index, float duration = 0.3f, Vector3 offset = default(Vector3), System.Action onFinish = null)
        {
            transform.SetParent(drawnCardHolder);
            SoundController.Instance.PlayDrawOneCardSound(0.2f);

            Vector3 target = drawnCardHolder.position - offset - new Vector3(0f, 0f, index * 0.0025f);
            yield return Tween(target, Quaternion.Euler(0f, 180f, 0f), duration);

            if (onFinish != null)
                onFinish();
        }

        /// <summary>
        /// Puts a drawn card back on the deck, face-down, at depth index.
        /// </summary>
        public IEnumerator ReverseDrawnCardAnimation(Transform deckHolder, int index, float duration = 0.3f)
        {
            Interactable = false;
            transform.SetParent(deckHolder);

            Vector3 target = deckHolder.position - new Vector3(0f, 0f, index * 0.0025f);
            yield return Tween(target, Quaternion.identity, duration);
        }

        IEnumerator Tween(Vector3 targetPosition, Quaternion? targetRotation, float duration, AnimationCurve curve = null, bool worldSpace = true, float liftAmount = 0f)
        {
            isInTransition = true;
            Vector3 startPosition = worldSpace ? transform.position : transform.localPosition;
            Quaternion startRotation = transform.rotation;

            for (float time = 0f; time < duration; time += Time.deltaTime)
            {
                float t = curve != null ? curve.Evaluate(time / duration) : time / duration;
                Vector3 position = Vector3.Lerp(startPosition, targetPosition, t) - new Vector3(0f, 0f, liftAmount * Mathf.Sin(t * Mathf.PI));
                if (worldSpace)
                    transform.position = position;
                else
                    transform.localPosition = position;
                if (targetRotation != null)
                    transform.rotation = Quaternion.Slerp(startRotation, (Quaternion)targetRotation, t);
                yield return null;
            }

            if (worldSpace)
                transform.position = targetPosition;
            else
                transform.localPosition = targetPosition;
            if (targetRotation != null)
                transform.rotation = (Quaternion)targetRotation;
            isInTransition = false;
        }

        /// <summary>
        /// Returns a dragged card (with its run) to where the drag began, then makes the run
        /// playable again.
        /// </summary>
        public IEnumerator MoveBackToOriginalPosition()
        {
            yield return MoveCardCoroutine(m_originalPosition, flipDuration);

            for (CardBehaviour c = this; c != null; c = c.childCard)
            {
                c.Interactable = true;
            }
        }

        /// <summary>
        /// The invalid-move animation has ended: cards can be moved again.
        /// </summary>
        public void OnFinishAnimation()
        {
            gameLogic.disableCardMotion = false;
        }

        void PlayInvalidMoveAnimation()
        {
            if (m_animator.enabled)
            {
                gameLogic.disableCardMotion = true;
                m_animator.SetTrigger(m_dragging ? AnimationHashID.DragCardTrigger : AnimationHashID.TapCardTrigger);
            }
            else if (m_dragging)
            {
                StartCoroutine(MoveBackToOriginalPosition());
            }
        }

        #endregion

        #region input

        Vector3 PointerPosition()
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            position.z = 0f;
            return position;
        }

        void OnMouseDown()
        {
            m_pressed = Interactable && !gameLogic.isCardMoving && !gameLogic.disableCardMotion;
            if (!m_pressed)
                return;

            m_dragging = false;
            m_pressPosition = PointerPosition();
            m_originalPosition = transform.position;
            m_grabOffset = transform.position - m_pressPosition;
        }

        void OnMouseDrag()
        {
            if (!m_pressed)
                return;

            Vector3 pointer = PointerPosition();
            if (!m_dragging)
            {
                if (Vector3.Distance(pointer, m_pressPosition) < dragThreshold)
                    return;
                m_dragging = true;
                gameLogic.OnBeginDragCard(this);
            }

            transform.position = pointer + m_grabOffset;
            if (OnDragEvent != null)
                OnDragEvent(gameObject);
        }

        void OnMouseUp()
        {
            if (!m_pressed)
                return;
            m_pressed = false;

            m_invalidMove = false;
            CardGamelogic.InValidMoveEvent += CardGamelogic_InValidMoveEvent;
            if (m_dragging)
                gameLogic.OnEndDragCard(this);
            else
                gameLogic.OnTapCard(this);
            CardGamelogic.InValidMoveEvent -= CardGamelogic_InValidMoveEvent;

            if (m_invalidMove)
                PlayInvalidMoveAnimation();
        }

        void CardGamelogic_InValidMoveEvent(CardGamelogic cgl)
        {
            m_invalidMove = true;
        }

        #endregion
    }
}
