using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Equipes;

using System.Data.SQLite;
using LibLOCA;
using LibMETIER.Dates;
using LibTRANSVERSE.Helper;
using System.Data.Common;
using LibMETIER.Competitions.Regles.Phases;
using LibMETIER.IHM;
using LibMETIER.Competitions.Regles;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using UnityEngine;
using LibMETIER.Matchs;

namespace LibMETIER.Competitions.Phases
{
    /// <summary>
    /// The Class PhaseCompetition.
    /// </summary>
    public abstract class PhaseCompetition
    {
        // id_phase meaning every phase of the competition.
        public const byte Tous = 255;

        #region Membres de données
        /// <summary>
        /// Id de la phase
        /// </summary>
        protected int _id;

        /// <summary>
        /// Id de la competition dont dépend la phase
        /// </summary>
        protected int _idCompetition;

        /// <summary>
        /// Ordre de la phase : 1 = première etc.
        /// </summary>
        protected byte _ordre;

        /// <summary>
        /// Provenance des équipes :
        /// 0 = Pas de phases précédentes
        /// 1 = Phase toujours la même
        /// 2 = Aggrégation de plusieurs phases (maximum 2 en général)
        /// Pour chaque provenance, il va falloir rechercher les équipes qui en proviennent et créer leurs classements
        /// </summary>
        protected byte _provenanceEquipes;

        /// <summary>
        /// Le nombre de jours entre les matchs de la phase pour les matchs non définis
        /// On rappelle que la saison debute un Lundi
        /// </summary>
        protected byte _ecartMatchs;

        /// <summary>
        /// Date numérique de début en jours
        /// Exemple : J1 = 1. C'est en numérique pour faire les calculs plus facilement
        /// </summary>
        protected int _dateDebut;

        /// <summary>
        /// Le type de date de début.
        /// 1 = Date absolue, toujours à la même date
        /// 2 = Date relative à la phase précédente,
        /// 3 = Date absolue dans le calendrier mais avec un report possible si les matchs de la précédente ne sont pas terminés.
        /// 4 = Date relative à la precedente compétition (end type = 3)
        /// </summary>
        protected byte _typeDateDebut;

        /// <summary>
        /// Le type de la répartition
        /// 0 = Par défaut mais inutilisé
        /// 1 = Aller simple (un match dans un sens sur la phase, pas de deuxième tour comme en playoffs)
        /// 2 = Aller-retour (deux matchs chez les deux équipes)
        /// 3 = Aller uniquement (un match dans l'autre sens pour la phase actuelle, comme un second tour en playoffs)
        /// 4 = Top3 (Un match devant les 3 premières de la phase)
        /// 5 = Appartenance
        /// </summary>
        protected byte _typeRepartition;

        /// <summary>
        /// Type de la phase :
        /// 1 = Régulière
        /// 2 = Playoffs
        /// 3 = Top3
        /// 4 = MVP Week-end
        /// 5 = MVP Semaine
        /// 6 = MVP Mois
        /// </summary>
        protected byte _type;

        /// <summary>
        /// Combien de matchs l'équipe va jouer dans cette phase
        /// </summary>
        protected byte _nombreMatchs;

        /// <summary>
        /// Combien d'équipes participent à cette phase en tout, toutes qualifications comprises
        /// </summary>
        protected short _nombreEquipesTotal;

        /// <summary>
        /// Le type de classement
        /// 0 = Infini. On est positionné inconditionnellement en début de classement
        /// 1 = Tout est géré en points
        /// 2 = Défaites comptent pour 0, puis % victoires ou Ratio de jeu si au moins une égalité par nb de points
        /// 3 = Score de l'équipé (somme)
        /// 4 = Score contre (somme des scores encaissés)
        /// 5 = Ecart de score (la différence en points entre l'équipé et son adversaire)
        /// 6 = Top3 Trophée du joueur. Les matchs joués comptent à fond, les matchs non joués avec un score à fond mais se voient appliqués un modificateur
        /// 7 = Top3 Trophée du coach. Les matchs joués comptent à fond, les matchs non joués comptent à fond
        /// 8 = Continental my culture (Utilise le CTM)
        /// 9 = Continental cup
        /// </summary>
        protected byte _typeClassement;

        /// <summary>
        /// Est-ce que les récompenses gagnées lors des journées de cette phase doivent être annulées ?
        /// </summary>
        protected bool _isRecompensesJourneesAnnulees;

