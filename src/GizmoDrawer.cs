/*
 * Draws a blue wire box around this object's collider bounds in the editor, so the object needs a
 * collider.
 */
using UnityEngine;

public class GizmoDrawer : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;

		Bounds b = collider.bounds;

		Gizmos.DrawWireCube(b.center, b.size);
	}
}
