/*
 * Builds one row that describes a player's contract for a list display. The constructor looks up
 * the player, fills the contract texts and a per-year salary schedule through
 * RemplirDonneesContrat, then asks for the player's level relative to our competition. That level
 * chooses between a star image and an "unknown level" text. The schedule is kept twice, as
 * formatted strings in _annees and as converted integers in _anneesValeur, and the five fixed
 * Annee properties read it back by position. Each step logs exceptions through Monitoring instead
 * of throwing, so a failed step leaves its fields at their defaults.
 */
using System;
using System.Collections.Generic;

using LibTRANSVERSE.Helper;

using LibMEMOIRE.IHM;

using LibSVC;
using LibSVC.Equipes;
using LibSVC.Devises;
using LibSVC.Competitions;
using LibSVC.Joueurs;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Geographie;

using LibMEMOIRE.Options;

using LibMETIER.Joueurs;
using LibMETIER.Geographie;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Matchs;
using LibMETIER.Contrats;
using LibMETIER.Calendrier;

using LibLOCA;

public class ListDisplayContracts
{
  int _tagHyperlinkJoueur;
  private ContratJoueur _contrat;
  private string _nomException;
  private string _typeContrat;
  private List<int> _anneesValeur;
  private List<string> _annees;
  private Joueur _joueurObjet;
  private string _statutJoueur;

  private string _valeurEtoilesPath;

  private bool _showLevel;
  private string _tooltipLevel;
  private string _textErrorLevel;
  private double _level;