        /// <summary>
        /// Est-ce que les récompenses gagnées lors des semaines de cette phase doivent être annulées ?
        /// </summary>
        protected bool _isRecompensesSemainesAnnulees;

        /// <summary>
        /// Est-ce que les récompenses gagnées lors des mois de cette phase doivent être annulées ?
        /// </summary>
        protected bool _isRecompensesMoisAnnulees;

        /// <summary>
        /// Type de génération MVP pour cette phase
        /// </summary>
        protected byte _typeMVPPhase;

        /// <summary>
        /// Nombre maximum d'équipe par group (zone ou conférence)
        /// </summary>
        protected byte _nombreEquipeParGroupe;

        /// <summary>
        /// Nombre de groupes dans la phase
        /// </summary>
        protected byte _nombreGroupes;

        /// <summary>
        /// Numéro du départ pour la numérotation des groupes
        /// </summary>
        protected byte _numeroDepartGroupes;

        /// <summary>
        /// Nombre d'équipe qualifiées par groupe
        /// </summary>
        protected byte _nombreEquipesQualifieesParGroupe;

        /// <summary>
        /// Type de nommage des groupes
        /// </summary>
        protected byte _typeNommageGroupes;

        /// <summary>
        /// Le type de la priorité des matchs
        /// 1 = Egalité
        /// 2 = Game Day
        /// 3 = Expansion
        /// 4 = Rivalité
        /// </summary>
        protected byte _prioriteDesMatchs;

        /// <summary>
        /// Le type de groupe pour la phase
        /// 0 = Aucun groupe
        /// 1 = Conférences
        /// 2 = Zones
        /// </summary>
        protected byte _typeGroupes;

        /// <summary>
        /// La liste des phases que l'équipe doit attendre avant de commencer cette phase
        /// </summary>
        protected List<CompetitionAAttendre> _listeCompetitionsAAttendre;

        /// <summary>
        /// La liste des coupures dans le calendrier
        /// </summary>
        protected List<CompetitionCoupure> _listeCoupures;

        /// <summary>
        /// La liste des jours de match
        /// </summary>
        protected List<CompetitionJourDeMatch> _listeJoursDeMatch;

        /// <summary>
        /// La liste des brackets
        /// </summary>
        protected List<CompetitionBracket> _listeBrackets;

        /// <summary>
        /// Liste des noms de tours
        /// </summary>
        protected List<CompetitionNomTour> _listeNomTours;

        /// <summary>
        /// Liste des équipes qui sont qualifiées pour la phase
        /// </summary>
        protected List<CompetitionEquipeQualifiee> _listeEquipesQualifiees;

        /// <summary>
        /// Les phases de compétitions concurrentes
        /// </summary>
        protected List<PhaseConcurrenteInterdite> _listePhasesConcurrentes;

        /// <summary>
        /// Status actif de la phase : Bloquée ou non
        /// </summary>
        protected bool _isActive;

        /// <summary>
        /// Date du premier match de la phase
        /// </summary>
        protected DateTime _datePremierMatch;

        /// <summary>
        /// Date du dernier match de la phase
        /// </summary>
        protected DateTime _dateDernierMatch;

        /// <summary>
        /// Le nom de la phase
        /// </summary>
        protected string nom_phase;

        /// <summary>
        /// La description Longue de la phase
        /// </summary>
        protected string description_phase;
        #endregion

        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut de la classe <see cref="PhaseCompetition" />.
        /// </summary>
        public PhaseCompetition(int id, int id_competition, byte ordre, byte provenance_equipes, byte ecart_matchs, int date_debut, byte type_date_debut, byte type_repartition, byte type, byte nombre_matchs, byte nombre_equipe_total, byte type_classement)
        {
            _id = id;
            _idCompetition = id_competition;
            _ordre = ordre;
            _provenanceEquipes = provenance_equipes;
            _ecartMatchs = ecart_matchs;
            _dateDebut = date_debut;
            _typeDateDebut = type_date_debut;
            _typeRepartition = type_repartition;
            _type = type;
            _nombreMatchs = nombre_matchs;
            _nombreEquipesTotal = nombre_equipe_total;
            _typeClassement = type_classement;
            _listeCompetitionsAAttendre = new List<CompetitionAAttendre>();
            _listeCoupures = new List<CompetitionCoupure>();
            _listeJoursDeMatch = new List<CompetitionJourDeMatch>();
            _listeBrackets = new List<CompetitionBracket>();
            _listeNomTours = new List<CompetitionNomTour>();
            _listeEquipesQualifiees = new List<CompetitionEquipeQualifiee>();
            description_phase = string.Empty;
            nom_phase = string.Empty;
            _isRecompensesJourneesAnnulees = false;
            _isRecompensesSemainesAnnulees = false;
            _isRecompensesMoisAnnulees = false;
            _typeMVPPhase = 0;
            // Match priority defaults to 1, the first value in its documented scale; the other
            // optional settings default to zero or false.
            _prioriteDesMatchs = 1;
            _isActive = true;
            // With no last-match date the phase is treated as open-ended on the right: MaxValue
            // compares later than any real date.
            _dateDernierMatch = DateTime.MaxValue;
            // MinValue likewise marks "no known first match", so any real date compares after it.
            _datePremierMatch = DateTime.MinValue;
            _listePhasesConcurrentes = new List<PhaseConcurrenteInterdite>();
        }

