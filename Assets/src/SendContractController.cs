/*
 * Drives the offer form used to send a contract to a player from the managed club. Init loads the
 * player and calls Remplir, which checks the league's recruitment period, fills the labels, combo
 * boxes and text boxes, works out the monthly wage budget left and builds the list of contract
 * types on offer. Each edit handler rebuilds a contract from the form through
 * RechercherLeContratDepuisLesAttributs and hands it to satisfaction_joueur, except while
 * _initEnCours is set during Init. RafraichirMSDispo and the contract builder both set the
 * validate button, one from the wage budget and one from the error count. Choosing a contract type
 * shows or hides rows and their backgrounds, and image_valider_MouseDown sends the built contract
 * when no error was counted.
 */
using LibSVC;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.Scripts.UIElements;
using LibCONSTANTES.Joueurs;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Regles;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMEMOIRE.Partie;
using LibSVC.Competitions;
using LibSVC.Devises;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Geographie;
using LibSVC.Joueurs;
using LibSVC.Competitions.Clubs;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Xml.Serialization;
using LibMETIER.Messagerie;
using ZenFulcrum.EmbeddedBrowser;

/// <summary>
/// Serialized fields link the form widgets. The per-player state (_joueur, _equipe, ms_restante,
/// Masse, Saly, _listeTypesContrats) is only meaningful after Init has run Remplir for a player.
/// </summary>
public class SendContractController : MonoBehaviour
{
    /// <summary>
    /// Contract type byte given to Init. Remplir compares it with TypeContrat.PigisteMedical to
    /// look up a running transfer. Every contract built here receives it as its type argument, and
    /// a pending offer that is updated gets it in Accepte.
    /// </summary>
    private byte _typeContrat = 2;
    /// <summary>
    /// Suffix added to resource keys for gendered texts, taken from the player's sex. It is
    /// assigned in Remplir after the recruitment-period check, so the messages built there use the
    /// value left by a previous fill, which is empty on the first fill.
    /// </summary>
    private string femme = string.Empty;

    /// <summary>
    /// Message explaining why no offer can be sent. Remplir clears it on entry and sets it when the
    /// recruitment period forbids renewing or signing this player.
    /// </summary>
    public string txtError = string.Empty;

    public GameObject grid_contract;
    public ExtendedGrid grid_offre_contrat;
    public GameObject grid_Observation;

    public GameObject stackpanel_erreurs;
    public SatisfactionContractOfferController satisfaction_joueur;

    public GameObject stackpanel_date_fin;

    public ExtendedCheckbox checkBox_europe;
    public ExtendedCheckbox checkBox_logement;
    public ExtendedCheckbox checkBox_relegation;
    public ExtendedCheckbox checkBox_voiture;
    public ExtendedTextController label1;
    public ExtendedButton image_valider;
    public ExtendedTextController label_fin;
    public ExtendedTextController label_type_contrat;
    public ExtendedTextController label_statut;
    public ExtendedTextController label_resp;
    public ExtendedTextController label_temps;
    public ExtendedTextController label_prime_champ;
    public ExtendedTextController label_prime_coupe;
    public ExtendedTextController label_clause;
    public ExtendedTextController label_augmentation;
    public ExtendedTextController label_voiture;
    public ExtendedTextController label_logement;
    public ExtendedTextController label_relegation;
    public ExtendedTextController label_europe;
    public ExtendedTextController label_salaire;
    public ExtendedTextController textblock_erreur;
    public ExtendedTextController label_pourcentage;


    public TextboxController textBox_fin_jour;
    public TextboxController textBox_fin_mois;
    public TextboxController textBox_fin_annee;
    public TextboxController textBox_salaire;
    public TextboxController textBox_prime_champ;
    public TextboxController textBox_prime_coupe;
    public TextboxController textBox_clause;
    public TextboxController textBox_augmentation;
    public ComboBox comboBox_statut;
    public ComboBox comboBox_resp;
    public ComboBox comboBox_promesse;
    public ComboBox comboBox_type_contrat;


    // Row backgrounds listed in the scene, reached by index only where the list has one.
    public RectangleBackController[] _listeBacks;


    public int Idj;
    public int Masse;
    /// <summary>
    /// Monthly wage budget still free for the new salary. It is computed once in Remplir, and
    /// RafraichirMSDispo and the contract builder subtract the typed monthly salary from it.
    /// </summary>
    double ms_restante;
    public long Saly;
    public int id_transfert;
    LibMETIER.Joueurs.Joueur _joueur;
    LibMETIER.Equipes.Clubs.EquipeClub _equipe;


    /// <summary>
    /// Set for the whole of Init so the change handlers fired while Remplir writes into the widgets
    /// do not rebuild the contract or refresh satisfaction midway.
    /// </summary>
    private bool _initEnCours = false;

    private bool _showVoiture = false;

    private List<ContratJoueur> _listeTypesContrats;

    /// <summary>
    /// Reset to true at each Remplir and set to false when the recruitment period blocks the offer,
    /// in which case the form grid is never shown.
    /// </summary>
    public bool canWeSendAContract = false;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The _initEnCours flag brackets Remplir so the widget writes inside it do not trigger
    /// satisfaction refreshes. The player is loaded before Remplir because the period check reads
    /// _joueur.
    /// </summary>
    public void Init(int id_joueur, byte Type)
    {
        _initEnCours = true;
        Idj = id_joueur;
        _typeContrat = Type;
        _joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(id_joueur);
        Remplir();
        _initEnCours = false;
    }


