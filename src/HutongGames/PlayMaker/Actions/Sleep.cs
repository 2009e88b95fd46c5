/*
 * Puts the target GameObject's Rigidbody to sleep once on entry and finishes straight away.
 * Without a GameObject or a Rigidbody, it just finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Physics)]
	[Tooltip("Forces a Game Object's Rigid Body to Sleep at least one frame.")]
	public class Sleep : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(UnityEngine.Rigidbody))]
		public FsmOwnerDefault gameObject;
		
		public override void Reset()
		{
			gameObject = null;
		}
		
		public override void OnEnter()
		{
			DoSleep();
			Finish();
		}
		
		void DoSleep()
		{
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
				return;
			
			// go.rigidbody is null when no Rigidbody is attached.
			if (go.rigidbody == null)
				return;
			
			go.rigidbody.Sleep();
		}
	}
}
