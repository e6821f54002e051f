// Stand-in for PlayMaker's FSM component (PlayMakerFSM): a small state machine whose graph the host builds in code.
// States hold FsmStateActions; transitions are (state, event) -> state, or (any state, event) -> state when
// fromState is null (state transitions are tried first). Entering a state runs each action's OnEnter, leaving runs
// OnExit; once every action of the active state has called Finish() the machine sends "FINISHED" (an empty state
// finishes at once). SendEvent processes the event now, or queues it while another event or state entry is being
// processed; queued events run afterwards in order. Unfinished actions get OnUpdate in the component's Update.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using HutongGames.PlayMaker;

public class PlayMakerFSM : MonoBehaviour
{
    class State { public string name; public FsmStateAction[] actions; public bool finishSent; }

    public string startState;

    readonly Dictionary<string, State> states = new Dictionary<string, State>();
    readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
    readonly Queue<Action> pending = new Queue<Action>();
    readonly FsmVariables variables = new FsmVariables();
    State active;
    int entries;
    bool busy;

    public FsmVariables FsmVariables { get { return variables; } }
    public string ActiveStateName { get { return active == null ? string.Empty : active.name; } }

    /// <summary>Host: adds a state; null Fsm* fields of the actions are filled as the editor's serializer would.</summary>
    public void AddState(string name, params FsmStateAction[] actions)
    {
        foreach (FsmStateAction a in actions)
        {
            a.Fsm = this;
            foreach (FieldInfo f in a.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                if (f.GetValue(a) != null || t.Namespace != "HutongGames.PlayMaker" || !t.Name.StartsWith("Fsm")) continue;
                f.SetValue(a, f.FieldType.IsArray ? Array.CreateInstance(t, 0) : Activator.CreateInstance(t));
            }
        }
        states[name] = new State { name = name, actions = actions };
    }

    /// <summary>Host: fromState null is a global (any state) transition.</summary>
    public void AddTransition(string fromState, string eventName, string toState)
    {
        transitions[(fromState ?? "") + "\n" + eventName] = toState;
    }

    /// <summary>Host: enters that state now (or right after the event being processed).</summary>
    public void StartState(string name) { Run(() => Enter(states[name])); }

    public void SendEvent(string eventName) { Run(() => Transition(eventName)); }

    void Transition(string eventName)
    {
        string to;
        if (active != null && transitions.TryGetValue(active.name + "\n" + eventName, out to)) { }
        else if (!transitions.TryGetValue("\n" + eventName, out to)) return;
        Enter(states[to]);
    }

    void Start()
    {
        if (!string.IsNullOrEmpty(startState) && active == null) StartState(startState);
    }

    void Update()
    {
        if (active == null) return;
        State s = active;
        Run(() =>
        {
            foreach (FsmStateAction a in s.actions)
                if (active == s && !a.Finished) a.OnUpdate();
        });
    }

    void Run(Action work)
    {
        pending.Enqueue(work);
        if (busy) return;
        busy = true;
        try { while (pending.Count > 0) pending.Dequeue()(); }
        finally { busy = false; }
    }

    void Enter(State s)
    {
        if (active != null)
            foreach (FsmStateAction a in active.actions) a.OnExit();
        active = s;
        int entry = ++entries;
        s.finishSent = false;
        foreach (FsmStateAction a in s.actions) a.Finished = false;
        foreach (FsmStateAction a in s.actions)
            if (entries == entry) a.OnEnter();
        CheckFinished(s, entry);
    }

    // FINISHED belongs to one entry of a state: it is dropped if another event has moved the machine on meanwhile.
    void CheckFinished(State s, int entry)
    {
        if (entries != entry || s.finishSent) return;
        foreach (FsmStateAction a in s.actions) if (!a.Finished) return;
        s.finishSent = true;
        Run(() => { if (entries == entry) Transition("FINISHED"); });
    }

    internal void ActionFinished(FsmStateAction action)
    {
        State s = active;
        int entry = entries;
        if (s != null && Array.IndexOf(s.actions, action) >= 0) Run(() => CheckFinished(s, entry));
    }
}
