/*
 * Switches graphics to a named state by running a list of operations. Each operation toggles an
 * Animator or legacy Animation, swaps the playing clip, or shows or hides a GameObject.
 * ChangeState finds the entries for the target state and passes each operation to _Handle, which
 * picks the male or female string argument.
 */
using System.Collections.Generic;
using UnityEngine;

public class tp_GFXStateController : MonoBehaviour
{
    [System.Serializable]
    public enum OperatorType
    {
        AnimationEnableState,
        AnimationChangeClip,
        GameObjectEnableState,
    }

    [System.Serializable]
    public class OpData
    {
        public GameObject obj;
        public OperatorType op;
        public string maleData;
        public string femaleData;
    }

    [System.Serializable]
    public enum StateType
    {
        Stand,
        Move,
        PlayMusicBegin,
        PlayMusic,
        PlayMusicEnd,
        Show1,
        Show2,
    }

    [System.Serializable]
    public class StateDatas
    {
        public StateType state;
        public OpData[] ops;
    }

    public StateDatas[] state;
    public Dictionary<StateType, OpData[]> OperatorList = new Dictionary<StateType, OpData[]>();

    public void ChangeState(StateType targetState, bool isMale)
    {
        // Every entry whose state matches is applied in array order, so duplicate entries for one
        // state all run.
        for (var i = 0; i < this.state.Length; i++)
        {
            var state = this.state[i];
            if (state.state != targetState)
                continue;

            state.ops.ForEach(obj => _Handle(obj, isMale));
        }
    }

    void _Handle(OpData data, bool isMale)
    {
        GameObject obj = data.obj;
        string toData = isMale ? data.maleData : data.femaleData;
        // An empty female value falls back to the male one, so a female entry is needed only where
        // the values differ.
        if (!isMale && toData.IsNullOrEmpty())
            toData = data.maleData; //默认值统一

        switch (data.op)
        {
            case OperatorType.AnimationEnableState:
                // Only "0" or an empty string disables; any other text, such as "1", enables.
                bool toState = toData != "0" && !toData.IsNullOrEmpty();
                if (obj.GetComponent<Animator>() != null)
                {
                    obj.GetComponent<Animator>().enabled = toState;
                }
                else
                {
                    obj.animation.enabled = toState;
                }
                break;

            case OperatorType.AnimationChangeClip:
                // A default clip named "Take 001" is cleared, and it is removed after the target
                // clip starts.
                if (obj.animation.clip != null && obj.animation.clip.name == "Take 001")
                {
                    obj.animation.clip = null;
                    obj.animation.Play(toData, PlayMode.StopAll);
                    obj.animation.RemoveClip("Take 001");
                }

                // Every state except the target is disabled, and the target is set to loop before
                // the 0.3 second crossfade below.
                foreach (AnimationState a in obj.animation)
                {
                    a.enabled = false;
                    if (a.name == toData)
                    {
                        a.wrapMode = WrapMode.Loop;
                        a.enabled = true;
                    }
                }

                obj.animation.CrossFade(toData, 0.3f, PlayMode.StopAll);
                break;

            case OperatorType.GameObjectEnableState:
                bool activeToState = toData != "0" && !toData.IsNullOrEmpty();
                NGUITools.SetActive(obj, activeToState);
                break;
        }
    }
}
