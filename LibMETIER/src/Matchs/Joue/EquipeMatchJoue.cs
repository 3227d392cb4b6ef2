/*
 * Holds one team's live state during a played match: tactical settings, jersey colours, the coach
 * wrapper and the Joueurs list, in which ranks 0 to 4 are the players on court and higher ranks
 * are the bench. It adds the players' statistics into team statistics and evaluation, averages
 * player ratings over the whole roster and over the first five, and keeps the defensive matchups
 * (DefenseurPoste 1 to 5) among the five on court. Rank/id lookups log exceptions and return a
 * sentinel instead of throwing. Setting TypeDefense calls back into MatchParent so that the other
 * team's possible systems follow the new defence.
 */
using System.Collections.Generic;
using LibMETIER.Matchs.Joue.Coachs;
using LibMETIER.Systemes;
using UnityEngine;
using System;
using LibTRANSVERSE.Helper;
using System.Collections;
using LibLOCA;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs.ActionsFutures;
using LibBDD;
using LibTRANSVERSE.Classes;
using LibMETIER.Statistiques;

namespace LibMETIER.Matchs.Joue
{
    public class EquipeMatchJoue : EquipeMatch
    {
        /// <summary>
        /// Colours are marked NonSerialized, so serializers that honour that attribute skip them;
        /// both default to white.
        /// </summary>
        [NonSerialized]
        private Color _couleurMaillot = Color.white;
        [NonSerialized]
        private Color _couleurMaillot2 = Color.white;
        public Color CouleurMaillot
        {
            get
            {
                return _couleurMaillot;
            }
            set
            {
                _couleurMaillot = value;
            }
        }
        public Color CouleurMaillot2
        {
            get
            {
                return _couleurMaillot2;
            }
            set
            {
                _couleurMaillot2 = value;
            }
        }

        public int AvanceMax = 0;
        private int _type_formation = 0;
        private int _pressing = 0;
        private int _distanceTirs = 0;
        private byte _dureePossession = 1;
        private byte _typeDefense = 0;
        private bool _couperLesContreAttaques = false;
        public MatchJoue MatchParent;
        public List<JoueurMatchJoue> Joueurs;
        public double Moyennej = 0;
        public double Moyenne5 = 0;
        private CoachMatchJoue _objetCoach;
        public CoachMatchJoue Coach
        {
            get { return _objetCoach; }
            set { _objetCoach = value; }
        }
        public ArrayList DernieresAction = new ArrayList();
        public ArrayList ActionQuand = new ArrayList();
        private bool _FaireUneFauteDirectement;

        public int Type_formation
        {
            get { return _type_formation; }
            set { _type_formation = value; }
        }
        public int Pressing
        {
            get { return _pressing; }
            set { _pressing = value; }
        }
        public int DistanceTirs
        {
            get { return _distanceTirs; }
            set { _distanceTirs = value; }
        }
        public byte DureePossession
        {
            get { return _dureePossession; }
            set { _dureePossession = value; }
        }
        public byte TypeDefense
        {
            get { return _typeDefense; }
            set {
                this._typeDefense = value;
                // The null check on this team's slot in MatchParent.Equipes skips the recompute
                // while the team is not yet registered. Otherwise the opposing team's possible
                // systems are recomputed for the new defence type. MatchParent and RangEquipe must
                // already be set before this setter runs.
                if (MatchParent.Equipes[RangEquipe] != null) MatchParent.DeterminerLesSystemesPossibles(Match.GetEquipeAutre(this.RangEquipe), this._typeDefense);
            }
        }
        public ArrayList DerniersTirsReussis = new ArrayList();
        public int DernierChangementDefense = 0;
        public int DernierChangementAgressivite = 0;
        public bool FaireUneFauteDirectement
        {
            get { return _FaireUneFauteDirectement; }
            set
            {
                _FaireUneFauteDirectement = value;
                
            }
        }
        /// <summary>
        /// Index of this team in MatchParent.Equipes. It is used by TypeDefense to find the
        /// opposing team.
        /// </summary>
        public byte RangEquipe;
        public bool CouperLesContreAttaques
        {
            get { return _couperLesContreAttaques; }
            set { _couperLesContreAttaques = value; }
        }
        public int PasserToutTerrain = 0;
        public int DernierChangementPossession = 0;
        public int DernierTempsMort = 0;

