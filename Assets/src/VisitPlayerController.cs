/*
 * A popup that lets the user's coach visit the player. It has the same flow as the facilities
 * invitation, but it shows a fixed cost of 10 hours and a money cost that VisiteCoachChezLeJoueur
 * computes from the player and the club. Init stores the player and fills the popup at once.
 * Remplir builds a visit only to display its cost. Validating builds a new visit, computes its
 * cost again, submits it through ManifesterDeLInteretPourUnJoueur, refreshes the player page if it
 * is open, closes the popup and shows the player's reply if there is one. Errors are logged and
 * swallowed.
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

public class VisitPlayerController : MonoBehaviour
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

            LibMETIER.Equipes.Clubs.EquipeClub club = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

            this.titre_page.Text = Localisation.GetStringFromResources("JOUEUR_DETAILS_VISITER_JOUEUR" + femme);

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
            this.textblock_cout_heures_valeur.Text = 10.ToString();
            this.textblock_cout_heures_titre.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_RENDRE_VISITE_COUT") + Localisation.GetColon();

            this.textblock_budget_titre.Text = Localisation.GetStringFromResources("FINANCE_BA") + Localisation.GetColon();
            this.textblock_budget_valeur.Text = Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(club.Budget)) + " " + Devises_SVC.GetAbreviationDevise();

            // This visit is never submitted. It exists so that
            // RechercherCoutDeLaVisiteChezLeJoueur can fill CoutEnEuros, which must be called
            // before CoutEnEuros is read below.
            LibSVC.Joueurs.ManifestationInterets.VisiteCoachChezLeJoueur visite = new LibSVC.Joueurs.ManifestationInterets.VisiteCoachChezLeJoueur(this._joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id, Partie_Memoire.DateActuelle);
            visite.RechercherCoutDeLaVisiteChezLeJoueur(this._joueur, club);

            this.textblock_cout_euros_titre.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_RENDRE_VISITE_COUT_EUROS") + Localisation.GetColon();
            this.textblock_cout_euros_valeur.Text = Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante(visite.CoutEnEuros)) + " " + Devises_SVC.GetAbreviationDevise();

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
        return "visit_player";
    }

    public void bouton_annuler_Click()
    {
        GameController.This.RemoveWindowOver(this.gameObject);
        GameController.This.HideBackgroundPopup();
        return;
    }

    public void bouton_valider_Click()
    {
        try
        {
            // A new visit is built rather than the one from Remplir. Its cost is computed again
            // from the player and the club before it is submitted, so the object passed to the
            // service carries CoutEnEuros.
            LibSVC.Joueurs.ManifestationInterets.VisiteCoachChezLeJoueur visite = new LibSVC.Joueurs.ManifestationInterets.VisiteCoachChezLeJoueur(this._joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id, Partie_Memoire.DateActuelle);
            // The club is looked up from the visit's own team id, which was built from the user's
            // team.
            LibMETIER.Equipes.Clubs.EquipeClub club = EquipesClubs_SVC.RechercherEquipeParId(visite.IdEquipe);

            visite.RechercherCoutDeLaVisiteChezLeJoueur(this._joueur, club);

            Interets_Equipes_SVC.ManifesterDeLInteretPourUnJoueur(club, this._joueur, visite);

            bool joueur_displayed = GameController.This.IsPageJoueurDisplayedNow();

            // The player page is refreshed only if it is on screen, so its panels show the new
            // interaction.
            if (joueur_displayed == true)
            {
                GameController.This.AfficherLesVolets(this._joueur.EtatCivil.IdJoueur);
                GameController.This.UpdatePageJoueur(this._joueur.EtatCivil.IdJoueur);
            }

            GameController.This.RemoveWindowOver(this.gameObject);
            GameController.This.HideBackgroundPopup();

            // ReponseDuJoueur is read after the service call. An empty reply shows no popup, and a
            // non-empty one is shown under the player's full name after this window has closed.
            if (visite.ReponseDuJoueur.Length > 0)
                GameController.This.Afficher_pop_up(PopupType.Ok, visite.ReponseDuJoueur, this._joueur.EtatCivil.NomComplet, null, null, true, true);
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

        return;
    }
}