        /// <summary>
        /// Constructeur de la classe <see cref="PhaseCompetition" />.
        /// </summary>
        public PhaseCompetition(SQLiteDataReader r)
        {
            // Every column is read inside one try block, so a missing column or a bad cast stops
            // the reads at that point. The fields after it keep their type defaults; the lists are
            // created first, so they are empty rather than null.
            _listeCompetitionsAAttendre = new List<CompetitionAAttendre>();
            _listeCoupures = new List<CompetitionCoupure>();
            _listeJoursDeMatch = new List<CompetitionJourDeMatch>();
            _listeBrackets = new List<CompetitionBracket>();
            _listeNomTours = new List<CompetitionNomTour>();
            _listeEquipesQualifiees = new List<CompetitionEquipeQualifiee>();
            _listePhasesConcurrentes = new List<PhaseConcurrenteInterdite>();
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idCompetition = Convert.ToInt32(r["id_competition"]);
                _ordre = Convert.ToByte(r["ordre"]);
                _provenanceEquipes = Convert.ToByte(r["provenance_equipes"]);
                _ecartMatchs = Convert.ToByte(r["ecart_matchs"]);
                _dateDebut = Convert.ToInt32(r["date_debut"]);
                _typeDateDebut = Convert.ToByte(r["type_date_debut"]);
                _typeRepartition = Convert.ToByte(r["type_repartition"]);
                _type = Convert.ToByte(r["type_phase"]);
                _nombreMatchs = Convert.ToByte(r["nombre_matchs"]);
                _typeClassement = Convert.ToByte(r["type_classement"]);
                // Unlike the other counts, the total is read as Int16, so a value above 255
                // survives here even though the other constructor takes it as a byte.
                _nombreEquipesTotal = Convert.ToInt16(r["nombre_equipe_total"]);

                nom_phase = Convert.ToString(r["nom_phase"]);
                description_phase = Convert.ToString(r["description_phase"]);

                _isRecompensesJourneesAnnulees = Convert.ToBoolean(r["recompenses_journees_annulees"]);
                _isRecompensesSemainesAnnulees = Convert.ToBoolean(r["recompenses_semaines_annulees"]);
                _isRecompensesMoisAnnulees = Convert.ToBoolean(r["recompenses_mois_annulees"]);

                _typeMVPPhase = Convert.ToByte(r["type_mvp_phase"]);

                _typeGroupes = Convert.ToByte(r["type_groupe"]);
                _nombreEquipeParGroupe = Convert.ToByte(r["nombre_equipe_par_groupe"]);
                _numeroDepartGroupes = Convert.ToByte(r["numero_depart_groupes"]);
                _nombreGroupes = Convert.ToByte(r["nombre_groupes"]);
                _nombreEquipesQualifieesParGroupe = Convert.ToByte(r["nombre_equipes_qualifiees"]);
                _typeNommageGroupes = Convert.ToByte(r["type_nommage_groupes"]);

                _prioriteDesMatchs = Convert.ToByte(r["priorite_matchs"]);
                _isActive = Convert.ToBoolean(r["isActive"]);

                // A stored value of 0 means no date was recorded. Any other value is a number of
                // seconds that DateMetier turns into a date.
                Int32 seconds_dernier_match = Convert.ToInt32(r["date_dernier_match"]);
                if (seconds_dernier_match == 0)
                    _dateDernierMatch = DateTime.MaxValue;
                else
                    _dateDernierMatch = DateMetier.RechercherDateDepuisSecondes(seconds_dernier_match);

                Int32 seconds_premier_match = Convert.ToInt32(r["date_premier_match"]);
                if (seconds_premier_match == 0)
                    _datePremierMatch = DateTime.MinValue;
                else
                    _datePremierMatch = DateMetier.RechercherDateDepuisSecondes(seconds_premier_match);

            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so the caller still receives a partly
                // filled phase rather than an error.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #endregion

        public void AjouterEquipeQualifiee(CompetitionEquipeQualifiee competitionEquipeQualifiee)
        {
            _listeEquipesQualifiees.Add(competitionEquipeQualifiee);
        }

        /// <summary>
        /// Ajouter une competition que l'équipe doit attendre avant de commencer cette phase
        /// </summary>
        public void AjouterCompetitionAAttendre(CompetitionAAttendre competitionAAttendre)
        {
            _listeCompetitionsAAttendre.Add(competitionAAttendre);
        }

        /// <summary>
        /// Ajouter une coupure
        /// </summary>
        public void AjouterUneCoupure(CompetitionCoupure coupure)
        {
            _listeCoupures.Add(coupure);
        }

        public void AjouterPhaseConcurrente(PhaseConcurrenteInterdite concurrent)
        {
            _listePhasesConcurrentes.Add(concurrent);
        }

        /// <summary>
        /// Ajouter un Bracket
        /// </summary>
        public void AjouterUnBracket(CompetitionBracket bracket)
        {
            _listeBrackets.Add(bracket);
        }

        /// <summary>
        /// Ajouter un jour de match
        /// </summary>
        public void AjouterUnJourDeMatch(CompetitionJourDeMatch jour_de_match)
        {
            _listeJoursDeMatch.Add(jour_de_match);
        }

        /// <summary>
        /// Ajouter un nom de tour ieu les noms de tours
        /// </summary>
        public void AjouterNomTour(CompetitionNomTour competitionNomTour)
        {
            _listeNomTours.Add(competitionNomTour);
        }

        /// <summary>
        /// Que faire si aucun match n'est choisi pour la phase
        /// </summary>
        public void VerifierlesJoursDeMatchs()
        {
            if( _listeJoursDeMatch.Count == 0 )
            {
            }
        }

        /// <summary>
        /// Retourne le nom du tour suivant le nombre de matchs
        /// </summary>
        public CompetitionNomTour RechercherNomDuTour(Byte tour)
        {
            // Returns null when no name is registered for that round. If several entries share the
            // round, the first one added wins.
            return (from u in _listeNomTours where u.Tour == tour select u).FirstOrDefault();
        }

        /// <summary>
        /// Rechercher la competition a attendre de la meme phase en fonction de son ID
        /// Retourne NULL si la compétition n'existe pas
        /// </summary>
        public CompetitionAAttendre RechercherLaCompetitionAAttendreDepuisId(Int32 id_competition_a_attendre)
        {
            CompetitionAAttendre c_a_a = null;
            // The loop stops at the first match, so with duplicate ids the earliest one added is
            // returned. It returns null when the list is empty.
            for (Int32 j = 0; j < _listeCompetitionsAAttendre.Count && c_a_a == null; j++)
            {
                if (_listeCompetitionsAAttendre[j].Id == id_competition_a_attendre)
                    c_a_a = _listeCompetitionsAAttendre[j];
            }
            return c_a_a;
        }

        /// <summary>
        /// Recherche la date du prochain match sur un calendrier, en prenant en compte les coupures
        /// Le tour donné est celui du prochain match, pour priorisation en char de coupures
        /// </summary>
        public DateTime RechercherLaProchaineDate(DateTime date_actuelle, int journee, Int16 annee_debut, byte tour, Int32 incrementation = 1)
        {
            // By default the next match falls incrementation days after the current date, for
            // example 1 day later, or 3 days later when incrementation is 3.
            DateTime date_prochein_match = date_actuelle.AddDays((double)incrementation);

            // Of all the breaks that apply to this date, round and year, the one ending latest is
            // used. This way overlapping breaks push the match past every one of them, not only
            // the first.
            List<CompetitionCoupure> liste_coupures = _listeCoupures.Where(u => u.EstCeQuOnDoitAppliquerLaCoupure(date_actuelle, journee, tour, annee_debut)).OrderByDescending(u => u.RechercherDateDeFinCoupure(date_actuelle, annee_debut)).ToList();
            // When a break applies, its end date replaces the normal increment rather than being
            // added to it.
            if (liste_coupures.Count > 0)
                date_prochein_match = liste_coupures[0].RechercherDateDeFinCoupure(date_actuelle, annee_debut);

            return date_prochein_match;
        }

        /// <summary>
        /// Creer le calendrier de la phase
        /// </summary>
        public virtual void CreerCalendrierPhase(Competition competition)
        {

        }

        /// <summary>
        /// Rechercher les équipes qui sont qualifiées dans cette phase au début de celle-ci. Retourne une liste de groupes (Conferences ou Zones) qui contiennent la liste des équipes (Recherchées dans les phases précédentes)
        /// </summary>
        public virtual List<int> RechercherLesEquipesQualifieesAuDebut(Competition competition, List<Int32> _listeEquipesDejaQualifiees, Int16 annee)
        {
            return new List<int>();
        }

        /// <summary>
        /// Rechercher les équipes qui seront qualifiées pour la suite ou la fin du calendrier à la fin de cette phase. Il peut y avoir plusieurs résultats. Ces équipes seront recherchées dans cete phase
        /// </summary>
        public virtual List<List<int>> RechercherLesEquipesQualifieesALaFin(Competition competition)
        {
            // The default holds one empty list rather than no list, so callers that read the first
            // result set find an entry.
            return new List < List < int >> { new List < int >() };
        }

        /// <summary>
        /// Ce qu'il faut faire à la fin de la phase
        /// </summary>
        public virtual void TerminerPhase()
        {

        }

        public virtual TupleSituationTeamInCompetition RetournerLaSituationDeLEquipe(Equipe equipe, Int16 annee, bool equipe_eliminee = false, bool afficher_nom_phase = true)
        {
            // The default situation has no competition and an empty text. Derived phases that can
            // place a team override this.
            return new TupleSituationTeamInCompetition(null, "");
        }

        /// <summary>
        /// Rechercher la date de début de la phase en fonction de ce qu'a rentré le créateur du calendrier. Il peut dépendre de la base de données de la competition ou bien de la phase précédente
        /// </summary>
        protected virtual DateTime RechercherDateDebutPhase(Competition competition)
        {
            // The base returns the current system clock, not a game date. Only phases that
            // override this give a calendar-based start.
            return DateTime.Now;
        }

        /// <summary>
        /// Créer le calendrier du tour suivant pour les phases de type éliminatoire
        /// </summary>
        public virtual void CreerCalendrierTourSuivant(Competition competition, byte tour_termine, Int32 id_conference)
        {

        }

        /// <summary>
        /// Retourne le classement final de la phase
        /// </summary>
        public virtual List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            return new List<int>();
        }

