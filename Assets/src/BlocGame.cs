/*
 * Turns the UI panel it is attached to into a window that can be moved, resized, snapshotted and
 * closed. OnBeginDrag picks the mode. It resizes when CurrentResize has already been set through
 * the IResizableElement members, and otherwise moves the panel if CanBeDragged is true. OnDrag
 * recomputes position or size from the values captured at the start of the drag. OnEndDrag clears
 * both modes and picks the cursor from the two HasCursorLeft flags. GridRefreshed can grow the
 * panel to fit a grid, and CloseWindow destroys, delegates or hides it.
 */
using System.Linq;
using Assets.Scripts.UIElements;
using LibMETIER.IHM;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Cette classe est à attacher à un bloc UI lorsque l'on veut qu'il puisse être déplacé
/// Il faut également y ajouter un script EventTrigger avec les événements PointerEnter, PointerExit, Begindrag, EndDrag, Drag
/// </summary>
public class BlocGameController : MonoBehaviour, IResizableElement, IBeginDragHandler, IEndDragHandler, IDragHandler
{
	public WindowGame TypeWindow;
	public Image imageBackground;
	public object ObjectAssociatedToWindow;
	public ClickEventHyperlink MethodToCallOnClose;

	/// <summary>
	/// Captured once in OnBeginDrag, so each OnDrag measures from the drag start rather than adding
	/// per-frame deltas.
	/// </summary>
	private Vector2 mousePositionBeginDragging;
	private Vector2 _initialPositionBeforeDrag;
	private Vector2 _initialSize;
	private bool _isDraggingNow;
	private bool _isResizingNow;
	private bool _canUserDrag;
	private ResizeMode? _currentResize;

	public bool CanBlocBeDraggedAndResized = true;

	public bool DestroyOnClose = true;

	#region IResizableElement implementation
	/// <summary>
	/// Size bounds exposed through IResizableElement, in UI units.
	/// </summary>
	public float MinWidth
	{
		get { return 200; }
	}

	public float MinHeight
	{
		get { return 200; }
	}

	public float MaxWidth
	{
		get { return 850; }
	}

	public float MaxHeight
	{
		get { return 500; }
	}

