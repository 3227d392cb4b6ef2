/*
 * Builds an NBA-style regular season from a fixed schedule file instead of a generated draw.
 * CreerCalendrierPhase first initialises standings from 25 October of the current game year. It
 * then walks the XML day by day, one calendar day per matchday, and stores one match for each
 * home/away pair of team ids. It then schedules the end-of-phase, trades and player-renewal events
 * and records progress. The schedule file switches on the parity of the year, and the final
 * ranking lists the teams the caller has not placed yet.
 */
namespace LibSVC.Competitions.Phases.PhasesClassements
{
    using LibMETIER.Classements;
    using LibMETIER.Calendrier;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LibMETIER.Equipes;
    using LibMETIER.Competitions;
    using LibLOCA;
    using LibMEMOIRE.Partie;
    using LibTRANSVERSE.Helper;
    using LibSVC.Evenements;
    using System.Data.SQLite;
    using LibMETIER.Competitions.Clubs;
    using LibDAO.Competitions.Nationales;
    using System.Xml.XPath;
    using LibSVC.Competitions.Nationales;
    using LibSVC.Calendriers;
    using LibMETIER.IHM;
    using LibSVC.Equipes.Clubs;
    using LibSVC.Equipes;
    using LibDAO.Classements;
    using System.IO;
    using LibMETIER.Equipes.Clubs;
    using LibMEMOIRE;
    using LibDAO.Calendriers;

    public class PhaseSaisonReguliereNBA : PhaseClassementServices
    {
        #region Constructor
        public PhaseSaisonReguliereNBA(SQLiteDataReader r)
            : base(r)
        {
        }
        #endregion

        #region Create Calendar
        public override void CreerCalendrierPhase(Competition competition)
        {
            try
            {
                List<int> equipes = RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), Calculs.GetAnneeDebut());
                // Fixed start at 01:00 on 25 October of the game's current year. The date is
                // incremented before any match is stored, so the first matchday falls on 26
                // October.
                DateTime dateDebutPhase = new DateTime(Partie_Memoire.DateActuelle.Year, 10, 25, 1,0,0);
                InitialiserLesClassements(competition, equipes, dateDebutPhase);

                //maintenant, on va lire le fichier XML
                XPathDocument xmlDoc = new XPathDocument(GetPathXMLFile(Partie_Memoire.DateActuelle.Year));
                XPathNavigator navigator = xmlDoc.CreateNavigator();
                XPathNodeIterator iteratorJournees;
                DateTime dateCalendar = dateDebutPhase;
                int No = 1;
                XPathNodeIterator tempIterator = navigator.Select(navigator.Compile("//day"));
                // Total number of day elements, which bounds the outer loop. With N elements, day
                // ids 1 to N-1 are read.
                int compteurNbJJ = tempIterator.Count;

                while (No < compteurNbJJ)
                {
                    // Each matchday is played one calendar day after the previous one.
                    dateCalendar = dateCalendar.AddDays(1);
                    navigator = xmlDoc.CreateNavigator();
                    int vv = 1;
                    int check = 0;
                    // Selects the day element whose id attribute equals the matchday number. If
                    // none matches, the inner loop runs without storing anything.
                    string balsIterator = "//day[@id='" + No.ToString() + "']";
                    iteratorJournees = navigator.Select(navigator.Compile(balsIterator));
                    // A day holds at most 15 matches. check is set to 1 on the first invalid pair,
                    // which ends the day.
                    while ( vv <= 15 && check == 0)
                    {
                        if (iteratorJournees.Count != 0)
                        {
                            // The code relies on Current keeping its position between inner
                            // iterations: the first match moves into the day's first child, and
                            // later ones step to the next sibling.
                            iteratorJournees.MoveNext();
                            //recuperation du premier noeud
                            if (vv == 1)
                            {
                                //déplacement du pointeur d'un noeud le noeud racine
                                iteratorJournees.Current.MoveToFirstChild();
                            }

                            if (vv != 1)
                            {
                                iteratorJournees.Current.MoveToNext();
                            }


                            // Children alternate home id then away id, so each match uses two
                            // siblings and the cursor ends on the away value.
                            int valEqD = Convert.ToInt32(iteratorJournees.Current.Value);
                            iteratorJournees.Current.MoveToNext();
                            int valEqV = Convert.ToInt32(iteratorJournees.Current.Value);
                            // A 0 id or a team facing itself marks the end of the day's list.
                            if (valEqD != 0 && valEqV != 0 && valEqD != valEqV)
                            {
                                EquipeClub eqD = EquipesClubs_SVC.RechercherEquipeParId(valEqD);

                                // The match is played at the home team's venue and carries the
                                // matchday number No and this phase's Id.
                                CalendrierMatch calendarM = new CalendrierMatch(_idCompetition, valEqD, valEqV, eqD.IdSalle, dateCalendar, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, No, 0, Id, 0);
                                Calendrier_DAO.PersisterUnMatch(calendarM);
                            }
                            else
                            {
                                check = 1;
                            }
                        }
                        vv++;
                    }
                    No++;
                }

                // The end-of-phase event is set two days after the last matchday.
                DateTime dateForcerAffichageTourSuivant = dateCalendar.AddDays(2);
                Evenements_SVC.AjouterEvenement(0, dateForcerAffichageTourSuivant.Day, dateForcerAffichageTourSuivant.Month, dateForcerAffichageTourSuivant.Year, new FinPhase(), _idCompetition, this.Id);
                // The trades event falls on 1 January of the same year as that end-of-phase event.
                Evenements_SVC.AjouterEvenement(0, 1, 1, dateForcerAffichageTourSuivant.Year, new ForcerLesTradesPourLesEquipesNBA(), _idCompetition, this.Id);
                // The player-renewal event falls on 1 October of the season's start year.
                Evenements_SVC.AjouterEvenement(0, 1, 10, dateDebutPhase.Year, new ForcerLeRenouvellementDesJoueurs(), _idCompetition);

                Competitions_SVC.UpdateAvancementChampionnat(_idCompetition, _ordre);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierPhase"));
            }
        }

        protected virtual string GetPathXMLFile(int annee)
        {
            string addUnichar = string.Empty;
            // Even years load USA2.xml and odd years load USA.xml, for example 2024 gives
            // USA2.xml. Subclasses may override this method to use another file.
            if (annee % 2 == 0) addUnichar = "2";
            return Path.Combine(Utils.RechercherLePathDeLApplication(), "Datas/USA" + addUnichar + ".xml");
        }
        #endregion

        #region Return Qualified Team
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            // Returns, for this competition, season and phase, the teams not already in the
            // caller's list.
            return Classements_DAO.RechercherToutesLesEquipesNonIncluesConference(_idCompetition, Calculs.GetAnneeDebut(), classement, this._id);
        }
        #endregion

        #region Description
        public override int RechercherLeNombreDeJourneesTotalesDansLaPhase()
        {
            // Fixed count that does not depend on how many days the XML holds.
            return 82;
        }
        public override string NomPhase
        {
            get
            {
                return Localisation.GetStringFromResources("REGULIERE");
            }
        }
        public override string DescriptionPhase
        {
            get
            {
                return Localisation.GetStringFromResources("PHASE_NBA_REGULIERE_DESCRIPTION");
            }
        }
        public override string DescriptionFormat
        {
            get
            { 
                return Localisation.GetStringFromResources("PHASE_NBA_REGULIERE_FORMAT");
            }
        }
        public override string DescriptionQualificationFin
        {
            get
            {
                return Localisation.GetStringFromResources("PHASE_NBA_REGULIERE_QUALIFICATION_FIN");
            }
        }
        #endregion
    }
}
