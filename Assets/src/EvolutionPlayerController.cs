/*
 * Turns one player's individual training into four lists of worked attributes and a four-week bar
 * chart of forecast form and freshness. Init only stores the player, team, collective training and
 * individual training, and sets two fixed titles. Remplir must run after it: it marks attributes
 * as worked, either every attribute with a non-zero value in the chosen profile or one specific
 * attribute. It then writes the names into the attack, defence, mental and physical labels, hides
 * empty ones, and plots the service's monthly forecast. Init and Remplir both catch and log their
 * exceptions, so a failure leaves the page partly filled.
 */
using Helper = LibTRANSVERSE.Helper;
using LibCONSTANTES.Joueurs;
using LibLOCA;
using LibMETIER.Entrainements;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player training page: lists the attributes his individual training works, grouped as attack,
/// defence, mental and physical, and charts his form and freshness over four weeks.
/// </summary>
public class EvolutionPlayerController : MonoBehaviour, IPageBPM
{
    /// <summary>
    /// Each category label ends up holding a comma-separated list of attribute names for one group;
    /// Remplir empties it on every pass and hides it when nothing in its group is worked.
    /// </summary>
    public ExtendedTextController label_attributs_attaque;
    public ExtendedTextController label_attributs_defense;
    public ExtendedTextController label_attributs_physique;
    public ExtendedTextController label_attributs_mental;
    /// <summary>
    /// These two titles are set once in Init and are not touched again by Remplir.
    /// </summary>
    public ExtendedTextController textblockEvolution;
    public ExtendedTextController textblockPrevision;
    /// <summary>
    /// Holiday notice; its text is set only at the moment it is activated, inside Remplir.
    /// </summary>
    public ExtendedTextController textboxVacances;
    /// <summary>
    /// Receives two bars per week from Remplir, eight in all, after being cleared.
    /// </summary>
    public BarChartController graphiqueEvolution;

    /// <summary>
    /// The four fields below are set only by Init and read only by Remplir, so Init must run first
    /// for the page to show this player.
    /// </summary>
    private Joueur joueur;
    private Equipe equipe;
    private Entrainement entrainement;
    /// <summary>
    /// May be null: Remplir then marks no attribute as worked, shows the "none" text, and still
    /// passes the null on to the forecast service.
    /// </summary>
    private EntrainementIndividuel entrainementIndividuel;


