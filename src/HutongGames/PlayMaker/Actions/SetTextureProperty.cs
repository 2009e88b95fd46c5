/*
 * Writes a texture into a named property of a component on the target GameObject, using reflection
 * to find the property. The component is looked up by its type name. OnEnter writes once and then
 * finishes, unless everyFrame is set; in that case OnUpdate repeats the write each frame, so the
 * property follows later changes to textureToSet. A missing GameObject, component or settable
 * property makes the write do nothing.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.ScriptControl)]
	[Tooltip("Sets the value of any public texture property on the targeted Unity Object. E.g., Drag and drop any component attached to a Game Object to access its properties.")]
	public class SetTextureProperty : FsmStateAction
	{
		public FsmOwnerDefault targetObject;
		
		public FsmString targetScript;
		public FsmString targetVariable;
		
		public bool everyFrame;

		public FsmTexture textureToSet;

		public override void Reset()
		{
			targetObject = null;
			targetScript = null;
			targetVariable = null;
			everyFrame = false;
			textureToSet = null;
		}
		
		private void SetTexture() {
		
			GameObject go = Fsm.GetOwnerDefaultTarget(targetObject);
			if (go == null) {return;}
		
			// Get the component, store it in the component variable
			Component component = go.GetComponent(targetScript.Value);
			
			if (component !=null) {
				Type type = component.GetType();
				
				// Loop through the properties in the component
				foreach (PropertyInfo field in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)) {
					
					// Matching is exact and case-sensitive. GetSetMethod without arguments returns
					// only a public setter, so a read-only property, or one with a non-public
					// setter, is left unchanged.
					if (field.Name == targetVariable.Value) {
						MethodInfo setter = field.GetSetMethod();
						if (setter != null) {
							setter.Invoke(component,new object[] {textureToSet.Value});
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
			SetTexture();
			
			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			SetTexture();
		}
		
	}
}