        /// <summary>
        /// Retourne le classement correspondant à la phase, par groupe eventuellement
        /// </summary>
        public virtual List<Classement> RechercherLeClassementDeLaPhase(int id_conference, int groupe)
        {
            return new List<Classement>();
        }

        /// <summary>
        /// Retourner le nombre de journées dans cette phase et plus si affinité. Utilisé pour les tirages de droits TV
        /// </summary>
        public virtual int RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            return 0;
        }

        #region Descriptions

        /// <summary>
        /// Description détaillée de la qualification de début en fonction des règles de la phase
        /// </summary>
        public virtual string DescriptionQualificationDebutDetaillee(ref List<LinkSentence> liens)
        {
            // With no override, the detailed text falls back to the short description and leaves
            // liens untouched.
            return DescriptionQualificationDebut;
        }

        /// <summary>
        /// Description détaillée de la qualification de fin en fonction des règles de la phase
        /// </summary>
        public virtual string DescriptionQualificationFinDetaillee(ref List<LinkSentence> liens)
        {
            return DescriptionQualificationFin;
        }

        /// <summary>
        /// Description détaillée des règles de promotion / relégations
        /// </summary>
        public virtual string DescriptionRelegationsPromotionsDetaillee(ref List<LinkSentence> liens)
        {
            return DescriptionRelegationsPromotions;
        }