    void Remplir()
    {
        try
        {
            canWeSendAContract = true;
            txtError = string.Empty;
            
            // A game state without a managed club skips all period checks and only opens the
            // messaging view. The rest of Remplir still runs and reads _equipe.
            if (Partie_Memoire.Equipe_id == 0)
            {
                GameController.This.DisplayMessaging(null, null, null);
            }
            else
            {
                _equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                if (_equipe.ChampionnatId > 0)
                {
                    Competition comp = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(_equipe.ChampionnatId);
                    // Period rules apply only to a club in a league and only while a recruitment
                    // period covers the current game date. Outside a period no restriction is
                    // checked here.
                    PeriodeRecrutement _periodeCourante = comp.Regles.RechercherPeriodeEnCours(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);
                    if (_periodeCourante != null)
                    {
                        // A player already at the club is checked for renewal, and any other
                        // player is checked for signing. On refusal, "#d1" in the message is
                        // replaced by the date when the action becomes allowed, in short date form
                        // and the current culture.
                        if (_joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id &&
                            !LibSVC.Competitions.Regles.PeriodesRecrutement_SVC.EstCeQueJePeuxRenouvelerCeJoueur(_joueur, _periodeCourante))
                        {
                            txtError = LibLOCA.Localisation.GetStringFromResources("CONTRACT_LIMIT_CONTRACTS_RENEW" + femme).Replace("#d1", LibSVC.Competitions.Regles.PeriodesRecrutement_SVC.RechercherQuandLesRenouvellementsSerontAutorises(comp).ToString("d", LibLOCA.Localisation.CurrentCulture));
                            canWeSendAContract = false;
                        }
                        else if (_joueur.EtatCivil.IdEquipe != Partie_Memoire.Equipe_id &&
                            !LibSVC.Competitions.Regles.PeriodesRecrutement_SVC.EstCeQueJePeuxEnvoyerUnContratACeJoueur(_joueur, _periodeCourante, _equipe))
                        {
                            txtError = LibLOCA.Localisation.GetStringFromResources("CONTRACT_LIMIT_CONTRACTS_SEND" + femme).Replace("#d1", LibSVC.Competitions.Regles.PeriodesRecrutement_SVC.RechercherQuandLesSignaturesSerontAutorisees(comp, _equipe).ToString("d", LibLOCA.Localisation.CurrentCulture));
                            canWeSendAContract = false;
                        }
                    }
                }
            }
            
            // When blocked, Remplir stops here, before the grid is activated and before
            // _listeTypesContrats is built.
            if (canWeSendAContract == false)
            {
                return;
            }

            grid_contract.gameObject.SetActive(true);

            Joueur joueur = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(Idj);
            // The player is loaded again by Idj for the rest of the fill.
            femme = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            

            this.label1.Text = string.Empty;
            this.checkBox_europe.Text = string.Empty;
            this.checkBox_logement.Text = string.Empty;
            this.checkBox_relegation.Text = string.Empty;
            this.checkBox_voiture.Text = string.Empty;
            this.image_valider.SetText(LibLOCA.Localisation.GetStringFromResources("VALIDER"), true);
            this.label_fin.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_FIN") + LibLOCA.Localisation.GetColon();
            this.label_type_contrat.Text = LibLOCA.Localisation.GetStringFromResources("CONTRAT_TYPE") + LibLOCA.Localisation.GetColon();
            ;
            this.label_statut.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_STATUT") + LibLOCA.Localisation.GetColon();
            ;
            this.label_resp.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_RESP") + LibLOCA.Localisation.GetColon();
            ;
            this.label_temps.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_TEMPS") + LibLOCA.Localisation.GetColon();
            ;
            this.label_prime_champ.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_PRIME_CHAMP") + LibLOCA.Localisation.GetColon();
            ;
            this.label_prime_coupe.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_PRIME_COUPE") + LibLOCA.Localisation.GetColon();
            ;
            this.label_clause.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_CLAUSE") + LibLOCA.Localisation.GetColon();
            ;
            this.label_augmentation.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_AUGMENTATION") + LibLOCA.Localisation.GetColon();
            ;
            // The car cost shown is a fixed 10000 a year converted into the current currency. The
            // housing line shows the club's monthly rent, converted the same way.
            this.label_voiture.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_VOITURE") + " (" + LibTRANSVERSE.Helper.Utils.Pointf(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(10000)) + " " + LibSVC.Devises.Devises_SVC.GetAbreviationDevise() + LibLOCA.Localisation.GetStringFromResources("STAFF_PAR_AN") + ")" + LibLOCA.Localisation.GetColon();
            this.label_logement.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_LOGEMENT") + " (" + LibTRANSVERSE.Helper.Utils.Pointf(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(LibSVC.Contrats.Contrats_SVC.RechercherPrixLoyerMensuel(_equipe))) + " " + LibSVC.Devises.Devises_SVC.GetAbreviationDevise() + LibLOCA.Localisation.GetStringFromResources("PAR_MOIS") + ")" + LibLOCA.Localisation.GetColon();
            ;
            this.label_relegation.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_RELEGATION") + LibLOCA.Localisation.GetColon();
            ;
            this.label_europe.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_EUROPE") + LibLOCA.Localisation.GetColon();
            ;

            // The default end date is 1 July of the next game year. RemplirContrat below may
            // replace the year.
            this.textBox_fin_jour.SetText("1");
            this.textBox_fin_mois.SetText("7");
            this.textBox_fin_annee.SetText((Partie_Memoire.DateActuelle.Year + 1).ToString());

            string[] liste_statut = new string[] {
            LibLOCA.Localisation.GetStringFromResources("COMBO_STAR"),
            LibLOCA.Localisation.GetStringFromResources("COMBO_TITULAIRE"),
            LibLOCA.Localisation.GetStringFromResources("COMBO_TITU"),
			LibLOCA.Localisation.GetStringFromResources("COMBO_6" + femme),
			LibLOCA.Localisation.GetStringFromResources("COMBO_REMP" + femme),
			LibLOCA.Localisation.GetStringFromResources("COMBO_ROT"),
			LibLOCA.Localisation.GetStringFromResources("COMBO_ESP" + femme),
        };

            List<ComboBox.OptionData> ddStatuts = new List<ComboBox.OptionData>();
            this.comboBox_statut.ClearItems();
            // The last status entry is kept only for players aged 22 or less. For a 23-year-old
            // the combo holds the first six entries, and the first entry is preselected either
            // way.
            for (int i = 0; i < liste_statut.Length; i++)
            {
                if (i == (liste_statut.Length - 1) && joueur.EtatCivil.Age > 22)
                {
                    continue;
                }
                ddStatuts.Add(new ComboBox.OptionData(liste_statut[i]) { isSelected = (i == 0) });
            }
            this.comboBox_statut.AddItems(ddStatuts);
            
            string[] liste_resp = new string[] {
            LibLOCA.Localisation.GetStringFromResources("COMBO_LOF"),
            LibLOCA.Localisation.GetStringFromResources("COMBO_LS"),
			LibLOCA.Localisation.GetStringFromResources("COMBO_DEF"),
			LibLOCA.Localisation.GetStringFromResources("COMBO_ORG"),
			LibLOCA.Localisation.GetStringFromResources("COMBO_HOM"),
			LibLOCA.Localisation.GetStringFromResources("COMBO_PAR")};

            List<ComboBox.OptionData> ddRespos = new List<ComboBox.OptionData>();
            this.comboBox_resp.ClearItems();
            for (int i = 0; i < liste_resp.Length; i++)
            {
                ddRespos.Add(new ComboBox.OptionData(liste_resp[i]) { isSelected = (i == 0) });
            }
            this.comboBox_resp.AddItems(ddRespos);
            
            string[] liste_prom = new string[] { LibLOCA.Localisation.GetStringFromResources("PROMESSE_AUCUNE"),
			LibLOCA.Localisation.GetStringFromResources("PROMESSE_10"),
			LibLOCA.Localisation.GetStringFromResources("PROMESSE_15"),
			LibLOCA.Localisation.GetStringFromResources("PROMESSE_20"),
			LibLOCA.Localisation.GetStringFromResources("PROMESSE_25"),
			LibLOCA.Localisation.GetStringFromResources("PROMESSE_30"),
			LibLOCA.Localisation.GetStringFromResources("PROMESSE_35"),
			LibLOCA.Localisation.GetStringFromResources("PROMESSE_40") };

            List<ComboBox.OptionData> ddPromesses = new List<ComboBox.OptionData>();
            this.comboBox_promesse.ClearItems();
            for (int i = 0; i < liste_prom.Length; i++)
            {
                ddPromesses.Add(new ComboBox.OptionData(liste_prom[i]) { isSelected = (i == 0) });
            }
            this.comboBox_promesse.AddItems(ddPromesses);


            Saly = 0;
            // For a player whose Retraite value is 1, the tactics view is opened from this
            // transform. The fill still goes on afterwards.
            if (joueur.EtatCivil.Retraite == 1)
            {
                GameController.This.afficher_tactiques(transform as RectTransform, this);
            }

            if (_typeContrat == (byte)TypeContrat.PigisteMedical)
            {
                Transfert _transfert = LibSVC.Contrats.Transfert_SVC.RechercherTransfertEnCoursParIdJoueurEtEmisEquipe(joueur.EtatCivil.IdJoueur, Partie_Memoire.Equipe_id);
                if (_transfert != null)
                {
                    id_transfert = _transfert.Id;
                }
            }


            // Saly is the club's salary figure, multiplied by 12 against the yearly Masse. For
            // example, Masse 1,200,000 and Saly 80,000 give (1,200,000 − 960,000) / 12 = 20,000 a
            // month free.
            Masse = _equipe.MasseSalariale;
            Saly = LibSVC.Equipes.Clubs.Budgets_SVC.RechercherSalaireParEquipe(_equipe.IdEquipe, true, false);
            ms_restante = Convert.ToDouble((Masse - (12 * Saly)) / 12d);
            // For a player already at the club, his present salary is added back, since the new
            // contract replaces it. A player on 5,000 raises 20,000 to 25,000.
            if (joueur.EtatCivil.IdEquipe == _equipe.IdEquipe)
            {
                ms_restante += LibSVC.Contrats.Contrats_SVC.RechercherSalaireEnCoursJoueur(joueur.EtatCivil.IdJoueur);
            }

            this.label_salaire.Text = LibLOCA.Localisation.GetStringFromResources("LABEL_SALAIRE") + LibLOCA.Localisation.GetColon();

            RafraichirMSDispo();
            this.textBox_salaire.SetText("2000");
            // The salary box ends on 3000 converted into the current currency, which matches the
            // 3000 of the default contract built further down.
            this.textBox_salaire.SetText(Convert.ToInt64(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(3000)).ToString());

            // An offer this club already has pending for the player decides which contract type is
            // preselected and which values fill the form.
            ContratJoueur contratAfaire = LibSVC.Contrats.Contrats_SVC.rechercherContratsPendingsJoueurEquipe(Idj, _equipe.IdEquipe);

            List<ComboBox.OptionData> ddTypes = new List<ComboBox.OptionData>();
            this.comboBox_type_contrat.ClearItems();
            _listeTypesContrats = new List<ContratJoueur>();
            //on ajoute le standard
            _listeTypesContrats.Add(new ContratJoueurSimple());
            //on cherche les types de contrats disponibles à la recherche !!!!
            if (_equipe.ChampionnatId > 0)
            {
                CompetitionClub compet = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(_equipe.ChampionnatId);

                ////on regarde 1 pigiste Medical possible ?
                if (compet.Regles.DureeMinPigistesMedicauxEnSemaines != 255)
                {
                    //on recherche si pas blessé du moins de 10j
                    //et si blessure > 30,60via le champ durée blessure

                    //on a liste des joeurs blesses dispo
                    List<Joueur> _joueurs = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(_equipe.IdEquipe);
                    List<ContratJoueurPigisteMedical> _listePigistes = LibSVC.Contrats.Contrats_SVC.RechercherTousLesPigistesDeLEquipe(_equipe.IdEquipe);
                    for (int i = 0; i < _joueurs.Count; i++)
                    {
                        if (_joueurs[i].Blesse == 2 && _listePigistes.Where(u => u.IdJoueurBlesse == _joueurs[i].EtatCivil.IdJoueur).FirstOrDefault() == null && joueur.EtatCivil.IdEquipe != _equipe.IdEquipe)
                        {
                            
                            BlessureHistorique _blessDernier = LibSVC.Joueurs.Blessures_SVC.RechercherDerniereBlessureDuJoueur(_joueurs[i].EtatCivil.IdJoueur);
                            // The injury must still have more than 10 days to run: its end date
                            // minus 10 days must be later than the current game date.
                            if (_blessDernier.DateFinBlessure.AddDays(-10) > Partie_Memoire.DateActuelle)
                            {
                                // The injury length is in days and the rule is in weeks. A rule of
                                // 4 weeks requires at least 28 days.
                                if (_blessDernier.DureeBlessure >= (compet.Regles.DureeMinPigistesMedicauxEnSemaines * 7))
                                {
                                    _listeTypesContrats.Add(new ContratJoueurPigisteMedical(_joueurs[i].EtatCivil.IdJoueur, _equipe.IdEquipe, 0, Partie_Memoire.DateActuelle, 0, false, false, 0, (byte)TypeContratPigisteMedical.Simple, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, _joueurs[i].EtatCivil.IdJoueur, (byte)TypeContrat.PigisteMedical));
                                }
                            }
                        }
                    }


                }

            }

            int index = 0;
            for (int i = 0; i < _listeTypesContrats.Count; i++)
            {
                
                if (i == 0)
                {
                    ddTypes.Add(new ComboBox.OptionData(LibLOCA.Localisation.GetStringFromResources("CONTRAT_TYPE_NORMAL")));
                }
                else
                {
                    ddTypes.Add(new ComboBox.OptionData(LibSVC.Contrats.Contrats_SVC.RechercherLeNomDuTypeDeContrat(_listeTypesContrats[i])));
                }

                if (contratAfaire != null && contratAfaire.TypeContrat == (byte)TypeContrat.Simple 
                    && _listeTypesContrats[i].TypeContrat == contratAfaire.TypeContrat)
                {
                    index = i;
                }
                else if (contratAfaire != null && contratAfaire.TypeContrat == (byte)TypeContrat.PigisteMedical
                    && _listeTypesContrats[i].TypeContrat == contratAfaire.TypeContrat
                    && ((ContratJoueurPigisteMedical)contratAfaire).IdJoueurBlesse == ((ContratJoueurPigisteMedical)_listeTypesContrats[i]).IdJoueurBlesse)
                {
                    index = i;
                }

            }
            if (index > -1)
            {
                ddTypes[index].isSelected = true;
            }
            else
            {
                ddTypes[0].isSelected = true;
            }

            comboBox_type_contrat.AddItems(ddTypes);
            // With only the standard type there is nothing to choose, so the type combo, its label
            // and the first row background are hidden.
            if (_listeTypesContrats.Count == 1)
            {
                comboBox_type_contrat.gameObject.SetActive(false);
                label_type_contrat.gameObject.SetActive(false);
                _listeBacks.ElementAtOrDefault(0)?.gameObject.SetActive(false);
            }

            // The form is filled from the pending offer when one exists. Otherwise, for a player
            // already at the club, it is filled from his current contract. Otherwise it is filled
            // from a default offer.
            if (contratAfaire != null || joueur.EtatCivil.IdEquipe == _equipe.IdEquipe)
            {
                //dans ce contrat le joueur est déjà chez nous
                if (contratAfaire != null)
                {
                    RemplirContrat((ContratJoueurSimple)contratAfaire);
                }
                else if (joueur.EtatCivil.IdEquipe == _equipe.IdEquipe)
                {
                    // The current contract's end year is moved one year on before filling. A
                    // contract ending in year Y proposes Y+1, which passes the rule in the builder
                    // that a renewal must end after the current contract.
                    contratAfaire = (ContratJoueurSimple)LibSVC.Contrats.Contrats_SVC.RechercherContratJoueurEnCours(Idj);
                    contratAfaire.Fin_annee += 1;
                    RemplirContrat((ContratJoueurSimple)contratAfaire);
                }
            }
            else
            {
                //on crée un contrat standard 3000 d'emblée
                //contrat simple NON COMPLET mais suffisant pour éval full standard
                contratAfaire = new ContratJoueurSimple(joueur.EtatCivil.IdJoueur, _equipe.IdEquipe, 0, Partie_Memoire.DateActuelle, new DateTime(Partie_Memoire.DateActuelle.Year + 1, 7, 1), 3000,
                                false, false, (byte)4, (byte)6, (byte)0, _typeContrat, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, 0, 0, 0, 0, false, false, 0, 0);
                // The default offer pays 3000, status 4, responsibility 6 and promise 0.
                // RemplirContrat therefore selects the fifth status entry, the sixth
                // responsibility entry and the first promise entry.
                RemplirContrat((ContratJoueurSimple)contratAfaire);
            }

            //ds ts les cas (grâce a la dernière proposition et les pendings)
            //on rafraichit uniquement les backs visibles

            RafraichirLesBacksDesLignes();

        }
        catch (Exception exc)
        {
            // Any exception during the fill is logged with the class and method name and leaves
            // the form as far as it got.
            LibTRANSVERSE.Helper.Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Shows a quota warning in textblock_erreur for a player not yet at the club. It never counts
    /// an error itself; RechercherLeContratDepuisLesAttributs calls it first so the warning can be
    /// shown with the error text.
    /// </summary>
    public void VerifQuotas()
    {
        try
        {
            if (_joueur.EtatCivil.IdEquipe != _equipe.IdEquipe)
            {
                int nbEtrangers = 0;
                int nbUsa = 0;
                //si joueur pas chez nous on regarde pas si il est chez son propriel
                if (_listeTypesContrats != null)
                {
                    // The selected type falls back to entry 0 when the combo has no selection
                    // (SelectedIndex −1).
                    ContratJoueur _contratSimple = _listeTypesContrats[0];
                    if (comboBox_type_contrat.SelectedIndex > -1)
                    {
                        _contratSimple = _listeTypesContrats[comboBox_type_contrat.SelectedIndex];
                    }

                    switch (_contratSimple.TypeContrat)
                    {
                        case (byte)TypeContrat.PigisteMedical:
                            Joueur _joueurPigisteRemplacant = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(((ContratJoueurPigisteMedical)_contratSimple).IdJoueurBlesse);
                            Pays _paysPositifQuotas = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(_equipe.PaysId);
                            if (_equipe.ChampionnatId > 0)
                            {
                                Competition _compet = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(_equipe.ChampionnatId);
                                // The nationality that counts as national is the league's
                                // NationaliteJoueursNationaux when it is above 0, and otherwise
                                // the league's country. A club outside any league uses its own
                                // country.
                                _paysPositifQuotas = LibSVC.Geographie.Pays_SVC.RechercherPaysParId(_compet.Regles.NationaliteJoueursNationaux > 0 ? _compet.Regles.NationaliteJoueursNationaux : _compet.ChampionnatPays);
                            }
                            if (_joueurPigisteRemplacant != null)
                            {
                                if (!_paysPositifQuotas.EstCeQueLaNationaliteEstContenue(_joueur.EtatCivil.Nationalite)
                                    && !_paysPositifQuotas.EstCeQueLaNationaliteEstContenue(_joueur.EtatCivil.Nationalite_bis))
                                {
                                    if (_joueur.EtatCivil.Nationalite == 2 && _joueur.EtatCivil.Nationalite_bis == 0)
                                    {
                                        nbUsa++;
                                    }
                                    nbEtrangers++;
                                }

                            }
                            break;
                        case (byte)TypeContrat.Simple:
                            break;
                    }
                }
                // A club without a league passes an empty Competition to the maximum lookups.
                Competition _comp = new Competition();
                if (_equipe.ChampionnatId > 0)
                {
                    _comp = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(_equipe.ChampionnatId);
                }

                if ((_equipe.NbEtrangers - nbEtrangers >= LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherEtrangerMax(_comp)
                    || _equipe.NbUSA - nbUsa >= LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherUSAMax(_comp))
                    && _joueur.EtatCivil.Nationalite != _equipe.PaysId && _joueur.EtatCivil.Nationalite_bis != _equipe.PaysId)
                {
                    textblock_erreur.GetXamlHyperlink(LibLOCA.Localisation.GetStringFromResources("PROBLEME_QUOTA_RECRUTEMENT" + femme), null, true);
                }
            }
        }
        catch (Exception exc)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Restripes the visible row backgrounds after rows are shown or hidden. Only active backs
    /// advance the counter, so striping stays regular. With back 2 hidden, backs 0 and 3 get the
    /// alternate colour and backs 1 and 4 do not. The indices used in this class pair with the
    /// rows: 0 type, 3 status, 4 responsibility, 6 league bonus, 7 cup bonus, 8 clause, 9 raise, 10
    /// car, 11 housing, 12 relegation, 13 Europe.
    /// </summary>
    void RafraichirLesBacksDesLignes()
    {
        try
        {
            int index = 0;
            //on annonce que le RectangleBack doit pas faire l'action par défaut dans Update
            for (int i = 0; i < _listeBacks.Length; i++)
            {
                if (_listeBacks[i].isActiveAndEnabled)
                {
                    if (index % 2 == 0)
                    {
                        _listeBacks[i].IsAlternateColor = true;
                    }
                    else
                    {
                        _listeBacks[i].IsAlternateColor = false;
                    }
                    index++;
                }
            }
        }
        catch (Exception exc)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Replaces the content of grid_Observation with one new scout report for _joueur. Any previous
    /// report is removed first.
    /// </summary>
    void RemplirScoutsObservation()
    {
        try
        {
            GameController.This.Prefabs.ClearChildren(grid_Observation);

            ContractReportScoutController _scout = Instantiate(GameController.This.Prefabs.ContractScoutReport).GetComponent<ContractReportScoutController>();
            _scout.Init(_joueur);

            // The anchors, pivot and offsets stretch the report over the whole parent area.
            // SetParent with worldPositionStays false keeps those local values instead of
            // converting them.
            RectTransform t = (RectTransform)_scout.transform;
            t.anchorMin = Vector2.zero;
            t.anchorMax = Vector2.one;
            t.pivot = new Vector2(0.5f, 0.5f);
            t.offsetMin = Vector2.zero;
            t.offsetMax = Vector2.zero;
            _scout.transform.SetParent(grid_Observation.transform, false);
        }
        catch (Exception exc)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }



    /// <summary>
    /// Copies a contract into the form widgets. Salary and clause are shown converted into the
    /// current currency. The end day and month are always written as 1 and 7, and only the year
    /// comes from the contract.
    /// </summary>
    void RemplirContrat(ContratJoueurSimple contrat)
    {
        try
        {
            int salaire = contrat.Salaire;
            if (salaire > 0)
            {
                this.textBox_salaire.SetText(Convert.ToInt64(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(salaire)).ToString());
            }
            float dur = contrat.Duree;
            int fin_jour = 1;
            if (fin_jour > 0)
            {
                this.textBox_fin_jour.SetText(fin_jour.ToString());
            }
            int fin_mois = 7;
            if (fin_mois > 0)
            {
                this.textBox_fin_mois.SetText(fin_mois.ToString());
            }
            int fin_annee = contrat.Fin_annee;
            if (fin_annee > 0)
            {
                this.textBox_fin_annee.SetText(fin_annee.ToString());
            }
            // The status index is used only when the combo has that many options. This matters
            // because the last status is removed for players over 22, and any other value clears
            // the selection (−1).
            if (comboBox_statut.options.Count > contrat.Statut)
            {
                comboBox_statut.SelectedIndex = contrat.Statut;
            }
            else
            {
                comboBox_statut.SelectedIndex = -1;
            }
            // Responsibility is stored from 1 and the combo counts from 0, so 6 selects index 5.
            // The builder adds the 1 back.
            comboBox_resp.SelectedIndex = contrat.Responsabilite - 1;
            comboBox_promesse.SelectedIndex = contrat.Promesse;

            int prime_champ = contrat.Victoire_championnat;
            if (prime_champ >= 0)
            {
                this.textBox_prime_champ.SetText(prime_champ.ToString());
            }
            int prime_coupe = contrat.Victoire_coupe;
            if (prime_coupe >= 0)
            {
                this.textBox_prime_coupe.SetText(prime_coupe.ToString());
            }
            int clause = contrat.Clause_liberatoire;
            if (clause >= 0)
            {
                // The clause is stored in the base currency and shown converted, as the salary is.
                this.textBox_clause.SetText(Convert.ToInt64(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(clause)).ToString());
            }

            float pourc = contrat.Augmentation_annuelle;
            if (pourc > 0)
            {
                this.textBox_augmentation.SetText(pourc.ToString());
            }

            bool voiture = contrat.Voiture;
            if (voiture == true)
            {
                this.checkBox_voiture.IsChecked = true;
            }
            else
            {
                this.checkBox_voiture.IsChecked = false;
            }
            bool logem = contrat.Logement;
            if (logem == true)
            {
                this.checkBox_logement.IsChecked = true;
            }
            else
            {
                this.checkBox_logement.IsChecked = false;
            }
            bool europe = contrat.Liberation_non_qualification_europe;
            if (europe == true)
            {
                this.checkBox_europe.IsChecked = true;
            }
            else
            {
                this.checkBox_europe.IsChecked = false;
            }
            bool releg = contrat.Liberation_relegation;
            if (releg == true)
            {
                this.checkBox_relegation.IsChecked = true;
            }
            else
            {
                this.checkBox_relegation.IsChecked = false;
            }

            // League-based hiding applies only to contracts whose team id is above 0 and below
            // 50000.
            if (contrat.Id_equipe > 0 && contrat.Id_equipe < 50000)
            {
                //on considère que si le joueur a une clause libératoire il peut quitter l'equipe
                //on se pose pas la question !
                EquipeClub _club = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(contrat.Id_equipe);
                if (_club.ChampionnatId > 0)
                {
                    CompetitionClub compet = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(_club.ChampionnatId);
                    List<CompetitionClub> competitions = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherChampionnatParPays(compet.ChampionnatPays);
                    // The relegation row is hidden when the club's country has no league one
                    // division lower.
                    if (competitions.Where(u => u.Division == compet.Division + 1).FirstOrDefault() == null)
                    {
                        //son club est le plus bas dans la hiérarchie
                        this.label_relegation.gameObject.SetActive(false);
                        this.checkBox_relegation.gameObject.SetActive(false);
                        this._listeBacks.ElementAtOrDefault(12)?.gameObject.SetActive(false);
                    }

                    // The Europe row is hidden when the league is not division 1, or when its
                    // country is in the Pays list of continent 1.
                    if (compet.Division != 1 || LibSVC.Geographie.Continents_SVC.RechercherContinentParId(1).Pays.Contains(compet.ChampionnatPays))
                    {
                        //son club est le plus bas dans la hiérarchie ou pas en Europe
                        this.label_europe.gameObject.SetActive(false);
                        this.checkBox_europe.gameObject.SetActive(false);
                        this._listeBacks.ElementAtOrDefault(13)?.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // A club outside any league shows neither the Europe row nor the relegation
                    // row.
                    this.label_europe.gameObject.SetActive(false);
                    this.checkBox_europe.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(13)?.gameObject.SetActive(false);

                    this.label_relegation.gameObject.SetActive(false);
                    this.checkBox_relegation.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(12)?.gameObject.SetActive(false);
                }
            }
        }
        catch (Exception exc)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Builds the contract from the form and sends it only when no error was counted, then opens
    /// the transfer page. Otherwise an error popup is shown and nothing is sent.
    /// </summary>
    public void image_valider_MouseDown()
    {
        try
        {
            int erreur = 0;
            ContratJoueurSimple _lecontrat = RechercherLeContratDepuisLesAttributs(ref erreur);

            LibMETIER.Equipes.Clubs.EquipeClub _equipe = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);

            if (erreur == 0)
            {
                // A TypeNegociation of 2 is sent as 1.
                if (_lecontrat.TypeNegociation == (byte)2)
                    _lecontrat.TypeNegociation = 1;

                LibSVC.Contrats.Contrats_SVC.EnvoyerUnContratAuJoueur(_lecontrat, id_transfert);


                GameController.This.afficher_page_transfert(transform as RectTransform, this, (byte)0);
            }
            else
            {
                GameController.This.Afficher_pop_up(PopupType.Ok, LibLOCA.Localisation.GetStringFromResources("ERREUR_CONTRAT"), LibLOCA.Localisation.GetStringFromResources("POPUP_ERREUR"));
            }
        }
        catch (Exception exc)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Reads every widget into a contract, counting problems in erreur and writing messages into
    /// textblock_erreur. It also enables the validate button only when the count is zero. A pending
    /// offer to the same player is updated in place and returned. Any exception is logged and the
    /// contract built so far is returned, which is null when the failure comes before construction.
    /// </summary>
    ContratJoueurSimple RechercherLeContratDepuisLesAttributs(ref int erreur)
    {
        ContratJoueurSimple _contrat = null;
        try
        {
            // The error text is cleared first so VerifQuotas and the wage check below start from
            // an empty message.
            textblock_erreur.Text = string.Empty;
            //on vérifie les quotas avant tout pour savoir si erreur possible
            VerifQuotas();

            int salaire = 0;
            if (textBox_salaire.Text.Length > 0)
            {
                // Commas are turned into dots and written back into the box, then parsed with the
                // invariant culture. "3000,50" becomes 3000.5, is converted into the base currency
                // and rounded half to even. Unreadable text leaves 0, which then fails the
                // minimum-salary test.
                textBox_salaire.SetText(textBox_salaire.Text.Replace(",", "."));
                try
                {
                    salaire = Convert.ToInt32(Math.Round(LibSVC.Devises.Devises_SVC.ConvertirDevisePourLaBDD(Convert.ToDouble(textBox_salaire.Text, CultureInfo.InvariantCulture)), 0));
                }
                catch
                {
                    salaire = 0;
                }
            }
            int banner = 0;
            //si pigiste on déduit le salaire du joueur blessé a remplacer
            if (_listeTypesContrats != null)
            {
                ContratJoueur _contratSimple = _listeTypesContrats[0];
                if (comboBox_type_contrat.SelectedIndex > -1)
                {
                    _contratSimple = _listeTypesContrats[comboBox_type_contrat.SelectedIndex];
                }

                switch (_contratSimple.TypeContrat)
                {
                    case (byte)TypeContrat.PigisteMedical:
                        ContratJoueur _contratJoueurBanner = LibSVC.Contrats.Contrats_SVC.RechercherContratJoueurEnCours(((ContratJoueurPigisteMedical)_contratSimple).IdJoueurBlesse);
                        if (_contratJoueurBanner != null)
                        {
                            banner = _contratJoueurBanner.Salaire;
                        }
                        break;
                    case (byte)TypeContrat.Simple:
                        break;
                }
            }


            ContratJoueur _contratActuel = LibSVC.Contrats.Contrats_SVC.RechercherContratJoueurEnCours(_joueur.EtatCivil.IdJoueur);
            // Over budget is an error, except when renewing a player already at the club for less
            // than his current salary plus 100. For example, current 10,000 and asked 10,050 is
            // accepted, and then erreur is reset to 0.
            if (ms_restante + banner - salaire < 0)
            {
                if (_joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id && Partie_Memoire.Equipe_id > 0 && _contratActuel != null && _contratActuel.Salaire + 100 > salaire)
                {
                    erreur = 0;
                }
                else
                {
                    erreur += 1;
                }
            }
            // A budget message is appended after any quota warning with a <BR> tag, so both show
            // together.
            if (erreur > 0)
            {
                if (textblock_erreur.Text.Length > 0)
                {
                    textblock_erreur.GetXamlHyperlink(textblock_erreur.TextWithTags + "<BR>" + LibLOCA.Localisation.GetStringFromResources("CONTRAT_ERREUR_MS" + femme), null, false);
                }
                else
                {
                    textblock_erreur.GetXamlHyperlink(LibLOCA.Localisation.GetStringFromResources("CONTRAT_ERREUR_MS" + femme), null, false);
                }
            }

            // A monthly salary of 50 or less in the base currency is an error, and so is an
            // unreadable salary, which left 0.
            if (salaire <= 50)
            {
                erreur += 1;
            }

            int jour = 1;
            if (textBox_fin_jour.Text.Length > 0)
            {
                jour = Convert.ToInt32(textBox_fin_jour.Text);
            }
            int mois = 7;
            if (textBox_fin_mois.Text.Length > 0)
            {
                mois = Convert.ToInt32(textBox_fin_mois.Text);
            }
            // The day, month and year boxes fall back to 1, 7 and next year when empty.
            // Non-numeric text makes Convert throw, which ends the method in the catch.
            if (mois < 1 || mois > 12)
            {
                erreur += 1;
            }
            int annee = (Partie_Memoire.DateActuelle.Year + 1);
            if (textBox_fin_annee.Text.Length > 0)
            {
                annee = Convert.ToInt32(textBox_fin_annee.Text);
            }
            // The year may not be before the current game year. For a player already at the club,
            // it must also be later than the year his current contract ends.
            if (annee < Partie_Memoire.DateActuelle.Year ||
                (_joueur.EtatCivil.IdEquipe == _equipe.IdEquipe && LibSVC.Contrats.Contrats_SVC.RechercherContratJoueurEnCours(_joueur.EtatCivil.IdJoueur).DateFinContrat.Year >= annee))
            {
                erreur += 1;
            }
            DateTime _dateDebut = Partie_Memoire.DateActuelle;


            // The day is checked against the real month length only when the month is valid, since
            // DaysInMonth needs months 1 to 12. Day 31 in April counts an error and becomes 1, so
            // the date can still be built.
            if (mois >= 1 && mois <= 12 && (jour < 1 || jour > DateTime.DaysInMonth(annee, mois)))
            {
                erreur += 1;
                jour = 1;
            }
            // With a month outside 1 to 12 this constructor throws. The error was already counted,
            // and the catch returns null.
            DateTime _dateFinContrat = new DateTime(annee, mois, jour);
            byte _typeChoisi = (comboBox_type_contrat.SelectedIndex > -1 ? _listeTypesContrats[comboBox_type_contrat.SelectedIndex] : _listeTypesContrats[0]).TypeContrat;
            if ((_contratActuel != null && _contratActuel.DateFinContrat >= _dateFinContrat && _typeChoisi != (byte)TypeContrat.PigisteMedical)
                || _dateFinContrat < _dateDebut)
            {
                erreur += 1;
            }


            // A combo without a selection has SelectedIndex −1, which this byte cast turns into
            // 255.
            byte statut = (byte)comboBox_statut.SelectedIndex;
            byte respo = (byte)(comboBox_resp.SelectedIndex + 1);
            byte prom = (byte)comboBox_promesse.SelectedIndex;

            if (statut < 0 || statut == (byte)255)
            {
                if (!comboBox_statut.gameObject.activeInHierarchy)
                {
                    statut = 7;
                }
            }
            if (respo < 0 || respo == (byte)255)
            {
                if (!comboBox_resp.gameObject.activeInHierarchy)
                {
                    respo = 6;
                }
            }

            if (statut < 0 || respo < 0 || prom < 0 || statut == (byte)255 || respo == (byte)255 || prom == (byte)255)
            {
                erreur += 1;
            }


            int prime_champ = 0;
            // The bonuses and the clause accept whole numbers only. A failed TryParse leaves 0,
            // and a value that is negative after currency conversion is clamped to 0.
            if (textBox_prime_champ.Text.Length > 0 && int.TryParse(textBox_prime_champ.Text, out prime_champ))
            {
                prime_champ = Convert.ToInt32(Math.Round(LibSVC.Devises.Devises_SVC.ConvertirDevisePourLaBDD(prime_champ), 0));
            }
            if (prime_champ <= 0)
            {
                prime_champ = 0;
            }
            int prime_coupe = 0;
            if (textBox_prime_coupe.Text.Length > 0 && int.TryParse(textBox_prime_coupe.Text, out prime_coupe))
            {
                prime_coupe = Convert.ToInt32(Math.Round(LibSVC.Devises.Devises_SVC.ConvertirDevisePourLaBDD(prime_coupe), 0));
            }
            if (prime_coupe <= 0)
            {
                prime_coupe = 0;
            }
            int clause = 0;
            if (textBox_clause.Text.Length > 0 && int.TryParse(textBox_clause.Text, out clause))
            {
                clause = Convert.ToInt32(Math.Round(LibSVC.Devises.Devises_SVC.ConvertirDevisePourLaBDD(clause), 0));
            }
            if (clause <= 0)
            {
                clause = 0;
            }

            // Augmentation accepts a decimal with a dot or a comma.
            double pourc = getAugmentationChoisie();

            bool voiture = false;
            if (checkBox_voiture.IsChecked == true)
            {
                voiture = true;
            }
            bool logem = false;
            if (checkBox_logement.IsChecked == true)
            {
                logem = true;
            }
            bool europe = false;
            if (checkBox_europe.IsChecked == true)
            {
                europe = true;
            }
            bool releg = false;
            if (checkBox_relegation.IsChecked == true)
            {
                releg = true;
            }

            //on initialise à null mais lé type de contrat est privilégié
            ContratJoueur _contratChoisi = _listeTypesContrats[0];
            if (comboBox_type_contrat.SelectedIndex > -1)
            {
                _contratChoisi = _listeTypesContrats[comboBox_type_contrat.SelectedIndex];
            }

            switch (_contratChoisi.TypeContrat)
            {
                //on crée un new/update simple non vide pour le moment
                case (byte)TypeContrat.Simple:
                default:
                    _contrat = new ContratJoueurSimple(this.Idj, Partie_Memoire.Equipe_id, 0, _dateDebut, _dateFinContrat, salaire, voiture, logem, statut, respo,
                    prom, this._typeContrat, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, 0, prime_champ, prime_coupe, clause, europe, releg, (float)pourc, 0);
                    break;
                case (byte)TypeContrat.PigisteMedical:
                    _contrat = new ContratJoueurPigisteMedical(this.Idj, Partie_Memoire.Equipe_id, 0, _dateDebut, salaire, voiture, logem,
                                    prom, this._typeContrat, LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, ((ContratJoueurPigisteMedical)_contratChoisi).IdJoueurBlesse, (byte)TypeContrat.PigisteMedical);
                    break;
            }
            
            // When the current recruitment period opens for signing later than today, the contract
            // starts on that opening date.
            if (_equipe.ChampionnatId > 0 && _contrat != null)
            {
                Competition _comp = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(_equipe.ChampionnatId);
                PeriodeRecrutement _periodeCourante = _comp.Regles.RechercherPeriodeEnCours(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);
                if (_periodeCourante != null && _periodeCourante.DateDebutSignature > LibMEMOIRE.Partie.Partie_Memoire.DateActuelle)
                {
                    _contrat.DateDebutContrat = _periodeCourante.DateDebutSignature;
                }

            }

            //si déjà un pending
            if (LibSVC.Contrats.Contrats_SVC.isContractSentBetweenPlayerTeam(_contrat.Id_joueur, _contrat.Id_equipe))
            {
                // An offer already pending between this player and team receives every value of
                // the new one and replaces it. The existing record is updated rather than a second
                // one made, and its emission date is set to the new start date.
                ContratJoueurSimple _contrat_before = (ContratJoueurSimple)LibSVC.Contrats.Contrats_SVC.rechercherContratsPendingsJoueurEquipe(Idj, _contrat.Id_equipe);
                _contrat_before.Salaire = _contrat.Salaire;
                _contrat_before.Emission_jour = (byte)_contrat.DateDebutContrat.Day;
                _contrat_before.Emission_mois = (byte)_contrat.DateDebutContrat.Month;
                _contrat_before.Emission_annee = (short)_contrat.DateDebutContrat.Year;
                _contrat_before.DateDebutContrat = _contrat.DateDebutContrat;
                _contrat_before.DateFinContrat = _contrat.DateFinContrat;
                _contrat_before.Statut = _contrat.Statut;
                _contrat_before.Responsabilite = _contrat.Responsabilite;
                _contrat_before.Promesse = _contrat.Promesse;
                _contrat_before.Victoire_championnat = _contrat.Victoire_championnat;
                _contrat_before.Victoire_coupe = _contrat.Victoire_coupe;
                _contrat_before.Clause_liberatoire = _contrat.Clause_liberatoire;
                _contrat_before.Voiture = _contrat.Voiture;
                _contrat_before.Logement = _contrat.Logement;
                _contrat_before.Augmentation_annuelle = _contrat.Augmentation_annuelle;
                _contrat_before.Liberation_non_qualification_europe = _contrat.Liberation_non_qualification_europe;
                _contrat_before.Liberation_relegation = _contrat.Liberation_relegation;
                _contrat_before.Accepte = _typeContrat;
                _contrat_before.TypeContrat = _contrat.TypeContrat;
                _contrat_before.TypeException = _contrat.TypeException;
                
                _contrat = _contrat_before;
            }

            // The error panel is shown exactly when some quota or budget text was written.
            if (textblock_erreur.Text.Length == 0)
            {
                stackpanel_erreurs.gameObject.SetActive(false);
            }
            else
            {
                stackpanel_erreurs.gameObject.SetActive(true);
            }
            
            // Callers that run RafraichirMSDispo after this method let the budget test decide the
            // button last.
            if (erreur > 0)
                image_valider.IsEnabled = false;
            else
                image_valider.IsEnabled = true;
        }
        catch (Exception exc)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
        return _contrat;
    }

    /// <summary>
    /// Reads the raise in the invariant culture after turning commas into dots, so "2,5" gives 2.5.
    /// Empty or unreadable text gives 0.
    /// </summary>
    double getAugmentationChoisie()
    {
        double augm = 0;
        try
        {
            if (textBox_augmentation.Text.Length > 0)
            {
                string test = textBox_augmentation.Text.Replace(',', '.');
                Double.TryParse(test, NumberStyles.Float,
                                    CultureInfo.InvariantCulture, out augm);
            }
        }
        catch (Exception exc)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
        return augm;
    }

    /// <summary>
    /// Shows the yearly salary in label1, refreshes the budget line and, outside Init, refreshes
    /// satisfaction. The label part is skipped when label_salaire or label1 is not assigned.
    /// </summary>
    public void textBox_salaire_TextChanged(string text)
    {
        try
        {
            if (this.label_salaire != null && this.label1 != null)
            {

                int salaire = 0;
                int testInt = 0;
                if (textBox_salaire.Text.Length >= 1)
                {
                    if (int.TryParse(textBox_salaire.Text, out testInt))
                    {
                        salaire = Convert.ToInt32(Math.Round(LibSVC.Devises.Devises_SVC.ConvertirDevisePourLaBDD(Convert.ToInt32(textBox_salaire.Text)), 0));
                    }
                }
                // A monthly 3000 shows as 36000 a year, converted back into the current currency
                // for display.
                if (salaire >= 0)
                {
                    int dispo = salaire * 12;
                    this.label1.Text = "= " + LibTRANSVERSE.Helper.Utils.Pointf(Convert.ToInt64(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(dispo))) + " " + LibSVC.Devises.Devises_SVC.GetAbreviationDevise() + LibLOCA.Localisation.GetStringFromResources("STAFF_PAR_AN");
                }
                // RafraichirMSDispo rewrites label1 with both the yearly salary and the budget
                // left.
                RafraichirMSDispo();
            }
        }
        catch (Exception exc)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
        // This step sits outside the try, so it still runs when the label update fails.
        if (_initEnCours == false)
        {
            int erreur = 0;
            this.satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreur));
        }
    }

    /// <summary>
    /// Rebuilds label1 as the yearly salary followed by the monthly budget left, and enables the
    /// validate button only when that budget is not negative. int.TryParse leaves 0 for text it
    /// cannot read as a whole number, such as a value with a decimal point.
    /// </summary>
    private void RafraichirMSDispo()
    {
        try
        {
            int _salaire = 0;
            int.TryParse(textBox_salaire.Text, out _salaire);
            _salaire = Convert.ToInt32(Math.Round(LibSVC.Devises.Devises_SVC.ConvertirDevisePourLaBDD(_salaire)));
            this.label1.Text = "= " + LibTRANSVERSE.Helper.Utils.Pointf(Convert.ToInt64(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(_salaire * 12))) + " " + LibSVC.Devises.Devises_SVC.GetAbreviationDevise() + LibLOCA.Localisation.GetStringFromResources("STAFF_PAR_AN");


            int banner = 0;
            //si pigiste blessé on va lui reprendre son salaire
            if (_listeTypesContrats != null)
            {
                ContratJoueur _contratSimple = _listeTypesContrats[0];
                if (comboBox_type_contrat.SelectedIndex > -1)
                {
                    _contratSimple = _listeTypesContrats[comboBox_type_contrat.SelectedIndex];
                }

                switch (_contratSimple.TypeContrat)
                {
                    case (byte)TypeContrat.PigisteMedical:
                        ContratJoueur _contratJoueurBanner = LibSVC.Contrats.Contrats_SVC.RechercherContratJoueurEnCours(((ContratJoueurPigisteMedical)_contratSimple).IdJoueurBlesse);
                        if (_contratJoueurBanner != null)
                        {
                            banner = _contratJoueurBanner.Salaire;
                        }
                        break;
                    case (byte)TypeContrat.Simple:
                        break;
                }
            }

            // Budget left = ms_restante + banner − salary. For example, 20,000 + 5,000 − 22,000 =
            // 3,000, so the button is enabled.
            double test = ms_restante + banner - _salaire;
            this.label1.Text += (this.label1.Text.Length > 0 ? ", " : string.Empty) + LibLOCA.Localisation.GetStringFromResources("LABEL_MS_DISPO") + " " + LibTRANSVERSE.Helper.Utils.Pointf(Convert.ToInt64(LibSVC.Devises.Devises_SVC.ConvertirSommeDansMonnaieCourante(test))) + " " + LibSVC.Devises.Devises_SVC.GetAbreviationDevise();
            if (test >= 0)
            {
                image_valider.IsEnabled = true;
            }
            else
            {
                image_valider.IsEnabled = false;
            }
        }
        catch (Exception exc)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }

    /// <summary>
    /// Repairs the end-day box, then refreshes satisfaction outside Init.
    /// </summary>
    public void textBox2_TextChanged(string newValue)
    {
        try
        {
            int _test = Convert.ToInt32(textBox_fin_jour.Text);
            // Only entries of two characters or more are range-checked, so a single digit passes
            // and 45 becomes 1. Empty or non-numeric text makes Convert throw, and the catch
            // writes 1.
            if (textBox_fin_jour.Text.Length > 1)
            {
                if (_test < 0 || _test > 31)
                {
                    textBox_fin_jour.SetText("1");
                }
            }
        }
        catch
        {
            textBox_fin_jour.SetText("1");
        }
        if (_initEnCours == false)
        {
            int erreur = 0;
            this.satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreur));
        }
    }
    /// <summary>
    /// Same repair for the end month: 13 or unreadable text becomes 1, and single digits pass
    /// unchecked.
    /// </summary>
    public void textBox_fin_mois_TextChanged(string newValue)
    {
        try
        {
            int _test = Convert.ToInt32(textBox_fin_mois.Text);
            if (textBox_fin_mois.Text.Length > 1)
            {
                if (_test < 0 || _test > 12)
                {
                    textBox_fin_mois.SetText("1");
                }
            }
        }
        catch
        {
            textBox_fin_mois.SetText("1");
        }
        if (_initEnCours == false)
        {
            int erreur = 0;
            this.satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreur));
        }
    }
    /// <summary>
    /// Years are checked from four characters on. A year before the current game year, or
    /// unreadable text, is replaced by next year.
    /// </summary>
    public void textBox_fin_annee_TextChanged(string newValue)
    {
        try
        {
            int _test = Convert.ToInt32(textBox_fin_annee.Text);
            if (textBox_fin_annee.Text.Length > 3)
            {
                if (_test < 0 || _test < LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Year)
                {
                    textBox_fin_annee.SetText((LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Year + 1).ToString());
                }
            }
        }
        catch
        {
            textBox_fin_annee.SetText((LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Year + 1).ToString());
        }
        if (_initEnCours == false)
        {
            int erreur = 0;
            this.satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreur));
        }
    }
    /// <summary>
    /// The second salary handler only refreshes satisfaction, outside Init.
    /// </summary>
    public void textBox_salaire_TextChanged_1(string newValue)
    {
        if (_initEnCours == false)
        {
            int erreur = 0;
            this.satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreur));
        }
    }
    public void textBox_augmentation_TextChanged(string newValue)
    {
        if (_initEnCours == false)
        {
            int erreur = 0;
            this.satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreur));
        }
    }

    /// <summary>
    /// Unlike the other handlers, this one refreshes satisfaction without checking _initEnCours.
    /// </summary>
    void grid_satisfaction_Loaded(RectTransform transform, object controller, object tag)
    {
        int erreur = 0;
        this.satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreur));

    }

    /// <summary>
    /// Any combo change except the type combo refreshes satisfaction from the rebuilt contract,
    /// outside Init.
    /// </summary>
    public void comboBox_SelectionChanged(ComboBox comboBox, ComboBox.OptionData items)
    {
        if (_initEnCours == false)
        {
            int erreur = 0;
            this.satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreur));
        }
    }
    public void checkBox_Checked(bool newValue)
    {
        if (_initEnCours == false)
        {
            int erreur = 0;
            this.satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreur));
        }
    }

    /// <summary>
    /// Shows the rows that fit the selected contract type, re-applies the league-based hiding, then
    /// refreshes satisfaction and the budget line. An empty or missing type list leaves the form
    /// untouched.
    /// </summary>
    public void comboBox_type_contrat_SelectionChanged(ComboBox comboBox, ComboBox.OptionData items)
    {
        try
        {
            if (_listeTypesContrats == null || _listeTypesContrats.Count == 0)
            {
                return;
            }
            ContratJoueur _contratSimple = _listeTypesContrats[0];
            if (comboBox_type_contrat.SelectedIndex > -1)
            {
                _contratSimple = _listeTypesContrats[comboBox_type_contrat.SelectedIndex];
            }

            switch (_contratSimple.TypeContrat)
            {
                case (byte)TypeContrat.Simple:
                default:

                    // The standard layout first shows the relegation and Europe rows, then hides
                    // them with the same tests as RemplirContrat. Here those tests use the managed
                    // club rather than the contract's team.
                    EquipeClub _club = LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(_equipe.IdEquipe);
                    this.label_relegation.gameObject.SetActive(true);
                    this.checkBox_relegation.gameObject.SetActive(true);
                    this._listeBacks.ElementAtOrDefault(12)?.gameObject.SetActive(true);
                    this.checkBox_europe.gameObject.SetActive(true);
                    this.label_europe.gameObject.SetActive(true);
                    this._listeBacks.ElementAtOrDefault(13)?.gameObject.SetActive(true);
                    if (_club.ChampionnatId > 0)
                    {
                        CompetitionClub compet = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherCompetitionParId(_club.ChampionnatId);
                        List<CompetitionClub> competitions = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherChampionnatParPays(compet.ChampionnatPays);
                        if (competitions.Where(u => u.Division == compet.Division + 1).FirstOrDefault() == null)
                        {
                            //son club est le plus bas dans la hiérarchie
                            this.label_relegation.gameObject.SetActive(false);
                            this.checkBox_relegation.gameObject.SetActive(false);
                            this._listeBacks.ElementAtOrDefault(12)?.gameObject.SetActive(false);
                        }

                        if (compet.Division != 1 || LibSVC.Geographie.Continents_SVC.RechercherContinentParId(1).Pays.Contains(compet.ChampionnatPays))
                        {
                            //son club est le plus bas dans la hiérarchie ou pas en Europe
                            this.label_europe.gameObject.SetActive(false);
                            this.checkBox_europe.gameObject.SetActive(false);
                            this._listeBacks.ElementAtOrDefault(13)?.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        this.label_europe.gameObject.SetActive(false);
                        this.checkBox_europe.gameObject.SetActive(false);
                        this._listeBacks.ElementAtOrDefault(13)?.gameObject.SetActive(false);

                        this.label_relegation.gameObject.SetActive(false);
                        this.checkBox_relegation.gameObject.SetActive(false);
                        this._listeBacks.ElementAtOrDefault(12)?.gameObject.SetActive(false);
                    }
                    
                    this.label_augmentation.gameObject.SetActive(true);
                    this.textBox_augmentation.gameObject.SetActive(true);
                    this.label_pourcentage.gameObject.SetActive(true);
                    this._listeBacks.ElementAtOrDefault(9)?.gameObject.SetActive(true);
                    this.label_clause.gameObject.SetActive(true);
                    this.textBox_clause.gameObject.SetActive(true);
                    this._listeBacks.ElementAtOrDefault(8)?.gameObject.SetActive(true);
                    this.label_prime_champ.gameObject.SetActive(true);
                    this.textBox_prime_champ.gameObject.SetActive(true);
                    this._listeBacks.ElementAtOrDefault(6)?.gameObject.SetActive(true);
                    this.label_prime_coupe.gameObject.SetActive(false);
                    this.textBox_prime_coupe.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(7)?.gameObject.SetActive(false);
                    this.label_fin.gameObject.SetActive(true);
                    this.stackpanel_date_fin.gameObject.SetActive(true);


                    _showVoiture = true;
                    if (_showVoiture)
                    {
                        this.label_voiture.gameObject.SetActive(true);
                        this.checkBox_voiture.gameObject.SetActive(true);
                        this._listeBacks.ElementAtOrDefault(10)?.gameObject.SetActive(true);
                    }

                    // The housing row is shown only when the club has a country id above 0.
                    if (_equipe.PaysId > 0)
                    {
                        this.label_logement.gameObject.SetActive(true);
                        this.checkBox_logement.gameObject.SetActive(true);
                        this._listeBacks.ElementAtOrDefault(11)?.gameObject.SetActive(true);
                    }
                    else
                    {
                        this.label_logement.gameObject.SetActive(false);
                        this.checkBox_logement.gameObject.SetActive(false);
                        this._listeBacks.ElementAtOrDefault(11)?.gameObject.SetActive(false);
                    }

                    this.label_statut.gameObject.SetActive(true);
                    this.comboBox_statut.gameObject.SetActive(true);
                    this._listeBacks.ElementAtOrDefault(3)?.gameObject.SetActive(true);

                    this.label_resp.gameObject.SetActive(true);
                    this.comboBox_resp.gameObject.SetActive(true);
                    this._listeBacks.ElementAtOrDefault(4)?.gameObject.SetActive(true);

                    break;
                case (byte)TypeContrat.PigisteMedical:

                    this.checkBox_europe.gameObject.SetActive(false);
                    this.label_europe.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(13)?.gameObject.SetActive(false);

                    this.label_relegation.gameObject.SetActive(false);
                    this.checkBox_relegation.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(12)?.gameObject.SetActive(false);


                    this.label_augmentation.gameObject.SetActive(false);
                    this.textBox_augmentation.gameObject.SetActive(false);
                    this.label_pourcentage.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(9)?.gameObject.SetActive(false);
                    this.label_clause.gameObject.SetActive(false);
                    this.textBox_clause.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(8)?.gameObject.SetActive(false);
                    this.label_prime_champ.gameObject.SetActive(false);
                    this.textBox_prime_champ.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(6)?.gameObject.SetActive(false);

                    this.label_prime_coupe.gameObject.SetActive(false);
                    this.textBox_prime_coupe.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(7)?.gameObject.SetActive(false);



                    // Car and housing are unchecked, as well as hidden, so the builder reads false
                    // for both.
                    _showVoiture = false;
                    this.checkBox_logement.IsChecked = false;
                    this.checkBox_voiture.IsChecked = false;
                    this.label_voiture.gameObject.SetActive(false);
                    this.checkBox_voiture.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(10)?.gameObject.SetActive(false);
                    this.label_logement.gameObject.SetActive(false);
                    this.checkBox_logement.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(11)?.gameObject.SetActive(false);


                    this.label_fin.gameObject.SetActive(false);
                    this.stackpanel_date_fin.gameObject.SetActive(false);

                    this.label_statut.gameObject.SetActive(false);
                    this.comboBox_statut.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(3)?.gameObject.SetActive(false);

                    this.label_resp.gameObject.SetActive(false);
                    this.comboBox_resp.gameObject.SetActive(false);
                    this._listeBacks.ElementAtOrDefault(4)?.gameObject.SetActive(false);
                    
                    break;
            }

            // The budget refresh runs after the contract builder, so the wage budget decides the
            // validate button last.
            int erreur = 0;
            this.satisfaction_joueur.RefreshValeurs(RechercherLeContratDepuisLesAttributs(ref erreur));
            RafraichirMSDispo();
        }
        catch (Exception exc)
        {
            LibTRANSVERSE.Helper.Monitoring.Exception(exc, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
        }
    }


    /// <summary>
    /// Returns a fixed key for this screen instead of the type name.
    /// </summary>
    public override string ToString()
    {
        return "contrat_envoyer";
    }
}
