/*
 * A selectable tile that shows one bitmap inside grid_item and exposes its selection state as a
 * dependency property. Select and UnSelect only change that property, and SetImage swaps the
 * displayed bitmap.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace DataEditor.IHM
{
    /// <summary>
    /// Logique d'interaction pour item_logo_UC.xaml
    /// </summary>
    public partial class item_logo_UC : UserControl
    {
        private System.Windows.Controls.Image _image;

        /// <summary>
        /// Registered under the name "IsItemSelected" with default false. The IsItemSelected CLR
        /// property below reads and writes it through GetValue/SetValue.
        /// </summary>
        public static readonly System.Windows.DependencyProperty _isSelected = System.Windows.DependencyProperty.Register("IsItemSelected", typeof(bool), typeof(item_logo_UC), new PropertyMetadata(false));

        public item_logo_UC(System.Windows.Media.Imaging.BitmapImage bitmapImage)
        {
            InitializeComponent();
            this._image = null;
            this.IsItemSelected = false;
            this.SetImage(bitmapImage);
        }

        public void Select()
        {
            IsItemSelected = true;
        }

        public void UnSelect()
        {
            IsItemSelected = false;            
        }

        public void SetImage(System.Windows.Media.Imaging.BitmapImage bitmapImage)
        {
            // The previous Image element is removed before a new one is added, so repeated
            // SetImage calls leave only one image from this control in the grid.
            if (this._image != null)
            {
                grid_item.Children.Remove(this._image);
            }

            this._image = new Image();
            this._image.Source = bitmapImage;
            this.grid_item.Children.Add(this._image);
        }
        public bool IsItemSelected
        {
            get { return (bool)GetValue(_isSelected); }
            set { SetValue(_isSelected, value); }
        }
        public System.Windows.Controls.Image Image
        {
            get { return _image; }
            set { _image = value; }
        }

    }
}
