// Part of the stand-in for Unity's UnityEngine assembly: colliders (boxes about their transforms), rigid bodies and the ray casts that pick colliders.
namespace UnityEngine
{
	// Every collider is a box: of size one about the transform unless a BoxCollider says otherwise.
	public class Collider : Component
	{
		[field: SerializeField] public bool enabled { get; set; } = true;

		internal virtual Vector3 LocalCenter
		{
			get { return Vector3.zero; }
		}

		internal virtual Vector3 LocalSize
		{
			get { return Vector3.one; }
		}

		public Bounds bounds
		{
			get { return BoxBounds(transform, LocalCenter, LocalSize); }
		}

		// The world box holding a box given in the transform's space.
		internal static Bounds BoxBounds(Transform transform, Vector3 center, Vector3 size)
		{
			Bounds box = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				box.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size, corner)));
			}
			return box;
		}

		// As in Unity, a ray that starts inside the collider does not hit it.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled || !gameObject.activeInHierarchy || !bounds.IntersectRay(ray, out float hitDistance) || hitDistance < 0f || hitDistance > distance)
			{
				return false;
			}
			hitInfo = new RaycastHit { collider = this, point = ray.GetPoint(hitDistance), distance = hitDistance };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		[field: SerializeField] public Vector3 center { get; set; }
		[field: SerializeField] public Vector3 size { get; set; } = Vector3.one;

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override Vector3 LocalSize
		{
			get { return size; }
		}
	}

	public class Rigidbody : Component
	{
		public void Sleep()
		{
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		// Unity's default casts leave out the layer "Ignore Raycast".
		const int IgnoreRaycastLayer = 2;

		public static bool Raycast(Ray ray)
		{
			return Raycast(ray, out RaycastHit hitInfo);
		}

		// The nearest hit among the enabled colliders on active objects.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider collider in (Collider[])Object.FindObjectsOfType(typeof(Collider)))
			{
				if (collider.gameObject.layer != IgnoreRaycastLayer && collider.Raycast(ray, out RaycastHit hit, float.PositiveInfinity) && (!found || hit.distance < hitInfo.distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}
	}
}
