/*
 * Copies a Vector2 into a named property of a component on the target GameObject, using
 * reflection. The component is looked up by its type name. OnEnter writes once and finishes,
 * unless everyFrame is set; then OnUpdate rewrites the value each frame. Nothing happens when the
 * GameObject or component is absent, or when no property name matches.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.ScriptControl)]
	[Tooltip("Sets the value of any public Vector2 property on the targeted Unity Object. E.g., Drag and drop any component attached to a Game Object to access its properties.")]
	public class SetVector2Property : FsmStateAction
	{
		public FsmOwnerDefault targetObject;
		public FsmString targetScript;
		public FsmString targetVariable;
		
		public bool everyFrame;

		public FsmVector2 vectorToSet;

		public override void Reset()
		{
			targetObject = null;
			targetScript = null;
			targetVariable = null;
			everyFrame = false;
			vectorToSet = null;
		}
		
		private void SetVector2() {
		
			GameObject go = Fsm.GetOwnerDefaultTarget(targetObject);
			if (go == null) {return;}
		
			// Get the component, store it in the component variable
			Component component = go.GetComponent(targetScript.Value);
			
			if (component !=null) {
				Type type = component.GetType();
				
				// Loop through the properties in the component
				foreach (PropertyInfo field in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)) {
					
					if (field.Name == targetVariable.Value) {
						// Only a public setter is returned here, so properties without one are
						// skipped. The same value goes to every property whose name matches,
						// because the loop does not stop at the first hit.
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
			SetVector2();
			
			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			SetVector2();
		}
		
	}
}
