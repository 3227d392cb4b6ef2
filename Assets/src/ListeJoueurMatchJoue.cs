/*
 * Holds one player of a played match for a list view. The constructor works out the display values
 * once: the height string, the country of nationality, the position string, and a level from
 * Joueurs_SVC called with 0 as its second argument. The read-only properties then expose these
 * values. ShowLevel and ShowLevelError are always opposite, and TextErrorLevel is set only when
 * the level is unknown. AssociatedRow and RangJoueur are settable links to a grid row and a rank.
 */
using Assets.Scripts.UIElements;
using LibLOCA;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibSVC.Equipes;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using System;

public class ListeJoueurMatchJoue
{
    private JoueurMatchJoue _joueur;
    private string _taille;
    private string _poste;
    private Pays _paysObject;

    private bool _showLevel;
    private string _tooltipLevel;
    private string _textErrorLevel;
    private double _level; 

    private RowData _row;
    private int _rangJoueur;
    #region Accesseurs
    public string Taille
    {
        get { return _taille; }
    }
    public string Poste
    {
        get { return _poste; }
    }
    public Pays PaysObjet
    {
        get { return _paysObject; }
    }
    public JoueurMatchJoue ObjetJoueurMatchJoue
    {
        get { return _joueur; }
        // Changing the player here does not recompute Taille, Poste, PaysObjet or Level. Those
        // keep the values computed for the player given to the constructor.
        set { _joueur = value; }
    }
    public bool ShowLevel
    {
        get { return _showLevel; }
    }
    public string TooltipLevel
    {
        get { return _tooltipLevel; }
    }
    public string TextErrorLevel
    {
        get { return _textErrorLevel; }
    }
    public bool ShowLevelError
    {
        // Always the negation of ShowLevel, so exactly one of the two is true.
        get { return !_showLevel; }
    }
    public double Level
    {
        get { return _level; }
    }
    public RowData AssociatedRow
    {
        get { return _row; }
        set { _row = value; }
    }
    public int RangJoueur
    {
        get { return _rangJoueur; }
        set { _rangJoueur = value; }
    }
    #endregion
    public ListeJoueurMatchJoue(JoueurMatchJoue joueur, int rangJoueur)
    {
        //On calcule la taille du joueur en string, le pays de sa nationalité, son poste et son niveau.
        _joueur = joueur;
        _rangJoueur = rangJoueur;
        _taille = Joueurs_SVC.GetTailleString(joueur.ObjetJoueur.EtatCivil.Taille, true);

        _paysObject = Pays_SVC.RechercherPaysParId(joueur.ObjetJoueur.EtatCivil.Nationalite);
        _poste = Joueurs_SVC.GetPosteString(joueur.ObjetJoueur.Aptitudes);

        // Item1 is the level, and a negative Item1 is treated as an unknown level. Item2 becomes
        // the tooltip when the level is known.
        Tuple<double, string, string> resultat = Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportALaCompetition(_joueur.ObjetJoueur, 0);
        if (resultat.Item1 >= 0)
        {
            _showLevel = true;
            _tooltipLevel = resultat.Item2;
            // An empty tooltip becomes null here, while the unknown-level branch sets
            // String.Empty. The two cases therefore give different TooltipLevel values.
            if(_tooltipLevel.Length == 0)
            {
                _tooltipLevel = null;
            }
        }
        else
        {
            _textErrorLevel = Localisation.GetStringFromResources("LEVEL_UNKNOWN");
            _tooltipLevel = String.Empty;
            _showLevel = false;
        }
        // The raw value is kept even when it is negative. For example, Item1 = -1 gives Level -1,
        // ShowLevel false, and TextErrorLevel taken from LEVEL_UNKNOWN.
        _level = resultat.Item1;
    }
}
