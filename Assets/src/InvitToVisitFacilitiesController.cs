/*
 * A popup that lets the user invite the player to visit the club's facilities. Init stores the
 * player and fills the popup at once. Remplir shows the hours available this week, a fixed cost of
 * 3 hours, the club budget, a fixed cost of 10000 converted to the current currency, and the
 * number of interactions left with the player. Validating builds an
 * InvitationVisiteInfrastructures, submits it through ManifesterDeLInteretPourUnJoueur, refreshes
 * the player page if it is open, closes the popup and shows the player's reply if there is one.
 * Cancelling only closes the popup. Errors are logged and swallowed.
 */
using System;
using UnityEngine;
using LibCONSTANTES;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Joueurs;
using LibMETIER.Scouting;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Scouting;
using LibTRANSVERSE.Helper;
using LibSVC.Messageries;
using LibSVC.Devises;
using LibSVC.Matchs;

public class InvitToVisitFacilitiesController : MonoBehaviour
{
    public ExtendedTextController titre_page;
    public ExtendedButton bouton_valider;
    public ExtendedButton bouton_annuler;

    public ExtendedTextController textblock_heures_restantes;

    public ExtendedTextController textblock_cout_heures_valeur;
    public ExtendedTextController textblock_cout_heures_titre;

    public ExtendedTextController textblock_budget_titre;
    public ExtendedTextController textblock_budget_valeur;

    public ExtendedTextController textblock_cout_euros_titre;
    public ExtendedTextController textblock_cout_euros_valeur;

    public ExtendedTextController textblock_nombre_interactions_max_titre;
    public ExtendedTextController textblock_nombre_interactions_max_valeur;

    private Joueur _joueur;

    /// <summary>
    /// The gender suffix for resource keys. It is written and read only in Remplir.
    /// </summary>
    private string femme;

    public void Init(Joueur joueur)
    {
        this._joueur = joueur;
        this.Remplir();
        return;
    }

    public void Remplir()
    {
        try
        {
            femme = Design_SVC.RechercherStringSexe(this._joueur.EtatCivil.Sexe);

            LibMETIER.Equipes.Clubs.EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

            this.titre_page.Text = Localisation.GetStringFromResources("JOUEUR_DETAILS_INVITER_VISITER_INFRASTRUCTURES" + femme);

            this.bouton_valider.SetText(Localisation.GetStringFromResources("VALIDER"), true);
            this.bouton_annuler.SetText(Localisation.GetStringFromResources("NEWSYS_ANNULER"), true);

            int nombre_heures_actuelles = Interets_Equipes_SVC.RechercherLeNombreDHEuresDisponiblesCetteSemaine();

            // The singular text is used only for exactly 1 hour. Any other count, including 0,
            // replaces "#nb" in the plural text.
            if (nombre_heures_actuelles == 1)
                this.textblock_heures_restantes.Text = Localisation.GetStringFromResources("COACH_HEURE_DISPONIBLE");
            else
                this.textblock_heures_restantes.Text = Localisation.GetStringFromResources("COACH_HEURES_DISPONIBLES").Replace("#nb", nombre_heures_actuelles.ToString());

            // The cost in hours is a constant shown here, not computed from game data.
            this.textblock_cout_heures_valeur.Text = 3.ToString();
            this.textblock_cout_heures_titre.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_INVITER_INFRASTRUCTURES_COUT") + Localisation.GetColon();

            this.textblock_budget_titre.Text = Localisation.GetStringFromResources("FINANCE_BA") + Localisation.GetColon();
            this.textblock_budget_valeur.Text = Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(equipe.Budget)) + " " + Devises_SVC.GetAbreviationDevise();

            this.textblock_cout_euros_titre.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_INVITER_INFRASTRUCTURES_COUT_EUROS") + Localisation.GetColon();
            // The amount of 10000 is converted with ConvertirSommeDansMonnaieCourante before it is
            // formatted with the currency abbreviation.
            this.textblock_cout_euros_valeur.Text = Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(10000)) + " " + Devises_SVC.GetAbreviationDevise();

            // Validate is enabled with no check against the hours, the budget or the interactions
            // left.
            this.bouton_valider.IsEnabled = true;

            this.textblock_nombre_interactions_max_titre.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_NOMBRE_INTERACTIONS_MAX") + Localisation.GetColon();
            this.textblock_nombre_interactions_max_valeur.Text = Interets_Equipes_SVC.RechercherLeNombreDInteractionsRestantesAvecCeJoueur(this._joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id).ToString();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        return;
    }

    public override string ToString()
    {
        // Returns a fixed identifier for this popup, not a description of the instance.
        return "invitation_visite_infrastructures";
    }

    public void bouton_annuler_Click()
    {
        // Closes this window first and then hides the dimmed background behind it.
        GameController.This.RemoveWindowOver(this.gameObject);
        GameController.This.HideBackgroundPopup();
        return;
    }

    public void bouton_valider_Click()
    {
        try
        {
            // Dated with the current game day for the user's team. The team passed to the service
            // is looked up from the invitation's own IdEquipe.
            LibSVC.Joueurs.ManifestationInterets.InvitationVisiteInfrastructures ii = new LibSVC.Joueurs.ManifestationInterets.InvitationVisiteInfrastructures(this._joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id, Partie_Memoire.DateActuelle);
            Interets_Equipes_SVC.ManifesterDeLInteretPourUnJoueur(Equipes_SVC.RechercherEquipeParId(ii.IdEquipe), this._joueur, ii);

            // The player page is refreshed only if it is on screen, so its panels show the new
            // interaction.
            bool joueur_displayed = GameController.This.IsPageJoueurDisplayedNow();

            if (joueur_displayed == true)
            {
                GameController.This.AfficherLesVolets(this._joueur.EtatCivil.IdJoueur);
                GameController.This.UpdatePageJoueur(this._joueur.EtatCivil.IdJoueur);
            }

            GameController.This.RemoveWindowOver(this.gameObject);
            GameController.This.HideBackgroundPopup();

            // ReponseDuJoueur is read after the service call. An empty reply shows no popup, and a
            // non-empty one is shown under the player's full name after this window has closed.
            if (ii.ReponseDuJoueur.Length > 0)
                GameController.This.Afficher_pop_up(PopupType.Ok, ii.ReponseDuJoueur, this._joueur.EtatCivil.NomComplet, null, null, true, true);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        return;
    }
}
