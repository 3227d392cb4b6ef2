/*
 * Lets the user set the amount of a buy offer for a player and shows how that offer affects the
 * user's club budget. Init must run first: it stores the player and the user's club, fills the
 * labels and the player's value, prefills the amount through charger, then computes the remaining
 * budget. Each edit of the amount box refreshes that preview through MajBudgetRestant. The
 * validate handler checks the amount, creates or updates the Transfert record, schedules or delays
 * the event that decides the offer, and then opens the transfer page.
 */
using System;
using UnityEngine;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibSVC;
using LibMETIER.Joueurs;
using System.Collections.Generic;
using UnityEngine.UI;
using LibMEMOIRE.Partie;
using LibTRANSVERSE;
using LibSVC.Devises;
using LibMETIER.Contrats;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes;

public class SendBuyOfferController : MonoBehaviour
{    
    //ATTRIBUTS
    #region ATTRIBUTS
    //editor
    public ExtendedTextController label_offre;
    public ExtendedTextController label_euro1;
    public ExtendedTextController textBlock_valeur;
    public ExtendedTextController textBlock_prix_valeur;
    public ExtendedTextController label_budget_restant;
    public ExtendedTextController budget_restant;

    public TextboxController textBox_salaire;

    //prive
    private Joueur _joueur;
    /// <summary>
    /// This is the user's own club, looked up from Partie_Memoire.Equipe_id. Its budget minus its
    /// payroll is the money left for offers.
    /// </summary>
    private EquipeClub _equipe;
    /// <summary>
    /// Holds the string returned for the player's sex, which is appended to resource keys to pick
    /// the matching text variant.
    /// </summary>
    private string femme = string.Empty;
    #endregion

    //CONSTRUCTEURS

    //ACCESSEURS
    
