/*
 * Runs a popup for phoning a player. Init stores the player and calls Remplir, which fills the
 * labels, the hours left this week, the fixed one-hour cost and the interactions left, and offers
 * five conversation topics with the validate button disabled. Choosing a topic in
 * combobox_orientation_SelectionChanged enables the button, and for topic codes 3 and 4 it shows a
 * second list of statuses or time options. bouton_valider_Click turns both choices into an
 * AppelJoueur and passes it to Interets_Equipes_SVC, then refreshes the player page if it is
 * shown, closes the popup and shows the player's reply. Exceptions in each step are logged to
 * Monitoring and not thrown.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.ManifestationInterets;
using LibSVC;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Joueurs.ManifestationInterets;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CallPlayerController : MonoBehaviour
{
    public ExtendedTextController titre_page;
    public ExtendedButton bouton_valider;
    public ExtendedButton bouton_annuler;

    public ExtendedTextController textblock_heures_restantes;
    public ExtendedTextController textblock_cout_heures_valeur;
    public ExtendedTextController textblock_cout_heures_titre;

    public ExtendedTextController titre_orientation_conversation;
    public ExtendedTextController titre_informations_complementaires;

    public ExtendedTextController textblock_nombre_interactions_max_titre;
    public ExtendedTextController textblock_nombre_interactions_max_valeur;

    public ComboBox combobox_orientation;
    public ComboBox combobox_informations_complementaires;

    /// <summary>
    /// Set by Init. Every later step reads its EtatCivil for the id, sex, name and team, so Init
    /// must run first.
    /// </summary>
    private LibMETIER.Joueurs.Joueur _joueur;
    /// <summary>
    /// Topic codes that run parallel to the orientation combo, so entry i sends code
    /// _sujetsPossibles[i]. Only codes 3 and 4 open the second list.
    /// </summary>
    private List<byte> _sujetsPossibles;
    /// <summary>
    /// Codes that run parallel to the entries of the second combo. The list is first assigned in
    /// the selection handler, which is also the only place that enables bouton_valider. It is reset
    /// to empty for topics without a second list, which makes the click send 0.
    /// </summary>
    private List<byte> _informationsComplementaires;

    /// <summary>
    /// Suffix returned by Design_SVC.RechercherStringSexe for the player's sex. It is appended to
    /// some resource keys to look up a variant text, and the selection handler reuses the value set
    /// here.
    /// </summary>
    private string femme;

    /// <summary>
    /// Filling happens at once, so the player must be given before the popup is shown.
    /// </summary>
    public void Init(LibMETIER.Joueurs.Joueur joueur)
    {
        _joueur = joueur;
        Remplir();
    }

    public void Remplir()
    {
        try
        {

            femme = Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);

            titre_page.Text = Localisation.GetStringFromResources("JOUEUR_DETAILS_APPELER_JOUEUR"+femme);
            bouton_valider.SetText(Localisation.GetStringFromResources("JOUEUR_DETAILS_APPELER_JOUEUR_BOUTON"), true);
            bouton_annuler.SetText(Localisation.GetStringFromResources("NEWSYS_ANNULER"), true);

            // Exactly 1 picks the singular key. Any other count, including 0, uses the plural key
            // with #nb replaced by the number, so 3 puts 3 in place of #nb.
            int nb_heures_restantes = Interets_Equipes_SVC.RechercherLeNombreDHEuresDisponiblesCetteSemaine();

            if (nb_heures_restantes == 1)
            {
                textblock_heures_restantes.Text = Localisation.GetStringFromResources("COACH_HEURE_DISPONIBLE");
            }
            else
            {
                textblock_heures_restantes.Text = Localisation.GetStringFromResources("COACH_HEURES_DISPONIBLES").Replace("#nb", nb_heures_restantes.ToString());
            }

            // The displayed cost is a local constant of one hour, and the click handler does not
            // read it back.
            byte cout_heures = 1;
            textblock_cout_heures_valeur.Text = cout_heures.ToString();
            textblock_cout_heures_titre.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_APPELER_COUT") + Localisation.GetColon();

            titre_orientation_conversation.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_APPELER_ORIENTATION") + Localisation.GetColon();

            string[] orientations = { Localisation.GetStringFromResources("JOUEUR_DETAIL_ORIENTATION_COEQUIPIERS"+femme), Localisation.GetStringFromResources("JOUEUR_DETAIL_ORIENTATION_PROXIMITE"), Localisation.GetStringFromResources("JOUEUR_DETAIL_ORIENTATION_RENOMMEE"), Localisation.GetStringFromResources("JOUEUR_DETAIL_ORIENTATION_ROLE"), Localisation.GetStringFromResources("JOUEUR_DETAIL_ORIENTATION_TEMPS_JEU") };
            _sujetsPossibles = new List<byte> { 0, 1, 2, 3, 4 };
            // The second list stays hidden until a topic with code 3 or 4 is chosen.
            titre_informations_complementaires.gameObject.SetActive(false);
            combobox_informations_complementaires.gameObject.SetActive(false);

            List<ComboBox.OptionData> orientations_possibles = new List<ComboBox.OptionData>();
            combobox_orientation.ClearItems();
            for (int i = 0; i < orientations.Length; i++)
            {
                // Each label is paired with the topic code at the same position, so the fourth
                // label carries code 3.
                orientations_possibles.Add(new ComboBox.OptionData(orientations[i], null, _sujetsPossibles[i]));
            }
            combobox_orientation.AddItems(orientations_possibles);
            // Stays disabled until the selection handler sees a valid index, so validating needs a
            // chosen topic.
            bouton_valider.IsEnabled = false;

            textblock_nombre_interactions_max_titre.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_NOMBRE_INTERACTIONS_MAX") + Localisation.GetColon();
            // Remaining interactions are looked up for this player against
            // Partie_Memoire.Equipe_id.
            textblock_nombre_interactions_max_valeur.Text = Interets_Equipes_SVC.RechercherLeNombreDInteractionsRestantesAvecCeJoueur(_joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id).ToString();

        }
        catch (Exception ex)
        {
            // The failure is logged with the type and method name and is not rethrown, so the
            // popup may stay partly filled.
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }


    }


    public override string ToString()
    {
        return "call_player";
    }

    /// <summary>
    /// Closes without sending anything. It uses the same two GameController calls, in the same
    /// order, as a successful validation.
    /// </summary>
    public void bouton_annuler_Click()
    {
        GameController.This.RemoveWindowOver(this.gameObject);
        GameController.This.HideBackgroundPopup(true);
    }

    public void bouton_valider_Click()
    {
        try
        {

            // SelectedIndex -1 means no topic is chosen. In that case the click does nothing and
            // the popup stays open.
            if (combobox_orientation.SelectedIndex > -1)
            {
                // Both combo indexes become codes through the parallel lists, and when the second
                // list is empty the extra code is 0. Example: topic index 4 with second-list index
                // 2 sends subject 4 and extra code 3.
                AppelJoueur manif = new AppelJoueur(_joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id, Partie_Memoire.DateActuelle, _sujetsPossibles[combobox_orientation.SelectedIndex], (_informationsComplementaires.Count > 0) ? _informationsComplementaires[combobox_informations_complementaires.SelectedIndex] : (byte)0);
                // The team is looked up from manif.IdEquipe, which was set from
                // Partie_Memoire.Equipe_id. The same AppelJoueur object is passed, and its
                // ReponseDuJoueur is read after the call.
                Interets_Equipes_SVC.ManifesterDeLInteretPourUnJoueur(Equipes_SVC.RechercherEquipeParId(manif.IdEquipe), _joueur, manif);

                bool page_joueur_displayed = GameController.This.IsPageJoueurDisplayedNow();

                // The player page is redrawn only while it is shown, so it reflects the interest
                // just recorded.
                if (page_joueur_displayed)
                {
                    GameController.This.AfficherLesVolets(_joueur.EtatCivil.IdJoueur, 0, 0);
                    GameController.This.UpdatePageJoueur(_joueur.EtatCivil.IdJoueur);
                }

                // An exception thrown before this point skips the close, and the popup stays open.
                GameController.This.RemoveWindowOver(this.gameObject);
                GameController.This.HideBackgroundPopup(true);

                // An empty reply shows nothing; otherwise an OK popup shows the reply with the
                // player's full name.
                if (manif.ReponseDuJoueur.Length > 0)
                {
                    GameController.This.Afficher_pop_up(PopupType.Ok, manif.ReponseDuJoueur, _joueur.EtatCivil.NomComplet);
                }
            }
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Runs on each change of orientation. A selection of -1 leaves the button and the second list
    /// as they were.
    /// </summary>
    public void combobox_orientation_SelectionChanged(ComboBox cb, ComboBox.OptionData item)
    {
        try
        {
            
            if (combobox_orientation != null && combobox_orientation.SelectedIndex > -1)
            {
                bouton_valider.IsEnabled = true;

                // Code 3 shows six status labels mapped in order to Contrat.STATUT_STAR through
                // Contrat.STATUT_ROTATION, with the first preselected.
                if(_sujetsPossibles[combobox_orientation.SelectedIndex] == 3)
                {
                    titre_informations_complementaires.Text = Localisation.GetStringFromResources("LABEL_STATUT") + Localisation.GetColon();
                    titre_informations_complementaires.gameObject.SetActive(true);
                    combobox_informations_complementaires.gameObject.SetActive(true);
                    string[] status = { Localisation.GetStringFromResources("COMBO_STAR"), Localisation.GetStringFromResources("COMBO_TITULAIRE"), Localisation.GetStringFromResources("COMBO_TITU"), Localisation.GetStringFromResources("COMBO_6" +femme), Localisation.GetStringFromResources("COMBO_REMP"+femme), Localisation.GetStringFromResources("COMBO_ROT") };
                    _informationsComplementaires = new List<byte> { Contrat.STATUT_STAR, Contrat.STATUT_TITULAIRE, Contrat.STATUT_TITULAIRE_CONFIRME, Contrat.STATUT_SIXIEME, Contrat.STATUT_REMPLACANT, Contrat.STATUT_ROTATION };

                    combobox_informations_complementaires.ClearItems();
                    List<ComboBox.OptionData> listeDesComboItems = new List<ComboBox.OptionData>();

                    for (int i = 0; i < status.Length; i++)
                    {
                        listeDesComboItems.Add(new ComboBox.OptionData(status[i]) { isSelected = (i == 0) });
                    }

                    combobox_informations_complementaires.AddItems(listeDesComboItems);
                }
                else if (_sujetsPossibles[combobox_orientation.SelectedIndex] == 4)
                {
                    // Code 4 shows seven time options mapped to codes 1 to 7, with the first
                    // preselected. Choosing the third option sends 3.
                    titre_informations_complementaires.Text = Localisation.GetStringFromResources("LABEL_TEMPS") + Localisation.GetColon();
                    titre_informations_complementaires.gameObject.SetActive(true);
                    combobox_informations_complementaires.gameObject.SetActive(true);
                    string[] temps = { Localisation.GetStringFromResources("PROMESSE_10"), Localisation.GetStringFromResources("PROMESSE_15"), Localisation.GetStringFromResources("PROMESSE_20"), Localisation.GetStringFromResources("PROMESSE_25"), Localisation.GetStringFromResources("PROMESSE_30"), Localisation.GetStringFromResources("PROMESSE_35"), Localisation.GetStringFromResources("PROMESSE_40") };
                    _informationsComplementaires = new List<byte> { 1, 2, 3, 4, 5, 6, 7 };

                    combobox_informations_complementaires.ClearItems();
                    List<ComboBox.OptionData> listeDesComboItems = new List<ComboBox.OptionData>();

                    for (int i = 0; i < temps.Length; i++)
                    {
                        listeDesComboItems.Add(new ComboBox.OptionData(temps[i]) { isSelected = (i == 0) });
                    }

                    combobox_informations_complementaires.AddItems(listeDesComboItems);
                }
                else
                {
                    // Other topics empty the extra codes, so a status or time picked earlier for
                    // another topic is not sent.
                    _informationsComplementaires = new List<byte>();
                    titre_informations_complementaires.gameObject.SetActive(false);
                    combobox_informations_complementaires.gameObject.SetActive(false);
                }
            }
        }
        catch (Exception ex)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }


}
