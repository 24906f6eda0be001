/*
 * Keeps one graphics level for the whole process and pushes it to every registered ILevelControl
 * listener. SetLevel stores a new level and calls ChangeToLevel on each listener. While that loop
 * runs, the working flag sends Register and Unregister into pending lists. Those lists are applied
 * after the loop, so _controllees is never changed while it is being enumerated. A listener that
 * registers is told the current level at once. TryGetVisible asks listeners in order for a
 * visibility verdict, and GetSetting lazily builds a shared table of per-level feature flags.
 */
using System.Collections;
using UnityEngine;

namespace Inventory
{
    class GfxLevelManager
    {

        /// <summary>
        /// Builds the setting on the first call with ten flag arrays of four entries each, indexed
        /// by level; later calls return the same object. New bool arrays start all false, so every
        /// feature reads as off until something sets its flags.
        /// </summary>
        public static Metadata.GfxLevelSetting GetSetting()
        {
            if (levelSetting == null)
            {
                if (levelSetting == null)
                {
                    levelSetting = new Metadata.GfxLevelSetting();
                    levelSetting.MirroReflection = new bool[4];
                    levelSetting.PlayerEdgeLight = new bool[4];
                    levelSetting.CameraTransition = new bool[4];
                    levelSetting.ColorTransition = new bool[4];
                    levelSetting.DepthOfField = new bool[4];
                    levelSetting.FadeIn = new bool[4];
                    levelSetting.FadeOut = new bool[4];
                    levelSetting.Grayscale = new bool[4];
                    levelSetting.BloomLens = new bool[4];
                    levelSetting.MotionBlur = new bool[4];
                }
            }
            return levelSetting;
        }

        void _ChangeToLevel(int level)
        {
            UnityEngine.Debug.Log("OnLevelChanged:" + level);

            // Listeners often enable or disable objects inside ChangeToLevel, which can register
            // or unregister other listeners. The flag queues those requests, because adding to or
            // removing from the ArrayList during this foreach would make the enumerator throw.
            this.working = true;
            foreach (object obj in _controllees)
            {
                ILevelControl listener = (ILevelControl)obj;

                listener.ChangeToLevel(level);
            }
            this.working = false;
            // Runs only after working is cleared, so the Register and Unregister calls it makes
            // take the direct path instead of queuing again.
            _BeginRegistOrUnregist();
        }
        /// <summary>
        /// A listener that is already present is ignored. A new one is added and immediately given
        /// the current level, so it starts in step. During a level change the request is queued
        /// instead.
        /// </summary>
        public void Register(ILevelControl listener)
        {
            if (working)
            {
                _RegistOnUpdate(listener);
            }
            else
            {
                if (_controllees.Contains(listener))
                {
         
                    return;
                }
                _controllees.Add(listener);
                listener.ChangeToLevel(mGraphicsLevel);
            }
        }
        /// <summary>
        /// Removing a listener that is not present does nothing; during a level change the request
        /// is queued.
        /// </summary>
        public void Unregister(ILevelControl listener)
        {
            if (working)
            {
                _UnregistOnUpdate(listener);

            }
            else
            {
                if (!_controllees.Contains(listener))
                {
                    return;
                }
                _controllees.Remove(listener);
            }
        }
        /// <summary>
        /// The first listener whose GetVisible returns true decides the verdict. When no listener
        /// answers, visible is the object's own activeSelf and the return value is that same flag,
        /// so a true return does not by itself mean a listener answered.
        /// </summary>
        public bool TryGetVisible(GameObject go, out bool visible)
        {
            foreach (object obj in _controllees)
            {
                ILevelControl listener = (ILevelControl)obj;

                if (listener.GetVisible(go, CurrentLevel(), out visible))
                {
                    return true;
                }
            }

            visible = go.activeSelf;
            return go.activeSelf;
        }
        /// <summary>
        /// A pending register cancels a pending unregister of the same listener, and
        /// _UnregistOnUpdate does the reverse. A listener is therefore never in both lists, and the
        /// last request made during a change wins.
        /// </summary>
        void _RegistOnUpdate(ILevelControl listener)
        {
            if (_unregists.Contains(listener))
            {
                _unregists.Remove(listener);
            }
            if (_registes.Contains(listener))
            {
                return;
            }
            _registes.Add(listener);
        }
        void _UnregistOnUpdate(ILevelControl listener)
        {
            if (_registes.Contains(listener))
            {
                _registes.Remove(listener);
            }
            if (_unregists.Contains(listener))
            {
                return;
            }
            _unregists.Add(listener);
        }
        void _BeginRegistOrUnregist()
        {
            foreach (object obj in _unregists)
            {
                if (null != obj)
                {
                    this.Unregister((ILevelControl)obj);
                }
            }
            _unregists.Clear();
            foreach (object obj in _registes)
            {
                if (null != obj)
                {
                    this.Register((ILevelControl)obj);
                }
            }
            _registes.Clear();
        }

        public int CurrentLevel()
        {
            return mGraphicsLevel;
        }

        /// <summary>
        /// Setting the current value again does nothing, so listeners are notified only on a real
        /// change. There is no range check, and the shown listeners index per-level arrays with
        /// this value, so it must stay within their bounds.
        /// </summary>
        public void SetLevel(int value)
        {
            UnityEngine.Debug.Log("_currentLevel:" + value);

            if (mGraphicsLevel != value)
            {
                mGraphicsLevel = value;
                _ChangeToLevel(mGraphicsLevel);
            }
        }

        /// <summary>
        /// The single shared instance; the constructor is private, so other code cannot create
        /// more.
        /// </summary>
        public static GfxLevelManager Instance = new GfxLevelManager();

        bool working = false;
        ArrayList _controllees = new ArrayList();
        ArrayList _registes = new ArrayList();
        ArrayList _unregists = new ArrayList();
        /// <summary>
        /// Starts at 3, the last index of the four-entry flag arrays built in GetSetting.
        /// </summary>
        int mGraphicsLevel = 3;

        public static Metadata.GfxLevelSetting levelSetting = null;

        GfxLevelManager()
        {

        }
    }

}
