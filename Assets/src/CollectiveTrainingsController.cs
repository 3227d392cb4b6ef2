/*
 * Shows and edits a team's collective training settings, and summarizes its players' condition and
 * training satisfaction in two donut charts. Init stores the team and the parent controller, whose
 * entrainement object is the training being edited. Remplir then fills both combo boxes from that
 * object and the training service, counts the team's players by injury and satisfaction, and sizes
 * the charts. The two selection handlers write the chosen intensity or training back to the
 * parent's entrainement and save it through the service, but only once isSetUp is true.
 */
using Helper = LibTRANSVERSE.Helper;
using LibLOCA;
using LibMETIER.Entrainements;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibSVC.Design;
using LibSVC.Entrainements;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CollectiveTrainingsController : MonoBehaviour, IPageBPM, IDisposable
{
    public ExtendedTextController textIntensite;
    public ExtendedTextController textPriorite;
    public ExtendedTextController textGrapheEtat;
    public ExtendedTextController textGrapheSatisfaction;
    public ComboBox comboBoxPriorite;
    public ComboBox comboBoxIntensite;
    public DonutChartController graphiqueEtatJoueur;
    public DonutChartController graphiqueSatisfactionJoueur;

    /// <summary>
    /// Remplir fills this with every training's information. Its order sets the order of the
    /// priority combo, and each item's Id becomes that option's tag.
    /// </summary>
    public List<InformationEntrainement> Informations;

    private Equipe equipe;
    private ManagingTrainingsController _parent;

    /// <summary>
    /// Gate for the selection handlers. Init, RemplirBack and Dispose set it to false, and only a
    /// Remplir that finishes without an exception sets it to true, so nothing is saved before the
    /// combos show the current training.
    /// </summary>
    private bool isSetUp;

    /// <summary>
    /// Must run before Remplir, which reads equipe and _parent.entrainement; it only sets the two
    /// static labels and leaves isSetUp false.
    /// </summary>
    public void Init(Equipe equipe, ManagingTrainingsController parent)
    {
        isSetUp = false;

        this.equipe = equipe;
        this._parent = parent;

        textIntensite.Text = Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE") + Localisation.GetColon();
        textPriorite.Text = Localisation.GetStringFromResources("ENTRAINEMENT_PRIORITE") + Localisation.GetColon();
    }

    public void Remplir()
    {
        try
        {
            comboBoxPriorite.ClearItems();
            // Les informations sur entrainements
            Informations = new List<InformationEntrainement>(Entrainement_SVC.RechercherInformationsSurTousLesEntrainements());

            comboBoxIntensite.ClearItems();
            // Les intensités de l'entrainement
            List<ComboBox.OptionData> listeOptionsIntensite = new List<ComboBox.OptionData>();
            string[] listeIntensite = new[]
            {
                Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE_TRES_FAIBLE"),
                Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE_FAIBLE"),
                Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE_NORMALE"),
                Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE_ELEVEE"),
                Localisation.GetStringFromResources("ENTRAINEMENT_INTENSITE_TRES_ELEVEE")
            };
            // The option index equals the stored intensity value, so the five labels map to 0 to 4
            // from very low to very high. An Intensite of 2 preselects the normal entry, and one
            // above 4 preselects nothing.
            for (int i = 0; i < listeIntensite.Length; i++)
            {
                listeOptionsIntensite.Add(new ComboBox.OptionData(listeIntensite[i], null, this) { isSelected = i == _parent.entrainement.Intensite });
            }
            comboBoxIntensite.AddItems(listeOptionsIntensite);

            comboBoxPriorite.ClearItems();
            // Les préférences d'entrainement
            List<ComboBox.OptionData> listeOptionsInformations = new List<ComboBox.OptionData>();
            for (int i = 0; i < Informations.Count; i++)
            {
                // The training Id is stored as the tag, which comboBoxPriorite_SelectionChanged
                // converts back to an int. The option whose Id equals the parent's IDEntrainement
                // starts selected.
                listeOptionsInformations.Add(new ComboBox.OptionData(Informations[i].ToString(), null, Informations[i].Id) { isSelected = Informations[i].Id == _parent.entrainement.IDEntrainement });
            }
            comboBoxPriorite.AddItems(listeOptionsInformations);

            int joueursEnForme = 0;
            int joueursBlesses = 0;
            int joueursGravementBlesses = 0;
            int joueursTresInsatisfait = 0;
            int joueursInsatisfait = 0;
            int joueursNeutre = 0;
            int joueursSatisfait = 0;
            int joueursTresSatisfait = 0;

            List<LibMETIER.Joueurs.Joueur> listeJoueurs = Joueurs_SVC.RechercherJoueursEquipe(equipe.IdEquipe);
            foreach (var joueur in listeJoueurs)
            {
                // Blesse 1 counts as injured, 2 as badly injured and any other value as fit, so
                // the three counts always sum to the roster size.
                switch (joueur.Blesse)
                {
                    case 1:
                        joueursBlesses++;
                        break;
                    case 2:
                        joueursGravementBlesses++;
                        break;
                    default:
                        joueursEnForme++;
                        break;
                }
                // Values 1 to 4 map to very dissatisfied through satisfied; every other value, 0
                // included, is counted as very satisfied.
                switch (EtatJoueurs_SVC.GetConstanteSatisfactionEntrainementJoueur(joueur))
                {
                    case 1:
                        joueursTresInsatisfait++;
                        break;

                    case 2:
                        joueursInsatisfait++;
                        break;

                    case 3:
                        joueursNeutre++;
                        break;

                    case 4:
                        joueursSatisfait++;
                        break;
                    default:
                        joueursTresSatisfait++;
                        break;
                }
            }

            // The returned suffix is appended to every chart label and title key below, so each
            // text is read from the key variant chosen by the team's Sexe.
            string suffixePluriel = Design_SVC.RechercherStringSexe(equipe.Sexe);
            // Graphique etat forme blessé
            graphiqueEtatJoueur.ClearDatas();
            // Each slice is a fraction of the roster. With 10 players, of whom 3 are injured and 1
            // badly injured, the slices are 0.6, 0.3 and 0.1. With no players each division is
            // 0f/0f, which yields NaN.
            graphiqueEtatJoueur.AddData(new DataDonutChart(joueursEnForme / (float)listeJoueurs.Count, Localisation.GetStringFromResources("ENTRAINEMENT_EN_FORME_PLURIEL" + suffixePluriel), GameController.This.StylesResources.ColorGreen));
            graphiqueEtatJoueur.AddData(new DataDonutChart(joueursBlesses / (float)listeJoueurs.Count, Localisation.GetStringFromResources("ENTRAINEMENT_BLESSE_PLURIEL" + suffixePluriel), GameController.This.StylesResources.ColorOrange));
            graphiqueEtatJoueur.AddData(new DataDonutChart(joueursGravementBlesses / (float)listeJoueurs.Count, Localisation.GetStringFromResources("ENTRAINEMENT_BLESSE_IMPORTANT_PLURIEL" + suffixePluriel), GameController.This.StylesResources.ColorRed));
            textGrapheEtat.Text = Localisation.GetStringFromResources("ENTRAINEMENT_GRAPHIQUE_ETAT_TITRE" + suffixePluriel) + Localisation.GetColon();


            // Graphique satisfaction
            List<Color> listCol = Helper.Couleurs.GetListeCouleursPourcentage(1f);
            graphiqueSatisfactionJoueur.ClearDatas();
            // Colors are taken from listCol by position, 0 to 4, from very dissatisfied to very
            // satisfied. The list must hold at least five entries, or the indexing throws and the
            // method's catch logs it.
            graphiqueSatisfactionJoueur.AddData(new DataDonutChart(joueursTresInsatisfait / (float)listeJoueurs.Count, Localisation.GetStringFromResources("ENTRAINEMENT_SATISFACTION_TRES_INSATISFAIT_PLURIEL" + suffixePluriel), listCol[0]));
            graphiqueSatisfactionJoueur.AddData(new DataDonutChart(joueursInsatisfait / (float)listeJoueurs.Count, Localisation.GetStringFromResources("ENTRAINEMENT_SATISFACTION_INSATISFAIT_PLURIEL" + suffixePluriel), listCol[1]));
            graphiqueSatisfactionJoueur.AddData(new DataDonutChart(joueursNeutre / (float)listeJoueurs.Count, Localisation.GetStringFromResources("ENTRAINEMENT_SATISFACTION_NEUTRE_PLURIEL" + suffixePluriel), listCol[2]));
            graphiqueSatisfactionJoueur.AddData(new DataDonutChart(joueursSatisfait / (float)listeJoueurs.Count, Localisation.GetStringFromResources("ENTRAINEMENT_SATISFACTION_SATISFAIT_PLURIEL" + suffixePluriel), listCol[3]));
            graphiqueSatisfactionJoueur.AddData(new DataDonutChart(joueursTresSatisfait / (float)listeJoueurs.Count, Localisation.GetStringFromResources("ENTRAINEMENT_SATISFACTION_TRES_SATISFAIT_PLURIEL" + suffixePluriel), listCol[4]));
            textGrapheSatisfaction.Text = Localisation.GetStringFromResources("ENTRAINEMENT_GRAPHIQUE_SATISFACTION_TITRE" + suffixePluriel) + Localisation.GetColon();

            ModifierLaTailleEnFonctionDeLaResolution(Screen.width, Screen.height);
            isSetUp = true;
        }
        catch (Exception ex)
        {
            // Any failure is logged with the class and method name and then swallowed. isSetUp
            // stays false, so both handlers do nothing until a later refill succeeds.
            Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }
    /// <summary>
    /// The saved state is ignored; everything is rebuilt from the services, with the handlers
    /// disabled during the rebuild.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        isSetUp = false;
        Remplir();
    }

    public StateUserControl GetState()
    {
        return new StateUserControl();
    }
    public bool CanStillBeDisplayed()
    {
        return true;
    }

    public void ModifierLaTailleEnFonctionDeLaResolution(double width, double height)
    {
        // Width is unused: both charts become squares one fifth of the screen height, for example
        // 216 by 216 at a height of 1080.
        float size = Convert.ToSingle(height) / 5f;
        graphiqueSatisfactionJoueur.SetSize(size, size);
        graphiqueEtatJoueur.SetSize(size, size);
    }

    public void comboBoxIntensite_SelectionChanged(ComboBox cb, ComboBox.OptionData selected)
    {
        try
        {
            if (isSetUp)
            {
                // SelectedIndex is stored directly as the intensity, matching the index mapping
                // used when filling. A negative index makes Convert.ToByte throw an
                // OverflowException, which is logged, and nothing is saved.
                this._parent.entrainement.Intensite = Convert.ToByte(comboBoxIntensite.SelectedIndex);
                Entrainement_SVC.ModifierIntensiteEntrainementEquipe(this._parent.entrainement);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void comboBoxPriorite_SelectionChanged(ComboBox cb, ComboBox.OptionData selected)
    {
        try
        {
            if (isSetUp)
            {
                // The tag set in Remplir is the training Id; it is written to the parent's
                // training, and the service call then persists it.
                this._parent.entrainement.IDEntrainement = Convert.ToInt32(comboBoxPriorite.SelectedItem.Tag);
                Entrainement_SVC.ModifierPrioriteEntrainementEquipe(this._parent.entrainement);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, GetType() + " > " + Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Only the list and the references are released. isSetUp goes false, so the handlers then do
    /// nothing.
    /// </summary>
    public void Dispose()
    {
        isSetUp = false;
        _parent = null;

        if (Informations != null)
        {
            Informations.Clear();
        }

        graphiqueEtatJoueur = null;
        graphiqueSatisfactionJoueur = null;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
