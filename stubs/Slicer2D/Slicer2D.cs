// Stand-in for Slicer2D: a sliceable object's polygon is the square of its scale around its
// position, and a line that crosses it cuts it into two halves. No mesh work.
using System.Collections.Generic;
using UnityEngine;

public class Vector2f {
	public float x, y;

	public Vector2f (Vector2 v) {
		x = v.x;
		y = v.y;
	}

	public void Set (Vector2f v) {
		x = v.x;
		y = v.y;
	}
}

public class Pair2f {
	public Vector2f A = new Vector2f (new Vector2 ()), B = new Vector2f (new Vector2 ());

	public static Pair2f Zero () {
		return new Pair2f ();
	}
}

public class Polygon {
	public List<Vector2f> pointsList = new List<Vector2f> ();
}

public class Slice2D {
	public List<GameObject> gameObjects = new List<GameObject> ();
}

public class SpriteMesh2D : MonoBehaviour {
	public Texture2D texture;
}

public class Slicer2D : MonoBehaviour {
	public Polygon GetPolygonToSlice () {
		Vector3 c = transform.position, s = transform.localScale;
		Polygon polygon = new Polygon ();
		foreach (Vector2 corner in new[] { new Vector2 (-1, -1), new Vector2 (1, -1), new Vector2 (1, 1), new Vector2 (-1, 1) }) {
			polygon.pointsList.Add (new Vector2f (new Vector2 (c.x + corner.x * s.x / 2, c.y + corner.y * s.y / 2)));
		}
		return polygon;
	}
}

public class Slicer2DController : MonoBehaviour {
	static float side (Vector2f a, Vector2f b, Vector2f p) {
		return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
	}

	// The line crosses the polygon where it crosses one of its edges.
	static bool crosses (Pair2f line, List<Vector2f> points) {
		for (int i = 0; i < points.Count; i++) {
			Vector2f a = points [i], b = points [(i + 1) % points.Count];
			if (side (line.A, line.B, a) * side (line.A, line.B, b) < 0 && side (a, b, line.A) * side (a, b, line.B) < 0) {
				return true;
			}
		}
		return false;
	}

	// Each active object the line crosses is replaced by two halves, which are not cut again.
	public List<Slice2D> LinerSliceInPublic (Pair2f slice) {
		List<Slice2D> slices = new List<Slice2D> ();
		foreach (Slicer2D slicer in FindObjectsOfType<Slicer2D> ()) {
			if (!slicer.enabled || !crosses (slice, slicer.GetPolygonToSlice ().pointsList)) {
				continue;
			}
			Slice2D cut = new Slice2D ();
			for (int i = 0; i < 2; i++) {
				GameObject half = Instantiate (slicer.gameObject);
				half.name = slicer.gameObject.name;
				half.GetComponent<Slicer2D> ().enabled = false;
				cut.gameObjects.Add (half);
			}
			Destroy (slicer.gameObject);
			slices.Add (cut);
		}
		return slices;
	}
}
