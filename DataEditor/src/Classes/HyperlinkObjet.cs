/*
 * Plain data holder describing one hyperlink: the text to replace, its replacement text, an int
 * tag, a byte type code, the click handler and an enabled flag. The constructor stores every
 * argument as given, nulls included, and each value stays readable and writable through its
 * property; the class itself has no logic and no checks.
 */
using System.Windows;

namespace DataEditor.classes
{
    public class HyperlinkObjet
    {
        private string _texteARemplacer = null;
        private string _texteDeRemplacement = null;
        private int _tag;
        private byte _typeHp;
        private RoutedEventHandler _lien = null;
        private bool _isEnabled;

        public string TexteARemplacer { get { return _texteARemplacer; } set { _texteARemplacer = value; } }
        public string TexteDeRemplacement { get { return _texteDeRemplacement; } set { _texteDeRemplacement = value; } }
        public int Tag { get { return _tag; } set { _tag = value; } }
        public byte TypeHp { get { return _typeHp; } set { _typeHp = value; } }
        public RoutedEventHandler Lien { get { return _lien; } set { _lien = value; } }
        public bool IsEnabled { get { return _isEnabled; } set { _isEnabled = value; } }

        public HyperlinkObjet(string texte_a_remplacer, string texte_de_remplacement, int tag, byte typeHP, RoutedEventHandler lien, bool enabled)
        {
            _texteARemplacer = texte_a_remplacer;
            _texteDeRemplacement = texte_de_remplacement;
            _tag = tag;
            _typeHp = typeHP;
            _lien = lien;
            _isEnabled = enabled;
        }
    }
}