    /// <summary>
    /// Only stores the data and sets the static titles; Remplir builds the content. max_height is
    /// not used.
    /// </summary>
    public void Init(Joueur joueur, Equipe equipe, Entrainement entrainement, EntrainementIndividuel entrainementIndividuel, double max_height)
    {
        // The titles are set before the data fields, so if a title lookup throws, the exception is
        // logged and the four fields keep their previous values.
        try
        {
            // Labels
            textblockEvolution.Text = Localisation.GetStringFromResources("ENTRAINEMENT_EVOLUTION_ATTRIBUT");
            textblockPrevision.Text = Localisation.GetStringFromResources("ENTRAINEMENT_PREVISION_FATIGUE_FORME");
            this.joueur = joueur;
            this.equipe = equipe;
            this.entrainement = entrainement;
            this.entrainementIndividuel = entrainementIndividuel;
        }
        catch (Exception ex)
        {
            // The logged context is the class name followed by the name of the current method.
            Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// Recomputes the whole page from the fields stored by Init, so it can be called again whenever
    /// the underlying training or player data has changed.
    /// </summary>
    public void Remplir()
    {

        try
        {
            // Every known attribute starts as not worked, so the indexer lookups below cannot miss
            // a key for attributes in the list.
            Dictionary<byte, bool> attributsTravailles = new Dictionary<byte, bool>();
            // A duplicate value in this list would make Add throw; that exception is caught and
            // logged, leaving the page unfilled.
            List<byte> listeAttributs = Joueurs_CONSTANTES.ListeDesAttributs;
            foreach (byte i in listeAttributs)
            {
                attributsTravailles.Add(i, false);
            }

            // With no individual training every attribute stays false and the page shows the
            // "none" text.
            if (entrainementIndividuel != null)
            {
                // An IDProfil of -1 means no profile. Otherwise each attribute with a non-zero
                // value in the profile counts as worked.
                if (entrainementIndividuel.IDProfil != -1)
                {
                    ProfilJoueur profil = ProfilsJoueur_SVC.RechercherProfilParId(entrainementIndividuel.IDProfil);
                    foreach (byte i in listeAttributs)
                    {
                        // Only zero leaves an attribute unmarked; any other value, whatever its
                        // size, marks it as worked.
                        if (profil.RechercherAttribut(i) != 0)
                        {
                            if (attributsTravailles[i] != true)
                            {
                                attributsTravailles[i] = true;
                            }
                        }
                    }
                }
                else if (entrainementIndividuel.TypeEntrainementSpecifique != 50)
                {
                    // With 50, nothing is marked. Any other value is used directly as a dictionary
                    // key, so it must be one of ListeDesAttributs, or the lookup throws
                    // KeyNotFoundException and the fill stops in the catch.
                    if (!attributsTravailles[entrainementIndividuel.TypeEntrainementSpecifique])
                    {
                        attributsTravailles[entrainementIndividuel.TypeEntrainementSpecifique] = true;
                    }
                }
            }


            Color couleurAttributAmeliore = GameController.This.StylesResources.ColorGreen;
            Color corulerAttributBase = GameController.This.StylesResources.ColorText;
            // The four labels are rebuilt from empty on every fill, so refills never add to the
            // text of an earlier pass.
            label_attributs_attaque.Text = string.Empty;
            label_attributs_defense.Text = string.Empty;
            label_attributs_mental.Text = string.Empty;
            label_attributs_physique.Text = string.Empty;
            // Labels come out in dictionary order, which follows the order of ListeDesAttributs.
            // Attributes with no case here are skipped.
            foreach (byte key in attributsTravailles.Keys)
            {
                Color couleurAttribut = corulerAttributBase;
                // Attributes that are not worked add nothing, so a category where none is worked
                // keeps the empty text set above.
                if (attributsTravailles[key] == true)
                {
                    switch (key)
                    {
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_3PTS:
                            // A comma goes before every name except the first in its category,
                            // giving for example "3P, LF".
                            if (label_attributs_attaque.Text.Length > 0)
                            {
                                label_attributs_attaque.Text += ", ";
                            }
                            label_attributs_attaque.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_3P");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_2PTS:
                            if (label_attributs_attaque.Text.Length > 0)
                            {
                                label_attributs_attaque.Text += ", ";
                            }
                            label_attributs_attaque.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_2P");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_LF:
                            if (label_attributs_attaque.Text.Length > 0)
                            {
                                label_attributs_attaque.Text += ", ";
                            }
                            label_attributs_attaque.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_LF");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_DRIBBLE:
                            if (label_attributs_attaque.Text.Length > 0)
                            {
                                label_attributs_attaque.Text += ", ";
                            }
                            label_attributs_attaque.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIBBLE");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_PASSE:
                            if (label_attributs_attaque.Text.Length > 0)
                            {
                                label_attributs_attaque.Text += ", ";
                            }
                            label_attributs_attaque.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_PASSE");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_DRIVE:
                            if (label_attributs_attaque.Text.Length > 0)
                            {
                                label_attributs_attaque.Text += ", ";
                            }
                            label_attributs_attaque.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIVE");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_INTERIEUR:
                            if (label_attributs_attaque.Text.Length > 0)
                            {
                                label_attributs_attaque.Text += ", ";
                            }
                            label_attributs_attaque.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_INT");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_CREATION:
                            if (label_attributs_attaque.Text.Length > 0)
                            {
                                label_attributs_attaque.Text += ", ";
                            }
                            label_attributs_attaque.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_CREATION");
                            break;
                        // From here the names go to the defence label. Each case chooses its own
                        // label, so moving an attribute to another group only means changing its
                        // case.
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_DEF_INT:
                            if (label_attributs_defense.Text.Length > 0)
                            {
                                label_attributs_defense.Text += ", ";
                            }
                            label_attributs_defense.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_INT");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_DEF_EXT:
                            if (label_attributs_defense.Text.Length > 0)
                            {
                                label_attributs_defense.Text += ", ";
                            }
                            label_attributs_defense.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_EXT");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_INTERCEPTION:
                            if (label_attributs_defense.Text.Length > 0)
                            {
                                label_attributs_defense.Text += ", ";
                            }
                            label_attributs_defense.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_INTER");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_RBD_OFF:
                            if (label_attributs_defense.Text.Length > 0)
                            {
                                label_attributs_defense.Text += ", ";
                            }
                            label_attributs_defense.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_OFF");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_RBD_DEF:
                            if (label_attributs_defense.Text.Length > 0)
                            {
                                label_attributs_defense.Text += ", ";
                            }
                            label_attributs_defense.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_DEF");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_CONTRE:
                            if (label_attributs_defense.Text.Length > 0)
                            {
                                label_attributs_defense.Text += ", ";
                            }
                            label_attributs_defense.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_CONTRE");
                            break;
                        // Mental attributes start here, with the same comma rule as the other
                        // groups.
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_ESPRIT_EQUIPE:
                            if (label_attributs_mental.Text.Length > 0)
                            {
                                label_attributs_mental.Text += ", ";
                            }
                            label_attributs_mental.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_COLLECTIF");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_AGRESSIVITE:
                            if (label_attributs_mental.Text.Length > 0)
                            {
                                label_attributs_mental.Text += ", ";
                            }
                            label_attributs_mental.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_SANG");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_PLACEMENT:
                            if (label_attributs_mental.Text.Length > 0)
                            {
                                label_attributs_mental.Text += ", ";
                            }
                            label_attributs_mental.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_PLACEMENT");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_INFLUENCE:
                            if (label_attributs_mental.Text.Length > 0)
                            {
                                label_attributs_mental.Text += ", ";
                            }
                            label_attributs_mental.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_INFLUENCE");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_CONSTANCE:
                            if (label_attributs_mental.Text.Length > 0)
                            {
                                label_attributs_mental.Text += ", ";
                            }
                            label_attributs_mental.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_REGULARITE");
                            break;
                        // Physical attributes start here; each adds its name to the physical
                        // label.
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_VITESSE:
                            if (label_attributs_physique.Text.Length > 0)
                            {
                                label_attributs_physique.Text += ", ";
                            }
                            label_attributs_physique.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_VITESSE");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_ENDURANCE:
                            if (label_attributs_physique.Text.Length > 0)
                            {
                                label_attributs_physique.Text += ", ";
                            }
                            label_attributs_physique.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_END");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_DETENTE:
                            if (label_attributs_physique.Text.Length > 0)
                            {
                                label_attributs_physique.Text += ", ";
                            }
                            label_attributs_physique.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_DETENTE");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_FORCE:
                            if (label_attributs_physique.Text.Length > 0)
                            {
                                label_attributs_physique.Text += ", ";
                            }
                            label_attributs_physique.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_PUISSANCE");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_ADRESSE:
                            if (label_attributs_physique.Text.Length > 0)
                            {
                                label_attributs_physique.Text += ", ";
                            }
                            label_attributs_physique.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_ACC");
                            break;
                        case (byte)Joueurs_CONSTANTES.E_ATTRIBUTS_JOUEURS.ATT_EXPLOSIVITE:
                            if (label_attributs_physique.Text.Length > 0)
                            {
                                label_attributs_physique.Text += ", ";
                            }
                            label_attributs_physique.Text += Localisation.GetStringFromResources("JOUEUR_DETAIL_EXPLOSIVITE");
                            break;

                    }
                }
            }

            // Empty categories are hidden so that only groups with worked attributes take space.
            int nbCategoriesSansAttributes = 0;
            // Emptiness is read from the text just built, so a category counts as empty exactly
            // when none of its attributes that have a case above was worked.
            if (label_attributs_attaque.Text.Length == 0)
            {
                nbCategoriesSansAttributes += 1;
                label_attributs_attaque.gameObject.SetActive(false);
            }
            else
            {
                // Reactivated on purpose, because an earlier fill of this page may have hidden it.
                label_attributs_attaque.gameObject.SetActive(true);
            }

            if (label_attributs_defense.Text.Length == 0)
            {
                nbCategoriesSansAttributes += 1;
                label_attributs_defense.gameObject.SetActive(false);
            }
            else
            {
                label_attributs_defense.gameObject.SetActive(true);
            }

            if (label_attributs_mental.Text.Length == 0)
            {
                nbCategoriesSansAttributes += 1;
                label_attributs_mental.gameObject.SetActive(false);
            }
            else
            {
                label_attributs_mental.gameObject.SetActive(true);
            }

            if (label_attributs_physique.Text.Length == 0)
            {
                nbCategoriesSansAttributes += 1;
                label_attributs_physique.gameObject.SetActive(false);
            }
            else
            {
                label_attributs_physique.gameObject.SetActive(true);
            }

            // When all four categories are empty, the attack label is reused to show the "none"
            // text, so the block is never blank.
            if (nbCategoriesSansAttributes == 4)
            {
                // The check above has just hidden this label, so it must be shown again before it
                // can carry the "none" text.
                label_attributs_attaque.gameObject.SetActive(true);
                label_attributs_attaque.Text = Localisation.GetStringFromResources("ENTRAINEMENT_AUCUN");
            }

            // The list interleaves the two series week by week: form at even indexes and freshness
            // at odd ones, so four weeks need at least eight values.
            List<int> DatasGraphique = EtatJoueurs_SVC.EvaluerEvolutionFatigueEtFormeSurUnMois(joueur, equipe, entrainement, entrainementIndividuel);

            List<string> ListeCategories = new List<string>();
            List<string> ListeLabelSerie = new List<string>();
            // Four week columns, numbered from 1, matching the one-month forecast.
            for (int i = 0; i < 4; i++)
            {
                // For example i = 0 gives the localized week word followed by " 1", and i = 3
                // gives " 4".
                ListeCategories.Add(Localisation.GetStringFromResources("LIGUE_TYPE_TOP_SEMAINE") + " " + (i + 1));
            }
            // The series order matters: index 0 is form and index 1 is freshness, matching the
            // series indexes passed to AddData below.
            ListeLabelSerie.Add(Localisation.GetStringFromResources("MATCH_FORME"));
            ListeLabelSerie.Add(Localisation.GetStringFromResources("JOUEUR_FRAICHEUR"));


            // Clearing first keeps the bars of an earlier fill from piling up beside the new ones.
            graphiqueEvolution.ClearDatas();
            // The loop bound is the number of week labels, so changing the week count also changes
            // how many forecast values are read, twice that count.
            for (int i = 0; i < ListeCategories.Count; i++)
            {
                // Week i reads form at 2i and freshness at 2i+1; for example week 3 (i = 2) uses
                // indexes 4 and 5. The last argument is the series index, 0 for form and 1 for
                // freshness.
                graphiqueEvolution.AddData(new DataBarChart(DatasGraphique[i * 2], ListeCategories[i], ListeLabelSerie[0], BarChartTypeFill.Color, GameController.This.StylesResources.ColorGreenIntermediateOpacity, GameController.This.StylesResources.ColorGreenIntermediateOpacity, null, null, 0));
                // If the forecast holds fewer than eight values, one of these index reads throws
                // ArgumentOutOfRangeException. It is caught and logged, the chart stays partly
                // filled and the holiday check below is skipped.
                graphiqueEvolution.AddData(new DataBarChart(DatasGraphique[1 + i * 2], ListeCategories[i], ListeLabelSerie[1], BarChartTypeFill.Color, GameController.This.StylesResources.ColorRedIntermediateOpacity, GameController.This.StylesResources.ColorRedIntermediateOpacity, null, null, 1));
            }

            // The holiday notice is only ever shown here, never hidden, so it stays visible on
            // refills once shown.
            if(Joueurs_SVC.EstCeQueLeJoueurEstEnVacances(joueur))
            {
                // The notice depends only on the player, not on the training shown, so it is
                // checked after the chart on every fill.
                this.textboxVacances.Text = Localisation.GetStringFromResources("ENTRAINEMENT_JOUEUR_VACANCES");
                this.textboxVacances.gameObject.SetActive(true);
            }
        }
        catch (Exception ex)
        {
            // An exception stops the fill where it happens; labels, visibility and bars already
            // set stay as they are.
            Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// The saved state is ignored; coming back to the page recomputes everything from the fields
    /// stored by Init.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        Remplir();
    }

    public bool CanStillBeDisplayed()
    {
        // No data condition ever makes this page ask to be closed.
        return true;
    }

    /// <summary>
    /// Nothing here depends on screen size.
    /// </summary>
    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
    }

    public StateUserControl GetState()
    {
        // A blank state is enough, since RemplirBack does not read it.
        return new StateUserControl();
    }
    public bool CanBeRemovedFromGridCenter()
    {
        // Removal from the grid centre is allowed in every case, with nothing to save first.
        return true;
    }
}