        /// <summary>
        /// Retourne la description de la liste des organisateurs de la phase
        /// </summary>
        public virtual string DescriptionOrganisateurs(Competition competition, Int16 annee)
        {
            return string.Empty;
        }

        /// <summary>
        /// Est-ce que l'équipe est en lice pour cette phase ? Ca dépend des Qualifications de début et de fin
        /// </summary>
        public virtual bool EstCeQueLEquipeEstEnLicePourCettePhase(Equipe equipe, Competition competition)
        {
            return false;
        }

        /// <summary>
        /// Est-ce que l'équipe est éliminée de cette phase ? Ca dépend de ses relégations vers les phases suivantes.
        /// </summary>
        public virtual bool EstCeQueLEquipeEstElimineeDeLaPhase(Equipe equipe, Competition competition)
        {
            return false;
        }

        #region Descriptions

        public virtual string NomPhase
        {
            get
            {
                return "";
            }
        }

        public virtual string DescriptionPhase
        {
            get
            {
                return "";
            }
        }

        public virtual string DescriptionQualificationDebut
        {
            get
            {
                return "";
            }
        }

        public virtual string DescriptionQualificationFin
        {
            get
            {
                return "";
            }
        }

        public virtual string DescriptionFormat
        {
            get
            {
                return "";
            }
        }

