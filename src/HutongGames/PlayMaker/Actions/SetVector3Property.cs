/*
 * Writes vectorToSet into a named property of a component on the target GameObject, using
 * reflection. The component is found by its type name. SetInt does the lookup and the write.
 * OnEnter calls it once and finishes, unless everyFrame is set, in which case OnUpdate calls it
 * again each frame.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.ScriptControl)]
	[Tooltip("Sets the value of any public int property on the targeted Unity Object. E.g., Drag and drop any component attached to a Game Object to access its properties.")]
	public class SetVector3Property : FsmStateAction
	{
		public FsmOwnerDefault targetObject;
		public FsmString targetScript;
		public FsmString targetVariable;
		
		public bool everyFrame;

		public FsmVector3 vectorToSet;

		public override void Reset()
		{
			targetObject = null;
			targetScript = null;
			targetVariable = null;
			everyFrame = false;
			vectorToSet = null;
		}
		
		private void SetInt() {
		
			GameObject go = Fsm.GetOwnerDefaultTarget(targetObject);
			if (go == null) {return;}
		
			// Get the component, store it in the component variable
			Component component = go.GetComponent(targetScript.Value);
			
			if (component !=null) {
				Type type = component.GetType();
				
				// Loop through the properties in the component
				foreach (PropertyInfo field in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)) {
					
					// The property list includes non-public properties, but GetSetMethod returns
					// only a public setter, so a match without one stays untouched. The loop keeps
					// going after a match.
					if (field.Name == targetVariable.Value) {
						MethodInfo setter = field.GetSetMethod();
						if (setter != null) {
							setter.Invoke(component,new object[] {vectorToSet.Value});
						}
					}			
				}		
			}
			else {
				return;
			}
		}

		public override void OnEnter()
		{
			SetInt();
			
			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			SetInt();
		}
		
	}
}
