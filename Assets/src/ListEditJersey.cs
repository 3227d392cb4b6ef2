/*
 * Builds one display row from a player: the constructor resolves nationality, height text,
 * position text and favourite number through the service classes, then asks for the player's level
 * against our competition. All values are computed once in the constructor, so later changes to
 * the player do not show until a new row is built. The level feeds three views: ShowLevel and
 * ShowLevelError as opposites, Valuelevel clamped to zero, and Level holding the raw value.
 */
using System;

using LibMEMOIRE.IHM;

using LibLOCA;

using LibSVC;
using LibSVC.Joueurs;
using LibSVC.Design;
using LibSVC.Geographie;

using LibMETIER.Joueurs;
using LibMETIER.Geographie;

/// <summary>
/// Row model for the jersey-editing roster: nationality, position, height, favourite number and
/// level.
/// </summary>
public class ListEditJersey
{
  /// <summary>
  /// Stays 0 unless set through TagHyperlinkJoueur; the constructor never assigns it.
  /// </summary>
  int _tagHyperlinkJoueur;
  private Joueur _objetJoueur;
  private Pays _paysObjet;
  private string _poste;
  private string _taille;
  private string _numeroFavori;

  private double _valueLevel;

  private bool _showLevel;
  private string _tooltipLevel;
  private string _textErrorLevel;
  private double _level;

  public ListEditJersey(Joueur joueur)
  {
    _objetJoueur = joueur;
    _paysObjet = Pays_SVC.RechercherPaysParId(joueur.EtatCivil.Nationalite);
    // If Taille holds a fraction, the int cast drops it before formatting.
    _taille = Joueurs_SVC.GetTailleString((int)joueur.EtatCivil.Taille, true, false);
    _poste = Joueurs_SVC.GetPosteString(joueur.Aptitudes);
    // Favourite numbers of 100 or more are shown as "-".
    if (_objetJoueur.EtatCivil.NumeroFavori < 100)
      _numeroFavori = _objetJoueur.EtatCivil.NumeroFavori.ToString();
    else
      _numeroFavori = "-";

    // Only Item1 (level) and Item2 (tooltip) are read here; Item3 is ignored.
    Tuple<double, string, string> value = Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportANotreCompetition(_objetJoueur);

    // A negative level means unrated: Valuelevel is forced to 0 while Level keeps the raw negative
    // value.
    if (value.Item1 >= 0)
    {
      _showLevel = true;
      _valueLevel = value.Item1;
      _tooltipLevel = value.Item2;
      // An empty tooltip becomes null so no tooltip is shown.
      if (_tooltipLevel.Length == 0)
        _tooltipLevel = null;
    }
    else
    {
      _textErrorLevel = Localisation.GetStringFromResources("LEVEL_UNKNOWN");
      _tooltipLevel = string.Empty;
      _valueLevel = 0;
      _showLevel = false;
    }

    _level = value.Item1;
  }

  public Joueur ObjetJoueur
  {
    get { return _objetJoueur; }
  }

  public Pays PaysObjet
  {
    get { return _paysObjet; }
  }

  public string Poste
  {
    get { return _poste; }
  }
  public string Taille
  {
    get { return _taille; }
  }

  public string NumeroFavori
  {
    get { return _numeroFavori; }
  }

  public string TagHyperlinkJoueur
  {
    get
    {
      return _tagHyperlinkJoueur.ToString();
    }
    set
    {
      // Throws FormatException on non-numeric text.
      _tagHyperlinkJoueur = System.Convert.ToInt32(value);
    }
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
    get { return !_showLevel; }
  }

  public double Level
  {
    get { return _level; }
  }

  /// <summary>
  /// Read this rather than Level when a value of zero or more is needed, since Level can be
  /// negative.
  /// </summary>
  public double Valuelevel
  {
    get { return _valueLevel; }
  }
}
