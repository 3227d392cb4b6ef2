/*
 * Builds one display row for a player from the player id. The constructor looks the player up and
 * copies name, nationality, height, position and age into fields. It also fetches the current
 * contract and resolves a star-rating level against a reference competition. Fitness and fatigue
 * come from the caller, while contract values, the morale colour and the country object are worked
 * out on each property read. The constructor has no try/catch, so if the player lookup returns
 * null the first EtatCivil access throws to the caller. Dispose only drops the photo reference.
 */
using System;
using UnityEngine;
using LibMETIER.Contrats;
using LibSVC.Contrats;
using LibMETIER.Joueurs;
using LibMETIER.Geographie;
using LibSVC.Joueurs;
using LibSVC.Devises;
using LibSVC.Geographie;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using LibLOCA;

public class ListPlayerTeam : IDisposable
{
    #region Constructor
    /// <summary>
    /// forme and fatigue are stored as given and are treated as percentages on a 0–100 scale by the
    /// colour properties. A reference competition id of 0 is passed straight to the level lookup.
    /// </summary>
    public ListPlayerTeam(int id_joueur, double fatigue = 0, double forme = 0, bool espoir = false, bool load_photo = true, int id_competition_reference_niveau = 0)
    {
        _id = id_joueur;
        _joueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);
        _nomj = _joueur.EtatCivil.Joueur_nom;
        _prenomj = _joueur.EtatCivil.Joueur_prenom;
        _nomComplet = _joueur.EtatCivil.NomComplet;
        _nationalite = _joueur.EtatCivil.Nationalite;
        _sourcepays = Pays_SVC.GetDrapeauLink(_joueur.EtatCivil.Nationalite);
        // Height is cast to int before formatting, which drops any fractional part.
        _taille = Joueurs_SVC.GetTailleString((int)_joueur.EtatCivil.Taille, true, false);

        _poste = Joueurs_SVC.GetPosteString(_joueur.Aptitudes);
        _age = _joueur.EtatCivil.Age;
        _forme = forme;
        _fatigue = fatigue;
        // The contract may be null. AnneeRestante and the salary properties then return empty values.
        _contrat = Contrats_SVC.RechercherContratJoueurEnCours(id_joueur);
        _NationaliteStr = string.Empty;
        // A nationality id of 0 or below skips the lookup, and so does a country that is not
        // found. In both cases NationaliteStr stays empty.
        if (_joueur.EtatCivil.Nationalite > 0)
        {
            Pays aPays = Pays_SVC.RechercherPaysParId(_joueur.EtatCivil.Nationalite);
            if (aPays != null)
            {
                // The nationality wording depends on the player's sex.
                _NationaliteStr = aPays.RechercherNationalite(_joueur.EtatCivil.Sexe);
            }
        }

        Tuple<double, string, string> T_niveau = Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportALaCompetition(_joueur, id_competition_reference_niveau);
        // A negative level means unknown, and 0 still counts as known and shows stars.
        if (T_niveau.Item1 >= 0)
        {
            _showLevel = true;
            _valeurEtoilesPath = Utils.GetPathNbEtoilePourcentage(T_niveau.Item1);
            _tooltipLevel = T_niveau.Item2;
            // An empty tooltip becomes null here, while the unknown branch uses an empty string.
            if (_tooltipLevel.Length == 0) _tooltipLevel = null;
        }
        else
        {
            // _textErrorLevel is set only in this branch, so it is null whenever the level is
            // known. The stars are replaced by a transparent image.
            _textErrorLevel = Localisation.GetStringFromResources("LEVEL_UNKNOWN");
            _tooltipLevel = string.Empty;
            _valeurEtoilesPath = Utils.GetTransparentImage();
            _showLevel = false;
        }
        // The raw value is kept in both branches, so Level can be negative when ShowLevel is
        // false.
        _level = T_niveau.Item1;

