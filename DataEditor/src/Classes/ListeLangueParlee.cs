/*
 * Wraps a LangueDeLHumain for display and resolves its name once, in the constructor, through
 * Langues_SVC by IdLangue. Replacing LangueObjet later does not refresh NomLangue.
 */
using LibMETIER.Joueurs;
using DataEditor.SVC.Geographie;
using LibMETIER.Geographie;

namespace DataEditor.Classes
{
    public class ListeLangueParlee
    {
        private LibMETIER.Geographie.LangueDeLHumain _langue;
        private string _nomLangue;

        public ListeLangueParlee(LibMETIER.Geographie.LangueDeLHumain langue)
        {
            this._langue = langue;
            this._nomLangue = Langues_SVC.RechercherLangueParId(langue.IdLangue).NomLangue;
        }

        public LibMETIER.Geographie.LangueDeLHumain LangueObjet { get { return this._langue; } set { this._langue = value; } }
        public string NomLangue { get { return _nomLangue; } }
    }
}
