/*
 * Shows and submits a loan offer for one player from the user's club. Init must run first: it
 * stores the player and the user's team, fills the salary and remaining-budget labels, and
 * pre-fills the end date fields. The click handler reads the three date fields and checks the
 * budget, the player's contract end and the season start, in that order. If all checks pass, it
 * saves the loan proposal, schedules or postpones the pending loan-decision event, and returns to
 * the transfer page.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibMETIER.Joueurs;
using LibSVC;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SendLoanOfferController : MonoBehaviour
{
    public ExtendedTextController label_salaire_joueur = null;
    public ExtendedTextController label_offre = null;
    public ExtendedTextController label_salaire_joueur_valeur = null;
    public ExtendedTextController label_budget_restant = null;
    public ExtendedTextController budget_restant = null;

    public TextboxController textBox_fin_jour = null;
    public TextboxController textBox_fin_mois = null;
    public TextboxController textBox_fin_annee = null;

    private Joueur _joueur = null;
    private EquipeClub _equipe = null;

    /// <summary>
    /// Returned for the player's Sexe and appended to some resource keys, so the gendered variant
    /// of a message is picked.
    /// </summary>
    private string femme = string.Empty;

    #region functions

    public void Init(Joueur j)
    {
        try
        {
            _joueur = j;
            label_salaire_joueur.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_SALAIRE") + Localisation.GetColon();
            label_offre.Text = Localisation.GetStringFromResources("ENVOYER_OFFRE_PRET_DUREE") + Localisation.GetColon();

            // The defaults give 1 July of the year after the current game date, for example
            // 1/7/2026 when the game date is in 2025.
            textBox_fin_annee.SetText(Partie_Memoire.DateActuelle.AddYears(1).Year.ToString(), string.Empty);
            textBox_fin_jour.SetText("1", string.Empty);
            textBox_fin_mois.SetText("7", string.Empty);


            femme = Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);

            // The player's current salary is multiplied by 12, converted to the current currency
            // and followed by the currency abbreviation and the per-year label.
            label_salaire_joueur_valeur.Text = Utils.Pointf(Devises_SVC.ConvertirSommeDansMonnaieCourante((double)(Contrats_SVC.RechercherSalaireEnCoursJoueur(_joueur.EtatCivil.IdJoueur) * 12), 0))
                + " " + Devises_SVC.GetAbreviationDevise() + Localisation.GetStringFromResources("STAFF_PAR_AN");

            label_budget_restant.Text = Localisation.GetStringFromResources("ENVOYER_OFFRE_PRET_MS") + Localisation.GetColon();
            _equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
            // Remaining budget is the payroll cap minus 12 times the team's salary total minus 12
            // times this player's salary. For example, a cap of 1,000,000, a team total of 70,000
            // and a player salary of 10,000 give 1,000,000 - 840,000 - 120,000 = 40,000, which is
            // shown in green.
            long ms = _equipe.MasseSalariale - (Budgets_SVC.RechercherSalaireParEquipe(Partie_Memoire.Equipe_id, true, false) * 12) - (Contrats_SVC.RechercherSalaireEnCoursJoueur(_joueur.EtatCivil.IdJoueur) * 12);
            budget_restant.Text = Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante((double)ms, 0))) + " " + Devises_SVC.GetAbreviationDevise();
            if (ms < 0)
            {
                budget_restant.TextColor = GameController.This.StylesResources.ColorRed;
            }
            else
            {
                budget_restant.TextColor = GameController.This.StylesResources.ColorGreen;
            }
        }
        catch (Exception ex)
        {
            // Any failure is logged with the class and method name, and the labels filled so far
            // stay as they are.
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    public void image_valider_MouseDown(RectTransform rectTransform, object controller, object tag)
    {
        try
        {
            int ok = 0;
            // The same budget formula as in Init, recomputed at click time. A negative result
            // marks the offer as over budget.
            if (_equipe.MasseSalariale - (Budgets_SVC.RechercherSalaireParEquipe(Partie_Memoire.Equipe_id, true, false) * 12) - (12 * Contrats_SVC.RechercherSalaireEnCoursJoueur(_joueur.EtatCivil.IdJoueur)) < 0)
            {
                ok++;
            }
            int fin1 = 0;
            int fin2 = 0;
            int fin3 = 0;
            // The year is parsed first and the checks stop at the first failure. Any non-numeric
            // field ends the click with no popup.
            if (!Int32.TryParse(textBox_fin_annee.Text, out fin3)
                || !Int32.TryParse(textBox_fin_mois.Text, out fin2)
                || !Int32.TryParse(textBox_fin_jour.Text, out fin1))
            {
                return;
            }
            // An impossible date such as 31/2 throws here, and the catch block logs it.
            DateTime date = new DateTime(fin3, fin2, fin1);
            // The earliest allowed loan end is 1 July of the year after the season start year.
            DateTime datesaison = new DateTime(Calculs.GetAnneeDebut() + 1, 7, 1);

            if (ok > 0)
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("ENVOYER_OFFRE_PRET_MSSHORT" + femme),
                    Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
            }
            else if (date >= Contrats_SVC.RechercherContratJoueurEnCours(_joueur.EtatCivil.IdJoueur).DateFinContrat)
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("ENVOYER_OFFRE_PRET_TROPLONG2" + femme),
                        Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
            }
            else if (datesaison > date)
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("ENVOYER_OFFRE_PRET_TROPLONG"),
                        Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
            }
            else
            {
                // If this team already has a proposal for the player, it is reused. Otherwise a
                // new one is built from the date, the player's current team, the player and the
                // user's team.
                Pret p = Pret_SVC.RecherchePropositionPretFaitParEquipe(_joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);
                if (p == null)
                {
                    p = new Pret(date, _joueur.EtatCivil.IdEquipe, _joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);
                }
                // Also applies the new end date when an existing proposal is reused.
                p.Date = date;
                Pret_SVC.InsertOrUpdate(p);
                if (Evenement.rechercherEvenementsParArgId2EtFonction("choisir_pret", _joueur.EtatCivil.IdJoueur).Count == 0)
                {
                    System.Random r = Partie_Memoire.random;
                    // Random.Next excludes the upper bound, so the decision event lands 4, 5 or 6
                    // days after the current game date.
                    DateTime dateActu = Partie_Memoire.DateActuelle.AddDays(r.Next(4, 7));
                    Evenements_SVC.AjouterEvenement(0, dateActu.Day, dateActu.Month, dateActu.Year, new ChoisirPret(), p.Id,
                        _joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0, string.Empty);
                }
                else
                {
                    List<IEvenement> list_evenement = Evenement.rechercherEvenementsParArgId2EtFonction("choisir_pret", _joueur.EtatCivil.IdJoueur);
                    if (list_evenement.Count > 0)
                    {
                        // This postpones the first pending event by two days, but never to a date
                        // before today plus two. For example, an event on 10 March with today at
                        // 15 March moves to 17 March.
                        DateTime date_evenement = new DateTime((Int32)list_evenement[0].Date_annee, (Int32)list_evenement[0].Date_mois, (Int32)list_evenement[0].Date_jour);
                        date_evenement = date_evenement.AddDays(2);
                        if (date_evenement < Partie_Memoire.DateActuelle)
                        {
                            date_evenement = Partie_Memoire.DateActuelle.AddDays(2);
                        }

                        list_evenement[0].Date = date_evenement;
                        list_evenement[0].Persist();
                    }
                }
                // Reopens the transfer page after a successful submission.
                GameController.This.afficher_page_transfert(transform as RectTransform, this, (byte)2);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }
    #endregion


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
