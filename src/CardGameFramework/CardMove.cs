/*
 * Base type for undoable moves; by default UndoMove yields null once without changing anything,
 * and ToCardMoveData returns null.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CardGameFramework;

namespace CardGameFramework
{
    [System.Serializable]
    public class CardMove
    {

        public virtual IEnumerator UndoMove()
        {
            yield return null;
        }

        public virtual CardMoveData ToCardMoveData()
        {
            return null;
        }
    }
}