	#endregion
	void Awake ()
	{
		// Starting with both flags true means that a drag ending before any hover event restores
		// the default cursor.
		HasCursorLeftResizableObject = true;
		HasCursorLeftDraggableObject = true;

		imageBackground.color = new Color (1f, 1f, 1f, 0.9f);
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public WindowGameState GetState()
	{
		// Records the world position and the RectTransform sizeDelta, not the anchored position.
		return new WindowGameState (TypeWindow, ObjectAssociatedToWindow, this.transform.position, ((RectTransform)this.transform).sizeDelta);

	}

	#region IResizableElement implemenation
	public ResizeMode? CurrentResize
	{
		get
		{
			return _currentResize;
		}
		set
		{
			_currentResize = value;
		}
	}

	public bool CanBeDragged
	{
		get
		{
			return _canUserDrag;
		}
		set
		{
			_canUserDrag = value;
		}
	}

	public bool IsDraggingNow
	{
		get
		{
			return _isDraggingNow;
		}
		set
		{
			_isDraggingNow = value;
		}
	}

	public bool IsResizingNow
	{
		get
		{
			return _isResizingNow;
		}
		set
		{
			_isResizingNow = value;
		}
	}

	public bool HasCursorLeftResizableObject { get; set; }

	public bool HasCursorLeftDraggableObject { get; set; }
	#endregion
	#region EventTrigger method
	public void OnDrag(PointerEventData eventData)
	{
		if (CanBlocBeDraggedAndResized)
		{
			if (_isResizingNow && _currentResize != null)
			{
				// Start size, start position and both pointer positions are passed, so the resize
				// is rebuilt from the drag start on every call.
				ResizeUtilities.ResizeElement(this, this.gameObject, _initialSize, _initialPositionBeforeDrag, mousePositionBeginDragging, eventData.position, _currentResize.Value);
				var component = GetComponent<LibMETIER.IHM.IPageMatch>();
				if (component != null) component.Resizing();
			}
			else if (_isDraggingNow)
			{
				// Example: the panel starts at (100,200), the press is at (110,210) and the
				// pointer is now at (150,230), so the panel moves to (140,220).
				this.transform.position = _initialPositionBeforeDrag + (eventData.position - mousePositionBeginDragging);

			}
		}
	}


	public void OnBeginDrag(PointerEventData eventData)
	{
		if (CanBlocBeDraggedAndResized)
		{
			// A pending resize wins over a move when both are possible.
			if (_currentResize != null)
			{
				_isResizingNow = true;
				mousePositionBeginDragging = eventData.pressPosition;
				_initialPositionBeforeDrag = this.transform.position;
				_initialSize = ((RectTransform)this.transform).sizeDelta;
			}
			else if (CanBeDragged)
			{
				_isDraggingNow = true;
				mousePositionBeginDragging = eventData.pressPosition;
				_initialPositionBeforeDrag = this.transform.position;
			}
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (CanBlocBeDraggedAndResized)
		{
			if (_isResizingNow)
			{
				// The page is told about the final size only when this drag was a resize.
				var component = GetComponent<LibMETIER.IHM.IPageMatch>();
				if (component != null) component.HasBeenResized();
			}

			_isDraggingNow = false;
			_isResizingNow = false;

			// Outside the resize zone, the resize mode is dropped. Dragging then stays enabled
			// only if the cursor is still over the draggable area.
			if (HasCursorLeftResizableObject)
			{
				CurrentResize = null;
				if (HasCursorLeftDraggableObject)
				{
					_canUserDrag = false;
					GameController.This.StylesResources.SetDefaultCursor();
				}
				else
				{
					_canUserDrag = true;
					GameController.This.StylesResources.SetCursor(CursorState.CanBeDragged);
				}
			}
			else
			{
				// The cursor is still inside the resize zone, so the resize cursor is kept for the
				// next drag.
				if (CurrentResize != null)
				{
					_canUserDrag = true;
					GameController.This.StylesResources.SetCursor(ResizeUtilities.GetCursor(CurrentResize.Value));
				}
				else
				{
					if (HasCursorLeftDraggableObject && _canUserDrag)
					{
						_canUserDrag = false;
						GameController.This.StylesResources.SetDefaultCursor();
					}
					else
					{
						_canUserDrag = true;
						GameController.This.StylesResources.SetCursor(CursorState.CanBeDragged);
					}
				}
			}

		}
	}

	/// <summary>
	/// Méthode appelée lorsqu'un extended grid est rafraichie
	/// La window peut alors augmenter sa taille dynamiquement si besoin
	/// </summary>
	public void GridRefreshed(ExtendedGrid grid)
	{
		var ipage = GetComponent<LibMETIER.IHM.IPageMatch> ();
		if (ipage != null)
		{
			// This runs only when the page has no wanted width or no wanted height; a nonzero
			// wanted dimension keeps its current size. Example: column widths 100 and 150 with
			// margin 2,4,2,2 give a width of 100+150+2+2 = 254.
			if (ipage.WantedHeight == 0 || ipage.WantedWidth == 0) {
				var myGridElement = grid.GetComponent<GridElement> ();
				// La case margin d'un grid element stocke les marges du grid elements en 4 valeurs (gauche, haut, droit, bas) exemple : 2,4,2,2
				Thickness thickness = Thickness.GetThicknessFromMargin (myGridElement.margin);
				RectTransform parent = this.transform as RectTransform;
				parent.sizeDelta = new Vector2 (ipage.WantedWidth != 0 ? parent.sizeDelta.x : grid.Columns.Sum (u => u.ActualWidth) + thickness.Left + thickness.Right, ipage.WantedHeight != 0 ? parent.sizeDelta.y : grid.Rows.Sum (u => u.ActualHeight) + thickness.Top + thickness.Bottom);
			}
		}
	}
	#endregion


	#region method sur Window
	public void CloseWindow()
	{
		// Destroying also clears the children through the prefab helper first.
		if (DestroyOnClose)
		{
			GameController.This.Prefabs.ClearChildren(gameObject);
			Destroy(this.gameObject);
		}
		else
		{
			// A kept window is either handed to the close callback or simply deactivated.
			if (MethodToCallOnClose != null)
			{
				MethodToCallOnClose(transform as RectTransform, this, null);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}
	#endregion
}

/// <summary>
/// Plain snapshot of a window: its type, its associated object, its position and its size.
/// </summary>
public class WindowGameState
{
	public Vector2 Position;
	public Vector2 Size;
	public WindowGame WindowType;
	public object ObjectAssociatedToTheWindow;

	public WindowGameState(WindowGame type, object objectAssociated, Vector2 position, Vector2 size)
	{
		WindowType = type;
		ObjectAssociatedToTheWindow = objectAssociated;
		Size = size;
		Position = position;
	}

}
