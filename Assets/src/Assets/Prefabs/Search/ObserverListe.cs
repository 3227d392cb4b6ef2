/*
 * Holds the row models for the search screens: each class takes a game object in its constructor,
 * resolves related data through the service classes and exposes display-ready values as
 * properties. ObserverListe turns a scouted player's raw report values into percentages,
 * visibility flags and localized texts. It then calls DeterminerLesCommentaires to fetch the level
 * and potential assessments with their colours, star paths and hyperlinks. ListCoach resolves a
 * coach's teams and country by id and compares them with Partie_Memoire to set hyperlink tags, and
 * ListCompetitions resolves a competition's country and star path. ListColumnSearch describes a
 * column of the player search table and mirrors its visibility into
 * SearchPlayerController.CorrespondanceTrue by index, while ListeCritereRecherche pairs a
 * criterion type with its name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using LibSVC.Geographie;
using LibMETIER.Joueurs;
using LibLOCA;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibMETIER.Scouting;
using LibMETIER.IHM;
using LibMETIER.Equipes.Staffs;
using LibMEMOIRE.IHM;
using LibMETIER.Humains;
using LibSVC.Equipes.Staffs;
using LibMETIER.Equipes;
using LibMETIER.Geographie;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibSVC.Design;
using LibSVC.Devises;

// OBSERVERLISTE 

public class ObserverListe
{
    
    #region Private Data Members

    /// <summary>
    /// The player shown in the row; the constructor and DeterminerLesCommentaires both dereference
    /// it and its EtatCivil, so it must not be null when the full constructor runs.
    /// </summary>
    private Joueur _joueur;
    private string _sourcepays;
    /// <summary>
    /// Display flags: the constructor sets each from its matching raw input, where a negative value
    /// hides the column, and each is exposed through a settable property so a view can change it
    /// afterwards; SalaireStr reads ShowSalaire on every get.
    /// </summary>
    private bool _ShowPotentiel;
    private bool _ShowFrequence;
    private bool _ShowNiveau;
    private bool _ShowSalaire;
    private bool _ShowInteretVille;
    private bool _ShowInteretRenommee;

    private int _idRapport;

    /// <summary>
    /// Converted values shown in the row: the frequency and the two interests are percentages
    /// computed in the constructor, while _potentiel and _niveauJoueur come from the service
    /// lookups in DeterminerLesCommentaires, not from the constructor arguments.
    /// </summary>
    private int _age;
    private double _potentiel;
    private int _frequence;
    private int _salaire;
    private int _interetVille;
    private int _interetRenommee;
    private double _niveauJoueur;

    /// <summary>
    /// Localized injury-frequency sentence; it stays null when ShowFrequence is false.
    /// </summary>
    private string _texteFrequenceBlessure;
    
    /// <summary>
    /// Only the report's scout id is read, to pick between the staff and non-staff potential
    /// messages.
    /// </summary>
    private RapportScouting _rapport;
    private string _commentaireNiveauJoueur;
    private string _commentaireGeneralNiveauJoueur;
    /// <summary>
    /// Tint behind the level comment; it is reset to Color.clear before each lookup and given alpha
    /// 0.3 when a level is found.
    /// </summary>
    private Color _brushCommentaireNiveauJoueur;
    /// <summary>
    /// Star image path derived from the level percentage; it is empty when the level is unknown.
    /// </summary>
    private string _valeurEtoilesPath;
    private bool _showLevel;
    private string _textErrorLevel;
    /// <summary>
    /// Hyperlink mappings for the placeholders in the level comment text, rebuilt from the
    /// LinkSentence list read alongside it.
    /// </summary>
    private List<AffichageDesHyperlinks> _liensCommentaireNiveauJoueur;

    /// <summary>
    /// The potential block mirrors the level block field for field and is filled by the second half
    /// of DeterminerLesCommentaires.
    /// </summary>
    private string _commentairePotentielJoueur;
    private string _commentaireGeneralPotentielJoueur;
    private Color _brushCommentairePotentielJoueur;
    private string _valeurEtoilesPotentialPath;
    private bool _showPotential;
    private string _textErrorPotential;
    private List<AffichageDesHyperlinks> _liensCommentairePotentielJoueur;

    /// <summary>
    /// Text forms of age and salary, built once in the constructor; changing Age or Salaire later
    /// does not refresh them.
    /// </summary>
    private string _ageStr;
    private string _salaireStr;
    /// <summary>
    /// Suffix appended to every localized resource key used here, so each message is looked up in
    /// the variant matching the player's sex.
    /// </summary>
    private string femme;

    #endregion

    #region Constructor


    /// <summary>
    /// Leaves every field at its default: strings and lists null, flags false and colours
    /// transparent black; DeterminerLesCommentaires is not run.
    /// </summary>
    public ObserverListe() { }


    /// <summary>
    /// Builds a fully populated row. rapport must be non-null because DeterminerLesCommentaires
    /// reads its scout id. A negative potentiel, frequence or salaire, or a niveauJoueur below -1,
    /// hides the matching column, and the two interest bytes are turned into percentages with 255
    /// and 100 handled separately.
    /// </summary>
    public ObserverListe(Joueur joueur, RapportScouting rapport, int potentiel, int frequence, int salaire, byte interetVille, byte interetArgent, byte interetRenommee, double niveauJoueur, int idrapport)
    {
        this._joueur = joueur;
        this._sourcepays = Pays_SVC.GetDrapeauLink(joueur.EtatCivil.Nationalite);
        femme = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
        this._age = joueur.EtatCivil.Age;
        // The age string is captured here, so later writes to Age leave AgeStr unchanged.
        this._ageStr = _age.ToString();
        this._rapport = rapport;

        // Only the sign of potentiel is used; the displayed potential value is replaced by the
        // service result in DeterminerLesCommentaires.
        if (potentiel >= 0)
        {
            this._ShowPotentiel = true;
        }
        else
        {
            this._ShowPotentiel = false;
        }
        if (frequence >= 0)
        {

            this._ShowFrequence = true;
            // Scales the frequency out of 20 to a percentage: 10 gives (10 / 20) * 100 = 50.
            this._frequence = Convert.ToInt32(((float)frequence / 20f) * 100);



        }
        else
        {
            this._ShowFrequence = false;
        }

        if (salaire >= 0)
        {
            this._salaire = salaire;
            this._ShowSalaire = true;
            // Salary text: the amount converted into the current currency and formatted by
            // Utils.Pointf, then a space, the currency abbreviation and the localized per-year
            // suffix concatenated directly after it.
            this._salaireStr = Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante((double)salaire, 0)) + " " + Devises_SVC.GetAbreviationDevise() + Localisation.GetStringFromResources("STAFF_PAR_AN");
        }
        else
        {
            this._ShowSalaire = false;
            this._salaireStr = string.Empty;
        }


        // The threshold is -1 rather than 0, so a niveauJoueur of -1 still shows the level column
        // while -2 hides it; the argument's value itself is not stored.
        if (niveauJoueur >= -1)
        {
            this._ShowNiveau = true;

        }
        else
        {
            this._ShowNiveau = false;
        }

        // A value of 255 stores a neutral 50 percent but hides the column.
        if (interetVille == 255)
        {
            this._interetVille = 50;
            this._ShowInteretVille = false;
        }
        else if (interetVille == 100)
        {
            //Joueur très attentif à son environnement !
            this._ShowInteretVille = false;
        }
        else
        {
            // Any other byte is divided by 5 and scaled to percent: 3 gives (3 / 5) * 100 = 60. In
            // the 100 branch above, _interetVille keeps its default of 0.
            this._interetVille = Convert.ToInt32((interetVille / 5D) * 100D);
            this._ShowInteretVille = true;
        }

        // Same mapping as the city interest: 255 stores 50 and hides, 100 hides without setting a
        // value, and any other byte b becomes b / 5 * 100, so 4 gives 80.
        if (interetRenommee == 255)
        {
            this._interetRenommee = 50;
            this._ShowInteretRenommee = false;
        }
        else if (interetRenommee == 100)
        {
            //Joueur très attentif à son environnement !
            this._ShowInteretRenommee = false;
        }
        else
        {
            this._interetRenommee = Convert.ToInt32((interetRenommee / 5D) * 100D);
            this._ShowInteretRenommee = true;
        }

        this._idRapport = idrapport;

        // Runs after the frequency conversion because the bands compare the percentage: below 35
        // is low, 35 to 69 is medium and 70 or more is high, so 10 out of 20 (50 percent) picks
        // the medium text.
        if (ShowFrequence)
        {
            if (this._frequence < 35)
            {
                this._texteFrequenceBlessure = Localisation.GetStringFromResources("FREQUENCE_BLESSURE_CHANCES_FAIBLES" + femme);
            }
            else if (this._frequence < 70)
            {
                this._texteFrequenceBlessure = Localisation.GetStringFromResources("FREQUENCE_BLESSURE_CHANCES_MOYENNES" + femme);
            }
            else
            {
                this._texteFrequenceBlessure = Localisation.GetStringFromResources("FREQUENCE_BLESSURE_CHANCES_ELEVEES" + femme);
            }
        }

        // Must come last because it reads _joueur, _rapport and femme, all set above, and it
        // overwrites _potentiel and _niveauJoueur.
        DeterminerLesCommentaires();
    }



    /// <summary>
    /// Détermine le commentaire a afficher pour le potentiel et pour le niveau du joueur.
    /// </summary>
    private void DeterminerLesCommentaires()
    {
        // On recherche le staff s'il y en a un
        Scout s = _rapport.IdScout > 0 ? Staff_SVC.RechercherScoutParId(_rapport.IdScout) : null;

        
        #region Détermination des données a conserver pour l'avis sur le NIVEAU SPORTIF du joueur.

        // Every output of the level part is reset before the lookup, so an unknown level leaves
        // empty strings, an empty link list and Color.clear instead of earlier values. The scout s
        // is looked up only when the report carries a positive scout id and stays null otherwise.
        List<LinkSentence> liensAnalyse = new List<LinkSentence>();
        _liensCommentaireNiveauJoueur = new List<AffichageDesHyperlinks>();
        _commentaireNiveauJoueur = string.Empty;
        _commentaireGeneralNiveauJoueur = string.Empty;
        _brushCommentaireNiveauJoueur = Color.clear;
        // The service returns the level as Item1 (negative when unknown), a general comment as
        // Item2 and a detailed comment as Item3; liensAnalyse is handed to it and afterwards read
        // for the links of the detailed comment.
        Tuple<double, string, string> info = Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportANotreCompetition(_joueur, liensAnalyse, 0);
        if (info.Item1 >= 0d)
        {
            _niveauJoueur = info.Item1;
            _commentaireGeneralNiveauJoueur = info.Item2;
            // The level is a percentage, so it is divided by 100 for the colour scale: a level of
            // 75 asks for the dark colour at 0.75.
            _brushCommentaireNiveauJoueur = Couleurs.RechercherCouleurFonceeDepuisPourcentage(info.Item1 / 100d);

            // The detailed text and its links are kept only when the service returned a non-empty
            // comment; otherwise the reset values remain.
            if (info.Item3.Length > 0)
            {
                _liensCommentaireNiveauJoueur = new List<AffichageDesHyperlinks>();
                _commentaireNiveauJoueur = info.Item3;
                AffichageDesHyperlinks.FaireLaCorrespondanceDepuisLesLiens(liensAnalyse, ref _liensCommentaireNiveauJoueur);

            }

            // Color is a struct, so setting the alpha here changes only the copy stored in the
            // field.
            _brushCommentaireNiveauJoueur.a = 0.3f;
            _showLevel = true;
            _valeurEtoilesPath = Utils.GetPathNbEtoilePourcentage(info.Item1);
        }
        else
        {
            // An unknown level shows the LEVEL_UNKNOWN text instead, and ShowLevelError becomes
            // true.
            _textErrorLevel = Localisation.GetStringFromResources("LEVEL_UNKNOWN");
            _valeurEtoilesPath = string.Empty;
            _showLevel = false;
        }

        #endregion

        #region  Détermination des données a conserver pour l'avis sur le potentiel du joueur.

        // Same reset as for the level, so an unknown potential leaves no earlier text or colour
        // behind.
        List<LinkSentence> lien_ssPotentiel = new List<LinkSentence>();
        _liensCommentairePotentielJoueur = new List<AffichageDesHyperlinks>();
        _commentairePotentielJoueur = string.Empty;
        _commentaireGeneralPotentielJoueur = string.Empty;
        _brushCommentairePotentielJoueur = Color.clear;

        // The potential lookup returns the value as Item1, the general comment as Item2, the
        // detailed comment as Item3 and a flag as Item4, which the branch below treats as
        // potential already reached.
        var infoss = Joueurs_SVC.RechercherLePotentielDuJoueurParRapportANotreCompetition(_joueur, lien_ssPotentiel);
        if (infoss.Item1 >= 0d)
        {
            _potentiel = infoss.Item1;
            _commentaireGeneralPotentielJoueur = infoss.Item2;
            // The age test comes before the reached flag, so a player aged 30 or more always gets
            // the age message even when Item4 is true. The message's #j1 placeholder links to the
            // player, #s is replaced by the scout's full name when a scout was found, and the
            // colour is fixed at the 0.5 midpoint.
            if (_joueur.EtatCivil.Age >= 30)
            {
                _liensCommentairePotentielJoueur = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", _joueur, ref _liensCommentairePotentielJoueur, false, false);
                if (s != null)
                    _commentairePotentielJoueur = Localisation.GetStringFromResources("POTENTIAL_PLAYER_OLD_STAFF" +femme).Replace("#s", s.NomComplet);
                else
                    _commentairePotentielJoueur = Localisation.GetStringFromResources("POTENTIAL_PLAYER_OLD" + femme);
                _brushCommentairePotentielJoueur = Couleurs.RechercherCouleurFonceeDepuisPourcentage(0.5d);
                _brushCommentairePotentielJoueur.a = 0.3f;
                _brushCommentaireNiveauJoueur.a = 0.3f;
            }
            else if (infoss.Item4)
            {
                //si le joueur a deja atteint son potentiel
                _liensCommentairePotentielJoueur = new List<AffichageDesHyperlinks>();
                // Same link and scout-name handling as the age case, but with the
                // reached-potential messages.
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", _joueur, ref _liensCommentairePotentielJoueur, false, false);
                if (s != null)
                    _commentairePotentielJoueur = Localisation.GetStringFromResources("POTENTIAL_PLAYER_REACHED_STAFF" + femme).Replace("#s", s.NomComplet);
                else
                    _commentairePotentielJoueur = Localisation.GetStringFromResources("POTENTIAL_PLAYER_REACHED" + femme);
                _brushCommentairePotentielJoueur = Couleurs.RechercherCouleurFonceeDepuisPourcentage(0.5d);
                _brushCommentairePotentielJoueur.a = 0.3f;
            }
            else
            {
                // For a player under 30 who has not reached the potential, the service's detailed
                // comment and links are used if present, and the colour follows the potential
                // percentage, so 40 gives 0.4.
                if (infoss.Item3.Length > 0)
                {
                    _liensCommentairePotentielJoueur = new List<AffichageDesHyperlinks>();
                    _commentairePotentielJoueur = infoss.Item3;
                    AffichageDesHyperlinks.FaireLaCorrespondanceDepuisLesLiens(lien_ssPotentiel, ref _liensCommentairePotentielJoueur);

                }
                _brushCommentairePotentielJoueur = Couleurs.RechercherCouleurFonceeDepuisPourcentage(_potentiel / 100d);
                _brushCommentairePotentielJoueur.a = 0.3f;
            }
            _showPotential = true;
            // The stars follow the service's potential value in every branch, including the age
            // and reached cases where the colour is fixed.
            _valeurEtoilesPotentialPath = Utils.GetPathNbEtoilePourcentage(infoss.Item1);
        }
        else
        {
            // Same LEVEL_UNKNOWN text as for the level, so both error messages read the same.
            _textErrorPotential = Localisation.GetStringFromResources("LEVEL_UNKNOWN");
            _valeurEtoilesPotentialPath = string.Empty;
            _showPotential = false;
        }

        #endregion
    }


    /// <summary>
    /// Clamps a note to the range 0 to 20 times Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES before
    /// asking Couleurs for its colour; with a coefficient of 5, a note of 130 becomes 100 and -4
    /// becomes 0. Convert.ToInt32 rounds the product, so a fractional coefficient gives the nearest
    /// whole maximum.
    /// </summary>
    public Color ColorNote(int note)
    {
        int valMax = Convert.ToInt32(20 * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES);
        if (note > valMax)
        {
            note = Convert.ToInt32(20 * Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES); }
        if (note < 0)
        { note = 0; }
        return Couleurs.GetCouleurFromNote(note, Joueur.COEFFICIENT_MULTIPLICATEUR_DES_NOTES);
    }
    #endregion

    #region Public Property



    public Joueur JoueurObjet
    {
        get
        {
            return _joueur;
        }
        set
        {
            this._joueur = value;
        }
    }

    public int IdRapport
    {
        get
        {
            return _idRapport;
        }
        set
        {
            this._idRapport = value;
        }
    }

    /// <summary>
    /// Returns empty whenever ShowSalaire is false, even if a formatted string was built, so
    /// toggling ShowSalaire hides or reveals the stored text without rebuilding it.
    /// </summary>
    public string SalaireStr
    {
        get
        {
            if (this.ShowSalaire)
            {
                return this._salaireStr;
            }
            else
            {
                return string.Empty;
            }
        }
    }
    public int Age
    {
        get
        {
            return this._age;
        }
        set
        {
            this._age = value;
        }
    }

    public string AgeStr
    {
        get
        {
            return this._ageStr;
        }
        set
        {
            this._ageStr = value;
        }
    }

    public int Salaire
    {
        get
        {
            return this._salaire;
        }
        set
        {
            this._salaire = value;
        }

    }

    /// <summary>
    /// The flag image link from Pays_SVC for the player's nationality.
    /// </summary>
    public string imgsource
    {
        get
        {
            return this._sourcepays;
        }
        set
        {
            this._sourcepays = value;
        }

    }

    public bool ShowSalaire
    {
        get
        {
            return this._ShowSalaire;
        }
        set
        {
            this._ShowSalaire = value;
        }
    }

    public bool ShowPotentiel
    {
        get
        {
            return this._ShowPotentiel;
        }
        set
        {
            this._ShowPotentiel = value;
        }
    }
    public bool ShowFrequence
    {
        get
        {
            return this._ShowFrequence;
        }
        set
        {
            this._ShowFrequence = value;
        }
    }

    public bool ShowNiveau
    {
        get
        {
            return this._ShowNiveau;
        }
        set
        {
            this._ShowNiveau = value;
        }
    }
    public bool ShowInteretVille
    {
        get
        {
            return this._ShowInteretVille;
        }
        set
        {
            this._ShowInteretVille = value;
        }
    }
    public bool ShowInteretRenommee
    {
        get
        {
            return this._ShowInteretRenommee;
        }
        set
        {
            this._ShowInteretRenommee = value;
        }
    }


    public double Potentiel
    {
        get
        {
            return this._potentiel;
        }
        set
        {
            this._potentiel = value;
        }

    }

    public int Frequence
    {
        get
        {
            return this._frequence;
        }
        set
        {
            this._frequence = value;
        }
    }

    /// <summary>
    /// Holds the service level set in DeterminerLesCommentaires, not the niveauJoueur constructor
    /// argument.
    /// </summary>
    public double Niveau
    {
        get
        {
            return this._niveauJoueur;
        }
        set
        {
            this._niveauJoueur = value;
        }
    }
    public int InteretVille
    {
        get
        {
            return this._interetVille;
        }
        set
        {
            this._interetVille = value;
        }
    }
    public int InteretRenommee
    {
        get
        {
            return this._interetRenommee;
        }
        set
        {
            this._interetRenommee = value;
        }
    }

    public string CommentaireNiveauJoueur
    {
        get
        {
            return _commentaireNiveauJoueur;
        }
    }
    public string CommentaireGeneralNiveauJoueur
    {
        get
        {
            return _commentaireGeneralNiveauJoueur;
        }
    }
    public Color BrushCommentaireNiveauJoueur
    {
        get
        {
            return _brushCommentaireNiveauJoueur;
        }
    }
    public List<AffichageDesHyperlinks> LiensCommentaireNiveauJoueur
    {
        get
        {
            return _liensCommentaireNiveauJoueur;
        }
    }

    public string CommentairePotentielJoueur
    {
        get
        {
            return _commentairePotentielJoueur;
        }
    }
    public string CommentaireGeneralPotentielJoueur
    {
        get
        {
            return _commentaireGeneralPotentielJoueur;
        }
    }
    public Color BrushCommentairePotentielJoueur
    {
        get
        {
            return _brushCommentairePotentielJoueur;
        }
    }
    public List<AffichageDesHyperlinks> LiensCommentairePotentielJoueur
    {
        get
        {
            return _liensCommentairePotentielJoueur;
        }
    }

    public bool ShowLevel
    {
        get
        {
            return _showLevel;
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
    /// Always the opposite of ShowLevel, so a view can bind the LEVEL_UNKNOWN text to this flag and
    /// the stars to the other.
    /// </summary>
    public bool ShowLevelError
    {
        get
        {
            return !_showLevel;
        }
    }

    public string ValeurEtoilesPath
    {
        get
        {
            return _valeurEtoilesPath;
        }
    }


    public bool ShowPotential
    {
        get
        {
            return _showPotential;
        }
    }

    public string TextErrorPotential
    {
        get
        {
            return _textErrorPotential;
        }
    }

    public bool ShowPotentialError
    {
        get
        {
            return !_showPotential;
        }
    }

    public string ValeurEtoilesPathPotentiel
    {
        get
        {
            return _valeurEtoilesPotentialPath;
        }
    }

    /// <summary>
    /// Always "0", whatever the row.
    /// </summary>
    public string TagHyperlinkJoueur
    {
        get
        {
            return 0.ToString();
        }
    }

    /// <summary>
    /// Null when the frequency column is hidden, since the constructor only sets it when
    /// ShowFrequence is true.
    /// </summary>
    public string TexteFrequenceBlessure
    {
        get
        {
            return _texteFrequenceBlessure;
        }
        set
        {
            this._texteFrequenceBlessure = value;
        }
    }

    #endregion
}


// LISTCOACH

public class ListCoach
{
    /// <summary>
    /// ListCoach wraps a Coach for a list row and resolves its club team, national team and country
    /// through the services once, at construction, so later changes to the coach's ids are not
    /// reflected here.
    /// </summary>
    private string _nomCoach;
    private int _id;
    private string _niveau;
    private Coach _me;
    private Equipe _equipe;
    private Equipe _equipeNationale;
    private Pays _paysObjet;

    private int _tagHyperlinkCoach;
    private int _tagHyperlinkEquipe;
    private int _tagHyperlinkEquipeNationale;

    /// <summary>
    /// Each lookup is guarded by a positive id and leaves its field null otherwise. Any exception
    /// is reported through Monitoring with the type and method name and is not rethrown, so a
    /// partly built row can still be returned, with the later fields at their defaults.
    /// </summary>
    public ListCoach(Coach me)
    {
        try
        {
            _me = me;
            this._id = me.IdCoach;
            this._nomCoach = me.NomComplet;
            if (me.EquipeId > 0)
                _equipe = Equipes_SVC.RechercherEquipeParId(me.EquipeId);
            if (me.EquipeNationaleId > 0)
                _equipeNationale = Equipes_SVC.RechercherEquipeParId(me.EquipeNationaleId);
            if (me.NationaliteId > 0)
                _paysObjet = Pays_SVC.RechercherPaysParId(me.NationaliteId);
            else
                _paysObjet = null;
            // Moyenne is multiplied by 5 before the star conversion, so a mean of 12 gives 60
            // percent.
            _niveau = Utils.GetPathNbEtoilePourcentage(me.Moyenne * 5);

            // Called last because the team tags compare the teams resolved above.
            SetTagHyperlinks(me.IdCoach);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// On définit les String qui serviront de liens hypertextes dans la fenêtre "Coach".
    /// </summary>
    void SetTagHyperlinks(int id_coach)
    {
        // On va d'abord établir le lien pour savoir si on a utilisé cette instance de Coach.
        if (!IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN && id_coach == Partie_Memoire.Coach_id)
        {
            // Tags are set only when FORCER_TAG_HYPERLINK_AUCUN is false: 100 when this coach is
            // the game's current coach, and 10 when its club or national team matches the current
            // ones; otherwise they stay 0.
            _tagHyperlinkCoach = 100;
        }

        // si l'id de l'Equipe en cours est celui de la liste a tester,
        // on a donc utilisé cette instance de Equipe
        if (!IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN && _equipe != null && _equipe.IdEquipe == Partie_Memoire.Equipe_id)
        {
            // The null check comes first because a coach without a positive club id never resolves
            // _equipe.
            _tagHyperlinkEquipe = 10;
        }

        if (!IHM_Memoire.FORCER_TAG_HYPERLINK_AUCUN && _equipeNationale != null && _equipeNationale.IdEquipe == Partie_Memoire.EquipeNationaleId)
        {
            _tagHyperlinkEquipeNationale = 10;
        }

    }

    #region Public properties

    public string NomCoach
    {
        get
        {
            return this._nomCoach;
        }
        set
        {
            this._nomCoach = value;
        }
    }

    /// <summary>
    /// On récupère le nom court de l'Equipe en cours dans l'instance d'objet "Coach".
    /// </summary>
    public string NomEquipe
    {
        get
        {
            // An empty name is returned when the coach has no club team, because _equipe is then null.
            return _equipe != null ? _equipe.NomCourtEquipe : string.Empty;
        }
    }

    /// <summary>
    /// On récupère l'instance "Pays" de la nationalité de Coach.
    /// </summary>
    public Pays PaysObjet
    {
        get
        {
            return _paysObjet;
        }
    }

    public int Id
    {
        get
        {
            return this._id;
        }
        set
        {
            this._id = value;
        }
    }

    public string Niveau
    {
        get
        {
            return this._niveau;
        }
        set
        {
            this._niveau = value;
        }
    }
    public Coach CoachObjet
    {
        get
        {
            return this._me;
        }
    }

    public Equipe EquipeObjet
    {
        get
        {
            return this._equipe;
        }
    }

    public Equipe EquipeNationaleObjet
    {
        get
        {
            return this._equipeNationale;
        }
    }

    /// <summary>
    /// On renvoi la String qui indique a la fenêtre "Coach" que l'on a déjà regardé une équipe.
    /// </summary>
    public string TagHyperlinkEquipe
    {
        get
        {
            return this._tagHyperlinkEquipe.ToString();
        }
        set
        {
            // Convert.ToInt32 parses the string: a null value stores 0 and a non-numeric one
            // throws FormatException.
            this._tagHyperlinkEquipe = Convert.ToInt32(value);
        }
    }

    public string TagHyperlinkEquipeNationale
    {
        get
        {
            return this._tagHyperlinkEquipeNationale.ToString();
        }
        set
        {
            this._tagHyperlinkEquipeNationale = Convert.ToInt32(value);
        }
    }

    /// <summary>
    /// On renvoi la String qui indique a la fenêtre "Coach" que l'on a déjà regardé ce Coachs.
    /// </summary>
    public string TagHyperlinkCoach
    {
        get
        {
            return this._tagHyperlinkCoach.ToString();
        }
        set
        {
            this._tagHyperlinkCoach = Convert.ToInt32(value);
        }
    }

    /// <summary>
    /// On récupère l'âge du coach
    /// </summary>
    public int Age
    {
        get
        {
            // Read from the coach on each call rather than stored, unlike the other values.
            return this.CoachObjet.Age;
        }
    }
    #endregion

}


//  LISTE COLUMN SEARCH

namespace Assets.Prefabs.Search
{
    /// <summary>
    /// Describes one column of the player search table: its header, tooltip, display text, type
    /// code and visibility. Index ties the column to its slot in
    /// SearchPlayerController.CorrespondanceTrue.
    /// </summary>
    public class ListColumnSearch
    {
        /// <summary>
        /// Type codes stored in Type: 1 to 39 are regular columns, and the codes from 200 up are
        /// the special entries described below.
        /// </summary>
        public const byte TYPE_COLUMN_AGE = 1;
        public const byte TYPE_COLUMN_NATIONALITE = 2;
        public const byte TYPE_COLUMN_CONTRAT = 3;
        public const byte TYPE_COLUMN_POSTE = 4;
        public const byte TYPE_COLUMN_TAILLE = 5;
        public const byte TYPE_COLUMN_VALEUR = 6;
        public const byte TYPE_COLUMN_NOTE_3PTS = 7;
        public const byte TYPE_COLUMN_NOTE_2PTS = 8;
        public const byte TYPE_COLUMN_NOTE_LF = 9;
        public const byte TYPE_COLUMN_NOTE_DINT = 10;
        public const byte TYPE_COLUMN_NOTE_DEXT = 11;
        public const byte TYPE_COLUMN_NOTE_INTERCEPTION = 12;
        public const byte TYPE_COLUMN_NOTE_RDEF = 13;
        public const byte TYPE_COLUMN_NOTE_ROFF = 14;
        public const byte TYPE_COLUMN_NOTE_DRIBBLE = 15;
        public const byte TYPE_COLUMN_NOTE_PASSE = 16;
        public const byte TYPE_COLUMN_NOTE_PENETRATION = 17;
        public const byte TYPE_COLUMN_NOTE_CONTRE = 18;
        public const byte TYPE_COLUMN_NOTE_TINT = 19;
        public const byte TYPE_COLUMN_NOTE_COLLECTIF = 20;
        public const byte TYPE_COLUMN_NOTE_SF = 21;
        public const byte TYPE_COLUMN_NOTE_PLACEMENT = 22;
        public const byte TYPE_COLUMN_NOTE_INFLUENCE = 23;

        public const byte TYPE_COLUMN_NOTE_VITESSE = 24;
        public const byte TYPE_COLUMN_NOTE_ENDURANCE = 25;
        public const byte TYPE_COLUMN_NOTE_DETENTE = 26;
        public const byte TYPE_COLUMN_NOTE_PUISSANCE = 27;
        public const byte TYPE_COLUMN_NOTE_EXPERIENCE = 28;
        public const byte TYPE_COLUMN_NOTE_CREATION = 29;
        public const byte TYPE_COLUMN_NOTE_EXPLOSIVITE = 30;
        public const byte TYPE_COLUMN_NOTE_ACCELERATION = 31;

        public const byte TYPE_COLUMN_SEXE = 32;
        public const byte TYPE_COLUMN_NOTE_REGULARITE = 33;
        public const byte TYPE_COLUMN_STATUT = 34;

        public const byte TYPE_COLUMN_LANGUE_PARLEE = 35;
        public const byte TYPE_COLUMN_CURSUS_NBA = 36;

        public const byte TYPE_COLUMN_NIVEAU_ESTIME = 37;
        public const byte TYPE_COLUMN_POTENTIEL_ESTIME = 38;
        public const byte TYPE_COLUMN_INJURY_FREQUENCY = 39;

        // Autre Column qui n'existent pas.
        public const byte TYPE_COLUMN_ADD_TRACKING_LIST = 200;
        public const byte TYPE_COLUMN_CALL_NATIONAL_TEAM = 201;

        // Colonne invisible sauf au niveau de la parametrage des colonnes disponible.
        public const byte TYPE_COLUMN_STATE_PLAYER = 202;
        public const byte TYPE_COLUMN_NAME_PLAYER = 203;
        public const byte TYPE_COLUMN_NAME_EQUIPE = 204;
        public const byte TYPE_COLUMN_CURSUS = 205;
        public const byte TYPE_COLUMN_FAME_INTEREST = 206;
        public const byte TYPE_COLUMN_TOWN_INTEREST = 207;

        private int _index;
        private string _header;
        private string _tooltip;
        private string _usualDisplay;
        private bool _isVisible;
        private byte _type;
        private bool _canUserModifyVisibility;

        /// <summary>
        /// Shorter form that reuses the tooltip as the usual display text.
        /// </summary>
        public ListColumnSearch(string header, string tooltip, bool isVisible, byte type, bool canUserModifyVisibility = true)
            : this(header, tooltip, tooltip, isVisible, type, canUserModifyVisibility)
        {

        }

        public ListColumnSearch(string header, string tooltip, string usualDisplay, bool isVisible, byte type, bool canUserModifyVisibility = true)
        {
            // Index starts at 0 and must be assigned by the owner before IsVisible is set;
            // otherwise the setter writes slot 0.
            this._index = 0;
            this._header = header;
            this._tooltip = tooltip;
            this._usualDisplay = usualDisplay;
            this._type = type;
            // The field is written directly, so construction does not touch
            // SearchPlayerController.CorrespondanceTrue.
            this._isVisible = isVisible;
            this._canUserModifyVisibility = canUserModifyVisibility;

        }

        public override string ToString()
        {
            // Debug form index-header-type-visibility, for example "3-Age-1-True".
            return this._index + "-" + this._header + "-" + this._type + "-" + this._isVisible;
        }

        public int Index
        {
            get { return this._index; }
            set { this._index = value; }
        }

        public string Header
        {
            get { return this._header; }
            set { this._header = value; }
        }

        public string Tooltip
        {
            get { return this._tooltip; }
            set { this._tooltip = value; }
        }

        public string UsualDisplay
        {
            get { return this._usualDisplay; }
            set { this._usualDisplay = value; }
        }

        /// <summary>
        /// Type and CanUserModifyVisibility have no setter, so they are fixed at construction.
        /// </summary>
        public byte Type
        {
            get { return this._type; }
        }

        public bool CanUserModifyVisibility
        {
            get { return this._canUserModifyVisibility; }
        }

        public bool IsVisible
        {
            get { return this._isVisible; }
            // Besides storing the flag, this mirrors it into
            // SearchPlayerController.CorrespondanceTrue at this column's Index, which must already
            // exist in that collection.
            set
            {
                this._isVisible = value;
                SearchPlayerController.CorrespondanceTrue[_index] = value;
            }
        }
    }
}

// LISTCOMPETITIONS

public class ListCompetitions
{
    /// <summary>
    /// ListCompetitions wraps a Competition for a list row with its star path and country; the
    /// hyperlink tag stays 0 unless it is set through its property.
    /// </summary>
    private string _niveau;
    private Competition _competition;
    private Pays _paysObjet;

    private int _tagHyperlinkCompetition;

    /// <summary>
    /// competition must not be null; its Reputation goes straight to the star conversion, without
    /// the scaling by 5 that ListCoach applies.
    /// </summary>
    public ListCompetitions(Competition competition)
    {
        _competition = competition;
        _niveau = Utils.GetPathNbEtoilePourcentage(_competition.Reputation);
        if (_competition.ChampionnatPays > 0)
        {
            _paysObjet = Pays_SVC.RechercherPaysParId(_competition.ChampionnatPays);
        }
        else
        {
            // A competition without a positive country id gets a Pays built from an empty string
            // instead of null, so code reading PaysObjet can dereference it.
            _paysObjet = new Pays(string.Empty);
        }

        SetTagHyperlinks();
    }

    void SetTagHyperlinks()
    {

    }

    #region Public properties

    /// <summary>
    /// On récupère l'instance "Pays" de la nationalité de la Competition 
    /// </summary>
    public Pays PaysObjet
    {
        get
        {
            return _paysObjet;
        }
    }

    public string Niveau
    {
        get
        {
            return this._niveau;
        }
        set
        {
            this._niveau = value;
        }
    }

    public Competition CompetitionObjet
    {
        get
        {
            return this._competition;
        }
    }

    public string TagHyperlinkCompetition
    {
        get
        {
            return this._tagHyperlinkCompetition.ToString();
        }
        set
        {
            // Same parsing as the ListCoach tags: null stores 0 and a non-numeric string throws
            // FormatException.
            this._tagHyperlinkCompetition = Convert.ToInt32(value);
        }
    }
    #endregion

}


// LISTE CRITERE RECHERCHE

namespace Assets.Prefabs.Search
{
    /// <summary>
    /// Pairs a numeric criterion type with its display name for search criteria lists; both are
    /// plain settable values.
    /// </summary>
    public class ListeCritereRecherche
    {
        private int _typeCritere;
        private string _nomCritere;

        public ListeCritereRecherche(int type,string nom)
        {
            _typeCritere = type;
            _nomCritere = nom;
        }

        #region Public property
        public int TypeCritere
        {
            get
            {
                return _typeCritere;
            }
            set
            {
                this._typeCritere = value;
            }
        }
        public string NomCritere
        {
            get
            {
                return _nomCritere;
            }
            set
            {
                this._nomCritere = value;
            }
        }
        #endregion
    }
}