        public virtual string DescriptionRelegationsPromotions
        {
            get
            {
                return "";
            }
        }



        #endregion

        #endregion

        #region Propriétés

        /// <summary>
        /// Id de la compétition
        /// </summary>
        public int IdCompetition
        {
            get { return _idCompetition; }
            set { _idCompetition = value; }
        }

        /// <summary>
        /// Le nombre de jours entre les matchs de la phase pour les matchs non définis
        /// On rappelle que la saison debute un Lundi
        /// </summary>
        public byte EcartMatchs
        {
            get { return _ecartMatchs; }
            set { _ecartMatchs = value; }
        }

        /// <summary>
        /// Date de début de la phase
        /// </summary>
        public int DateDebut
        {
            get { return _dateDebut; }
            set { _dateDebut = value; }
        }

        /// <summary>
        /// L'ordre de la phase, mais sur la table SQL. C'est en lecture seule, pas moyen de changer cet ordre
        /// </summary>
        public byte Ordre
        {
            get { return _ordre; }
        }

        /// <summary>
        /// Id de la phase
        /// </summary>
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Le type de classement
        /// </summary>
        public byte TypeClassement
        {
            get { return _typeClassement; }
        }

        /// <summary>
        /// Type de la phase :
        /// 1 = Régulière
        /// 2 = Playoffs
        /// 3 = Top3
        /// 4 = MVP Week-end
        /// 5 = MVP Semaine
        /// 6 = MVP Mois
        /// </summary>
        public byte Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Combien de matchs l'équipe va jouer dans cette phase
        /// </summary>
        public byte NombreMatchs
        {
            get { return _nombreMatchs; }
        }

        /// <summary>
        /// Combien d'équipes participent à cette phase en tout, toutes qualifications comprises
        /// </summary>
        public short NombreEquipesTotal
        {
            get { return _nombreEquipesTotal; }
        }

        /// <summary>
        /// Liste des noms de tours
        /// </summary>
        protected List<CompetitionNomTour> ListeNomTours
        {
            get { return _listeNomTours; }
            set { _listeNomTours = value; }
        }

        /// <summary>
        /// La liste des brackets
        /// </summary>
        public List<CompetitionBracket> ListeBrackets
        {
            get { return _listeBrackets; }
        }

        /// <summary>
        /// La liste des équipes qui sont qualifiées pour la phase
        /// </summary>
        public List<CompetitionEquipeQualifiee> ListeEquipesQualifiees
        {
            get { return _listeEquipesQualifiees; }
            set { _listeEquipesQualifiees = value; }
        }

        /// <summary>
        /// La liste des phases que l'équipe doit attendre avant de commencer cette phase
        /// </summary>
        public List<CompetitionAAttendre> ListeCompetitionsAAttendre 
        { 
            get { return _listeCompetitionsAAttendre; }
            set { _listeCompetitionsAAttendre = value; }
        }
                   
        /// <summary>
        /// Les phases de compétitions concurrentes
        /// </summary>
        public List<PhaseConcurrenteInterdite> ListePhasesConcurrentes
        {
            get { return _listePhasesConcurrentes; }
        }
        
        /// <summary>
        /// Provenance des équipes :
        /// 0 = Pas de phases précédentes
        /// 1 = Phase toujours la même
        /// 2 = Aggrégation de plusieurs phases (maximum 2 en général)
        /// Pour chaque provenance, il va falloir rechercher les équipes qui en proviennent et créer leurs classements
        /// </summary>
        public byte ProvenanceEquipes
        {
            get { return _provenanceEquipes; }
        }        

