// Stand-in for PlayMaker's action API (HutongGames.PlayMaker): FsmStateAction, the Fsm variable holders and the
// editor attributes that PMSubGameControl uses. FsmVar holds a typed value directly (no binding to a named FSM
// variable, so UpdateValue has nothing to refresh); the host builds one with new FsmVar(value).
using System;
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        public PlayMakerFSM Fsm { get; internal set; }
        public bool Finished { get; internal set; }

        public virtual void OnEnter() { }
        public virtual void OnExit() { }
        public virtual void OnUpdate() { }
        public virtual string ErrorCheck() { return string.Empty; }

        public void Finish()
        {
            Finished = true;
            if (Fsm != null) Fsm.ActionFinished(this);
        }
    }

    public class FsmVariables
    {
        readonly Dictionary<string, FsmBool> bools = new Dictionary<string, FsmBool>();

        public FsmBool GetFsmBool(string name)
        {
            FsmBool b;
            if (!bools.TryGetValue(name, out b)) bools[name] = b = new FsmBool();
            return b;
        }
    }

    public class FsmBool { public bool Value; }

    public class FsmString
    {
        public string Value;
        public static implicit operator FsmString(string value) { return new FsmString { Value = value }; }
    }

    public class FsmObject { }

    public class FsmVar
    {
        public string variableName;
        public object value;

        public FsmVar() { }
        public FsmVar(object value) { this.value = value; }

        public Type RealType { get { return value == null ? typeof(object) : value.GetType(); } }
        public object GetValue() { return value; }
        public void SetValue(object value) { this.value = value; }
        public void UpdateValue() { }
    }

    public enum ActionCategory { ScriptControl }
    public enum UIHint { Variable }

    /// <summary>
    /// These attribute classes drop their arguments, unlike PlayMaker's own, which keep the
    /// category, hint or section for the editor to read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute { public ActionCategoryAttribute(ActionCategory category) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class UIHintAttribute : Attribute { public UIHintAttribute(UIHint hint) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionSectionAttribute : Attribute { public ActionSectionAttribute(string section) { } }
}
