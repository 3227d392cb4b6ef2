// Stand-in for the Extended WPF Toolkit's ColorCanvas (not served here): a colour picker with four A/R/G/B sliders.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class ColorCanvas : ContentControl
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorCanvas),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorCanvas));

        private readonly Slider[] _curseurs = new Slider[4];
        private readonly Rectangle _apercu = new Rectangle { Height = 20 };
        private bool _affichage;

        /// <summary>
        /// The toolkit's ColorCanvas also draws a shading area, a spectrum slider and a hex text
        /// box; this stub builds only a preview rectangle over four sliders.
        /// </summary>
        public ColorCanvas()
        {
            StackPanel panneau = new StackPanel();
            panneau.Children.Add(_apercu);
            for (int i = 0; i < 4; i++)
            {
                _curseurs[i] = new Slider { Minimum = 0, Maximum = 255 };
                _curseurs[i].ValueChanged += (s, e) => { if (!_affichage) SelectedColor = Color.FromArgb((byte)_curseurs[0].Value, (byte)_curseurs[1].Value, (byte)_curseurs[2].Value, (byte)_curseurs[3].Value); };
                panneau.Children.Add(_curseurs[i]);
            }
            Content = panneau;
            Afficher(SelectedColor);
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        private void Afficher(Color c)
        {
            byte[] valeurs = { c.A, c.R, c.G, c.B };
            _affichage = true;
            for (int i = 0; i < 4; i++)
                _curseurs[i].Value = valeurs[i];
            _affichage = false;
            _apercu.Fill = new SolidColorBrush(c);
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorCanvas cc = (ColorCanvas)d;
            cc.Afficher((Color)e.NewValue);
            cc.RaiseEvent(new RoutedPropertyChangedEventArgs<Color>((Color)e.OldValue, (Color)e.NewValue, SelectedColorChangedEvent));
        }
    }
}