  /// <summary>
  /// _joueurObjet must be found before RemplirDonneesContrat runs, because that method reads the
  /// player's civil state and status. If the level lookup throws, _showLevel stays false and _level
  /// stays 0.
  /// </summary>
  public ListDisplayContracts(ContratJoueur cj)
  {
    try
    {
      _annees = new List<string>();
      _anneesValeur = new List<int>();

      _contrat = cj;

      _joueurObjet = Joueurs_SVC.RechercherJoueurParId(cj.Id_joueur);

      SetTagHyperlinks(cj.Id_joueur);

      RemplirDonneesContrat();

      Tuple<double, string, string> value = Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportANotreCompetition(_joueurObjet);

      // A negative Item1 means the level is unknown. Zero or more selects a star image derived
      // from the value, and Item2 becomes the tooltip.
      if (value.Item1 >= 0)
      {
        _showLevel = true;
        _valeurEtoilesPath = Utils.GetPathNbEtoilePourcentage(value.Item1);
        _tooltipLevel = value.Item2;
        // An empty tooltip text is stored as null here, while the unknown-level branch below
        // stores an empty string instead.
        if (_tooltipLevel.Length == 0)
          _tooltipLevel = null;
      }
      else
      {
        _textErrorLevel = Localisation.GetStringFromResources("LEVEL_UNKNOWN");
        _tooltipLevel = string.Empty;
        _valeurEtoilesPath = string.Empty;
        _showLevel = false;
      }

      // Level keeps the raw value, including a negative one from the unknown case.
      _level = value.Item1;
    }
    catch (System.Exception er)
    {
      Monitoring.Exception(er, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  private void RemplirDonneesContrat()
  {
    try
    {
      _nomException = Contrats_SVC.RechercherLeNomDeLException(_contrat.TypeException);
      _typeContrat = Contrats_SVC.RechercherLeNomDuTypeDeContrat(_contrat);

      double augmentation = _contrat.Augmentation_annuelle;
      double salaire = _contrat.SalaireAnnuel;

      // Only contract years from this value onward are listed. Earlier years still advance the
      // compounded salary in the loop below.
      short annee_courante = (short)(Calculs.GetAnneeDebut() + 1);

      // Single-year contracts and ContratJoueurPigisteMedical contracts get one entry: the base
      // salary in whole units, with no raise applied.
      if (_contrat.Debut_annee == _contrat.Fin_annee || _contrat is ContratJoueurPigisteMedical)
      {
        int salaireMoyen = System.Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire, 0));
        _annees.Add(Joueurs_SVC.AfficherValeur(salaireMoyen));
        _anneesValeur.Add(salaireMoyen);
      }
      else
      {
        // Worked example: Debut_annee 10, Fin_annee 13, salary 100 and a 5% raise give 100 for
        // year 11, 105 for year 12 and 110.25 for year 13. If annee_courante is 12, only 105 and
        // 110.25 are listed.
        for (int annee = _contrat.Debut_annee + 1; annee <= _contrat.Fin_annee; annee++)
        {
          // The raise compounds from the second loop year on; the first loop year keeps
          // SalaireAnnuel unchanged.
          if (annee != (_contrat.Debut_annee + 1))
            salaire = salaire + ((salaire * augmentation) / 100);

          if (annee >= annee_courante)
          {
            int salaireMoyen = System.Convert.ToInt32(Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire, 0));
            _annees.Add(Joueurs_SVC.AfficherValeur(salaireMoyen));
            _anneesValeur.Add(salaireMoyen);
          }
        }
      }

      string sexe = Design_SVC.RechercherStringSexe(_joueurObjet.EtatCivil.Sexe);

      _statutJoueur = Contrats_SVC.RechercherLeNomDuStatut(_contrat.Statut, _joueurObjet);

      // The currency suffix is added only after both lists are filled, and only the string list
      // receives it.
      RemplirLesMonnaies();
    }
    catch (System.Exception er)
    {
      Monitoring.Exception(er, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Adds the signed contract's yearly salaries after any entries already in _annees. Unlike
  /// RemplirDonneesContrat, it does not skip past years and does not touch _anneesValeur.
  /// </summary>
  public void SetContratSigne(ContratJoueur contrat_signe)
  {
    try
    {
      double augmentation = contrat_signe.Augmentation_annuelle;
      double salaire = contrat_signe.SalaireAnnuel;

      short annee_courante = (short)(Calculs.GetAnneeDebut() + 1);

      if (contrat_signe.Debut_annee == contrat_signe.Fin_annee)
      {
        _annees.Add(Joueurs_SVC.AfficherValeur((long)LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire, 0)));
      }
      else
      {
        for (int annee = contrat_signe.Debut_annee + 1; annee <= contrat_signe.Fin_annee; annee++)
        {
          if (annee != (contrat_signe.Debut_annee + 1))
            salaire = salaire + ((salaire * augmentation) / 100);

          _annees.Add(Joueurs_SVC.AfficherValeur((long)LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire, 0)));
        }
      }

      RemplirLesMonnaies();
    }
    catch (System.Exception er)
    {
      Monitoring.Exception(er, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Adds the currency abbreviation to each non-empty entry unless the entry's last character
  /// already equals the abbreviation's last character. Because of that check, running it again
  /// after SetContratSigne does not double the suffix on earlier entries. For example, with "EUR",
  /// the entry "1 200" becomes "1 200EUR", and a second pass leaves it unchanged.
  /// </summary>
  private void RemplirLesMonnaies()
  {
    try
    {
      string abrDevise = Devises_SVC.GetAbreviationDevise();
      for (int i = 0; i < _annees.Count; i++)
        if (_annees[i].Length > 0 && _annees[i][_annees[i].Length - 1] != abrDevise[abrDevise.Length - 1])
          _annees[i] += abrDevise;
    }
    catch (System.Exception er)
    {
      Monitoring.Exception(er, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  private void SetTagHyperlinks(int id_joueur)
  {
  }

  public ContratJoueur Contrat
  {
    get { return _contrat; }
    set { _contrat = value; }
  }

  public string NomException
  {
    get { return _nomException; }
    set { _nomException = value; }
  }

  public string TypeContrat
  {
    get { return _typeContrat; }
    set { _typeContrat = value; }
  }

  public string Statut
  {
    get { return _statutJoueur; }
  }

  /// <summary>
  /// Annee1 to Annee5 return the first five schedule entries by position, or an empty string when
  /// the list is shorter. Entries after the fifth are not exposed.
  /// </summary>
  public string Annee1
  {
    get { if (_annees.Count > 0) return _annees[0]; else return string.Empty; }
  }

  public string Annee2
  {
    get { if (_annees.Count > 1) return _annees[1]; else return string.Empty; }
  }

  public string Annee3
  {
    get { if (_annees.Count > 2) return _annees[2]; else return string.Empty; }
  }

  public string Annee4
  {
    get { if (_annees.Count > 3) return _annees[3]; else return string.Empty; }
  }

  public string Annee5
  {
    get { if (_annees.Count > 4) return _annees[4]; else return string.Empty; }
  }

  /// <summary>
  /// The numeric values follow the same positional rule and return 0 for a missing year.
  /// </summary>
  public int Annee1Valeur
  {
    get { if (_anneesValeur.Count > 0) return _anneesValeur[0]; else return 0; }
  }

  public int Annee2Valeur
  {
    get { if (_anneesValeur.Count > 1) return _anneesValeur[1]; else return 0; }
  }

  public int Annee3Valeur
  {
    get { if (_anneesValeur.Count > 2) return _anneesValeur[2]; else return 0; }
  }

  public int Annee4Valeur
  {
    get { if (_anneesValeur.Count > 3) return _anneesValeur[3]; else return 0; }
  }

  public int Annee5Valeur
  {
    get { if (_anneesValeur.Count > 4) return _anneesValeur[4]; else return 0; }
  }

  public Joueur JoueurObjet
  {
    get
    {
      return _joueurObjet;
    }
  }

  /// <summary>
  /// Exposed as a string for binding. The setter parses the text with Convert.ToInt32, which throws
  /// on text that is not numeric.
  /// </summary>
  public string TagHyperlinkJoueur
  {
    get
    {
      return _tagHyperlinkJoueur.ToString();
    }
    set
    {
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
  /// <summary>
  /// Always the opposite of ShowLevel, so exactly one of the two level displays is enabled.
  /// </summary>
  public bool ShowLevelError
  {
    get { return !_showLevel; }
  }

  public double Level
  {
    get { return _level; }
  }

  public string ValeurEtoilesPath
  {
    get { return _valeurEtoilesPath; }
  }
}
