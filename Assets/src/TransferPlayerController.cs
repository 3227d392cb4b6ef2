/*
 * Decides which offer screen to show for a player and hosts it inside grid_contenu. Init loads the
 * player by id, and InitialiserSousControle picks one of these: an error message, the NBA trade
 * screen, an NBA contract form, a standard contract form, or a transfer offer form. The choice
 * depends on the user's team, the player's retirement and loan status, his team, his Statut and
 * how soon his current contract ends. The chosen branch sets TypeContrat, TYPE_PAGE (returned by
 * ToString), txtError and canWeSendAContract for callers to read. VerifCompo separately warns when
 * signing a foreign player would break the team's quota.
 */
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TransferPlayerController : MonoBehaviour, IPageBPM
{
    public ExtendedTextController textBlock1;
    public ExtendedTextController textBlock_erreur;
    public GameObject grid_contenu;
    /// <summary>
    /// Set to 0 by the NBA-contract and own-or-free-player branches, 1 when the current contract
    /// ends within three months, and 2 on the transfer route; it chooses the header text.
    /// </summary>
    public int TypeContrat;
    public SendContractController EnvoyerContrat;

    public SendTransferOfferController EnvoyerTransfert;

    private LibMETIER.Joueurs.Joueur _j;

    /// <summary>
    /// Copied from the hosted contract control after its Init, or set true on the transfer route.
    /// </summary>
    public bool canWeSendAContract;

    /// <summary>
    /// Page key returned by ToString; each branch overwrites it with the kind of control it hosts.
    /// </summary>
    private string TYPE_PAGE = "envoyer_transfert";

    /// <summary>
    /// Copied from the hosted contract control, or cleared on the transfer route.
    /// </summary>
    public string txtError = string.Empty;

    public void Init(int IdJoueur)
    {
        // Every later step reads _j.EtatCivil through casts, so the player found here must exist
        // and carry that data.
        this._j = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(IdJoueur);
        this.InitialiserSousControle();
    }

    private void InitialiserSousControle()
    {
        try
        {
            // The returned string is appended to resource keys below to select a variant of the
            // localized text.
            string stringSexe = LibSVC.Design.Design_SVC.RechercherStringSexe(((JoueurEtatCivil)this._j.EtatCivil).Sexe);
            string text = string.Empty;
            // flag stays true while no error applies; any branch that sets it false also decides
            // what text holds, and text is what the error block shows.
            bool flag = true;
            // With no managed team (Equipe_id not above 0), the player's detail page is shown
            // instead of any offer screen.
            if (LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0)
            {
                // A retired player gets only an error message and no form.
                if (((JoueurEtatCivilComplet)this._j.EtatCivil).Retraite == 1)
                {
                    flag = false;
                    text = LibLOCA.Localisation.GetStringFromResources("TRANSFERT_RETRAITE" + stringSexe);
                }
                else if (LibSVC.Contrats.Pret_SVC.IsJoueurPrete(((JoueurEtatCivil)this._j.EtatCivil).IdEquipe, ((JoueurEtatCivil)this._j.EtatCivil).IdJoueur))
                {
                    flag = false;
                    text = LibLOCA.Localisation.GetStringFromResources("TRANSFERT_ERREUR_PRET" + stringSexe);
                }
                else if (LibSVC.Equipes.EquipesClubs_SVC.EquipeAppartenantAuChampNBA(LibMEMOIRE.Partie.Partie_Memoire.Equipe_id))
                {
                    // For an NBA team, a player on another team (IdEquipe above 0 and not the
                    // user's) opens the trade screen; a free player or one of the user's own opens
                    // the NBA contract form.
                    if (((JoueurEtatCivil)this._j.EtatCivil).IdEquipe > 0 && ((JoueurEtatCivil)this._j.EtatCivil).IdEquipe != LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
                    {
                        flag = false;
                        GameController.This.afficher_trade_joueur(base.transform as RectTransform, this, ((JoueurEtatCivil)this._j.EtatCivil).IdJoueur);
                    }
                    else
                    {
                        this.TypeContrat = 0;
                        GameController.This.Prefabs.ClearChildren(this.grid_contenu);
                        // The new control is created, initialised and stretched before it is
                        // parented under grid_contenu, which was emptied just before.
                        SendContractNBAController sendContractNBAController = UnityEngine.Object.Instantiate<GameObject>(GameController.This.Prefabs.SendContractNBA).GetComponent<SendContractNBAController>();
                        sendContractNBAController.Init(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur);
                        sendContractNBAController.gameObject.SetActive(true);
                        GameController.This.Prefabs.ResetTransformStretch(sendContractNBAController.gameObject);
                        sendContractNBAController.transform.SetParent(this.grid_contenu.transform, false);
                        this.TYPE_PAGE = "contrat_envoyer_nba";
                        // The error text and permission are read from the child after its Init, so
                        // they reflect what that control found.
                        this.txtError = sendContractNBAController.txtError;
                        this.canWeSendAContract = sendContractNBAController.canWeSendAContract;
                    }
                }
                else if (((JoueurEtatCivil)this._j.EtatCivil).IdEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id || ((JoueurEtatCivil)this._j.EtatCivil).IdEquipe == 0)
                {
                    this.TypeContrat = 0;
                    // Any transfer offer and loan proposal the user's team made for this player
                    // are cancelled first, and the loan's "choisir_pret" events are deleted along
                    // with it.
                    LibSVC.Contrats.Transfert_SVC.AnnulerUneOffreDeTransfert(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur, LibMEMOIRE.Partie.Partie_Memoire.Equipe_id);
                    LibMETIER.Contrats.Pret pret = LibSVC.Contrats.Pret_SVC.RecherchePropositionPretFaitParEquipe(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur, LibMEMOIRE.Partie.Partie_Memoire.Equipe_id);
                    if (pret != null)
                    {
                        LibSVC.Contrats.Pret_SVC.SupprimerPretParId(pret.Id);
                        LibSVC.Evenements.Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("choisir_pret", pret.Id, ((JoueurEtatCivil)this._j.EtatCivil).IdJoueur);
                    }
                    // A contract already signed for later blocks a new one; the message names the
                    // signing team's short name and the contract start date.
                    LibMETIER.Contrats.ContratJoueur contratJoueur = LibSVC.Contrats.Contrats_SVC.rechercherContratSigneJoueur(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur);
                    if (contratJoueur != null)
                    {
                        flag = false;
                        DateTime definirLaDate = contratJoueur.DateDebutContrat;
                        string text2 = text;
                        // Builds the message as: signed text, team short name, second text, start
                        // date in the culture's short date format.
                        text = text2 + LibLOCA.Localisation.GetStringFromResources("ERREUR_CONTRAT_SIGNE_1" + stringSexe) + " " + LibSVC.Equipes.Equipes_SVC.RechercherNomCourtEquipe(contratJoueur.Id_equipe) + " " + LibLOCA.Localisation.GetStringFromResources("ERREUR_CONTRAT_SIGNE_2") + " " + definirLaDate.ToString("d", LibLOCA.Localisation.CurrentCulture);
                    }
                    else
                    {
                        GameController.This.Prefabs.ClearChildren(this.grid_contenu);
                        this.EnvoyerContrat = UnityEngine.Object.Instantiate<GameObject>(GameController.This.Prefabs.SendContract).GetComponent<SendContractController>();
                        // The contract form is initialised with mode 2 here and in the other
                        // standard-contract paths, and with mode 3 after an accepted transfer.
                        this.EnvoyerContrat.Init(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur, 2);
                        this.EnvoyerContrat.gameObject.SetActive(true);
                        GameController.This.Prefabs.ResetTransformStretch(this.EnvoyerContrat.gameObject);
                        this.EnvoyerContrat.transform.SetParent(this.grid_contenu.transform, false);
                        this.TYPE_PAGE = "contrat_envoyer_autre";
                        this.txtError = this.EnvoyerContrat.txtError;
                        this.canWeSendAContract = this.EnvoyerContrat.canWeSendAContract;
                    }
                }
                else if (this._j.Statut == 1)
                {
                    GameController.This.Prefabs.ClearChildren(this.grid_contenu);
                    this.EnvoyerContrat = UnityEngine.Object.Instantiate<GameObject>(GameController.This.Prefabs.SendContract).GetComponent<SendContractController>();
                    this.EnvoyerContrat.Init(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur, 2);
                    this.EnvoyerContrat.gameObject.SetActive(true);
                    GameController.This.Prefabs.ResetTransformStretch(this.EnvoyerContrat.gameObject);
                    this.EnvoyerContrat.transform.SetParent(this.grid_contenu.transform, false);
                    this.TYPE_PAGE = "contrat_envoyer_autre";
                    this.txtError = this.EnvoyerContrat.txtError;
                    this.canWeSendAContract = this.EnvoyerContrat.canWeSendAContract;
                }
                else
                {
                    // Remaining case: the player is under contract elsewhere, so his current
                    // contract's end date is compared with the date three months ahead.
                    DateTime dateFinContrat = LibSVC.Contrats.Contrats_SVC.RechercherContratJoueurEnCours(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur).DateFinContrat;
                    DateTime t = LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.AddMonths(3);
                    LibMETIER.Contrats.ContratJoueur contratJoueur2 = LibSVC.Contrats.Contrats_SVC.rechercherContratSigneJoueur(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur);
                    if (contratJoueur2 != null)
                    {
                        flag = false;
                        // Here the message starts with an extra leading text before the same
                        // signed-contract details used above.
                        text = LibLOCA.Localisation.GetStringFromResources("ERREUR_CONTRAT_SIGNE_0" + stringSexe);
                        DateTime definirLaDate2 = contratJoueur2.DateDebutContrat;
                        LibMETIER.Equipes.Clubs.EquipeClub equipeClub = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(contratJoueur2.Id_equipe);
                        string text2 = text;
                        text = text2 + LibLOCA.Localisation.GetStringFromResources("ERREUR_CONTRAT_SIGNE_1" + stringSexe) + " " + equipeClub.NomCourtEquipe + " " + LibLOCA.Localisation.GetStringFromResources("ERREUR_CONTRAT_SIGNE_2") + " " + definirLaDate2.ToString("d", LibLOCA.Localisation.CurrentCulture);
                    }
                    else if (dateFinContrat.CompareTo(t) <= 0)
                    {
                        this.TypeContrat = 1;
                        GameController.This.Prefabs.ClearChildren(this.grid_contenu);
                        this.EnvoyerContrat = UnityEngine.Object.Instantiate<GameObject>(GameController.This.Prefabs.SendContract).GetComponent<SendContractController>();
                        this.EnvoyerContrat.Init(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur, 2);
                        this.EnvoyerContrat.gameObject.SetActive(true);
                        GameController.This.Prefabs.ResetTransformStretch(this.EnvoyerContrat.gameObject);
                        this.EnvoyerContrat.transform.SetParent(this.grid_contenu.transform, false);
                        this.TYPE_PAGE = "contrat_envoyer_autre";
                        this.txtError = this.EnvoyerContrat.txtError;
                        this.canWeSendAContract = this.EnvoyerContrat.canWeSendAContract;
                        // The pending transfer offer and loan proposal are cancelled only after
                        // the contract form's Init has run and its error text has been copied.
                        LibSVC.Contrats.Transfert_SVC.AnnulerUneOffreDeTransfert(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur, LibMEMOIRE.Partie.Partie_Memoire.Equipe_id);
                        LibMETIER.Contrats.Pret pret2 = LibSVC.Contrats.Pret_SVC.RecherchePropositionPretFaitParEquipe(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur, LibMEMOIRE.Partie.Partie_Memoire.Equipe_id);
                        if (pret2 != null)
                        {
                            LibSVC.Contrats.Pret_SVC.SupprimerPretParId(pret2.Id);
                            LibSVC.Evenements.Evenement.supprimerEvenementsParArgIdEtArgId2EtFonction("choisir_pret", pret2.Id, ((JoueurEtatCivil)this._j.EtatCivil).IdJoueur);
                        }
                    }
                    else
                    {
                        this.TypeContrat = 2;
                        // The transfer route first looks for the user's team's ongoing transfer
                        // for this player.
                        LibMETIER.Contrats.Transfert transfert = LibSVC.Contrats.Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur, LibMEMOIRE.Partie.Partie_Memoire.Equipe_id);
                        // An existing transfer with Accepte of 1, 2 or 3 moves the user on to the
                        // contract form in mode 3 instead of a new transfer offer.
                        if (transfert != null && (transfert.Accepte == 1 || transfert.Accepte == 2 || transfert.Accepte == 3))
                        {
                            GameController.This.Prefabs.ClearChildren(this.grid_contenu);
                            this.EnvoyerContrat = UnityEngine.Object.Instantiate<GameObject>(GameController.This.Prefabs.SendContract).GetComponent<SendContractController>();
                            this.EnvoyerContrat.Init(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur, 3);
                            this.EnvoyerContrat.gameObject.SetActive(true);
                            GameController.This.Prefabs.ResetTransformStretch(this.EnvoyerContrat.gameObject);
                            this.EnvoyerContrat.transform.SetParent(this.grid_contenu.transform, false);
                            this.TYPE_PAGE = "contrat_envoyer_autre";
                            this.txtError = this.EnvoyerContrat.txtError;
                            this.canWeSendAContract = this.EnvoyerContrat.canWeSendAContract;
                        }
                        else
                        {
                            // The transfer control is created before ClearChildren runs; it is not
                            // yet parented under grid_contenu, so the clear does not remove it.
                            this.EnvoyerTransfert = UnityEngine.Object.Instantiate<GameObject>(GameController.This.Prefabs.SendTransferOffer).GetComponent<SendTransferOfferController>();
                            this.EnvoyerTransfert.Init(((JoueurEtatCivil)this._j.EtatCivil).IdJoueur);
                            this.EnvoyerTransfert.gameObject.SetActive(true);
                            GameController.This.Prefabs.ClearChildren(this.grid_contenu);
                            GameController.This.Prefabs.ResetTransformStretch(this.EnvoyerTransfert.gameObject);
                            this.EnvoyerTransfert.transform.SetParent(this.grid_contenu.transform, false);
                            this.TYPE_PAGE = "envoyer_transfert";
                            this.txtError = string.Empty;
                            // On the transfer route nothing blocks sending, so the error is
                            // cleared and sending is allowed.
                            this.canWeSendAContract = true;
                        }
                    }
                }
                string text3 = string.Empty;
                // TypeContrat 0 or 1 shows the contract-offer header; any other value shows the
                // transfer-offer header.
                if (this.TypeContrat == 0 || this.TypeContrat == 1)
                {
                    text3 = LibLOCA.Localisation.GetStringFromResources("TRANSFERT_OFFRE_CONTRAT");
                }
                else
                {
                    text3 = LibLOCA.Localisation.GetStringFromResources("TRANSFERT_OFFRE_TRANSFERT");
                }
                this.textBlock1.Text = text3;
                // The error block is visible only when a branch set flag to false, and it then
                // shows the collected text.
                if (flag)
                {
                    this.textBlock_erreur.gameObject.SetActive(false);
                }
                else
                {
                    this.textBlock_erreur.gameObject.SetActive(true);
                    this.textBlock_erreur.Text = text;
                }
            }
            else
            {
                // Without a managed team, the detail page for the player is opened in place of
                // this page.
                GameController.This.afficher_joueur_detail_Hyperlink(base.transform as RectTransform, this, ((JoueurEtatCivil)this._j.EtatCivil).IdJoueur);
            }
        }
        catch (Exception exception)
        {
            // Errors are logged with the class and method name and not rethrown, so a partly built
            // page may remain.
            LibTRANSVERSE.Helper.Monitoring.Exception(exception, base.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("InitialiserSousControle"));
        }
    }

    public void Remplir()
    {
    }

    /// <summary>
    /// Rebuilds the page for the player loaded by Init; the given state is not read.
    /// </summary>
    public void RemplirBack(StateUserControl state)
    {
        this.InitialiserSousControle();
        this.Remplir();
    }

    /// <summary>
    /// Returns a fresh empty state, so nothing of this page is kept beyond the player loaded by
    /// Init.
    /// </summary>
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
    }

    /// <summary>
    /// Only informs the user and changes nothing: a popup appears when the player is not already on
    /// the user's team, the team is at or over the competition's limit for foreign or for USA
    /// players, and neither of the player's nationalities matches the team's country. Example: with
    /// a foreign limit of 2 and NbEtrangers at 2, a player whose two nationalities both differ from
    /// the team's country triggers the warning.
    /// </summary>
    public void VerifCompo()
    {
        LibMETIER.Equipes.Clubs.EquipeClub equipeClub = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(LibMEMOIRE.Partie.Partie_Memoire.Equipe_id);
        string stringSexe = LibSVC.Design.Design_SVC.RechercherStringSexe(equipeClub.Sexe);
        if (((JoueurEtatCivil)this._j.EtatCivil).IdEquipe != LibMEMOIRE.Partie.Partie_Memoire.Equipe_id)
        {
            // A team with no championship (ChampionnatId not above 0) is checked against the
            // limits of a new default Competition.
            LibMETIER.Competitions.Competition competition = new LibMETIER.Competitions.Competition();
            if (equipeClub.ChampionnatId > 0)
            {
                competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(equipeClub.ChampionnatId);
            }
            if (equipeClub.NbEtrangers >= LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherEtrangerMax(competition) || equipeClub.NbUSA >= LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherUSAMax(competition))
            {
                if (((JoueurEtatCivil)this._j.EtatCivil).Nationalite != equipeClub.PaysId && ((JoueurEtatCivil)this._j.EtatCivil).Nationalite_bis != equipeClub.PaysId)
                {
                    GameController.This.Afficher_pop_up(PopupType.Ok, LibLOCA.Localisation.GetStringFromResources("PROBLEME_QUOTA_RECRUTEMENT" + stringSexe), LibLOCA.Localisation.GetStringFromResources("POPUP_INFO"), null, null, true, true);
                }
            }
        }
    }

    /// <summary>
    /// Lets callers tell which screen is hosted, such as "envoyer_transfert" or
    /// "contrat_envoyer_autre".
    /// </summary>
    public override string ToString()
    {
        return this.TYPE_PAGE;
    }

    public bool CanBeRemovedFromGridCenter()
    {
        return true;
    }
}