        public List<Systeme> listeSystemesPossibles;

        /// <summary>
        /// MatchParent is assigned before the coach wrapper is built, and the wrapper receives this
        /// team; InitEnervement runs only once the wrapper exists.
        /// </summary>
        public EquipeMatchJoue(Equipes.Equipe _equipe, LibMETIER.Coachs.Coach _coach, MatchJoue parent)
            : base(_equipe)
        {
            listeSystemesPossibles = new List<Systeme>();
            MatchParent = parent;            
            Coach = new CoachMatchJoue(_coach, this);
            Coach.InitEnervement();
           
        }
        /// <summary>
        /// Replaces Stats with a fresh object and adds in the statistics of each of the first
        /// NbJoueur players whose Stats is not null. If an exception occurs it is logged, and Stats
        /// keeps whatever was summed up to that point.
        /// </summary>
        public override void CalculerStat()
        {
            try
            {
                this.Stats = new StatistiquesEquipe();
                int i = 0;
                while (i < NbJoueur)
                {
                    if (this.Joueurs[i].Stats != null)
                    {
                        AddStat(this.Joueurs[i].Stats);
                    }
                    i += 1;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerStat"));
            }

        }
        /// <summary>
        /// Needs Stats and every player's Stats to be non-null, so CalculerStat runs first; nothing
        /// here catches exceptions. Each player computes its own evaluation before it is added to
        /// the team total. On a win, every player's valeurHommeDuMatch is multiplied by 1.75, so 10
        /// becomes 17.5.
        /// </summary>
        public override void CalculerEvaluation(bool victoire)
        {
            this.Stats.Evaluation = 0;
            for (int i = 0; i < NbJoueur; i++)
            {
                this.Joueurs[i].CalculerEvaluation();
                this.Stats.Evaluation += this.Joueurs[i].Stats.Evaluation;
                if (victoire)
                {
                    this.Joueurs[i].Stats.valeurHommeDuMatch *= 1.75;
                }
            }
        }
        /// <summary>
        /// Moyennej is the mean Moyenne over all NbJoueur players, and Moyenne5 is the mean over
        /// ranks 0 to 4 only. For example, with ratings 60, 70, 80, 90, 100, 50 the results are 75
        /// and 80. Moyenne5 always divides by 5, even if fewer players exist. With NbJoueur at 0,
        /// the double division gives NaN rather than an exception.
        /// </summary>
        public override void CalculerMoyenne()
        {
            try
            {
                int i = 0;
                this.Moyennej = 0;
                this.Moyenne5 = 0;
                while (i < NbJoueur)
                {
                    this.Moyennej += this.Joueurs[i].ObjetJoueur.Moyenne;
                    if (i < 5)
                    {
                        this.Moyenne5 += this.Joueurs[i].ObjetJoueur.Moyenne;
                    }
                    i += 1;
                }
                this.Moyennej /= NbJoueur;
                this.Moyenne5 /= 5;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerMoyenne"));
            }

        }
        /// <summary>
        /// Appends a LastAction built from the shooter's position and the shot type to
        /// DerniersTirsReussis.
        /// </summary>
        public void AjouterTir(int posteDuJoueur, int type)
        {
            LastAction action = new LastAction(posteDuJoueur, type);
            this.DerniersTirsReussis.Add(action);
        }
        /// <summary>
        /// Repairs the defensive matchups after the player with this id changes assignment. Any
        /// on-court teammate who shares the same DefenseurPoste takes over the lowest post from 1
        /// to 5 that none of the five is covering.
        /// </summary>
        public void VerifierDefense(int id_joueur)
        {
            try
            {
                int idJ2 = 0;
                int rang_a_voir = -1;
                // The loop does not stop at the first match, so if an id were duplicated, the last
                // rank found would win.
                for (int i = 0; i < Joueurs.Count; i++)
                {
                    if (this.Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur == id_joueur)
                    {
                        rang_a_voir = i;
                    }
                }
                if (rang_a_voir > -1)
                {
                    int k = 0;
                    while (k <= 4)
                    {
                        // Picks the last rank other than rang_a_voir whose post equals it. If no
                        // rank shares the post, idJ2 stays 0.
                        if ((k != rang_a_voir) && (this.Joueurs[k].DefenseurPoste == this.Joueurs[rang_a_voir].DefenseurPoste))
                        {
                            idJ2 = k;
                        }
                        k += 1;
                    }
                    int total = 0;
                    int total_1 = 0;
                    int total_2 = 0;
                    int total_3 = 0;
                    int total_4 = 0;
                    k = 0;
                    // The total variables are presence flags for posts 1 to 5 among ranks 0 to 4,
                    // not counts.
                    while (k <= 4)
                    {
                        if (this.Joueurs[k].DefenseurPoste == 1)
                        {
                            total = 1;
                        }
                        if (this.Joueurs[k].DefenseurPoste == 2)
                        {
                            total_1 = 1;
                        }
                        if (this.Joueurs[k].DefenseurPoste == 3)
                        {
                            total_2 = 1;
                        }
                        if (this.Joueurs[k].DefenseurPoste == 4)
                        {
                            total_3 = 1;
                        }
                        if (this.Joueurs[k].DefenseurPoste == 5)
                        {
                            total_4 = 1;
                        }
                        k += 1;
                    }
                    int dp_2 = 0;
                    if (total == 0)
                    {
                        dp_2 = 1;
                    }
                    else if (total_1 == 0)
                    {
                        dp_2 = 2;
                    }
                    else if (total_2 == 0)
                    {
                        dp_2 = 3;
                    }
                    else if (total_3 == 0)
                    {
                        dp_2 = 4;
                    }
                    else if (total_4 == 0)
                    {
                        dp_2 = 5;
                    }
                    // Acts only when the looked-up player is on court. Example: posts [1,2,2,4,5]
                    // and the player at rank 1 give idJ2 = 2 and missing post 3, so rank 2 is set
                    // to 3 and the result is [1,2,3,4,5].
                    if (rang_a_voir < 5)
                    {
                        this.Joueurs[idJ2].DefenseurPoste = dp_2;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("VerifierDefense"));
            }
        }

        /// <summary>
        /// Scans the first NbJoueur players and stops at the first id match. It returns -1 when
        /// none matches or when the scan throws before a match.
        /// </summary>
        public int RechercherRangJoueurAPartirDeLId(int idj)
        {
            int joueur = -1;
            try
            { 
                for (int i = 0; i < NbJoueur && joueur == -1; i++)
                {
                    if (this.Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur == idj)
                        joueur = i;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherRangJoueurAPartirDeLId"));
            }
            return joueur;
        }

        /// <summary>
        /// Returns the id at that rank, or 0 if the lookup throws (for example, a rank outside the
        /// list); the exception is logged.
        /// </summary>
        public int RechercherIdJoueurAPartirDuRang(int rang)
        {
            int res = 0;
            try
            {
                res = this.Joueurs[rang].ObjetJoueur.EtatCivil.IdJoueur;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherIdJoueurAPartirDuRang"));
            }

            return res;
        }

        /// <summary>
        /// Checks only ranks 0 to 4 (the players on court). It returns the first rank whose
        /// DefenseurPoste equals the given post, or -1.
        /// </summary>
        public int RechercherRangJoueurQuiDefendSur(int joueur)
        {
            int rang = -1;
            try
            {
                for (int i = 0; i < 5 && rang == -1; i++)
                {
                    if (this.Joueurs[i].DefenseurPoste == joueur)
                        rang = i;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherRangJoueurQuiDefendSur"));
            }
            return rang;
        }
        public void AjouterJoueur(JoueurMatchJoue joueur)
        {
            this.Joueurs.Add(joueur);
        }
        /// <summary>
        /// Uses the team's short name when an ObjetEquipe is attached.
        /// </summary>
        public override string ToString()
        {
            if (ObjetEquipe != null)
                return ObjetEquipe.NomCourtEquipe;
            else
                return base.ToString();
        }
    }
}
