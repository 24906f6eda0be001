/*
 * Queues the notes of one lane and creates a marker object for each note once its position enters
 * the visible panel area. Notes are spawned strictly in the order they were added, and spawning
 * stops at the first note that is not yet visible. Notes must therefore be added in position order
 * for later ones to appear on time.
 */
using System.Collections.Generic;
using UnityEngine;
using Logger = App.Avatars.Logger;

namespace Inventory
{
    class MarkHitSpawner
    {
        int nextIndex = 0;
        GameObject prefabOnce;
        GameObject prefabLong;
        List<JudgeNote> _marks = new List<JudgeNote>();

        public MarkHitSpawner(GameObject goMarkOnce, GameObject goMarkLong)
        {
            Logger.Assert(null != goMarkOnce && null != goMarkLong);

            prefabOnce = goMarkOnce;
            prefabLong = goMarkLong;
        }


        public void AddMark(JudgeNote mark)
        {
            // Null notes are dropped so they can never block the queue.
            if (mark == null)
            {
                return;
            }

            _marks.Add(mark);
        }

        public void SpawnVisible()
        {

            // i and nextIndex advance together, so inside the loop i always equals nextIndex.
            int i = nextIndex;

            while (nextIndex < _marks.Count)
            {
                JudgeNote mark = _marks[i];

                float visiblePos;
                if (!MBVosPanel.TryGetVisiblePosition(((ChartMark)mark).GetPosition(), out visiblePos))
                {
                    break;
                }
                nextIndex++;

                _OnPrefabLoaded(mark);
                i++;

            }
        }




        /// <summary>
        /// Long notes use the long prefab. If the prefab is null, the note is still consumed but
        /// gets no marker. The clone receives the note through _SetMark and becomes the view of the
        /// note's judge state, which the processors later destroy or disable.
        /// </summary>
        void _OnPrefabLoaded(JudgeNote mark)
        {
             bool isLongHit = ((ChartMark)mark).IsLong();
            GameObject prefab = isLongHit ? prefabLong : prefabOnce;
            if (null == prefab)
            {
                return;
            }

            GameObject go = ExtendedGameObject.Clone(prefab);
            go.SendMessage("_SetMark", mark);


             mark.Judge().SetView(go);
      
        }
    }
}