        /// <summary>
        /// Le type de date de début.
        /// 1 = Date absolue, toujours à la même date
        /// 2 = Date relative à la phase précédente,
        /// 3 = Date absolue dans le calendrier mais avec un report possible si les matchs de la précédente ne sont pas terminés.
        /// 4 = Date relative à la precedente compétition (end type = 3)
        /// </summary>
        public byte TypeDateDebut
        {
            get { return _typeDateDebut; }
            set { _typeDateDebut = value; }
        }
        
        /// <summary>
        /// Le type de la répartition
        /// 0 = Par défaut mais inutilisé
        /// 1 = Aller simple (un match dans un sens sur la phase, pas de deuxième tour comme en playoffs)
        /// 2 = Aller-retour (deux matchs chez les deux équipes)
        /// 3 = Aller uniquement (un match dans l'autre sens pour la phase actuelle, comme un second tour en playoffs)
        /// 4 = Top3 (Un match devant les 3 premières de la phase)
        /// 5 = Appartenance
        /// </summary>
        public byte TypeRepartition
        {
            get { return _typeRepartition; }
            set { _typeRepartition = value; }
        }

        /// <summary>
        /// Est-ce que les récompenses gagnées lors des journées de cette phase ont été annulées ?
        /// </summary>
        public bool RecompensesDeLaJourneeAnnulees
        {
            get { return _isRecompensesJourneesAnnulees; }
        }

        /// <summary>
        /// Est-ce que les récompenses gagnées lors des semaines de cette phase  ont été annulées ?
        /// </summary>
        public bool RecompensesDeLaSemaineAnnulees
        {
            get { return _isRecompensesSemainesAnnulees; }
        }

        /// <summary>
        /// Est-ce que les récompenses gagnées lors des mois de cette phase ont été annulées ?
        /// </summary>
        public bool RecompensesDuMoisAnnulees
        {
            get { return _isRecompensesMoisAnnulees; }
        }

        public byte TypeMVPPhase
        {
            get
            {
                return _typeMVPPhase;
            }
        }

        /// <summary>
        /// Any MVP generation type other than 0 means rewards must be produced for this phase.
        /// </summary>
        public bool AuMoinsUneRecompenseAGenerer
        {
            get
            {
                return _typeMVPPhase != 0;
            }
        }

        public byte TypeGroupe
        {
            get
            {
                return _typeGroupes;
            }
        }

        public byte NombreGroupes
        {
            get { return _nombreGroupes; }
            set { _nombreGroupes = value; }
        }

        public byte NombreEquipesParGroupe
        {
            get
            {
                return _nombreEquipeParGroupe;
            }
            set
            {
                _nombreEquipeParGroupe = value;
            }
        }

        public byte NombreEquipesQualifieesParGroupe
        {
            get
            {
                return _nombreEquipesQualifieesParGroupe;
            }
            set { _nombreEquipesQualifieesParGroupe = value; }
        }

        public byte TypeNommageGroupes
        {
            get
            {
                return _typeNommageGroupes;
            }
        }

        public byte NumeroDepartGroupes
        {
            get
            {
                return _numeroDepartGroupes;
            }
        }

        public byte PrioriteDesMatchs
        {
            get
            {
                return _prioriteDesMatchs;
            }
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
        }

        public DateTime DatePremierMatchHistoire
        {
            get
            {
                return _datePremierMatch;
            }
        }

