/*
 * Builds a Vector4 from four float FSM values and writes it into a named property of a component
 * on the target GameObject, using reflection. OnEnter writes once and finishes, unless everyFrame
 * is set. OnUpdate then rebuilds and writes the vector each frame, so changes to any of the four
 * floats are picked up. An absent GameObject, component or matching settable property means no
 * write.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.ScriptControl)]
	[Tooltip("Sets the value of any public int property on the targeted Unity Object. E.g., Drag and drop any component attached to a Game Object to access its properties.")]
	public class SetVector4Property : FsmStateAction
	{
		public FsmOwnerDefault targetObject;
		public FsmString targetScript;
		public FsmString targetVariable;
		
		public bool everyFrame;

        public FsmFloat vectorX;
        public FsmFloat vectorY;
        public FsmFloat vectorZ;
        public FsmFloat vectorW;
		public override void Reset()
		{
			targetObject = null;
			targetScript = null;
			targetVariable = null;
			everyFrame = false;
			vectorX = null;
            vectorY = null;
            vectorZ = null;
            vectorW = null;
		}

		void SetVector4() 
        {
			GameObject go = Fsm.GetOwnerDefaultTarget(targetObject);
			if (go == null) {return;}
		
			// Get the component, store it in the component variable
			Component component = go.GetComponent(targetScript.Value);
			
			if (component !=null) {
				Type type = component.GetType();
				
				// Loop through the properties in the component
				foreach (PropertyInfo field in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)) {
					
					if (field.Name == targetVariable.Value) {
						// The vector is built fresh for each name match from the current float
						// values. For example, X=1, Y=2, Z=3 and W=0 give Vector4(1, 2, 3, 0).
						Vector4 vector = new Vector4(vectorX.Value, vectorY.Value, vectorZ.Value, vectorW.Value);
						MethodInfo setter = field.GetSetMethod();
						if (setter != null) {
							setter.Invoke(component,new object[] {vector});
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
			SetVector4();
			
			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			SetVector4();
		}
		
	}
}
