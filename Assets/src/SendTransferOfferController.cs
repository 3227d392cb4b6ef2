/*
 * Transfer offer panel for one player, where a two-item combo switches between a buy offer and a
 * loan offer. Init loads the user's team and hides the content for the league with the NBA id.
 * Otherwise it loads the player, runs the quota check, fills the combo and lets ChargerDebut pick
 * the starting mode from offers this team already sent. Charger then builds the matching child
 * panel inside grid1 and routes the validate button to that child's handler. Changing the
 * selection deletes the offers and pending decision events of the other kind before rebuilding.
 */
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SendTransferOfferController : MonoBehaviour
{
    public GameObject grid1 = null;
    public ExtendedButton image_valider = null;
    public ExtendedTextController textblock_erreur = null;
    public ComboBox comboBox_type = null;
    public ExtendedTextController label_type = null;
    public GameObject stackpanel_erreurs = null;
    public GameObject grid_contenu = null;

    public Int32 Idj = 0;
    public Int64 Masse = 0;
    public Int64 Saly = 0;

    private Joueur _joueur = null;
    /// <summary>
    /// At most one of the two children is set after Charger runs, and ToString uses this to report
    /// the active mode.
    /// </summary>
    private SendBuyOfferController _eoa = null;
    private SendLoanOfferController _eop = null;
    private EquipeClub _equipe = null;

    public int Typec = 2;

    private String femme = string.Empty;


    #region functions

    public void Init(Int32 idj)
    {
        try
        {
            image_valider.SetText(Localisation.GetStringFromResources("VALIDER"), true);
            // With no user team, the messaging view is shown and _equipe stays null.
            if (Partie_Memoire.Equipe_id == 0)
            {
                GameController.This.DisplayMessaging(null,null,null);
            }
            else
            {
                _equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
            }
            // For the league with the NBA id, the content grid is hidden and no player is loaded.
            if (EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(Partie_Memoire.Equipe_id) == Competition.LIGUE_NBA_ID)
            {
                grid_contenu.SetActive(false);
            }
            else
            {
                _joueur = Joueurs_SVC.RechercherJoueurParId(idj);

                femme = Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);


                // Cleared first because VerifQuotas appends to this text with +=.
                textblock_erreur.Text = string.Empty;

                VerifQuotas();
                label_type.Text = Localisation.GetStringFromResources("ENVOYER_TRANSFERT_TYPE") + Localisation.GetColon();
                String[] combo = new String[2] { Localisation.GetStringFromResources("ENVOYER_TRANSFERT_ACHAT"),
                    Localisation.GetStringFromResources("ENVOYER_TRANSFERT_PRET")};
                comboBox_type.ClearItems();
                List<ComboBox.OptionData> comboboxitem = new List<ComboBox.OptionData>();
                for (int i = 0; i < combo.Length; i++)
                {
                    // The purchase option, at index 0, starts as the selected item.
                    comboboxitem.Add(new ComboBox.OptionData(combo[i]) { isSelected = i == 0 });
                }
                comboBox_type.AddItems(comboboxitem);
                // For a retired player this navigates to the transfer page, but the method still
                // goes on to ChargerDebut.
                if (_joueur.EtatCivil.Retraite == 1)
                {
                    GameController.This.afficher_page_transfert(null, null, null);
                }
                ChargerDebut();

            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    private void ChargerDebut()
    {
        try
        {
            // An open transfer offer from this team selects purchase mode. Failing that, an
            // existing loan proposal from this team selects loan mode.
            Transfert t = Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(_joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);
            if (t != null)
            {
                comboBox_type.SelectedIndex = 0;
            }
            else
            {
                Pret p = Pret_SVC.RecherchePropositionPretFaitParEquipe(_joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);
                if (p != null)
                {
                    comboBox_type.SelectedIndex = 1;
                }
            }
            // If nothing is selected, purchase mode is the fallback, so Charger always has index 0
            // or 1.
            if (comboBox_type.SelectedIndex == -1)
            {
                comboBox_type.SelectedIndex = 0;
            }
            Charger();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Rebuilds the panel for the current selection: it clears grid1, detaches the validate
    /// handler, then creates and wires the new child.
    /// </summary>
    private void Charger()
    {
        // Permet de détruire les enfants du gameobject en directement en lui donnant son gameobject
        GameController.This.Prefabs.ClearChildren(grid1);
        try
        {
            if (_eoa != null)
            {
                image_valider.LeftClick = null;
            }
        }
        catch { }
        try
        {
            if (_eop != null)
            {
                image_valider.LeftClick = null;
            }
        }
        catch { }

        if (comboBox_type.SelectedIndex == 0)
        {
            _eop = null;
            // The child is created from its prefab and initialised with the already-loaded player
            // before it is shown.
            _eoa = Instantiate(GameController.This.Prefabs.SendBuyOffer).GetComponent<SendBuyOfferController>();
            _eoa.Init(_joueur);
            _eoa.gameObject.SetActive(true);
            // Validation is delegated to the child, so clicking the panel's button runs the buy or
            // loan checks.
            image_valider.LeftClick = _eoa.image_valider_MouseDown;
            RectTransform rtr = _eoa.transform as RectTransform;
            // On place le prefab dans le grid principal
            rtr.anchorMin = Vector2.zero;
            rtr.anchorMax = Vector2.one;
            rtr.pivot = new Vector2(0.5f, 0.5f);
            rtr.offsetMin = Vector2.zero;
            rtr.offsetMax = Vector2.zero;
            _eoa.transform.SetParent(grid1.transform, false);
        }
        else if (comboBox_type.SelectedIndex == 1)
        {
            _eoa = null;
            _eop = Instantiate(GameController.This.Prefabs.SendLoanOffer).GetComponent<SendLoanOfferController>();
            _eop.Init(_joueur);
            _eop.gameObject.SetActive(true);
            image_valider.LeftClick = _eop.image_valider_MouseDown;
            RectTransform rtr = _eop.transform as RectTransform;
            // On place le prefab dans le grid principal
            rtr.anchorMin = Vector2.zero;
            rtr.anchorMax = Vector2.one;
            rtr.pivot = new Vector2(0.5f, 0.5f);
            rtr.offsetMin = Vector2.zero;
            rtr.offsetMax = Vector2.zero;
            _eop.transform.SetParent(grid1.transform, false);
        }
    }

    /// <summary>
    /// Switching to purchase deletes this team's loan offers and the player's pending
    /// "choisir_pret" events. Switching to loan deletes this team's transfer offers and the
    /// player's pending "choisir_transfert" events. Either way the panel is rebuilt afterwards.
    /// </summary>
    public void comboBox_type_SelectionChanged(ComboBox comboBox, ComboBox.OptionData item)
    {
        try
        {
            if (comboBox_type.SelectedIndex == 0)
            {
                Pret_SVC.SupprimerToutesLesOffres(_joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);
                Evenement.supprimerEvenementsParArgId2EtFonction("choisir_pret", _joueur.EtatCivil.IdJoueur);
            }
            else if (comboBox_type.SelectedIndex == 1)
            {
                Transfert_SVC.SupprimerToutesLesOffres(_joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);
                Evenement.supprimerEvenementsParArgId2EtFonction("choisir_transfert", _joueur.EtatCivil.IdJoueur);
            }
            Charger();
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Checks quotas only for players from another team. The competition is looked up when the team
    /// has a championship id above 0, and otherwise a new default Competition is used. If the team
    /// is already at the foreign-player or USA limit and neither of the player's nationalities
    /// matches the team's country, the gendered quota message is appended. For example, with a
    /// limit of 4 and 4 foreigners already signed, a player of another nationality triggers it.
    /// </summary>
    public void VerifQuotas()
    {
        try
        {
            bool erreurquota = false;
            if (_joueur.EtatCivil.IdEquipe != _equipe.IdEquipe)
            {
                Competition c = new Competition();
                if (_equipe.ChampionnatId > 0)
                {
                    c = Competitions_SVC.RechercherCompetitionParId(_equipe.ChampionnatId);
                }
                if ((_equipe.NbEtrangers >= CompetitionsClubs_SVC.RechercherEtrangerMax(c))
                    || (_equipe.NbUSA >= CompetitionsClubs_SVC.RechercherUSAMax(c)))
                {
                    if (_joueur.EtatCivil.Nationalite != _equipe.PaysId
                        && _joueur.EtatCivil.Nationalite_bis != _equipe.PaysId)
                    {
                        textblock_erreur.Text += Localisation.GetStringFromResources("PROBLEME_QUOTA_RECRUTEMENT" + femme);
                        erreurquota = true;
                    }
                }
            }

            // The error panel is shown only when the quota check failed and hidden otherwise, so a
            // stale panel never stays visible.
            if (erreurquota == true)
            {
                stackpanel_erreurs.gameObject.SetActive(true);
            }
            else
            {
                stackpanel_erreurs.gameObject.SetActive(false);
            }
        }
        catch (Exception ex)
        {
            Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Gives the active mode's identifier, or "envoyer_transfert" when no child panel has been
    /// built yet.
    /// </summary>
    public override string ToString()
    {
        if (_eoa != null)
        {
            return "envoyer_offre_achat";
        }
        if (_eop != null)
        {
            return "envoyer_offre_pret";
        }
        return ("envoyer_transfert");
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
