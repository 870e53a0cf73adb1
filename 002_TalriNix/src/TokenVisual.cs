/*
 * Lets a token be clicked and dropped on the grid. Mouse rays are cast against the GridVisual
 * collider, which all tokens share through a static field. Clicked reports the press texture
 * coordinate, and Dropped reports both the press and the release coordinates.
 */
using UnityEngine;
using PRIREREN.Enums;

public class TokenVisual : MonoBehaviour {
	
	public delegate bool TokenVisualDragHandler();
	public delegate void TokenVisualDropHandler(Vector2 uv0, Vector2 uv1);
	public delegate void TokenVisualClickHandler(Vector2 uv1);
	public event TokenVisualDragHandler Dragged;
	public event TokenVisualDropHandler Dropped;
	public event TokenVisualClickHandler Clicked;

	private GridVisual _gridVisual;
	private static Collider _dragConstraint;
	private Vector2 _uv;
	private bool _dragging = false;
	public TokenType Token;
	
	private void Awake() {
		_gridVisual = (GridVisual) FindObjectOfType(typeof(GridVisual));
		// The first token to wake fills the shared collider, and later tokens reuse it.
		if (_dragConstraint == null)
			_dragConstraint = _gridVisual.collider;
	}
	
	private void OnMouseDrag() {
	}
	
	private void OnMouseUp() {
		_dragging = false;
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		// A release whose ray misses the grid collider raises nothing.
		if (_dragConstraint.Raycast(ray, out hit, Mathf.Infinity)) {
			if (Dropped != null) {
				Dropped(_uv, hit.textureCoord);
			}
		}
	}
	
	private void OnMouseDown() {
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		if (_dragConstraint.Raycast(ray, out hit, Mathf.Infinity)) {
			// The press point is kept so that Dropped can report where the drag started.
			_uv = hit.textureCoord;
			if (Clicked != null) {
				Clicked(hit.textureCoord);
			}
		}
		
	}
	
}
