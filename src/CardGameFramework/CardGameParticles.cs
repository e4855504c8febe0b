/*
 * Plays particle effects for cards: a one-shot burst at a card chosen by its suit, a burst on the
 * pile, and a pooled trail of particles that follows a dragged or moving card. While enabled, the
 * component registers itself as the static Instance and subscribes to the card drag event, so drag
 * trails need no caller. A trail particle is spawned only once the squared distance moved since
 * the last spawn reaches a trigger value. Trail systems are reused from a pool, which grows up to
 * a cap and then drops spawns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace CardGameFramework
{
    public class CardGameParticles : MonoBehaviour
    {

        /// <summary>
        /// Set in OnEnable and cleared in OnDisable, so it is null whenever no enabled instance
        /// exists.
        /// </summary>
        public static CardGameParticles Instance;


        /// <summary>
        /// Indexed by the suit's integer value in StartShowCardParticle and used when num is 1.
        /// </summary>
        [Tooltip("Order is specified in Card.CardType")]
        public ParticleSystem[] particleForCard1;

        /// <summary>
        /// Used when num is 2 and indexed the same way; unlike particleForCard1 it gets no null or
        /// length check.
        /// </summary>
        public ParticleSystem[] particleForCard2;

        public ParticleSystem particleOnPile;

        public ParticleSystem TrailParticle;

        [Tooltip("Order is specified in Card.CardType")]
        public Material[] dragParticleMat;

        [Tooltip("Order is specified in Card.CardType")]
        public Material[] ToPileTrailParticleMat;

        /// <summary>
        /// The x and y bounds of a random threshold drawn on each drag event; it is compared with a
        /// squared distance, so the bounds are in squared world units.
        /// </summary>
        public Vector2 TriggerDragParticleDistance;

        /// <summary>
        /// Shared by all cards' trails, so after switching cards the distance is measured from the
        /// last spawn on the previous card.
        /// </summary>
        private Vector3 previousCardPosition = Vector3.zero;

        public float TriggerTrailToMoveParticleDistance = 0.01f;

        /// <summary>
        /// A new system is refused only when the count is already above this value, so the pool can
        /// reach 21.
        /// </summary>
        private int MaxTrailParticle = 20;

        private List<ParticleSystem> dragParticleList = new List<ParticleSystem>();

        /// <summary>
        /// Moves the single pile system to the given position and restarts it; overlapping calls
        /// reuse the same system.
        /// </summary>
        public void ShowOnPileParticle(Vector3 shownPos, Action callback = null)
        {
            particleOnPile.transform.position = shownPos;
            particleOnPile.Play();
        }

        public void ShowCardParticle(CardBehaviour card, Action callback, int num = 1)
        {
            // Runs as a coroutine on this component, so deactivating its GameObject ends the wait
            // before the callback fires.
            StartCoroutine(StartShowCardParticle(card, callback, num));
        }

        public IEnumerator StartShowCardParticle(CardBehaviour card, Action callback, int num = 1)
        {
            if (particleForCard1 == null || particleForCard1.Length == 0)
            {
                Utilities.DebugLogError("Unassigned particle prefabs");
                yield break;
            }

            // The suit enum cast to int selects the element; for example, suit value 2 plays
            // element 2 of the chosen array.
            int index = (int)card.GetCard().GetCardSuit();

            // Any num other than 1 or 2 plays nothing and goes straight to the callback.
            if (num == 1)
            {
                particleForCard1[index].transform.position = card.transform.position;
                particleForCard1[index].Play();
                // Waits until the system has fully stopped, so the callback runs only after the
                // effect ends.
                yield return new WaitUntil(() =>
                {
                    return particleForCard1[index].isStopped;
                });

            }
            else if (num == 2)
            {
                particleForCard2[index].transform.position = card.transform.position;
                particleForCard2[index].Play();
                yield return new WaitUntil(() =>
                {
                    return particleForCard2[index].isStopped;
                });

            }

            if (callback != null)
            {
                callback();
            }
        }

        private void OnEnable()
        {
            Instance = this;
            CardBehaviour.OnDragEvent += ShowTrailParticleOnDrag;
        }

        private void OnDisable()
        {
            Instance = null;
            CardBehaviour.OnDragEvent -= ShowTrailParticleOnDrag;
        }

        void ShowTrailParticleOnDrag(GameObject card)
        {
            // A fresh random threshold on each drag event makes the spacing between trail puffs
            // uneven.
            float triggerDistance = UnityEngine.Random.Range(TriggerDragParticleDistance.x, TriggerDragParticleDistance.y);
            ShowTrailParticle(card, dragParticleMat, triggerDistance, Vector3.zero);
        }

        public void ShowRegularSuitParticle(GameObject card, float triggerDistance)
        {
            ShowTrailParticle(card, dragParticleMat, triggerDistance, Vector3.zero);
        }

        public void ShowGoldParticle(GameObject card, float triggerDistance, Vector3 offset)
        {
            ShowTrailParticle(card, ToPileTrailParticleMat, triggerDistance, offset);
        }

        private void ShowTrailParticle(GameObject cardObject, Material[] mat, float triggerDistance, Vector3 offset)
        {
            // The squared distance avoids a square root; for example, a move of 0.1 units gives
            // 0.01, which passes a threshold of 0.01.
            float distance = Vector3.SqrMagnitude(cardObject.transform.position - previousCardPosition);
            if (distance < triggerDistance)
            {
                return;
            }

            // Updated only once the threshold is crossed, so small moves add up until the card has
            // travelled far enough.
            previousCardPosition = cardObject.transform.position;
            var currentCard = cardObject.GetComponent<CardBehaviour>();
            // Objects without a CardBehaviour get a random index from 0 to 2, because the int
            // overload of Random.Range excludes the upper bound.
            int index = currentCard != null ? currentCard.GetCard().GetCardSuitIntValue() : UnityEngine.Random.Range(0, 3);

            var particle = GetFreeParticle();
            if (particle == null)
            {
                // When the pool is full this spawn is skipped, but previousCardPosition has
                // already moved forward.
                if (dragParticleList.Count > MaxTrailParticle)
                {
                    return;
                }
                // Parented under this object so the pool lives and is destroyed with it.
                particle = Instantiate(TrailParticle, Vector3.zero, Quaternion.identity);
                particle.transform.SetParent(transform);
                dragParticleList.Add(particle);
            }

            particle.transform.position = cardObject.transform.position + offset;
            // The material is set on every spawn because pooled systems are shared between both
            // material arrays.
            particle.GetComponent<ParticleSystemRenderer>().material = mat[index];
            particle.Play();

        }

        /// <summary>
        /// A linear scan that returns the first stopped system, or null when all are playing or the
        /// pool is empty.
        /// </summary>
        ParticleSystem GetFreeParticle()
        {
            foreach (var particle in dragParticleList)
            {
                if (particle.isStopped)
                {
                    return particle;
                }
            }

            return null;
        }

        void AssignParticleMaterial(ParticleRenderer renderer, Material mat)
        {
            renderer.material = mat;
        }
    }
}
