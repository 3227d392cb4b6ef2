/*
 * Wraps one Joueur as a row for player lists and searches. Either constructor works out, once, the
 * position text, the club's short name and Equipe object, and a formatted value string; the
 * id-based one also loads the player itself and picks the add or remove icons. Each rating
 * property turns one of the player's ratings into a brush through ColorNote, and a zero rating
 * gives a transparent brush. These, like name, age, height and flag, are read live from the
 * wrapped Joueur, which the Joueur property hands on to other windows.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using DataEditor.SVC.Equipes;
using LibMETIER.Competitions.Clubs;
using DataEditor.SVC.PaysSVC;
using DataEditor.SVC.Joueurs;
using System.Windows.Media.Animation;


namespace DataEditor.IHM
{
    /// <summary>
    /// Classe de présentation des élements de liste des joueurs et recherche
    /// </summary>
    public class ListeRechercheJoueur
    {
        /// <summary>
        /// Player id, set by both constructors: from the argument in one, from EtatCivil.IdJoueur
        /// in the other.
        /// </summary>
        private int _id;

        private Joueur _joueur;
        private string _sourcepays;
        /// <summary>
        /// Paths of the normal and hover icons for adding to or removing from a list; only the
        /// id-based constructor fills them.
        /// </summary>
        private string _AddList;
        private string _AddListOver;
        /// <summary>
        /// Neither constructor sets this, so Regularite reads 0 until something is assigned through
        /// its setter.
        /// </summary>
        private int _regularite;

        // pour le poste
        private string _poste;
        /// <summary>
        /// Position text built from the player's Aptitudes by Joueurs_SVC; the setter can replace
        /// it.
        /// </summary>
        public string Poste
        {
            get { return _poste; }
            set { _poste = value; }
        }


        // equipe
        private string _equipe;
        /// <summary>
        /// Short name of the player's club, or an empty string when the player has no team.
        /// </summary>
        public string EquipeClub
        {
            get { return _equipe; }
            set { _equipe = value; }
        }

        // valeur
        private string _valeurStr;
        /// <summary>
        /// Formatted value, or '-' when the value is zero or less.
        /// </summary>
        public string ValeurStr
        {
            get { return _valeurStr; }
            set { _valeurStr = value; }
        }



        private Equipe _equipeObjet;
        /// <summary>
        /// Both constructors set this; a player with no team gets a new empty Equipe rather than
        /// null.
        /// </summary>
        public Equipe EquipeObjet
        {
            get { return _equipeObjet; }
            set { _equipeObjet = value; }
        }



        private Cursor _cursor = Cursors.Hand;

        /// <summary>
        /// Constructeur pour recherche joueur depuis fenetre equipe
        /// </summary>
        /// <param name="aid"></param>
        /// <param name="presence"></param>
        public ListeRechercheJoueur(int aid, bool presence)
        {
            _id = aid;
            // Loads the player by id; every step below reads from it, so this call has to come
            // first.
            _joueur = Joueurs_SVC.RechercherJoueurParId(aid);
            _poste = Joueurs_SVC.GetPosteString(_joueur.Aptitudes);
            // An IdEquipe above zero means the player belongs to a team, and both the team's short
            // name and its full object are fetched by that id.
            if (_joueur.EtatCivil.IdEquipe > 0)
            {
                this._equipe = Equipes_SVC.RechercherNomCourtEquipeClub(_joueur.EtatCivil.IdEquipe);
                _equipeObjet = Equipes_SVC.RechercherEquipeClubParId(_joueur.EtatCivil.IdEquipe);
            }
            else
            {
                // The empty name and the blank Equipe mean that EquipeClub and EquipeObjet are not
                // null for a player without a team.
                _equipe = "";
                _equipeObjet = new Equipe();
            }
            _valeurStr = "-";
            // This constructor formats Valeur, whereas the Joueur-based one formats
            // ValeurAffichage.
            if (_joueur.Valeur > 0)
            {
                _valeurStr = Joueurs_SVC.AfficherValeur(_joueur.Valeur);
            }

            // presence true gives the minus icons and false gives the plus icons; each path is
            // absolute, built from the folder of the running assembly plus images\design.
            if (presence)
            {
                _AddList = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\images\\design\\moins.png";
                _AddListOver = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\images\\design\\moinsover.png";
            }
            else
            {
                _AddList = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\images\\design\\plus.png";
                _AddListOver = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\images\\design\\plusover.png";
            }

        }


        /// <summary>
        /// Wraps a Joueur that is already loaded instead of fetching one; unlike the id-based
        /// constructor, it sets no icon paths.
        /// </summary>
        public ListeRechercheJoueur(Joueur _jou, bool presence)
        {
            try
            {
                _joueur = _jou;
                // Here the id comes from the player's EtatCivil rather than from an argument.
                _id = _joueur.EtatCivil.IdJoueur;

                _poste = Joueurs_SVC.GetPosteString(_joueur.Aptitudes);
                
                if (_joueur.EtatCivil.IdEquipe > 0)
                {
                    this._equipe = Equipes_SVC.RechercherNomCourtEquipeClub(_joueur.EtatCivil.IdEquipe);
                    _equipeObjet = Equipes_SVC.RechercherEquipeClubParId(_joueur.EtatCivil.IdEquipe);
                }
                else
                {
                    _equipe = "";
                    _equipeObjet = new Equipe();
                }
                _valeurStr = "-";
                // Value text here is based on ValeurAffichage; zero or less still shows '-'.
                if (_joueur.ValeurAffichage > 0)
                {
                    _valeurStr = Joueurs_SVC.AfficherValeur(_joueur.ValeurAffichage);
                }
            }
            catch (Exception c)
            {
                // Any failure is shown in a message box, and the row keeps whatever fields were
                // set before the failure.
                System.Windows.MessageBox.Show("Pb recherche joueur const," + c.Message);
            }
        }

        /// <summary>
        /// Fonction de retour de couleur pour affichage particulier en fonction de cellule pour les notes
        /// </summary>
        /// <param name="note">valeur en cours de calcul</param>
        /// <returns>brosse à appliquer à la cellule</returns>
        public Brush ColorNote(int note)
        {
            // Asks calculs for the colour of this rating and wraps it in a brush; each rating
            // property below uses it for non-zero ratings.
            return calculs.BrushFromColor(calculs.GetCouleurFromNote(note));

        }

        //Element contenus dans la liste
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string imgsourcePays
        {
            // Flag path from the player's Nationalite, read on each access; unlike the
            // championship row, there is no fallback image when the link is empty.
            get { return Pays_SVC.GetDrapeauLink(_joueur.EtatCivil.Nationalite); }
            // The setter discards assigned values, so the flag always follows the player's
            // nationality.
            set { }
        }

        public string NomComplet
        {
            get
            {
                // First name, a space, then last name; the setter ignores assigned values.
                return _joueur.EtatCivil.Joueur_prenom + " " + _joueur.EtatCivil.Joueur_nom;
            }
            set
            {

            }
        }

        public string imgsource
        {
            // Returns whatever was last assigned; no constructor fills it.
            get { return _sourcepays; }
            set { _sourcepays = value; }
        }

        public int Regularite
        {
            get { return _regularite; }
            set { _regularite = value; }
        }


        public int Age
        {
            get
            {
                // Read from the wrapped player each time, so it follows changes made to that
                // Joueur.
                return _joueur.EtatCivil.Age;
            }
        }

        public int Taille
        {
            get
            {
                // Like Age, read live from EtatCivil on each access.
                return _joueur.EtatCivil.Taille;
            }

        }

        public Brush BrushTroisPts
        {
            get
            {
                // A zero rating gives a transparent brush, so the cell shows no colour; any other
                // value, negatives included, goes through ColorNote.
                if (_joueur.TroisPts == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.TroisPts);
                }
            }
        }


        public Brush Brush_DeuxPts
        {
            get
            {
                if (_joueur.DeuxPts == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.DeuxPts);
                }
            }
        }



        public Brush Brush_LF
        {
            get
            {
                if (_joueur.LF == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.LF);
                }
            }
        }


        /// <summary>
        /// Each property from here on repeats the same zero check on its own rating, so a new
        /// rating column needs its own copy of this pattern.
        /// </summary>
        public Brush Brush_Dint
        {
            get
            {

                if (_joueur.DefenseInt == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.DefenseInt);
                }
            }
        }

        public Brush Brush_Dext
        {
            get
            {
                if (_joueur.DefenseExt == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.DefenseExt);
                }
            }
        }

        public Brush Brush_Int
        {
            get
            {
                if (_joueur.Interception == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Interception);
                }
            }
        }

        public Brush Brush_Rdef
        {
            get
            {
                if (_joueur.RebondDef == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.RebondDef);
                }
            }
        }
        public Brush Brush_Roff
        {
            get
            {
                if (_joueur.RebondOff == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.RebondOff);
                }
            }
        }
        public Brush Brush_Dri
        {
            get
            {
                if (_joueur.Dribble == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Dribble);
                }
            }
        }
        public Brush Brush_Passe
        {
            get
            {
                if (_joueur.Passe == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Passe);
                }
            }
        }

        public Brush Brush_Penetration
        {
            get
            {
                if (_joueur.Penetration == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Penetration);
                }
            }
        }

        public Brush Brush_Contre
        {
            get
            {
                if (_joueur.Contre == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Contre);
                }
            }
        }

        public Brush Brush_Tint
        {
            get
            {
                if (_joueur.TirInterieur == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.TirInterieur);
                }
            }
        }

        public Brush Brush_Collectif
        {
            get
            {
                if (_joueur.Collectif == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Collectif);
                }
            }
        }

        public Brush Brush_Sf
        {
            get
            {
                if (_joueur.SangFroid == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.SangFroid);
                }
            }
        }

        public Brush Brush_Placement
        {
            get
            {
                if (_joueur.Placement == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Placement);
                }
            }
        }

        public Brush Brush_Inf
        {
            get
            {
                if (_joueur.Influence == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Influence);
                }
            }
        }



        public Brush Brush_Vitesse
        {
            get
            {
                if (_joueur.Vitesse == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Vitesse);
                }
            }
        }

        public Brush Brush_End
        {
            get
            {
                if (_joueur.Endurance == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Endurance);
                }
            }
        }
        public Brush Brush_Det
        {
            get
            {
                if (_joueur.Detente == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Detente);
                }
            }
        }

        public Brush Brush_Puis
        {
            get
            {
                if (_joueur.Puissance == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Puissance);
                }
            }
        }



        public Brush Brush_Experience
        {
            get
            {
                if (_joueur.Experience == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Experience);
                }
            }
        }

        public Brush Brush_Creation
        {
            get
            {
                if (_joueur.Creation == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Creation);
                }
            }
        }

        public Brush Brush_Explosivite
        {
            get
            {
                if (_joueur.Explosivite == 0)
                {
                    return calculs.BrushFromColor(Colors.Transparent);
                }
                else
                {
                    return ColorNote(_joueur.Explosivite);
                }
            }
        }


        // Pour Joueur

        public Brush Brush_Acc
        {
            get
            {
                {
                    // Same rule for Acc; the extra braces around this block have no effect.
                    if (_joueur.Acc == 0)
                    {
                        return calculs.BrushFromColor(Colors.Transparent);
                    }
                    else
                    {
                        return ColorNote(_joueur.Acc);
                    }
                }
            }
        }


        // images pour ajouter / retirer des listes
        public string ImgSource
        {
            // Bound image for the add/remove button; it is null when the row was built from a
            // Joueur object, unless something assigns it.
            get { return _AddList; }
            set { _AddList = value; }
        }

        public string ImgSourceOver
        {
            // Hover variant of ImgSource, set together with it by the id-based constructor.
            get { return _AddListOver; }
            set { _AddListOver = value; }
        }

        // objet joueur pour derivé dans d'autres fenetres
        public Joueur Joueur
        {
            get
            {
                // Exposes the wrapped player; name, age, flag and the rating brushes are all
                // computed from it when read.
                return _joueur;
            }
        }

    }
}