        public DateTime DateDernierMatchHistoire
        {
            get
            {
                return _dateDernierMatch;
            }
        }
        #endregion
    }

    /// <summary>
    /// Pairs the competition a team is in with the text describing its situation there. Item1 may
    /// be null.
    /// </summary>
    public class TupleSituationTeamInCompetition
    {
        public TupleSituationTeamInCompetition(Competition competition, string situation)
        {
            this.Item1 = competition;
            this.Item2 = situation;
        }

        public Competition Item1 { get; set; }
        public string Item2 { get; set; }
    }

    /// <summary>
    /// Classe de competition
    /// </summary>
    public abstract class PhaseElimination : PhaseCompetition
    {
        /// <summary>
        /// Le nombre d'équipes individuel qui seront qualifiées à la fin de la phase
        /// </summary>
        protected byte _nombreEquipesQualifiees;

        /// <summary>
        /// Le nombre de matchs à jouer en finale
        /// </summary>
        protected Byte _nombreMatchsFinale;

        /// <summary>
        /// Le tour maximum de la phase
        /// </summary>
        protected Byte _tourMax;

        /// <summary>
        /// Constructeur par défaut de la classe PhaseElimination.
        /// </summary>
        public PhaseElimination(int id, int id_competition, byte ordre, byte provenance_equipes, byte ecart_matchs, int date_debut, byte type_date_debut, byte type_repartition, byte type, byte nombre_matchs, byte nombre_equipe_total, byte type_classement, byte nombre_equipes_qualifiees, byte nombre_matchs_finale, byte tour_max) :
            base(id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, type, nombre_matchs, nombre_equipe_total, type_classement)
        {
            _nombreEquipesQualifiees = nombre_equipes_qualifiees;
            _nombreMatchsFinale = nombre_matchs_finale;
            _tourMax = tour_max;
        }

        /// <summary>
        /// Constructeur de la classe PhaseElimination.
        /// </summary>
        public PhaseElimination(SQLiteDataReader r) : base(r)
        {
            try
            {
                // As in the base constructor, a failed read here is logged. The remaining
                // elimination fields then stay 0.
                _nombreEquipesQualifiees = System.Convert.ToByte(r["nombre_equipes_qualifiees"]);
                _nombreMatchsFinale = Convert.ToByte(r["nombre_matchs_finale"]);
                _tourMax = Convert.ToByte(r["tour_max"]);      
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        /// <summary>
        /// Retourne le nom du tour de playoff en fonction du nombre de matchs de la finale. Utilisé uniquement dans les phases de type playoffs
        /// </summary>
        public virtual string RechercherNomDuTourDePlayoff(Byte tour)
        {
            return string.Empty;
        }

        /// <summary>
        /// Recuperer le jour auquel le match se déroule en fonction de l'id de la competition, du tour de la phase et de l'index de la confrontation
        /// </summary>
        public virtual DayOfWeek RechercherLeJourAuquelSeDisputeLeMatch(int index_match, int groupe, int id_conference, Byte tour, DayOfWeek current_day)
        {
            // When no match-day rules exist, or none match, the caller's current day is returned
            // unchanged.
            DayOfWeek day_of_week = current_day;

            if (_listeJoursDeMatch.Count > 0)
            {
                List<CompetitionJourDeMatch> jours_match = null;
                // The filter has a fixed precedence: the group wins over the conference, and the
                // conference over the unfiltered list. Each result is ordered by Ordre, so
                // FirstOrDefault later takes the lowest order.
                if (groupe > 0)
                    jours_match = (from u in _listeJoursDeMatch where u.Groupe == groupe orderby u.Ordre select u).ToList();
                else if(id_conference > 0)
                    jours_match = (from u in _listeJoursDeMatch where u.IdConference == id_conference orderby u.Ordre select u).ToList();
                else
                    jours_match = (from u in _listeJoursDeMatch orderby u.Ordre select u).ToList();

                if (jours_match != null)
                {
                    // Entries for this exact match index win. Otherwise entries with index 0 serve
                    // as the default for every match.
                    if ( (from u in jours_match where u.IndexMatch == index_match select u).Count() > 0)
                        jours_match = (from u in jours_match where u.IndexMatch == index_match select u).ToList();
                    else // Aucun CompetitionJourDeMatch defini pour cet index. On cherche un match avec l'index = 0. Exemple pour les matchs de vegas, par défaut ils ont tous index = 0
                        jours_match = (from u in jours_match where u.IndexMatch == 0 select u).ToList();

                    // Likewise, a rule for the exact round wins, and round 0 acts as the catch-all
                    // for any round. If neither exists, the code falls through to current_day.
                    if ( (from u in jours_match where u.Tour == tour select u).Count() > 0)
                        return (from u in jours_match where u.Tour == tour select u).FirstOrDefault().JourDeLaSemaine;
                    else if ( (from u in jours_match where u.Tour == 0 select u).Count() > 0)
                        return (from u in jours_match where u.Tour == 0 select u).FirstOrDefault().JourDeLaSemaine;                                        
                }        
            }                    

            return day_of_week;
        }

        #region Propriétés
        /// <summary>
        /// Le nombre d'équipes qualifiées à la fin de la phase
        /// </summary>
        public byte NombreEquipesQualifiees { get { return _nombreEquipesQualifiees; } }

        /// <summary>
        /// Le nombre de matchs à jouer en finale
        /// </summary>
        public Byte NombreMatchsFinale { get { return _nombreMatchsFinale; } }

        public byte TourMax
        {
            get
            {
                return _tourMax;
            }
        }
        #endregion
    }
}
