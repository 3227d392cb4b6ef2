/*
 * A single selectable thumbnail in a logo resource grid. Init stores the texture and a click
 * callback, and a pointer click invokes that callback, which decides the selection; hovering shows
 * a background and the hand cursor. Setting IsItemSelected, directly or through Select and
 * UnSelect, shows or hides a border in the selected-row color.
 */
using LibLOCA;
using LibMETIER.Images;
using LibSVC.Images;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

	public class ItemLogoController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
	{

		public Image Background;
		public Image Border;
		public RawImage ImageContent;

		public delegate void OnClick(ItemLogoController item);
		/// <summary>
		/// Set by Init; a click does nothing while it is null.
		/// </summary>
		public ItemLogoController.OnClick clickItem;

		private bool _isItemSelected;
        public bool IsItemSelected
        {
            get { return _isItemSelected; }
            set
            {
				_isItemSelected = value;
				SetUISelected();
            }
        }

		/// <summary>
		/// Texture from Init, used only for sizing; SetImage changes the shown texture but not this
		/// field.
		/// </summary>
		private Texture2D _texture;

		public void Init(Texture2D bitmapImage, ItemLogoController.OnClick onClick)
		{
			_texture = bitmapImage;
			this.clickItem = onClick;
			this.IsItemSelected = false;

			this.SetImage(bitmapImage);
		}

		public void Select()
		{
			this.IsItemSelected = true;
		}

		public void UnSelect()
		{
			this.IsItemSelected = false;
		}

		public void SetImage(Texture2D bitmapImage)
		{
			this.ImageContent.texture = bitmapImage;
		}

		#region UI

		private void SetUISelected()
		{
			if (this.IsItemSelected)
			{
				this.Border.color = GameController.This.StylesResources.DatagridColorBorderRowSelected;
				this.Border.gameObject.SetActive(true);
			}
			else
			{
				this.Border.gameObject.SetActive(false);
			}
		}

		#endregion

		#region Mouse Events

		public void OnPointerEnter(PointerEventData eventData)
		{
			GameController.This.StylesResources.SetCursor(CursorState.Hand);
			this.Background.gameObject.SetActive(true);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			GameController.This.StylesResources.SetDefaultCursor();
			this.Background.gameObject.SetActive(false);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (this.clickItem != null)
			{
				this.clickItem.Invoke(this);
			}
		}
        #endregion

		/// <summary>
		/// Sets the item and its layout preferences to the given size, then sizes the image within
		/// a box 20 units smaller each way. For example, SetSize(80, 100) uses a 60 by 80 box, and
		/// GetBestRatioForImage derives the image size from the texture's width and height; with no
		/// texture the full box is used.
		/// </summary>
		public void SetSize(float width, float height)
		{
			var rectTransform = transform as RectTransform;
			rectTransform.sizeDelta = new Vector2(width, height);

			var layout = GetComponent<LayoutElement>();
			layout.preferredHeight = height;
			layout.preferredWidth = width;

			var imgRectTransform = ImageContent.transform as RectTransform;

			if (_texture != null)
			{
				var ratio = ImageExtensions.GetBestRatioForImage(_texture.width, _texture.height, width - 20.0f, height - 20.0f);
				imgRectTransform.sizeDelta = ratio;
			}
			else
			{
				imgRectTransform.sizeDelta = new Vector2(width - 20.0f, height - 20.0f);
			}
		}
	}
