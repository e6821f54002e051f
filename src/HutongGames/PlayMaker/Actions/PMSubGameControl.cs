/*
 * A PlayMaker action that calls a named public method on the SubGameControl component by
 * reflection. It passes FSM variables as arguments and writes the return value to an FSM variable.
 * The call runs on state entry, or on state exit when actionInStateExit is set. DoMethodCall
 * reuses the cached MethodInfo until the singleton instance changes or nothing is cached. DoCache
 * finds the component, searching the scene when the singleton is null. ErrorCheck runs the same
 * lookup in the editor to check the parameter count, parameter types and result variable.
 */
using System;
using UnityEngine;
using System.Reflection;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.ScriptControl)]
	public class PMSubGameControl : FsmStateAction
	{
		FsmObject behaviour;
		
		[Tooltip ("Name of the method to call on the component")]
		public FsmString methodName;
		
		[Tooltip ("Method paramters. NOTE: these must match the method's signature!")]
		public FsmVar[] parameters;
		
		[Tooltip ("Store the result of the method call."), UIHint (UIHint.Variable)]
		[ActionSection("Store Result")]
		 public FsmVar storeResult;
		
		public bool actionInStateExit;
		
		// cached:
		UnityEngine.Object cachedBehaviour;
		Type cachedType;
		MethodInfo cachedMethodInfo;
		
		ParameterInfo[] cachedParameterInfo;
		
		// params array to avoid allocations
		object[] parametersArray;
		
		// err string in case something is misconfigured, this avoids allocation
		string errorString;
		
		
		public override void OnEnter ()
		{
			if (!actionInStateExit)
			{
				// The argument array is rebuilt at the configured parameter count each time the
				// action fires, so it always matches parameters.
				parametersArray = new object[parameters.Length];
				DoMethodCall ();
			}
			
			// The action reports finished on entry in both modes. In exit mode the method call
			// happens later, in OnExit.
			Finish ();
		}
		
		public override void OnExit ()
		{
			if (actionInStateExit)
			{
				parametersArray = new object[parameters.Length];
				DoMethodCall ();
			}
		}
		
		void DoMethodCall ()
		{
			// The lookup is refreshed when the singleton instance changes, for example after a
			// scene reload, or after a failed lookup; later calls skip reflection.
			if(cachedBehaviour != SubGameControl.Instance || cachedMethodInfo == null)
			{
				errorString = string.Empty;
				if (!DoCache ()) { Debug.LogError (errorString); Finish (); return; }
			}
			
			object result=null;
			
			// A parameterless method gets null arguments. Otherwise each FsmVar is refreshed from
			// its variable and copied into the array in order, so the parameters must line up with
			// the method signature.
			if(cachedParameterInfo.Length == 0)
			{
				result = cachedMethodInfo.Invoke (cachedBehaviour, null);
			}
			else
			{
				for ( int i = 0; i < parameters.Length; i++ )
				{
					FsmVar fsmVar = parameters[i];
					fsmVar.UpdateValue ();
					parametersArray[i] = fsmVar.GetValue ();
				}
				
				result = cachedMethodInfo.Invoke (cachedBehaviour, parametersArray);
			}
			// For a void method, Invoke returns null, and that null is what gets written here.
			storeResult.SetValue (result);
		}
		
		bool DoCache ()
		{
			if(SubGameControl.Instance==null)
				cachedBehaviour=UnityEngine.Object.FindObjectOfType<SubGameControl>();
			else
				cachedBehaviour = SubGameControl.Instance;
			
			if(cachedBehaviour == null)
			{
				errorString += "Behaviour is invalid!\n";
				Finish ();
				return false;
			}
			
			cachedType = cachedBehaviour.GetType();
			// GetMethod by name alone finds only public methods, and throws if the name is
			// overloaded.
			cachedMethodInfo = cachedType.GetMethod (methodName.Value);
			
			if(cachedMethodInfo == null)
			{
				errorString += "Method Name is invalid: " + methodName.Value + "\n";
				Finish ();
				return false;
			}
			
			cachedParameterInfo = cachedMethodInfo.GetParameters ();
			
			return true;
		}
		
		public override string ErrorCheck ()
		{
			errorString = string.Empty;
			DoCache ();
			
			if(!string.IsNullOrEmpty (errorString))
			{
				return errorString;
			}
			
			// cachedParameterInfo is valid here only because the empty error string shows DoCache
			// succeeded.
			if(parameters.Length != cachedParameterInfo.Length)
			{
				return "Parameter count does not match method.\n" +
					"Method has " + cachedParameterInfo.Length + " parameters.\n" +
						"You specified " + parameters.Length + " paramaters.";
			}
			
			for ( int i = 0; i < parameters.Length; i++ )
			{
				FsmVar fsmVar = parameters[i];
				Type fsmParam = fsmVar.RealType;
				Type methodParam = cachedParameterInfo[i].ParameterType;
				
				// Types must be identical; a derived or convertible type is rejected.
				if(!ReferenceEquals(fsmParam,methodParam))
				{
					return "Parameters do not match method signature.\n" +
						"Parameter " + (i+1) + " (" + fsmParam + ") " +
							"should be of type: " + methodParam;
				}
			}
			
			// A void method must have no result variable. A non-void method needs one whose type
			// equals the return type exactly.
			if(ReferenceEquals(cachedMethodInfo.ReturnType,typeof(void)))
			{
				if(!string.IsNullOrEmpty (storeResult.variableName))
				{
					return "Method does not have return.\n" +
						"Specify 'none' in Store Result.";
				}
			}
			else
			{
				if(!ReferenceEquals(cachedMethodInfo.ReturnType, storeResult.RealType))
				{
					return "Store Result is of the wrong type.\n" +
						"It should be of type: " + cachedMethodInfo.ReturnType;
				}
			}
			
			// An empty string tells the editor the setup is valid.
			return string.Empty;
		}
	}
}
