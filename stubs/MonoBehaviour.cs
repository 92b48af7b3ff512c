// Stand-in for the Unity engine's MonoBehaviour (the script base class: coroutines and Invoke; its
// messages Awake, Start, Update, ... are called by Engine) and the yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, isOn;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (Engine.Call(this, methodName, value != null, value, false) is IEnumerator routine)
                return Engine.StartCoroutine(this, routine, methodName);
            Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
            return null;
        }
        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.FindAll(c => c.owner == this && c.routine == routine).ForEach(Engine.Stop);
        public void StopCoroutine(string methodName) => Engine.coroutines.FindAll(c => c.owner == this && c.method == methodName).ForEach(Engine.Stop);
        public void StopCoroutine(Coroutine routine) { if (routine != null) Engine.Stop(routine); }
        public void StopAllCoroutines() => Engine.coroutines.FindAll(c => c.owner == this).ForEach(Engine.Stop);

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class YieldInstruction { }

    /// A running coroutine; Engine steps it each frame until its routine ends.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal object wait;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// Returned by Application.LoadLevelAsync; done once the level has loaded.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0f;
    }
}
