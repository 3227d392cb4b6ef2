/*
 * Fills a player profile page from service lookups on one stored player: nationality, birthplace,
 * preferred positions, liked people, spoken languages, retirement wishes, draft pick and NBA
 * years. SetJoueur stores the player and the string from RechercherStringSexe, which is appended
 * to several resource keys to pick the wording for the player's sex, then calls Remplir. Remplir
 * sets the section titles, runs each section filler and, last of all, recolours the background
 * rows. Each filler catches and logs its own exceptions, so a failure in one section does not stop
 * the others. The shown fillers hide or show their rows, and the final recolour depends on that.
 */
using Helper = LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LibCONSTANTES.Joueurs;
using LibLOCA;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Geographie;
using LibMETIER.Humains;
using LibMETIER.Humains.Affinites;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Coachs;
using LibSVC.Geographie;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

public partial class ProfilePlayerController : MonoBehaviour, IPageBPM {

  #region Textes

  /// <summary>
  /// Heading control that Init fills with the preferred-positions title; no other shown method
  /// writes to it.
  /// </summary>
  public ExtendedTextController textBlock2;

  #endregion

  #region Joueur

  /// <summary>
  /// Player on display, set only by SetJoueur and read by every filler; if a filler runs before it
  /// is set, the null access is caught and logged inside that filler.
  /// </summary>
  private Joueur _joueur;

  #endregion

  /// <summary>
  /// Sets only the preferred-positions heading; the rest of the page is filled by Remplir.
  /// </summary>
  public void Init() {
    textBlock2.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_POS_PREF");
  }

  /// <summary>
  /// Expects EtatCivil to be a JoueurEtatCivil; otherwise the as-cast gives null and reading Sexe
  /// throws here, outside any try block. The suffix is set before Remplir because the draft,
  /// retirement and position keys are built with it.
  /// </summary>
  public void SetJoueur(Joueur joueur) {
    _joueur = joueur;
    femme = LibSVC.Design.Design_SVC.RechercherStringSexe((joueur.EtatCivil as JoueurEtatCivil).Sexe);
    Remplir();
  }