        // With load_photo false, _photoJoueur keeps its default null.
        if (load_photo)
        {
            if (_joueur is Joueur)
            {
                _photoJoueur = Joueurs_SVC.RechercherLienPhoto(_joueur);
            }
            else
            {
                _photoJoueur = null;
            }
        }
        SetHyperlinkTag(id_joueur);
    }
    #endregion

    #region Private methods
    private void SetHyperlinkTag(int id_joueur)
    {
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Only clears the reference to the photo texture and does nothing else with it.
    /// </summary>
    public void Dispose()
    {
        if (_photoJoueur != null)
        {
            _photoJoueur = null;
        }
    }
    #endregion

    #region Private fields
    private int _id;
    private string _prenomj;
    private string _nomj;
    private string _nomComplet;
    private int _nationalite;
    private string _sourcepays;
    private string _poste;
    private string _NationaliteStr;
    private string _valeurEtoilesPath;
    private bool _showLevel;
    private string _tooltipLevel;
    private string _textErrorLevel;
    private double _level;
    private int _age;
    private double _forme;
    private double _fatigue;
    private Joueur _joueur;
    private Contrat _contrat;
    private string _taille;
    private int _tagHyperlinkJoueur;
    private Texture _photoJoueur;
    #endregion

    #region Public properties
    public Contrat ContratJ
    {
        get { return _contrat; }
    }

    /// <summary>
    /// Gives 0 without a contract; otherwise it gives the years left as of the current game date.
    /// </summary>
    public int AnneeRestante
    {
        get { return _contrat == null ? 0 : _contrat.AnneeRestante(Partie_Memoire.DateActuelle); }
    }

    public string SalaireAnnuelString
    {
        // The salary is converted to the current currency, then truncated to long before
        // formatting. The result is empty without a contract.
        get { return _contrat == null ? string.Empty : Joueurs_SVC.AfficherValeur((long)Devises_SVC.ConvertirSommeDansMonnaieCourante(_contrat.SalaireAnnuel, 0)); }
    }

    public double SalaireAnnuel
    {
        // Same conversion as SalaireAnnuelString but kept as an untruncated double, and 0 without
        // a contract.
        get { return _contrat == null ? 0 : Devises_SVC.ConvertirSommeDansMonnaieCourante(_contrat.SalaireAnnuel, 0); }
    }

    public int Age
    {
        get { return _age; }
        set { _age = value; }
    }

    public int Id
    {
        get { return _id; }
        set { _id = value; }
    }

    public int Nationalite
    {
        get { return _nationalite; }
        set { _nationalite = value; }
    }

    public string Nom
    {
        get { return _nomj; }
        set { _nomj = value; }
    }

    public string NomComplet
    {
        get { return _nomComplet; }
        set { _nomComplet = value; }
    }

    public string Prenom
    {
        get { return _prenomj; }
        set { _prenomj = value; }
    }

    public string Taille
    {
        get { return _taille; }
        set { _taille = value; }
    }

    public string Poste
    {
        get { return _poste; }
        set { _poste = value; }
    }

    public string ImgSource
    {
        get { return _sourcepays; }
        set { _sourcepays = value; }
    }

    public Joueur Joueur
    {
        get { return _joueur; }
    }

    public string FormeStr
    {
        get
        {
            // Uses default double formatting, so a value of 75 gives "75 %" and 75.5 gives "75.5
            // %" in the current culture.
            return Forme + " %";
        }
    }

    public double Forme
    {
        get
        {
            return _forme;
        }
    }

    public double Fatigue
    {
        get
        {
            return _fatigue;
        }
    }

    public string FatigueStr
    {
        get
        {
            return Fatigue + " %";
        }
    }

    public Color Brush_Forme
    {
        get
        {
            // Dividing by 100 maps the percentage to a 0–1 ratio; for example, 75 gives 0.75.
            return Couleurs.RechercherCouleurDepuisPourcentage(Forme / 100d);
        }
    }

    public Color Brush_Moral
    {
        get
        {
            // Morale is looked up on every read, not cached at construction.
            return Couleurs.RechercherCouleurDepuisPourcentage(EtatJoueurs_SVC.GetMoralJoueur(Joueur) / 100d);
        }
    }

    public Color Brush_Fatigue
    {
        get
        {
            return Couleurs.RechercherCouleurDepuisPourcentage(Fatigue / 100d);
        }
    }

    public string TagHyperlinkJoueur
    {
        get { return _tagHyperlinkJoueur.ToString(); }
        // Convert.ToInt32 gives 0 for a null string and throws FormatException for non-numeric
        // text.
        set { _tagHyperlinkJoueur = Convert.ToInt32(value); }
    }

    public bool ShowLevel
    {
        get
        {
            return _showLevel;
        }
    }

    public string TooltipLevel
    {
        get
        {
            return _tooltipLevel;
        }
    }

    public string TextErrorLevel
    {
        get
        {
            return _textErrorLevel;
        }
    }

    /// <summary>
    /// Always the opposite of ShowLevel, so exactly one of the level and error displays is true.
    /// </summary>
    public bool ShowLevelError
    {
        get
        {
            return !_showLevel;
        }
    }

    public double Level
    {
        get
        {
            return _level;
        }
    }

    public string ValeurEtoilesPath
    {
        get
        {
            return _valeurEtoilesPath;
        }
    }

    public string NationaliteStr
    {
        get
        {
            return _NationaliteStr;
        }
    }

    public Texture PhotoJoueur
    {
        get { return _photoJoueur; }
    }

    public Pays PaysObjet
    {
        // Looked up on every read, unlike NationaliteStr, which is resolved once in the
        // constructor.
        get { return Pays_SVC.RechercherPaysParId(_joueur.EtatCivil.Nationalite); }
    }
    #endregion
}