    //METHODES PRIVEES
    #region Method    
    public void Init(Joueur j)
    {
        try
        {
            _joueur = j;
            femme = LibSVC.Design.Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);
            _equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
            label_offre.Text = Localisation.GetStringFromResources("ENVOYER_OFFRE_ACHAT_MONTANT") + Localisation.GetColon();
            label_euro1.Text = Devises_SVC.GetAbreviationDevise();
            textBlock_valeur.Text = Localisation.GetStringFromResources("TRANSFERT_JOUEUR_VALEUR" + femme) + Localisation.GetColon();
            // A display value of 0 or below is shown as unknown instead of as an amount.
            if (_joueur.ValeurAffichage > 0)
                textBlock_prix_valeur.Text = LibSVC.Joueurs.Joueurs_SVC.AfficherValeur((long)Devises_SVC.ConvertirSommeDansMonnaieCourante(_joueur.ValeurAffichage, 0)) + " " + Devises_SVC.GetAbreviationDevise();
            else
                textBlock_prix_valeur.Text = Localisation.GetStringFromResources("OFFRE_ACHAT_VALEUR_INCONNUE" + femme);
            label_budget_restant.Text = Localisation.GetStringFromResources("ENVOYER_OFFRE_ACHAT_BUDGET") + Localisation.GetColon();
            // This first remaining-budget figure ignores the offer. MajBudgetRestant replaces it
            // after charger has filled the amount box, which is why charger is called first.
            long budgetRestant = _equipe.Budget - _equipe.MasseSalariale;
            budget_restant.Text = Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(budgetRestant, 0))) + " " + Devises_SVC.GetAbreviationDevise();
            if (budgetRestant < 0)
                budget_restant.TextColor = GameController.This.StylesResources.ColorRed;
            else
                budget_restant.TextColor = GameController.This.StylesResources.ColorGreen;

            charger();
            MajBudgetRestant();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Init"));
        }
    }

    private void charger()
    {
        try
        {            
            // If an offer from the user's club to this player is already pending, its amount
            // prefills the box. Otherwise the player's aptitude value is proposed. Both are
            // converted to the current currency.
            Transfert transfert = Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(_joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);
            if (transfert != null)
            {
                textBox_salaire.SetText(Devises_SVC.ConvertirSommeDansMonnaieCourante(transfert.Montant, 0).ToString(), string.Empty);
            }
            else
                textBox_salaire.SetText(Devises_SVC.ConvertirSommeDansMonnaieCourante(_joueur.Aptitudes.Valeur, 0).ToString(), string.Empty);                  
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("charger"));
        }
    }
    #endregion

    //METHODES PUBLIQUES
    #region Method
    public void image_valider_MouseDown(RectTransform transform, System.Object controller, System.Object tag)
    {
        try
        {
            
            // Each failed check adds to nErreurs, and the offer is saved only when the count stays
            // at 0.
            Int32 nErreurs = 0;

            // The initial 5000 never reaches the database amount. An empty box leaves
            // montant_propose_bdd at 0 with no error, and a failed parse sets montant_propose to 0
            // and counts an error.
            Int32 montant_propose = 5000;
            Int32 montant_propose_bdd = 0;


            if (textBox_salaire.Text.Length > 0)
            {
                if (!int.TryParse(textBox_salaire.Text, out montant_propose))
                    nErreurs++;

                // The amount typed in the current currency is converted to the stored currency and
                // rounded to a whole unit before the budget check.
                montant_propose_bdd = System.Convert.ToInt32(
                    System.Math.Round(
                    Devises_SVC.ConvertirDevisePourLaBDD(montant_propose)
                    ,0));
                        
            }

            
            // For example, a budget of 10,000,000, a payroll of 8,000,000 and an offer of
            // 3,000,000 give -1,000,000, which counts as an error.
            long budgetRestant = _equipe.Budget - _equipe.MasseSalariale - montant_propose_bdd;
            if (budgetRestant < 0)
                nErreurs++;

            if (nErreurs == 0)
            {
                Transfert transfert = Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(_joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);
                // A new transfer is persisted with the offer amount, the player's current team as
                // seller and the user's club as buyer. The lines after this block then set and
                // save the amount for new and existing transfers alike.
                if (transfert == null)
                {
                    transfert = new Transfert(
                    montant_propose_bdd,
                    _joueur.EtatCivil.IdEquipe,
                    _joueur.EtatCivil.IdJoueur,
                    Partie_Memoire.Equipe_id,
                    0);
                    Transfert_SVC.UpdateObjetTransfert(transfert);
                }
                transfert.Montant = montant_propose_bdd;
                Transfert_SVC.UpdateObjetTransfert(transfert);

                
                // If this transfer has no decision event yet, one is scheduled 4 to 6 days from
                // today, because Random.Next excludes its upper bound of 7.
                if(Evenement.rechercherEvenementsParArgIdEtFonction("choisir_transfert", transfert.Id).Count == 0)
                {
                    System.Random r = Partie_Memoire.random;
                    DateTime date_evt = Partie_Memoire.DateActuelle;

                    date_evt = date_evt.AddDays(r.Next(4,7));
                    Evenements_SVC.AjouterEvenement(0, date_evt.Day, date_evt.Month, date_evt.Year, new LibSVC.Evenements.ChoisirTransfert(), transfert.Id, _joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0, string.Empty);
                }
                else {
                    // Changing a pending offer pushes the existing decision event 2 days later,
                    // but never to a date before today plus 2 days. For example, an event due on
                    // the 10th when today is the 15th moves to the 17th.
                    List<LibMETIER.Evenements.IEvenement> evt_choix = Evenement.rechercherEvenementsParArgIdEtFonction("choisir_transfert", transfert.Id);
                    if (evt_choix.Count > 0) {
                        DateTime date_evt = new DateTime(
                            (int)evt_choix[0].Date_annee,
                            (int)evt_choix[0].Date_mois,
                            (int)evt_choix[0].Date_jour);
                        date_evt = date_evt.AddDays(2);
                        if (date_evt < Partie_Memoire.DateActuelle)
                            date_evt = Partie_Memoire.DateActuelle.AddDays(2);
                        evt_choix[0].Date = date_evt;
                        evt_choix[0].Persist();
                    }
                    // Response-deadline events for this transfer are removed once the decision has
                    // been moved.
                    Evenement.supprimerEvenementsParArgIdEtFonction("limite_reponse_transfert", transfert.Id);
                }


                GameController.This.afficher_page_transfert(this.transform as RectTransform, this, (byte)3);
            }
            else
            {
                // Both a non-numeric amount and an amount above the remaining budget lead to this
                // same error popup.
                GameController.This.Afficher_pop_up(PopupType.Ok, Localisation.GetStringFromResources("ERREUR_CONTRAT"), Localisation.GetStringFromResources("POPUP_ERREUR"), null, null, true, true);
            }
            
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("image_valider_MouseDown"));
        }
    }

    public void textBox_salaire_TextChanged(String newValue)
    {
        MajBudgetRestant();
    }

    private void MajBudgetRestant()
    {
        // Any exception here is swallowed without logging, so the preview keeps its previous text.
        try
        {
            Int32 montant_propose_bdd = 0;

            if (textBox_salaire.Text.Length > 0)
            {
                Double salaire_to_verify = 0;
                // Unparsable input returns early and leaves the preview unchanged. Because this
                // parses as double, a decimal amount still updates the preview, while validation
                // uses int.TryParse and counts such an amount as an error.
                if (!Double.TryParse(textBox_salaire.Text, out salaire_to_verify)) {
                    return;
                }
                // Convert.ToInt32 rounds the converted amount to the nearest integer, and halves
                // go to the even neighbor.
                montant_propose_bdd = System.Convert.ToInt32(
                    Devises_SVC.ConvertirDevisePourLaBDD(
                        salaire_to_verify));
            }                        

            long budgetRestant = _equipe.Budget - _equipe.MasseSalariale - montant_propose_bdd;
            if (budget_restant != null) {
                budget_restant.Text = Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(budgetRestant, 0))) + " " + Devises_SVC.GetAbreviationDevise();
                if (budgetRestant < 0)
                    budget_restant.TextColor = GameController.This.StylesResources.ColorRed;
                else
                    budget_restant.TextColor = GameController.This.StylesResources.ColorGreen;
            }

        }
        catch { }
    }

    // Use this for initialization
    void Start()
    {
       

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion
}
