/*
 * Fills a read-only panel with a player's current contract. Init only stores the player; Remplir
 * must be called afterwards to fetch the contract through Contrats_SVC and write dates, salary,
 * status, raise, clause, loan and perks into the labels. Rows that do not apply are hidden
 * together with their RectangleBackController. ArrangerLesBacks then restripes the backs that
 * remain visible. If there is no usable contract, the whole content is hidden and
 * _afficher_contrat is cleared. That happens when the player has no team, or is in a team other
 * than Partie_Memoire.Equipe_id for which EquipeAppartenantAuChampNBA is false.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.ManifestationInterets;
using LibSVC;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Joueurs.ManifestationInterets;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ContractPlayerController : MonoBehaviour
{
    //ANCHOR :debut
    public ExtendedTextController text_debut;
    public ExtendedTextController value_debut_contrat;

    //ANCHOR :fin
    public ExtendedTextController text_fin;
    public ExtendedTextController value_fin_contrat;

    //ANCHOR :Salaire
    public ExtendedTextController text_salaire;
    public ExtendedTextController value_salaire;

    //ANCHOR :Status
    public ExtendedTextController text_status;
    public ExtendedTextController value_status;

    //ANCHOR :Augmentation
    public ExtendedTextController text_augmentation;
    public ExtendedTextController value_augmentation;

    //ANCHOR :clause
    public ExtendedTextController text_clause;
    public ExtendedTextController value_clause;


    //ANCHOR :pret
    public ExtendedTextController label_pret;

    //ANCHOR :titre_contrat
    public ExtendedTextController label_titre_contrat;
    //ANCHOR :titre_exception
    public ExtendedTextController label_titre_exception;

    //ANCHOR :nom_exception
    public ExtendedTextController label_nom_exception;

    //ANCHOR :nom_contrat
    public ExtendedTextController label_nom_contrat;


    //ANCHOR :label voiture & checkbox voiture
    public ExtendedTextController label_titre_voiture;
    public ExtendedCheckbox checkbox_voiture_valeur;


    //ANCHOR :label logement & checkbox logement
    public ExtendedTextController label_logement_titre;
    public ExtendedCheckbox checkbox_logement_valeur;


    /// <summary>
    /// Parent of all contract rows, hidden as a whole when nothing is to be shown.
    /// </summary>
    public GameObject content;

    // Row backgrounds listed in the scene, reached by index only where the list has one.
    public RectangleBackController[] _rectanglesBacks;

    /// <summary>
    /// Set by Init. If Remplir runs first, the null dereference is caught and the panel is flagged
    /// as not shown.
    /// </summary>
    private Joueur _joueur;

    /// <summary>
    /// Starts true and is only ever cleared, by the early exits and the catch in Remplir. Nothing
    /// here sets it back to true.
    /// </summary>
    public bool _afficher_contrat = true;




    /// <summary>
    /// Fills nothing; Remplir is a separate call.
    /// </summary>
    public void Init(Joueur joueur)
    {
        _joueur = joueur;
    }



    /// <summary>
    /// Backs are hidden by fixed index: 3 is status, 5 car, 6 housing, 7 clause, 8 and 9 the NBA
    /// contract rows, and 10 the loan. Changing the order of _rectanglesBacks in the scene means
    /// changing these indexes.
    /// </summary>
    public void Remplir()
    {
        try
        {
            int idJoueur = _joueur.EtatCivil.IdJoueur;

            string femme = Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);

            text_debut.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_DEBUT") + Localisation.GetColon();
            text_fin.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_FIN") + Localisation.GetColon();
            text_salaire.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_SALAIRE") + Localisation.GetColon();
            text_status.Text = Localisation.GetStringFromResources("LABEL_STATUT") + Localisation.GetColon();
            text_augmentation.Text = Localisation.GetStringFromResources("JOUEUR_DETAIL_AUGMENTATION") + Localisation.GetColon();
            text_clause.Text = Localisation.GetStringFromResources("LABEL_CLAUSE") + Localisation.GetColon();

            string joueur_pret = string.Empty;
            // The contract shows only when the player has a team, and that team is
            // Partie_Memoire.Equipe_id or one the NBA check accepts. IdEquipe 0 always hides it.
            if(_joueur.EtatCivil.IdEquipe == 0 || (_joueur.EtatCivil.IdEquipe != Partie_Memoire.Equipe_id && !EquipesClubs_SVC.EquipeAppartenantAuChampNBA(_joueur.EtatCivil.IdEquipe)))
            {
                content.gameObject.SetActive(false);
                _afficher_contrat = false;
                // Stripes are recomputed on this early exit too, before returning.
                ArrangerLesBacks();
                return;
            }
            else
            {
                content.gameObject.SetActive(true);
            }

            ContratJoueur contrat = Contrats_SVC.RechercherContratJoueurEnCours(idJoueur);
            // A missing contract, a contract team that cannot be found, or a team with
            // TypeRecrutement 2 also hides the panel.
            if (contrat == null || EquipesClubs_SVC.RechercherEquipeParId(contrat.Id_equipe) == null || EquipesClubs_SVC.RechercherEquipeParId(contrat.Id_equipe).TypeRecrutement == 2)
            {
                content.gameObject.SetActive(false);
                _afficher_contrat = false;
                ArrangerLesBacks();
                return;
            }

            // For a loaned player, the #t1 placeholder in the localized text becomes a link to the
            // lending team. Otherwise the loan label and back 10 are hidden.
            if (_joueur.EtatCivil.IdEquipe != 0 && Pret_SVC.IsJoueurPrete(_joueur.EtatCivil.IdEquipe, idJoueur))
            {
                joueur_pret = Localisation.GetStringFromResources("JOUEUR_DETAIL_PRET" + femme);
                int equipePret = Pret_SVC.GetEquipeQuiPrete(idJoueur);
                Equipe equipePretObject = Equipes_SVC.RechercherEquipeParId(equipePret);
                List<AffichageDesHyperlinks> clickable = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.AjouterUneEquipe("#t1", equipePretObject, ref clickable, true);
                this.label_pret.GetXamlHyperlink(joueur_pret, clickable);
            }
            else
            {
                this.label_pret.gameObject.SetActive(false);
                this._rectanglesBacks.ElementAtOrDefault(10)?.gameObject.SetActive(false);
            }


            // Both dates are built up front, even when the end date is later replaced by text. A
            // day, month or year out of range makes DateTime throw, and the catch logs it and
            // clears _afficher_contrat.
            DateTime date_debut_contrat = new DateTime((int)contrat.Debut_annee, (int)contrat.Debut_mois, (int)contrat.Debut_jour);
            DateTime date_fin_contrat = new DateTime((int)contrat.Fin_annee, (int)contrat.Fin_mois, (int)contrat.Fin_jour);
            value_debut_contrat.Text = date_debut_contrat.ToString("d", Localisation.CurrentCulture);
            // A ContratJoueurPigisteMedical shows text instead of an end date, with its #j1
            // placeholder linked to the player in IdJoueurBlesse.
            if (contrat is ContratJoueurPigisteMedical)
            {
                string text = Localisation.GetStringFromResources("CONTRAT_TYPE_PIGISTE_DATE_FIN");
                List<AffichageDesHyperlinks> clickable = new List<AffichageDesHyperlinks>();
                AffichageDesHyperlinks.AjouterUnJoueur("#j1", ((ContratJoueurPigisteMedical)contrat).IdJoueurBlesse, ref clickable);
                this.value_fin_contrat.GetXamlHyperlink(text, clickable);
            }
            else
            {
                value_fin_contrat.SetText(date_fin_contrat.ToString("d", Localisation.CurrentCulture));
            }
            // Salaire is treated as monthly: the yearly figure is 12 times it converted to the
            // current currency, and the monthly figure is converted on its own. Salaire 5000 shows
            // the conversion of 60000 per year, then 5000 converted per month in parentheses.
            long salaire_annuel = Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante((12 * contrat.Salaire), 0));
            value_salaire.Text = Utils.Pointf(salaire_annuel) + Devises_SVC.GetAbreviationDevise() + Localisation.GetStringFromResources("STAFF_PAR_AN") + " (" + Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(contrat.Salaire, 0))) + Devises_SVC.GetAbreviationDevise() + " " + Localisation.GetStringFromResources("PAR_MOIS") + ")";
            // Indexed directly by contract.Statut, so 0 shows the COMBO_STAR text and 6 the
            // COMBO_ESP variant.
            string[] status = { Localisation.GetStringFromResources("COMBO_STAR"), Localisation.GetStringFromResources("COMBO_TITULAIRE"), Localisation.GetStringFromResources("COMBO_TITU"), Localisation.GetStringFromResources("COMBO_6" + femme), Localisation.GetStringFromResources("COMBO_REMP" + femme), Localisation.GetStringFromResources("COMBO_ROT"), Localisation.GetStringFromResources("COMBO_ESP"+femme)};

            // A status of 7 or more has no label, so the status row and back 3 are hidden.
            if (contrat.Statut < 7)
            {
                value_status.Text = status[contrat.Statut];
            }
            else
            {
                value_status.gameObject.SetActive(false);
                text_status.gameObject.SetActive(false);
                _rectanglesBacks.ElementAtOrDefault(3)?.gameObject.SetActive(false);
            }

            // The stored raise is printed followed by a percent sign, so 5 shows 5%.
            value_augmentation.Text = contrat.Augmentation_annuelle+"%";

            // Simple contracts show the clause and perks and hide the NBA type rows, and NBA
            // contracts do the opposite. For other contract types no row visibility is changed
            // here.
            if (contrat is ContratJoueurSimple)
            {

                ContratJoueurSimple cj = (ContratJoueurSimple)contrat;

                if (contrat is ContratJoueurPigisteMedical)
                {
                    value_clause.gameObject.SetActive(false);
                    text_clause.gameObject.SetActive(false);
                    _rectanglesBacks.ElementAtOrDefault(7)?.gameObject.SetActive(false);
                }
                else
                {
                    // A clause of 0 shows the localized none text instead of an amount.
                    if (cj.Clause_liberatoire == 0)
                    {
                        value_clause.Text = Localisation.GetStringFromResources("PROMESSE_AUCUNE");
                    }
                    else
                    {
                        value_clause.Text = Utils.Pointf(Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(cj.Clause_liberatoire, 0))) + " " + Devises_SVC.GetAbreviationDevise();
                    }
                }

                label_titre_contrat.gameObject.SetActive(false);
                label_titre_exception.gameObject.SetActive(false);
                label_nom_exception.gameObject.SetActive(false);
                label_nom_contrat.gameObject.SetActive(false);
                _rectanglesBacks.ElementAtOrDefault(8)?.gameObject.SetActive(false);
                _rectanglesBacks.ElementAtOrDefault(9)?.gameObject.SetActive(false);

                // A perk is shown as a checked, disabled checkbox so the panel cannot change it.
                // Without the car, its row and back 5 are hidden.
                if (cj.Voiture)
                {
                    label_titre_voiture.Text = Localisation.GetStringFromResources("LABEL_VOITURE")+Localisation.GetColon();
                    checkbox_voiture_valeur.IsChecked = true;
                    checkbox_voiture_valeur.IsEnabled = false;

                }
                else
                {
                    this.label_titre_voiture.gameObject.SetActive(false);
                    this.checkbox_voiture_valeur.gameObject.SetActive(false);
                    this._rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(false);
                }

                // Housing follows the same pattern with back 6.
                if (cj.Logement)
                {
                    label_logement_titre.Text = Localisation.GetStringFromResources("LABEL_LOGEMENT") + Localisation.GetColon();
                    checkbox_logement_valeur.IsChecked = true;
                    checkbox_logement_valeur.IsEnabled = false;
                }
                else
                {
                    this.label_logement_titre.gameObject.SetActive(false);
                    this.checkbox_logement_valeur.gameObject.SetActive(false);
                    this._rectanglesBacks.ElementAtOrDefault(6)?.gameObject.SetActive(false);
                }
            }
            else
            {
                // Besides the perks and clause, this branch also hides the loan row and back 10,
                // even when the loan text was set above.
                if (contrat is LibMETIER.Contrats.ContratsNBA.ContratJoueurNBA)
                {
                    this.label_titre_voiture.gameObject.SetActive(false);
                    this.checkbox_voiture_valeur.gameObject.SetActive(false);
                    this._rectanglesBacks.ElementAtOrDefault(5)?.gameObject.SetActive(false);
                    this.label_logement_titre.gameObject.SetActive(false);
                    this.checkbox_logement_valeur.gameObject.SetActive(false);
                    this._rectanglesBacks.ElementAtOrDefault(6)?.gameObject.SetActive(false);
                    this.value_clause.gameObject.SetActive(false);
                    this.text_clause.gameObject.SetActive(false);
                    this._rectanglesBacks.ElementAtOrDefault(7)?.gameObject.SetActive(false);
                    this.label_pret.gameObject.SetActive(false);
                    this._rectanglesBacks.ElementAtOrDefault(10)?.gameObject.SetActive(false);

                    LibMETIER.Contrats.ContratsNBA.ContratJoueurNBA contrat_nba = (LibMETIER.Contrats.ContratsNBA.ContratJoueurNBA)contrat;

                    this.label_titre_contrat.Text = Localisation.GetStringFromResources("CONTRAT_TYPE")+Localisation.GetColon();
                    this.label_titre_exception.Text = Localisation.GetStringFromResources("CONTRAT_EXCEPTION_NOM") + Localisation.GetColon();
                    // The exception and contract type names come from Contrats_SVC rather than
                    // from resource keys.
                    this.label_nom_exception.Text = Contrats_SVC.RechercherLeNomDeLException(contrat_nba.TypeException);
                    this.label_nom_contrat.Text = Contrats_SVC.RechercherLeNomDuTypeDeContrat(contrat_nba);
                }
            }

            // Restriping runs last, once every row has been kept or hidden.
            ArrangerLesBacks();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            // On failure only the flag changes, and content keeps whatever visibility it had.
            this._afficher_contrat = false;
        }
    }


    /// <summary>
    /// Alternates colours over visible backs only, counting them instead of using the array index,
    /// so hidden rows do not break the stripes. With backs 0 to 4 and back 2 hidden, backs 0 and 3
    /// get the alternate colour and backs 1 and 4 do not.
    /// </summary>
    private void ArrangerLesBacks()
    {
        try
        {
            int count = 0;

            for (int i = 0; i < this._rectanglesBacks.Length; i++)
            {
                // isActiveAndEnabled is false for backs hidden above, and also when a parent
                // object is inactive.
                if (_rectanglesBacks[i].isActiveAndEnabled)
                {
                    if (count % 2 == 0)
                    {
                        this._rectanglesBacks[i].IsAlternateColor = true;
                    }
                    else
                    {
                        this._rectanglesBacks[i].IsAlternateColor = false;
                    }
                    count += 1;
                }
            }
        }
        catch(Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }

    }
}
