// Stand-in for the Unity engine's animator (not Unity's code): a controller holds what a Unity
// controller asset would (per layer its states with their clips, the first one the default, and
// transitions on a trigger or a condition on the parameters); the animator keeps per layer the
// current state and the time in it, and steps once a frame while it is enabled.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length;
        public AnimationClip() { }
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class RuntimeAnimatorController : Object
    {
        internal class Layer
        {
            public string name;
            public readonly List<string> states = new List<string>();
            public readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
            public readonly List<Transition> transitions = new List<Transition>();
        }

        // From a state, or from any state when from is null; on a trigger, or when the condition holds.
        internal class Transition
        {
            public string from, to, trigger;
            public Func<Animator, bool> when;
        }

        readonly List<Layer> ownLayers = new List<Layer>();

        public RuntimeAnimatorController(params string[] layerNames)
        {
            if (layerNames.Length == 0) layerNames = new[] { "Base Layer" };
            foreach (string n in layerNames) ownLayers.Add(new Layer { name = n });
        }

        public void AddState(int layer, string state, AnimationClip clip)
        {
            ownLayers[layer].states.Add(state);
            ownLayers[layer].clips[state] = clip;
        }

        public void AddTransition(int layer, string from, string to, string trigger, Func<Animator, bool> when = null)
        {
            ownLayers[layer].transitions.Add(new Transition { from = from, to = to, trigger = trigger, when = when });
        }

        internal virtual List<Layer> Layers { get { return ownLayers; } }
        internal virtual AnimationClip Clip(int layer, string state) { return ownLayers[layer].clips[state]; }
    }

    // Keeps its base controller's states and transitions and replaces clips by name.
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController;

        public AnimationClip this[string clipName]
        {
            get { return overrides.TryGetValue(clipName, out AnimationClip c) ? c : null; }
            set { overrides[clipName] = value; }
        }

        internal override List<Layer> Layers { get { return runtimeAnimatorController.Layers; } }
        internal override AnimationClip Clip(int layer, string state)
        {
            AnimationClip clip = runtimeAnimatorController.Clip(layer, state);
            return overrides.TryGetValue(clip.name, out AnimationClip o) && o != null ? o : clip;
        }
    }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        struct LayerState { public string state; public float time, weight; }

        public RuntimeAnimatorController runtimeAnimatorController;
        LayerState[] layers;
        Dictionary<int, float> parameters = new Dictionary<int, float>();

        // FNV-1a: the same number for the same name in every run.
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name) { h ^= c; h *= 16777619; }
            return (int)h;
        }

        List<RuntimeAnimatorController.Layer> Init()
        {
            if (runtimeAnimatorController == null) return null;
            var ctrl = runtimeAnimatorController.Layers;
            if (layers == null || layers.Length != ctrl.Count)
            {
                layers = new LayerState[ctrl.Count];
                for (int i = 0; i < ctrl.Count; i++) layers[i] = new LayerState { state = ctrl[i].states[0], weight = i == 0 ? 1 : 0 };
            }
            return ctrl;
        }

        public string GetCurrentStateName(int layer) { return Init() != null ? layers[layer].state : null; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            var ctrl = Init();
            if (ctrl == null) return;
            if (layer < 0) layer = Math.Max(0, ctrl.FindIndex(l => l.states.Contains(stateName)));
            if (!ctrl[layer].states.Contains(stateName))
            {
                Debug.LogError("Animator.Play: state '" + stateName + "' could not be found on " + name);
                return;
            }
            if (!float.IsNegativeInfinity(normalizedTime))
                layers[layer].time = normalizedTime * runtimeAnimatorController.Clip(layer, stateName).length;
            else if (layers[layer].state != stateName)
                layers[layer].time = 0;
            layers[layer].state = stateName;
        }

        /// <summary>
        /// transitionDuration is ignored and the state switches at once through Play, unlike Unity,
        /// which blends the two states over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            var ctrl = Init();
            if (ctrl == null) return new AnimatorStateInfo();
            string state = layers[layer].state;
            float length = runtimeAnimatorController.Clip(layer, state).length;
            return new AnimatorStateInfo
            {
                fullPathHash = StringToHash(ctrl[layer].name + "." + state),
                normalizedTime = length > 0 ? layers[layer].time / length : 1f
            };
        }

        public void SetFloat(int id, float value) { parameters[id] = value; }
        public float GetFloat(int id) { return parameters.TryGetValue(id, out float v) ? v : 0f; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public void SetInteger(int id, int value) { parameters[id] = value; }
        public int GetInteger(string name) { return (int)GetFloat(name); }
        public void SetTrigger(string name) { parameters[StringToHash(name)] = 1f; }
        /// <summary>
        /// The weight is stored, but Step never reads it, so it changes no animation; in Unity it
        /// sets how strongly the layer blends in.
        /// </summary>
        public void SetLayerWeight(int layer, float weight) { if (Init() != null) layers[layer].weight = weight; }

        /// <summary>
        /// Transitions take effect at once, with no exit time or blend duration, unlike Unity's
        /// transitions. The first matching transition in the order added wins, and each layer
        /// changes state at most once per frame.
        /// </summary>
        internal void Step(float dt)
        {
            var ctrl = Init();
            if (ctrl == null) return;
            for (int i = 0; i < ctrl.Count; i++)
            {
                layers[i].time += dt;
                foreach (var t in ctrl[i].transitions)
                {
                    if (t.from != null && t.from != layers[i].state) continue;
                    if (t.trigger != null)
                    {
                        if (GetFloat(t.trigger) == 0f) continue;
                        parameters.Remove(StringToHash(t.trigger));
                    }
                    else if (t.to == layers[i].state || !t.when(this)) continue;
                    layers[i].state = t.to;
                    layers[i].time = 0;
                    break;
                }
            }
        }
    }
}