  /// <summary>
  /// Empty, so the page does not change its layout when the resolution changes.
  /// </summary>
  public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height) {

  }

  #region Data

  /// <summary>
  /// Backgrounds are addressed by index: 0 birthplace, 4 draft, 5 top-league years, 6 retirement, 7
  /// international retirement. The order in the inspector must match; a row the list lacks is skipped.
  /// </summary>
  public RectangleBackController[] _rectanglesBacks;
  /// <summary>
  /// Section titles filled by Remplir from localized resources, each with the localized colon
  /// appended except the main title.
  /// </summary>
  public ExtendedTextController titre_partie_informations;
  public ExtendedTextController textblock_titre_langues_parlees;
  public ExtendedTextController textblock_titre_personnes_appreciees;

  /// <summary>
  /// Birthplace and draft labels and values; RemplirVilleNaissance and RemplirDraft write them and
  /// hide or show them with background rows 0 and 4.
  /// </summary>
  public ExtendedTextController textblock_titre_ville_naissance;
  public ExtendedTextController textblock_valeur_ville_naissance;
  public ExtendedTextController textblock_titre_draft;
  public ExtendedTextController textblock_valeur_draft;
  /// <summary>
  /// NBA-years label and value, shown only by RemplirAnneesNBA and only when it counts at least one
  /// year.
  /// </summary>
  public ExtendedTextController textblock_valeur_annees_nba;
  public ExtendedTextController textblock_titre_annees_nba;

  /// <summary>
  /// Retirement notices written by RemplirRetraites; each one is hidden when its condition does not
  /// hold.
  /// </summary>
  public ExtendedTextController textblock_retraite;
  public ExtendedTextController textblock_retraite_internationale;

  public ExtendedTextController textblock_titre_nationalite;
  public ExtendedTextController textblock_valeur_nationalite;

  public ExtendedTextController textblock_valeur_personnes_appreciees;

  public ExtendedTextController textblock_valeur_langues_parlees;

  public ExtendedImageController terrain_postes_preferes;
  public GameObject canvas1;

  /// <summary>
  /// Title and value controls for the meneur position; the four groups below repeat the pattern for
  /// arriere, ailier, interieur and pivot, and SetValuePostePrefere writes the title and value of
  /// each.
  /// </summary>
  public ExtendedTextController textblock_titre_meneur;
  public ExtendedTextController textblock_valeur_meneur;
  public ExtendedImageController pion_poste_meneur;
  public ExtendedTextController label_pion_poste_meneur;

  public ExtendedTextController textblock_titre_arriere;
  public ExtendedTextController textblock_valeur_arriere;
  public ExtendedImageController pion_poste_arriere;
  public ExtendedTextController label_pion_poste_arriere;

  public ExtendedTextController textblock_titre_ailier;
  public ExtendedTextController textblock_valeur_ailier;
  public ExtendedImageController pion_poste_ailier;
  public ExtendedTextController label_pion_poste_ailier;

  public ExtendedTextController textblock_titre_interieur;
  public ExtendedTextController textblock_valeur_interieur;
  public ExtendedImageController pion_poste_interieur;
  public ExtendedTextController label_pion_poste_interieur;

  public ExtendedTextController textblock_titre_pivot;
  public ExtendedTextController textblock_valeur_pivot;
  public ExtendedImageController pion_poste_pivot;
  public ExtendedTextController label_pion_poste_pivot;
  #endregion

  #region Remplir

  /// <summary>
  /// Ignores the saved state and refills everything from the stored player; GetState returns an
  /// empty state, so there is nothing to restore.
  /// </summary>
  public  void RemplirBack(StateUserControl state) {
    Remplir();
  }

  public  StateUserControl GetState() {
    return new StateUserControl();
  }

  public  bool CanStillBeDisplayed() {
    return true;
  }

  /// <summary>
  /// Suffix from RechercherStringSexe; resource keys such as PLAYER_DRAFTED,
  /// RETRAITE_JOUEUR_DEFINITIVE and POSTE_PIVOT get it appended. It is set only in SetJoueur, so
  /// calling Remplir first uses null, and concatenating null gives the bare key.
  /// </summary>
  string femme;

  /// <summary>
  /// Title lookups come first and share this method's try block, so a throw there skips every
  /// section after it; the section fillers each guard themselves.
  /// </summary>
  public void Remplir() {
    try {
      titre_partie_informations.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_INFORMATIONS");
      textblock_titre_langues_parlees.Text = Localisation.GetStringFromResources("HUMAIN_LANGUES_PARLEES") + Localisation.GetColon();
      textblock_titre_personnes_appreciees.Text = Localisation.GetStringFromResources("HUMAIN_PERSONNES_PREFEREES") + Localisation.GetColon();
      textblock_titre_ville_naissance.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_VILLE_NAISSANCE") + Localisation.GetColon();
      
      //Nationalite
      RemplirNationaliteDUnePersonne();

      //Ville naissance.
      RemplirVilleNaissance();

      //Postes
      RemplirPionsPostes();

      //Personnes appreciees
      RemplirPersonnesPreferees();

      //Langues parlees
      RemplirLanguesParlees();

      //Retraite
      RemplirRetraites();

      //Draft
      RemplirDraft();

      //Annees nba
      RemplirAnneesNBA();

      // Runs after every filler because it only stripes rows that are active at this point.
      ArrangerLesBacks();
    } catch (Exception ex) {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }
  
  /// <summary>
  /// The draft row (background 4) is shown only when a pick exists for the player's id. The text
  /// starts with the competition token #c1 and the colon, followed by the localized sentence. In
  /// that sentence #year, #tour and #position are replaced; for example, year 2015, round 2 and
  /// position 37 replace #year, #tour and #position with "2015", "2", "37". Tokens #c1 and #t1 are
  /// registered in the link list with the competition and team, and the text goes to
  /// GetXamlHyperlink together with that list.
  /// </summary>
  private void RemplirDraft() {
    try {
      var draft = LibSVC.Competitions.Clubs.Drafts_SVC.RechercherDraftPickByJoueur((_joueur.EtatCivil as JoueurEtatCivil).IdJoueur);
      if (draft != null) {
        _rectanglesBacks.ElementAtOrDefault(4)?.gameObject.SetActive(true);
        textblock_titre_draft.Text = Localisation.GetStringFromResources("DRAFT_TITRE") + Localisation.GetColon();
        var c = Competitions_SVC.RechercherCompetitionParId(draft.id_championnat);
        var identifications_liens = new List<AffichageDesHyperlinks>();
        AffichageDesHyperlinks.AjouterUneCompetition("#c1", c, ref identifications_liens);
        // The year comes from RechercherAnneeAAfficher on the pick, not from a raw field of the
        // draft record.
        var txt = Localisation.GetStringFromResources("PLAYER_DRAFTED" + femme).Replace("#year", LibSVC.Competitions.Clubs.Drafts_SVC.RechercherAnneeAAfficher(draft).ToString()).Replace("#tour", draft.tour.ToString()).Replace("#position", draft.position.ToString());
        AffichageDesHyperlinks.AjouterUneEquipe("#t1", draft.idt, ref identifications_liens);
        textblock_valeur_draft.GetXamlHyperlink("#c1" + Localisation.GetColon() + txt, identifications_liens);
      } else {
        // Only the background row is hidden; the draft title and value controls keep whatever they
        // held before.
        _rectanglesBacks.ElementAtOrDefault(4)?.gameObject.SetActive(false);
      }
    } catch (Exception ex) {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Counts only for players whose Sexe equals Sexe.H; all other players have the label, value and
  /// row 5 hidden.
  /// </summary>
  private void RemplirAnneesNBA() {
    try {
      byte annees = 0;
      if ((_joueur.EtatCivil as JoueurEtatCivil).Sexe == (byte)Sexe.H) {
        var cursus = _joueur.EtatCivil.RechercherLeCursusDuJoueurDansLaCompetition(Competition.LIGUE_NBA_ID);
        annees = cursus.AnneesEffectuees;
        // A cursus with zero completed years hides the line, just as a non-H player does.
        if (annees > 0) {
          var txt_nba = Localisation.GetStringFromResources("CURSUS_COMPETITION_2") + Localisation.GetColon();
          var identifications_liens = new List<AffichageDesHyperlinks>();
          AffichageDesHyperlinks.AjouterUneCompetition("#c1", Competition.LIGUE_NBA_ID, ref identifications_liens);
          // The title is built as hyperlink text, with #c1 registered as the NBA competition.
          textblock_titre_annees_nba.GetXamlHyperlink(txt_nba, identifications_liens);
          
          textblock_valeur_annees_nba.Text = annees.ToString();
          textblock_valeur_annees_nba.gameObject.SetActive(true);
          textblock_titre_annees_nba.gameObject.SetActive(true);
          _rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(true);
        } else {
          textblock_valeur_annees_nba.gameObject.SetActive(false);
          textblock_titre_annees_nba.gameObject.SetActive(false);
          _rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(false);
        }
      } else {
        textblock_valeur_annees_nba.gameObject.SetActive(false);
        textblock_titre_annees_nba.gameObject.SetActive(false);
        _rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(false);
       }
    } catch (Exception ex) {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// A ChoixRetraite of 1 selects the definitive message and 2 the hesitant one. Any other value,
  /// or no record at all, hides the notice and row 6. The international notice is decided
  /// separately below.
  /// </summary>
  private void RemplirRetraites() {
    try {
      var r = LibSVC.Humains.Retraite_SVC.RechercherLeDesirDeRetraiteDUnJoueur((_joueur.EtatCivil as JoueurEtatCivil).IdJoueur);
      if (r != null) {
        textblock_retraite.gameObject.SetActive(true);
        _rectanglesBacks.ElementAtOrDefault(6)?.gameObject.SetActive(true);
        switch (r.ChoixRetraite) {
          case 1:
          textblock_retraite.Text = Localisation.GetStringFromResources("RETRAITE_JOUEUR_DEFINITIVE" + femme);
          break;
          case 2:
          textblock_retraite.Text = Localisation.GetStringFromResources("RETRAITE_JOUEUR_HESITANT" + femme);
          break;
          default:
          textblock_retraite.gameObject.SetActive(false);
          _rectanglesBacks.ElementAtOrDefault(6)?.gameObject.SetActive(false);
          break;
        }
      } else {
        textblock_retraite.gameObject.SetActive(false);
        _rectanglesBacks.ElementAtOrDefault(6)?.gameObject.SetActive(false);
      }
      // The international notice and row 7 appear only when RetraiteInternationale is exactly 1,
      // whatever the result of the club retirement lookup.
      if (_joueur.EtatCivil.RetraiteInternationale == 1) {
        textblock_retraite_internationale.gameObject.SetActive(true);
        _rectanglesBacks.ElementAtOrDefault(7)?.gameObject.SetActive(true);
        textblock_retraite_internationale.Text = Localisation.GetStringFromResources("RETRAITE_JOUEUR_INTERNATIONALE" + femme);
      } else {
        textblock_retraite_internationale.gameObject.SetActive(false);
        _rectanglesBacks.ElementAtOrDefault(7)?.gameObject.SetActive(false);
      }
    } catch (Exception ex) {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// One nationality shows a singular title and one value. When Nationalite_bis is above zero, the
  /// title switches to the plural key and the second value is appended after a comma, giving text
  /// like "A, B". Both values are worded by RechercherNationalite for the player's sex.
  /// </summary>
  private void RemplirNationaliteDUnePersonne() {
    try {
      textblock_titre_nationalite.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_LABEL_NATION") + Localisation.GetColon();
      var pays = Pays_SVC.RechercherPaysParId((_joueur.EtatCivil as JoueurEtatCivil).Nationalite);
      textblock_valeur_nationalite.Text = pays.RechercherNationalite((_joueur.EtatCivil as JoueurEtatCivil).Sexe);
      if ((_joueur.EtatCivil as JoueurEtatCivil).Nationalite_bis > 0) {
        textblock_titre_nationalite.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_NATIONALITES") + Localisation.GetColon();
        var pays2 = Pays_SVC.RechercherPaysParId((_joueur.EtatCivil as JoueurEtatCivil).Nationalite_bis);
        textblock_valeur_nationalite.Text += ", " + pays2.RechercherNationalite((_joueur.EtatCivil as JoueurEtatCivil).Sexe);
      }
    } catch (Exception ex) {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Row 0 is shown before the city lookup and hidden again if the lookup returns null. The id test
  /// alone does not guarantee the line is shown.
  /// </summary>
  private void RemplirVilleNaissance() {
    try {
      if (_joueur.EtatCivil.IdVilleNaissance > 0) {
        textblock_titre_ville_naissance.gameObject.SetActive(true);
        textblock_valeur_ville_naissance.gameObject.SetActive(true);
        _rectanglesBacks.ElementAtOrDefault(0)?.gameObject.SetActive(true);
        var ville = Villes_SVC.RechercherVilleParId(_joueur.EtatCivil.IdVilleNaissance);
        if (ville != null) {
          var pays = Pays_SVC.RechercherPaysParId(ville.IdPays);
          var region = pays.RechercherRegionParId(ville.IdRegion);
          // The result reads "City (Region, Country)", or "City (Country)" when the country has no
          // matching region.
          textblock_valeur_ville_naissance.Text = ville.RechercherNomDeLaVille() + " (" + (region != null ? region.Nom + ", " : string.Empty) + pays.NomPays + ")";
        } else {
          textblock_titre_ville_naissance.gameObject.SetActive(false);
          textblock_valeur_ville_naissance.gameObject.SetActive(false);
          _rectanglesBacks.ElementAtOrDefault(0)?.gameObject.SetActive(false);
        }
      } else {
        textblock_titre_ville_naissance.gameObject.SetActive(false);
        textblock_valeur_ville_naissance.gameObject.SetActive(false);
        _rectanglesBacks.ElementAtOrDefault(0)?.gameObject.SetActive(false);
      }
    } catch (Exception ex) {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Keeps player-to-player and player-to-coach affinities strictly above 70, highest first. With
  /// none, the value is "/".
  /// </summary>
  private void RemplirPersonnesPreferees() {
    try {
      textblock_valeur_personnes_appreciees.Text = string.Empty;

      var affinites = _joueur.EtatDuJoueur.ListeDAffinites.Where(u => u.ValeurAffinite > 70 && (u is AffiniteJoueurJoueur || u is AffiniteJoueurCoach)).OrderByDescending(u => u.ValeurAffinite).ToList();
      if (affinites.Count == 0) {
        textblock_valeur_personnes_appreciees.Text = "/";
      } else {
        var vp = string.Empty;
        // Tokens count down from #p999, #p998 and so on. Every token stays three digits for up to
        // 900 entries, so no token is a prefix of another.
        var nombre = 999;
        var liens = new List<AffichageDesHyperlinks>();
        for (int i = 0; i < affinites.Count; i++) {
          var h = "#p" + nombre;
          nombre--;
          var nom_affinite = LibSVC.Humains.Affinites_SVC.RechercherLeNomDuTypeDAffinite((_joueur.EtatCivil as JoueurEtatCivil).Sexe, ((JoueurEtatCivil)_joueur.EtatCivil).IdEquipe, affinites[i]);
          // The affinity type name goes in parentheses only when it is non-empty, for example
          // "#p999 (name)".
          var txt = h + (nom_affinite.Length > 0 ? " (" + nom_affinite + ")" : string.Empty);
          bool afficher_la_personne = true;
          if (affinites[i] is AffiniteJoueurJoueur) {
            var j = Joueurs_SVC.RechercherJoueurParId(affinites[i].IdPersonneAimee);
            if (j != null) {
              AffichageDesHyperlinks.AjouterUnJoueur(h, j, ref liens, true);
            } else {
              // A liked person who can no longer be found is left out of the text, and its token
              // is not registered.
              afficher_la_personne = false;
            }
          } else if (affinites[i] is AffiniteJoueurCoach) {
            var c = Coachs_SVC.RechercherCoachParId(affinites[i].IdPersonneAimee);
            if (c != null) {
              AffichageDesHyperlinks.AjouterUnCoach(h, c, ref liens, true);
            } else {
              afficher_la_personne = false;
            }
          }
          if (i > 0 && afficher_la_personne) {
            vp += ", ";
          }
          if (afficher_la_personne) {
            vp += txt;
          }
        }
        textblock_valeur_personnes_appreciees.GetXamlHyperlink(vp, liens);
      }
    } catch (Exception ex) {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Keeps languages learned to at least 30, highest first, each written as "Name (level)". The
  /// level is omitted when empty, and the value is "/" when no language qualifies.
  /// </summary>
  private void RemplirLanguesParlees() {
    try {
      var les_langues_parlees = _joueur.EtatCivil.LanguesParlees.Where(u => u.Apprentissage >= 30f).OrderByDescending(u => u.Apprentissage).ToList();
      if (les_langues_parlees.Count == 0) {
        textblock_valeur_langues_parlees.Text = "/";
      } else {
        var m = string.Empty;
        for (int i = 0; i < les_langues_parlees.Count; i++) {
          if (i > 0)
            m += ", ";
          var niveau = Langues_SVC.RechercherLeNiveauDeMaitriseDeLaLangue(les_langues_parlees[i]);
          m += Langues_SVC.RechercherLangueParId(les_langues_parlees[i].IdLangue).NomLangue;
          if (niveau.Length > 0)
            m += " (" + niveau + ")";
        }
        textblock_valeur_langues_parlees.Text = m;
      }
    } catch (Exception ex) {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  /// <summary>
  /// Stripes only the active rows: the first, third, and so on get the alternate colour. With rows
  /// 0, 4 and 6 active, row 0 is alternate, row 4 is not and row 6 is alternate. isActiveAndEnabled
  /// is also false when a parent object is inactive.
  /// </summary>
  private void ArrangerLesBacks() {
    try {
      var j = 0;
      for (int i = 0; i < _rectanglesBacks.Length; i++) {
        if (_rectanglesBacks[i].isActiveAndEnabled) {
          if (j % 2 == 0) {
            _rectanglesBacks[i].IsAlternateColor = true;
          } else {
            _rectanglesBacks[i].IsAlternateColor = false;
          }
          j++;
        }
      }
    } catch (Exception ex) {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }
  /// <summary>
  /// Calls SetValuePostePrefere once per position with that aptitude and the position name key
  /// carrying the suffix.
  /// </summary>
  private void RemplirPionsPostes() {
    try {
      SetValuePostePrefere(_joueur.Aptitudes.Aptitude_meneur, Localisation.GetStringFromResources("POSTE_MENEUR" + femme), pion_poste_meneur, label_pion_poste_meneur, Postes_CONSTANTES.POSITION_meneur, textblock_titre_meneur, textblock_valeur_meneur);
      SetValuePostePrefere(_joueur.Aptitudes.Aptitude_arriere, Localisation.GetStringFromResources("POSTE_ARRIERE" + femme), pion_poste_arriere, label_pion_poste_arriere, Postes_CONSTANTES.POSITION_arriere, textblock_titre_arriere, textblock_valeur_arriere);
      SetValuePostePrefere(_joueur.Aptitudes.Aptitude_ailier, Localisation.GetStringFromResources("POSTE_AILIER"+ femme ), pion_poste_ailier, label_pion_poste_ailier, Postes_CONSTANTES.POSITION_ailier, textblock_titre_ailier, textblock_valeur_ailier);
      SetValuePostePrefere(_joueur.Aptitudes.Aptitude_interieur, Localisation.GetStringFromResources("POSTE_INTERIEUR" + femme), pion_poste_interieur, label_pion_poste_interieur, Postes_CONSTANTES.POSITION_interieur, textblock_titre_interieur, textblock_valeur_interieur);
      SetValuePostePrefere(_joueur.Aptitudes.Aptitude_pivot, Localisation.GetStringFromResources("POSTE_PIVOT" + femme), pion_poste_pivot, label_pion_poste_pivot, Postes_CONSTANTES.POSITION_pivot, textblock_titre_pivot, textblock_valeur_pivot);
    } catch (Exception ex) {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }
  
  /// <summary>
  /// Writes "name:" as the title and the aptitude text from
  /// RechercherAptitudeSurLePosteString(valeur) as the value.
  /// </summary>
  private void SetValuePostePrefere(int valeur, string nom_poste, ExtendedImageController pion_poste, ExtendedTextController textblock_associe, Position position_centre, ExtendedTextController titre_textuel, ExtendedTextController valeur_textuelle) {
    try {
      var para = LibSVC.Joueurs.Joueurs_SVC.RechercherAptitudeSurLePosteString(valeur);
      titre_textuel.Text = nom_poste + Localisation.GetColon();
      valeur_textuelle.Text = para;
    } catch (Exception ex) {
      Helper.Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
    }
  }

  #endregion

  /// <summary>
  /// Always allows removal from the grid centre.
  /// </summary>
  public bool CanBeRemovedFromGridCenter() {
    return true;
  }
}
