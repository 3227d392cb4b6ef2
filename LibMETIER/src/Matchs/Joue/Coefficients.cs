/*
 * Works out per-team rating multipliers at the start of a two-team match and answers the yes/no
 * questions that steer individual actions. InitialiserLesCoefficients averages each team's first
 * five players and turns the two averages into multipliers, which RetournerLaNoteModifiee then
 * applies to notes, so it must run before any note is modified. The other checks read the live
 * score, quarter, clocks, team stats and the match's random source, and the foul and block checks
 * also scan the per-team history that callers fill through AjouterUneAction. Analysis rows build
 * up through AjouterUneAnalyse until ExporterLAnalyse writes them to a text file. Most methods
 * catch any exception, log it through Monitoring and return their default value, which is false
 * for the checks.
 */
using System;
using System.IO;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Joueurs;
using LibCONSTANTES.Competitions.Clubs;
using LibCONSTANTES.Competitions;
namespace LibMETIER.Matchs.Joue  
{
    /// <summary>
    /// Classe utilitaire contenant différents coefficients utiles lors d'un match
    /// </summary>
    public class Coefficients
    {
        /// <summary>
        /// One action history per team, indexed by team rank 0 or 1. The reverse scans in
        /// UneFauteEstElleInterdite and UnContreEstIlNecessaire read these lists from the end, so
        /// they find the latest matching action only if entries are appended in time order.
        /// </summary>
        public List<CoefficientLastAction>[] DernieresActions { get; set; }
        private MatchJoue _matchParent;

        /// <summary>
        /// Average of Aptitudes.Moyenne over the first five players of each team, indexed by team
        /// rank; filled by CalculerLesMoyennesDesEquipes.
        /// </summary>
        private double[] moyennesEquipes;
        /// <summary>
        /// Per-team multipliers applied by RetournerLaNoteModifiee. The array stays null until
        /// InitialiserLesCoefficients has run.
        /// </summary>
        private double[] coefficientsTricheNotes;

        /// <summary>
        /// Attribute sums built from the players' Attributs during the averaging pass; no other
        /// member shown here reads them.
        /// </summary>
        private JoueurAttributs _attributsMoyens;

        /// <summary>
        /// Analysis rows, kept in the order they were added, waiting for ExporterLAnalyse.
        /// </summary>
        private List<AnalyseResultatMatch> _listeAnalyse;

        /***
         * Constructeur
        ***/
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="mj">Parent du match</param>
        public Coefficients(MatchJoue mj)
        {
            // Only the histories and the analysis list exist after construction; the team averages
            // and multipliers are created later by InitialiserLesCoefficients.
            _matchParent = mj;
            DernieresActions = new List<CoefficientLastAction>[2];
            DernieresActions[0] = new List<CoefficientLastAction>();
            DernieresActions[1] = new List<CoefficientLastAction>();
            _listeAnalyse = new List<AnalyseResultatMatch>();

        }

        /// <summary>
        /// Wraps the values in one AnalyseResultatMatch row and appends it. Nothing limits how many
        /// rows build up before an export.
        /// </summary>
        public void AjouterUneAnalyse(byte rang_equipe, double note, string type_tir, double fatigue, double influence_fatigue, double agressivite, double influence_agressivite, double enervement, double coeff_enervement, bool reussite, byte type_def, double pourcentage_debut, double pourcentage_final, double note_initiale)
        {
            _listeAnalyse.Add(new AnalyseResultatMatch( rang_equipe,  note,  type_tir,  fatigue,  influence_fatigue,  agressivite,  influence_agressivite,  enervement,  coeff_enervement,  reussite,  type_def,  pourcentage_debut,  pourcentage_final,  note_initiale));
        }
        public void ExporterLAnalyse()
        {
            try
            {
                // The name joins day, month, hour, minute and second with no separators, so it is
                // relative to the current working directory and two different moments can produce
                // the same text.
                string nomFichier = "" + DateTime.Now.Day + DateTime.Now.Month + DateTime.Now.Hour + DateTime.Now.Minute + DateTime.Now.Second + ".txt";
                StreamWriter file;
                // File.CreateText creates the file, or truncates it if it already exists, so an
                // existing file with the same name is replaced.
                file = File.CreateText(nomFichier);
                // The header line comes first so every later line lines up with the columns
                // described by AnalyseResultatMatch.GetHeaders.
                file.WriteLine(AnalyseResultatMatch.GetHeaders());
                for (int i = 0; i<_listeAnalyse.Count;i++)
                {
                    file.WriteLine(_listeAnalyse[i].ToString());
                }
                file.Close();
            }
            catch (Exception e)
            {
                // Any I/O error is logged and swallowed, so callers get no signal that the export
                // failed.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ExporterLAnalyse"));
            }
        }

        /// <summary>
        /// Initialiser les différents coefficients calculés en début de match et gardés en mémoire pour la suite
        /// </summary>
        public void InitialiserLesCoefficients()
        {
            try
            {
                // The averages and multipliers are computed once here and kept for the whole
                // match; RetournerLaNoteModifiee depends on this call having run first.
                CalculerLesMoyennesDesEquipes();
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLesCoefficients"));
            }
        }

        /// <summary>
        /// Calculer la moyenne des moyennes des 5 joueurs de chaque équipe
        /// </summary>
        private void CalculerLesMoyennesDesEquipes()
        {
            try
            {
                // Recreating the arrays on every call resets the sums, so calling the method again
                // recomputes from scratch instead of adding onto earlier totals.
                moyennesEquipes = new double[2];
                _attributsMoyens = new JoueurAttributs();
                // The multipliers start at 1.0, which leaves notes unchanged. If an exception
                // stops the method after this line, the logged catch leaves these neutral or
                // partly computed values in place.
                coefficientsTricheNotes = new double[2] { 1.0,1.0 };
                Joueur j = null;

                for (int i = 0; i < 2; i++)
                {
                    // Only roster slots 0 to 4 are read. A team with fewer than five entries, or a
                    // null ObjetJoueur, throws here and is caught below.
                    for (int z = 0; z < 5; z++)
                    {
                        j = _matchParent.Equipes[i].Joueurs[z].ObjetJoueur;

                       
                        // Adds up the five players' overall aptitude averages; the sum is divided
                        // by 5 after the inner loop.
                        moyennesEquipes[i] += j.Aptitudes.Moyenne;


                        // The attribute totals are added field by field into the single
                        // _attributsMoyens object, which is shared by both teams rather than kept
                        // per team.
                        _attributsMoyens.Attribut_2_points+= j.Attributs.Attribut_2_points;
                        _attributsMoyens.Attribut_3_points+= j.Attributs.Attribut_3_points;
                        _attributsMoyens.Attribut_acc+= j.Attributs.Attribut_acc;
                        _attributsMoyens.Attribut_collectif+= j.Attributs.Attribut_collectif;
                        _attributsMoyens.Attribut_contre+= j.Attributs.Attribut_contre;
                        _attributsMoyens.Attribut_creation_shoot+= j.Attributs.Attribut_creation_shoot;
                        _attributsMoyens.Attribut_defense_ext+= j.Attributs.Attribut_defense_ext;
                        _attributsMoyens.Attribut_defense_int+= j.Attributs.Attribut_defense_int;
                        _attributsMoyens.Attribut_detente += j.Attributs.Attribut_detente;
                        _attributsMoyens.Attribut_dribble+= j.Attributs.Attribut_dribble;
                        _attributsMoyens.Attribut_endurance+= j.Attributs.Attribut_endurance;
                        _attributsMoyens.Attribut_experience+= j.Attributs.Attribut_experience;
                        _attributsMoyens.Attribut_explosivite+= j.Attributs.Attribut_explosivite;
                        _attributsMoyens.Attribut_influence+= j.Attributs.Attribut_influence;
                        _attributsMoyens.Attribut_interception+= j.Attributs.Attribut_interception;
                        _attributsMoyens.Attribut_lancer_franc+= j.Attributs.Attribut_lancer_franc;
                        _attributsMoyens.Attribut_passe+= j.Attributs.Attribut_passe;
                        _attributsMoyens.Attribut_penetration+= j.Attributs.Attribut_penetration;
                        _attributsMoyens.Attribut_placement+= j.Attributs.Attribut_placement;
                        _attributsMoyens.Attribut_puissance+= j.Attributs.Attribut_puissance;
                        _attributsMoyens.Attribut_rebond_def+= j.Attributs.Attribut_rebond_def;
                        _attributsMoyens.Attribut_rebond_off+= j.Attributs.Attribut_rebond_off;
                        _attributsMoyens.Attribut_regularite+= j.Attributs.Attribut_regularite;
                        _attributsMoyens.Attribut_sang_froid+= j.Attributs.Attribut_sang_froid;
                        _attributsMoyens.Attribut_tir_interieur+= j.Attributs.Attribut_tir_interieur;
                        _attributsMoyens.Attribut_vitesse+= j.Attributs.Attribut_vitesse;
                    }


                    // The divisions run at the end of each team's pass, on whatever
                    // _attributsMoyens holds at that moment.
                    _attributsMoyens.Attribut_2_points /= 5;
                    _attributsMoyens.Attribut_3_points /= 5;
                    _attributsMoyens.Attribut_acc /= 5;
                    _attributsMoyens.Attribut_collectif /= 5;
                    _attributsMoyens.Attribut_contre /= 5;
                    _attributsMoyens.Attribut_creation_shoot /= 5;
                    _attributsMoyens.Attribut_defense_ext /= 5;
                    _attributsMoyens.Attribut_defense_int /= 5;
                    _attributsMoyens.Attribut_detente /= 5;
                    _attributsMoyens.Attribut_dribble /= 5;
                    _attributsMoyens.Attribut_endurance /= 5;
                    _attributsMoyens.Attribut_experience /= 5;
                    _attributsMoyens.Attribut_explosivite /= 5;
                    _attributsMoyens.Attribut_influence /= 5;
                    _attributsMoyens.Attribut_interception /= 5;
                    _attributsMoyens.Attribut_lancer_franc /= 5;
                    _attributsMoyens.Attribut_passe /= 5;
                    _attributsMoyens.Attribut_penetration /= 5;
                    _attributsMoyens.Attribut_placement /= 5;
                    _attributsMoyens.Attribut_puissance /= 5;
                    _attributsMoyens.Attribut_rebond_def /= 5;
                    _attributsMoyens.Attribut_rebond_off /= 5;
                    _attributsMoyens.Attribut_regularite /= 5;
                    _attributsMoyens.Attribut_sang_froid /= 5;
                    _attributsMoyens.Attribut_tir_interieur /= 5;
                    _attributsMoyens.Attribut_vitesse /= 5;

                    // Turns the team's sum into a mean, for example aptitude averages 12, 13, 11,
                    // 14, 10 give 60 / 5 = 12.
                    moyennesEquipes[i] /= 5;


                }


                /*** Calculer les coefficients de triches ***/
                double reference = 12;
                // The threshold that decides which teams count as strong is 12, raised to 12.5
                // when the home team is listed in NBA_CONSTANTES.IDT_EQUIPES.
                if (NBA_CONSTANTES.IDT_EQUIPES.Contains(_matchParent.ObjetMatch.EquipeHome))
                    reference = 12.5;


                // Team 0 is at or above the reference and team 1 is below it: team 0 keeps 1 and
                // team 1 is scaled so its effective average moves toward team 0's. The four
                // branches here cover every at-or-above/below pairing, so exactly one of them
                // runs.
                if (moyennesEquipes[0] >= reference && moyennesEquipes[1] < reference)
                {
                    coefficientsTricheNotes[0] = 1;
                    // When the gap is wider than 2, team 1 is lifted to team 0 minus 2. With
                    // averages 14 and 11 and reference 12: 12 / 11 ≈ 1.091.
                    if (Math.Abs(moyennesEquipes[0] - moyennesEquipes[1]) > 2.0)
                    {
                        double avantage = (moyennesEquipes[0] - 2.0);
                        coefficientsTricheNotes[1] = avantage / moyennesEquipes[1];
                    }
                    else if (Math.Abs(moyennesEquipes[0] - moyennesEquipes[1]) > 1.1)
                    {
                        // When the gap is between 1.1 and 2, team 1 is lifted to team 0 minus 1.1.
                        // With 13 and 11.5: 11.9 / 11.5 ≈ 1.035.
                        double avantage = (moyennesEquipes[0] - 1.1);
                        coefficientsTricheNotes[1] = avantage / moyennesEquipes[1];
                    }
                    else
                    {
                        // For a gap of 1.1 or less, the target is the reference minus the gap.
                        // With 12.5 and 11.8 at reference 12: (12 − 0.7) / 11.8 ≈ 0.958, which is
                        // below 1.
                        coefficientsTricheNotes[1] = (reference - (moyennesEquipes[0] - moyennesEquipes[1])) / moyennesEquipes[1];
                    }
                }
                else if (moyennesEquipes[1] >= reference && moyennesEquipes[0] < reference)
                {
                    coefficientsTricheNotes[1] = 1;
                    if (Math.Abs(moyennesEquipes[1] - moyennesEquipes[0]) > 2.0)
                    {
                        double avantage = (moyennesEquipes[1] - 2.0);
                        coefficientsTricheNotes[0] = avantage / moyennesEquipes[0];
                    }
                    else if (Math.Abs(moyennesEquipes[1] - moyennesEquipes[0]) > 1.1)
                    {
                        double avantage = (moyennesEquipes[1] - 1.1);
                        coefficientsTricheNotes[0] = avantage / moyennesEquipes[0];
                    }
                    else
                    {
                        coefficientsTricheNotes[0] = (reference - (moyennesEquipes[1] - moyennesEquipes[0])) / moyennesEquipes[0];
                    }
                }
                else if (moyennesEquipes[0] >= reference && moyennesEquipes[1] >= reference)
                {
                    if (moyennesEquipes[0] > moyennesEquipes[1])
                    {
                        if (Math.Abs(moyennesEquipes[0] - moyennesEquipes[1]) > 2.0)
                        {
                            double avantage = (moyennesEquipes[0] - 2.0);
                            coefficientsTricheNotes[1] = avantage / moyennesEquipes[1];
                            coefficientsTricheNotes[0] = 1;
                        }
                        else if (Math.Abs(moyennesEquipes[0] - moyennesEquipes[1]) > 1.1)
                        {
                            double avantage = (moyennesEquipes[0] - 1.1);
                            coefficientsTricheNotes[1] = avantage / moyennesEquipes[1];
                            coefficientsTricheNotes[0] = 1;
                        }
                        else
                        {
                            coefficientsTricheNotes[0] = 1;
                            coefficientsTricheNotes[1] = 1;
                        }
                    }
                    else
                    {
                        if (Math.Abs(moyennesEquipes[1] - moyennesEquipes[0]) > 2.0)
                        {
                            double avantage = (moyennesEquipes[1] - 2.0);
                            coefficientsTricheNotes[0] = avantage / moyennesEquipes[0];
                            coefficientsTricheNotes[1] = 1;
                        }
                        else if (Math.Abs(moyennesEquipes[1] - moyennesEquipes[0]) > 1.1)
                        {
                            double avantage = (moyennesEquipes[1] - 1.1);
                            coefficientsTricheNotes[0] = avantage / moyennesEquipes[0];
                            coefficientsTricheNotes[1] = 1;
                        }
                        else
                        {
                            coefficientsTricheNotes[1] = 1;
                            coefficientsTricheNotes[0] = 1;
                        }
                    }
                }
                else if (moyennesEquipes[0] < reference && moyennesEquipes[1] < reference)
                {
                    if (moyennesEquipes[0] > moyennesEquipes[1])
                    {
                        if (Math.Abs(moyennesEquipes[0] - moyennesEquipes[1]) > 1.0)
                        {
                            // With averages 10 and 8 at reference 12, the gap of 2 is more than 1:
                            // team 1 gets 11 / 8 = 1.375 and team 0 gets 12 / 10 = 1.2.
                            double avantage = (reference-1);
                            coefficientsTricheNotes[1] = avantage / moyennesEquipes[1];
                            coefficientsTricheNotes[0] = reference / moyennesEquipes[0];
                        }
                        else
                        {
                            // With averages 10 and 9.5 at reference 12: team 0 gets 1.2 and team 1
                            // gets (12 − 0.5) / 9.5 ≈ 1.211.
                            coefficientsTricheNotes[0] = reference / moyennesEquipes[0];
                            coefficientsTricheNotes[1] = (reference - (moyennesEquipes[0] - moyennesEquipes[1])) / moyennesEquipes[1];
                        }
                    }
                    else
                    {
                        if (Math.Abs(moyennesEquipes[1] - moyennesEquipes[0]) > 1.0)
                        {
                            double avantage = (reference - 1);
                            coefficientsTricheNotes[0] = avantage / moyennesEquipes[0];
                            coefficientsTricheNotes[1] = reference / moyennesEquipes[1];
                        }
                        else
                        {
                            coefficientsTricheNotes[0] = (reference - (moyennesEquipes[1] - moyennesEquipes[0])) / moyennesEquipes[0];
                            coefficientsTricheNotes[1] = reference / moyennesEquipes[1];
                        }
                    }
                }

                // Team 0's multiplier is always raised after the branches above: by 4% when
                // Next(0, 4) returns 1 (one chance in four), otherwise by 2%. For example, a
                // neutral 1.0 becomes 1.04 or 1.02.
                if (_matchParent.Aleatoire.Next(0, 4) == 1)
                {
                    coefficientsTricheNotes[0] *= 1.04;
                }
                else
                {
                    coefficientsTricheNotes[0] *= 1.02;
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CalculerLesMoyennesDesEquipes"));
            }
        }

        /// <summary>
        /// Savoir si une blessure est interdite pour l'équipe
        /// </summary>
        /// <param name="rangEquipeDuJoueurConcerne">Rang de l'équipe de la personne concernée</param>
        /// <returns>TRUE ou FALSE</returns>
        public bool UneBlessureEstElleInterdite(byte rangEquipeDuJoueurConcerne)
        {
           
            // Counts the team's players whose Blesse value is non-zero, across the first NbJoueur
            // roster slots.
            int nombreJoueurBless = 0;
            for (int i = 0; i < _matchParent.Equipes[rangEquipeDuJoueurConcerne].NbJoueur; i++)
            {
                if (_matchParent.Equipes[rangEquipeDuJoueurConcerne].Joueurs[i].Blesse != 0)
                    nombreJoueurBless++;
            }
            // Another injury is refused once two or more players of that team are already injured.
            // The method has no try/catch, so an invalid team rank throws to the caller.
            return (nombreJoueurBless >= 2);
        }

        /// <summary>
        /// Retourner la note modifié par un coefficient de triche
        /// </summary>
        /// <param name="rang_equipe">Rang de l'équipe</param>
        /// <param name="note">Note initiale</param>
        /// <returns>Note potentiellement modifiée</returns>
        public double RetournerLaNoteModifiee(int rang_equipe,double note)
        {
            // Plain scaling, for example a note of 10 with multiplier 1.091 gives 10.91. The
            // method throws if InitialiserLesCoefficients has not filled the array yet.
            return coefficientsTricheNotes[rang_equipe] * note;
        }

        /// <summary>
        /// Ajouter une action pour connaître la dernière action de fond du panier de telle équipe
        /// </summary>
        /// <param name="rangEquipe">Rang de l'équipe</param>
        /// <param name="tempsEcoule">Temps écoulé depuis le début du match</param>
        /// <param name="_typeAction">Type de l'action lancée</param>
        public void AjouterUneAction(int rangEquipe,int tempsEcoule, CoefficientLastActionType _typeAction)
        {
            try
            {

                // Appends to the team's history without any check on ordering or duplicates. A
                // rank other than 0 or 1 throws IndexOutOfRange, which is logged and the action is
                // dropped.
                DernieresActions[rangEquipe].Add(new CoefficientLastAction(tempsEcoule, _typeAction));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUneAction"));
            }
        }
        /// <summary>
        /// Savoir si un tir reussi est nécessaire pour compenser
        /// </summary>
        /// <param name="req">Requete de faute</param>
        /// <returns>TRUE ou FALSE</returns>
        public bool UnTirReussiEstIlNecessaire(ReqFaitTonBoulotJoueur req)
        {
            bool _necessaire = false;
            try
            {
                // First rule: a team whose 2-point percentage is 30 or less after the first
                // quarter gets a forced make on a coin flip (Next(0, 2) == 1).
                double _pourcentageTir = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats._Pourcentage2pts;

                if (_pourcentageTir <= 30 && req.Parent.Score.QuartTempsActuel > 1 && _matchParent.Aleatoire.Next(0,2) == 1)
                {
                    _necessaire = true;
                }
                else
                {
                    // Positive when the concerned team leads and negative when it trails, for
                    // example 40 to 58 gives −18.
                    int _diffPoint = req.Parent.Score.GetPoints(req.RangEquipeDuJoueurConcerne) - req.Parent.Score.GetPoints(Match.GetEquipeAutre(req.RangEquipeDuJoueurConcerne));


                    // The deficit needed to force a make grows by quarter: more than 14, 20, 25
                    // and 30 points. Each threshold also needs a coin flip. Because &&
                    // short-circuits, the random source is drawn only when the quarter and the
                    // deficit both match.
                    if (req.Parent.Score.QuartTempsActuel == 1 && _diffPoint < -14 && _matchParent.Aleatoire.Next(0, 2) == 1)
                        _necessaire = true;
                    else if (req.Parent.Score.QuartTempsActuel == 2 && _diffPoint < -20 && _matchParent.Aleatoire.Next(0, 2) == 1)
                        _necessaire = true;
                    else if (req.Parent.Score.QuartTempsActuel == 3 && _diffPoint < -25 && _matchParent.Aleatoire.Next(0, 2) == 1)
                        _necessaire = true;
                    else if (req.Parent.Score.QuartTempsActuel == 4 && _diffPoint < -30 && _matchParent.Aleatoire.Next(0, 2) == 1)
                        _necessaire = true;

                    // When neither rule applied, a pace check compares the team's points with a
                    // per-quarter target.
                    if (!_necessaire)
                    {
                        int __diffPointAvecRef = 0;

                        

                        // For the NBA competition the targets are 15, 35, 55 and 75 points for
                        // quarters 1 to 4. Any other quarter leaves ptsRef at 0 and skips the
                        // check.
                        if (_matchParent.ObjetMatch.IdCompetition == Competitions_CONSTANTES.ID_NBA)
                        {
                            int ptsRef = 0;
                            switch (_matchParent.Score.QuartTempsActuel)
                            {
                              
                                case 1:
                                    ptsRef = 15;
                                    break;
                                case 2:
                                    ptsRef = 35;
                                    break;
                                case 3:
                                    ptsRef = 55;
                                    break;
                                case 4:
                                    ptsRef = 75;
                                    break;
                            }

                            if (ptsRef > 0)
                            {
                                int pts = req.Parent.Score.GetPoints(req.RangEquipeDuJoueurConcerne);

                                // The check applies only while QuartTempsTime is below
                                // QuartTempsDureeMax multiplied by 60000.
                                if (req.Parent.Score.QuartTempsTime < req.Parent.Score.QuartTempsDureeMax * 60 * 1000)
                                {
                                    // A team behind the target gets a make with one chance in
                                    // three; for example, 30 points in quarter 2 against 35
                                    // qualifies.
                                    if (pts < ptsRef && req.Parent.Aleatoire.Next(0, 3) == 1)
                                        _necessaire = true;
                                }
                               
                            }
                        }
                        else
                        {
                            // For other competitions the first quarter has no target, and quarters
                            // 2 to 4 use 20, 35 and 50 points.
                            int ptsRef = 0;
                            switch (_matchParent.Score.QuartTempsActuel)
                            {
                               
                                case 2:
                                    ptsRef = 20;
                                    break;
                                case 3:
                                    ptsRef = 35;
                                    break;
                                case 4:
                                    ptsRef = 50;
                                    break;
                            }
                            if (ptsRef > 0)
                            {
                                // __diffPointAvecRef is still 0 at this point, so the target is
                                // unchanged.
                                ptsRef = ptsRef + __diffPointAvecRef;
                                int pts = req.Parent.Score.GetPoints(req.RangEquipeDuJoueurConcerne);

                                // Unlike the NBA path, the window here is a fixed 70000 units of
                                // QuartTempsTime from the start of the quarter.
                                if (req.Parent.Score.QuartTempsTime < 70000)
                                {
                                    if (pts < ptsRef && req.Parent.Aleatoire.Next(0, 3) == 1)
                                        _necessaire = true;
                                }
                            }
                        }
                        
                         
                    }
                }

                // A forced make can still be cancelled by the shooter's fatigue value. Below 20 it
                // is always cancelled, below 40 cancelled on a coin flip, and below 55 cancelled
                // with one chance in three.
                if (_necessaire)
                {
                    if (req.JoueurConcerne.Fatigue < 20) _necessaire = false;
                    else if (req.JoueurConcerne.Fatigue < 40 && req.Parent.Aleatoire.Next(0, 2) == 1) _necessaire = false;
                    else if (req.JoueurConcerne.Fatigue < 55 && req.Parent.Aleatoire.Next(0, 3) == 1) _necessaire = false;

                    if (_necessaire)
                    {
                        // The same damping is applied on Moral if the make survived: below 10 it
                        // is always cancelled, below 30 on a coin flip, and below 45 with one
                        // chance in four.
                        if (req.JoueurConcerne.Moral < 10) _necessaire = false;
                        else if (req.JoueurConcerne.Moral < 30 && req.Parent.Aleatoire.Next(0, 2) == 1) _necessaire = false;
                        else if (req.JoueurConcerne.Moral < 45 && req.Parent.Aleatoire.Next(0, 4) == 1) _necessaire = false;
                    }
                    
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UnTirReussiEstIlNecessaire"));
            }

            // If any step threw, the logged catch leaves whatever value _necessaire held at that
            // moment.
            return _necessaire;
        }

        /// <summary>
        /// Savoir si un tir raté est nécessaire pour compenser
        /// </summary>
        /// <param name="req">Requete de faute</param>
        /// <returns>TRUE ou FALSE</returns>
        public bool UnTirRateEstIlNecessaire(ReqFaitTonBoulotJoueur req)
        {
            bool _necessaire = false;
            try
            {
                double _pourcentageTir = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats._Pourcentage2pts;

                // A forced miss needs a 2-point percentage above 70, a quarter after the first,
                // and a coin flip.
                if (_pourcentageTir > 70 && req.Parent.Score.QuartTempsActuel > 1 && req.Parent.Aleatoire.Next(0, 2) == 1)
                {
                    // The miss then happens only if the shooter is not in top form, meaning Moral
                    // under 90 or Fatigue under 50; a player at 90+ Moral and 50+ Fatigue escapes
                    // it.
                    if (req.JoueurConcerne.Moral < 90 || req.JoueurConcerne.Fatigue < 50)
                        _necessaire = true;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UnTirRateEstIlNecessaire"));
            }

            return _necessaire;
        }
        /// <summary>
        /// Savoir si il est nécessaire d'avoir un lancer franc réussi (équipe qui vise les lancers en fin de match)
        /// </summary>
        /// <param name="_parent">Parent du match</param>
        /// <param name="rang_equipe_tireur">Equipe qui doit tenter le lancer franc</param>
        /// <returns>TRUE ou FALSE</returns>
        public bool UnLfReussiEstIlNecessaire(MatchJoue _parent,int rang_equipe_tireur)
        {
            bool _necessaire = false;
            try
            {
                double _pourcentage = _parent.Equipes[rang_equipe_tireur].Stats._PourcentageLf;

                // No random draw here: 50% or less from the line on more than 9 attempts always
                // forces a make. For example, 5 made out of 10 qualifies, but 4 out of 9 does not.
                if (_pourcentage <= 50 && _parent.Equipes[rang_equipe_tireur].Stats.LfTentes > 9) 
                {
                    _necessaire = true;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UnLfReussiEstIlNecessaire"));
            }

            return _necessaire;
        }

        /// <summary>
        /// Savoir si il est nécessaire d'avoir un lancer fanc raté (équipe qui excelle dans la réussite)
        /// </summary>
        /// <param name="_parent">Parent du match</param>
        /// <param name="rang_equipe_tireur">Equipe qui doit tenter le lancer franc</param>
        /// <returns>TRUE OU FALSE</returns>
        public bool UnLfRateEstIlNecessaire(MatchJoue _parent, int rang_equipe_tireur)
        {
            bool _necessaire = false;
            try
            {
                double _pourcentage = _parent.Equipes[rang_equipe_tireur].Stats._PourcentageLf;

                // A forced free-throw miss needs above 95% on more than 15 attempts, plus a coin
                // flip drawn from _matchParent rather than from the _parent argument.
                if (_pourcentage > 95 && _parent.Equipes[rang_equipe_tireur].Stats.LfTentes > 15 && _matchParent.Aleatoire.Next(0,2) == 1)
                {
                    _necessaire = true;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UnLfRateEstIlNecessaire"));
            }

            return _necessaire;
        }

        /// <summary>
        /// Savoir si une faute est nécessaire pour compenser
        /// </summary>
        /// <param name="req">Requete de faute</param>
        /// <returns>TRUE ou FALSE</returns>
        public bool UneFauteEstElleNecessaire(ReqFaitTonBoulotJoueur req)
        {
            bool _necessaire = false;
            try
            {
                int _modifFault = 0;
                // With a foul limit of 6, every threshold below is raised by one.
                if (req.Parent.Score.FauteMax == 6) _modifFault = 1;

                // Early in the quarter a team with few fouls is pushed to foul. With FauteMax 5:
                // under 120000 with 0 or 1 fouls returns true. Between 120000 and 240000 only 0
                // fouls returns true. Past 240000 it never does.
                if (req.Parent.Score.QuartTempsTime < 120000 && req.Parent.Score.GetFautes(req.RangEquipeDuJoueurConcerne) < (2+ _modifFault))
                    _necessaire = true;
                else if (req.Parent.Score.QuartTempsTime < 240000 && req.Parent.Score.GetFautes(req.RangEquipeDuJoueurConcerne) < (1+ _modifFault))
                    _necessaire = true;

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UneFauteEstElleNecessaire"));
            }

            return _necessaire;
        }

        /// <summary>
        /// Savoir si une faute est interdite pour compenser
        /// </summary>
        /// <param name="req">Requete de faute</param>
        /// <returns>TRUE ou FALSE</returns>
        public bool UneFauteEstElleInterdite(ReqFaitTonBoulotJoueur req)
        {
            bool _interdite = false;
            try
            {
                int _modifFault = 0;
                if (req.Parent.Score.FauteMax == 6) _modifFault = 1;

                // Fouls are refused above a per-quarter count of 7, 7, 8 and 9, each plus the
                // FauteMax adjustment. A quarter outside 1 to 4 skips straight to the history
                // check.
                if (req.Parent.Score.QuartTempsActuel == 1 && req.Parent.Score.GetFautes(req.RangEquipeDuJoueurConcerne) > (7 + _modifFault))
                    _interdite = true;
                else if (req.Parent.Score.QuartTempsActuel == 2 && req.Parent.Score.GetFautes(req.RangEquipeDuJoueurConcerne) > (7 + _modifFault))
                    _interdite = true;
                else if (req.Parent.Score.QuartTempsActuel == 3 && req.Parent.Score.GetFautes(req.RangEquipeDuJoueurConcerne) > (8 + _modifFault))
                    _interdite = true;
                else if (req.Parent.Score.QuartTempsActuel == 4 && req.Parent.Score.GetFautes(req.RangEquipeDuJoueurConcerne) > (9 + _modifFault))
                    _interdite = true;
                else
                {
                    //Je vérifie qu'on a pas fait trop de faute d'affilée
                    int tempsDerniereFocus = 0;
                    // Walks the history backwards and stops at the first FAUTE whose elapsed time
                    // is non-zero. A foul recorded at time 0 therefore does not stop the scan and
                    // counts as no foul.
                    for (int i = DernieresActions[req.RangEquipeDuJoueurConcerne].Count - 1; i >= 0 && tempsDerniereFocus == 0; i--)
                    {
                        if (DernieresActions[req.RangEquipeDuJoueurConcerne][i].Type == CoefficientLastActionType.FAUTE)
                            tempsDerniereFocus = DernieresActions[req.RangEquipeDuJoueurConcerne][i].TempsEcoule;
                       
                    }

                    // Within 25000 of the last foul a new one is always refused, and within 40000
                    // it is refused on a coin flip. If no foul was found, tempsDerniereFocus stays
                    // 0 and nothing is refused.
                    if (tempsDerniereFocus > 0 && req.Parent.Score.TempsEcoule - tempsDerniereFocus < 25000)
                    {
                        _interdite = true;
                    }else if (tempsDerniereFocus > 0 && req.Parent.Score.TempsEcoule - tempsDerniereFocus < 40000 && req.Parent.Aleatoire.Next(0,2) == 1)
                    {
                        _interdite = true;
                    }
                }

                if (_interdite)
                {
                   // A player with Fatigue below 15 overrides any refusal above.
                   if (req.JoueurConcerne.Fatigue < 15) _interdite = false;
                   
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UneFauteEstElleInterdite"));
            }

            return _interdite;
        }

        /// <summary>
        /// Savoir si une interception est nécessaire
        /// </summary>
        /// <param name="req">Requete de faute</param>
        /// <returns>TRUE ou FALSE</returns>
        public bool UneInterceptionEstElleNecessaire(ReqFaitTonBoulotJoueur req)
        {
            bool _necessaire = false;
            try
            {
                // The interception thresholds per quarter are more than 2, 4, 6 and 8
                // interceptions on the team's Stats.
                if (req.Parent.Score.QuartTempsActuel == 1 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 2)
                    _necessaire = false;
                else if (req.Parent.Score.QuartTempsActuel == 2 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 4)
                    _necessaire = false;
                else if (req.Parent.Score.QuartTempsActuel == 3 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 6)
                    _necessaire = false;
                else if (req.Parent.Score.QuartTempsActuel == 4 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 8)
                    _necessaire = false;

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UneInterceptionEstElleNecessaire"));
            }

            return _necessaire;
        }

        /// <summary>
        /// Savoir si une intercetion est interdite
        /// </summary>
        /// <param name="req">Requete de faute</param>
        /// <returns>TRUE ou FALSE</returns>
        public bool UneInterceptionEstElleInterdite(ReqFaitTonBoulotJoueur req)
        {
            bool _interdite = false;
            try
            {
                // Interceptions are refused above 5, 10, 15 and 20 for quarters 1 to 4. Any other
                // quarter value leaves the result false.
                if (req.Parent.Score.QuartTempsActuel == 1 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 5)
                    _interdite = true;
                else if (req.Parent.Score.QuartTempsActuel == 2 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 10)
                    _interdite = true;
                else if (req.Parent.Score.QuartTempsActuel == 3 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 15)
                    _interdite = true;
                else if (req.Parent.Score.QuartTempsActuel == 4 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Interceptions > 20)
                    _interdite = true;
 
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UneInterceptionEstElleInterdite"));
            }

            return _interdite;
        }

        /// <summary>
        /// Savoir si un contre est nécessaire
        /// </summary>
        /// <param name="req">Requete de faute</param>
        /// <returns>TRUE ou FALSE</returns>
        public bool UnContreEstIlNecessaire(ReqFaitTonBoulotJoueur req)
        {
            bool _necessaire = false;
            try
            {
                // The block thresholds per quarter are more than 2, 3, 4 and 4; past them the
                // method returns false without reading the history.
                if (req.Parent.Score.QuartTempsActuel == 1 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 2)
                    _necessaire = false;
                else if (req.Parent.Score.QuartTempsActuel == 2 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 3)
                    _necessaire = false;
                else if (req.Parent.Score.QuartTempsActuel == 3 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 4)
                    _necessaire = false;
                else if (req.Parent.Score.QuartTempsActuel == 4 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 4)
                    _necessaire = false;
                else
                {
                   //Je vérifie qu'on a pas fait trop de contres d'affilée
                    int tempsDerniereFocus = 0;
                    // Scans the history backwards for the latest CONTRE, stopping at the first one
                    // with a non-zero time.
                    for (int i = DernieresActions[req.RangEquipeDuJoueurConcerne].Count-1; i >= 0 && i < DernieresActions[req.RangEquipeDuJoueurConcerne].Count && tempsDerniereFocus == 0; i--)
                    {
                        if (DernieresActions[req.RangEquipeDuJoueurConcerne][i].Type == CoefficientLastActionType.CONTRE)
                            tempsDerniereFocus = DernieresActions[req.RangEquipeDuJoueurConcerne][i].TempsEcoule;
                       
                    }

                    // A block is forced only when more than 350000 has passed since the last
                    // recorded block, or since time 0 when none was found, and only when Next(0,
                    // 20) returns 15, which is one chance in twenty.
                    if (tempsDerniereFocus >= 0 &&  req.Parent.Score.TempsEcoule - tempsDerniereFocus > 350000 && req.Parent.Aleatoire.Next(0,20) == 15)
                    {
                        _necessaire = true;
                    }
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UnContreEstIlNecessaire"));
            }

            return _necessaire;
        }

        /// <summary>
        /// Savoir si un contre est interdit
        /// </summary>
        /// <param name="req">Requete de faute</param>
        /// <returns>TRUE ou FALSE</returns>
        public bool UnContreEstIlInterdit(ReqFaitTonBoulotJoueur req)
        {
            bool _interdite = false;
            try
            {
                // Blocks are refused above 3, 5, 7 and 9 for quarters 1 to 4, with no random draw.
                if (req.Parent.Score.QuartTempsActuel == 1 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 3)
                    _interdite = true;
                else if (req.Parent.Score.QuartTempsActuel == 2 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 5)
                    _interdite = true;
                else if (req.Parent.Score.QuartTempsActuel == 3 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 7)
                    _interdite = true;
                else if (req.Parent.Score.QuartTempsActuel == 4 && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Stats.Contres > 9)
                    _interdite = true;

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UnContreEstIlInterdit"));
            }

            return _interdite;
        }


        /// <summary>
        /// Refuses a three-point attempt once the team's attempts pass a per-quarter total of 10,
        /// 17, 26 and 35. The refusal then has one chance in three, except in quarter 3 where it is
        /// a coin flip. Any other quarter value falls through the switch and returns false. The
        /// method has no try/catch, so an invalid team rank throws to the caller.
        /// </summary>
        public bool UnTroisPointsEstIlInterdit(byte rang_equipe)
        {
            bool _interdit = false;
            switch (_matchParent.Score.QuartTempsActuel)
            {
                case 1:
                    // The random draw happens only once the attempt count is exceeded, because &&
                    // short-circuits, so below the threshold the match's random sequence is not
                    // advanced.
                    _interdit = (_matchParent.Equipes[rang_equipe].Stats.TroisPtsTente > 10 && _matchParent.Aleatoire.Next(0, 3) == 1);
                    break;
                case 2:
                    _interdit = (_matchParent.Equipes[rang_equipe].Stats.TroisPtsTente > 17 && _matchParent.Aleatoire.Next(0, 3) == 1);
                    break;
                case 3:
                    _interdit = (_matchParent.Equipes[rang_equipe].Stats.TroisPtsTente > 26 && _matchParent.Aleatoire.Next(0, 2) == 1);
                    break;
                case 4:
                    _interdit = (_matchParent.Equipes[rang_equipe].Stats.TroisPtsTente > 35 && _matchParent.Aleatoire.Next(0, 3) == 1);
                    break;
            }
            return _interdit;
        }



        /// <summary>
        /// Savoir si il est nécessaire de faire une longue possession pour l'équipe ciblée
        /// </summary>
        /// <param name="rang_equipe">Rang de l'équipe</param>
        /// <returns>True ou False</returns>
        public bool UnePossessionLongueEstElleNecessaire(byte rang_equipe)
        {
            bool _longuePossession = false;

            try
            {
                // The long-possession limit starts from the match-wide TirsMaximum and is scaled
                // to how far the match has gone.
                double _possLongueLimite = _matchParent.Score.InfosSurLesTirs.TirsMaximum;
                int _possActuelle = _matchParent.Equipes[rang_equipe].Stats.TirsTentes;

                // With 4 quarters: quarter 1 uses a quarter of the limit, quarter 2 half, and
                // quarter 3 three quarters. Integer division decides which quarter matches, so
                // with 4 quarters the last quarter matches none of these.
                if (_matchParent.Score.QuartTempsActuel == _matchParent.Score.NombreDeQuartsTemps / 4)
                {
                    _possLongueLimite = _possLongueLimite / 4.0;
                }
                else if (_matchParent.Score.QuartTempsActuel == _matchParent.Score.NombreDeQuartsTemps / 2)
                {
                    _possLongueLimite = _possLongueLimite / 2.0;
                }
                else if (_matchParent.Score.QuartTempsActuel == _matchParent.Score.NombreDeQuartsTemps * 3 / 4)
                {
                    _possLongueLimite = _possLongueLimite * 3.0 / 4.0;
                }
                else
                {
                    // A limit of 0 means no decision, so the method returns false for quarters
                    // that match none of the ratios.
                    _possLongueLimite = 0;
                }


                if (_possLongueLimite > 0)
                {
                    // Two windows apply inside the quarter. Before QuartTempsDureeMax × 15000, the
                    // team must exceed the scaled limit. From QuartTempsDureeMax × 30000 onward,
                    // half of it is enough. Between the two, nothing is forced. For example,
                    // TirsMaximum 80 in quarter 2 gives 40 early and 20 late.
                    if (_matchParent.Score.QuartTempsTime < _matchParent.Score.QuartTempsDureeMax * 15000)
                    {
                        if (_possActuelle > _possLongueLimite)
                            _longuePossession = true;
                    }
                    else if (_matchParent.Score.QuartTempsTime >= _matchParent.Score.QuartTempsDureeMax * 30000)
                    {
                        _possLongueLimite = _possLongueLimite / 2.0;
                        if (_possActuelle > _possLongueLimite)
                            _longuePossession = true;
                    }

                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UnePossessionLongueEstElleNecessaire"));
            }

            return _longuePossession;
        }

        /// <summary>
        /// Savoir si il est nécessaire de faire une courte possession pour l'équipe ciblée
        /// </summary>
        /// <param name="rang_equipe">Rang de l'équipe</param>
        /// <returns>True ou False</returns>
        public bool UnePossessionCourteEstElleNecessaire(byte rang_equipe)
        {
            bool _courtePossession = false;

            try
            {
                // Mirror of the long-possession check, built on TirsMinimum and true when the team
                // has attempted fewer shots than the scaled limit.
                double _possCourteLimite = _matchParent.Score.InfosSurLesTirs.TirsMinimum;
                int _possActuelle = _matchParent.Equipes[rang_equipe].Stats.TirsTentes;

                if (_matchParent.Score.QuartTempsActuel == _matchParent.Score.NombreDeQuartsTemps / 4)
                {
                    _possCourteLimite = _possCourteLimite / 4.0;
                }
                else if (_matchParent.Score.QuartTempsActuel == _matchParent.Score.NombreDeQuartsTemps / 2)
                {
                    _possCourteLimite = _possCourteLimite / 2.0;
                }
                else if (_matchParent.Score.QuartTempsActuel == _matchParent.Score.NombreDeQuartsTemps * 3 / 4)
                {
                    _possCourteLimite = _possCourteLimite * 3.0 / 4.0;
                }
                else
                {
                    _possCourteLimite = 0;
                }

              

                if (_possCourteLimite > 0)
                {
                    // Early window: before QuartTempsDureeMax × 15000 the team must be under the
                    // full scaled limit. For example, TirsMinimum 60 in quarter 2 gives 30, so 25
                    // attempts forces a short possession.
                    if (_matchParent.Score.QuartTempsTime < _matchParent.Score.QuartTempsDureeMax * 15000)
                    {
                        if (_possActuelle < _possCourteLimite)
                            _courtePossession = true;
                    }
                    else if (_matchParent.Score.QuartTempsTime < _matchParent.Score.QuartTempsDureeMax * 30000)
                    {
                        // Here the second window is the middle span, from 15000 up to 30000 times
                        // QuartTempsDureeMax, with the limit halved. This differs from the
                        // long-possession check, whose second window starts at 30000 times
                        // QuartTempsDureeMax. From there on, nothing is forced.
                        _possCourteLimite = _possCourteLimite / 2.0;
                        if (_possActuelle < _possCourteLimite)
                            _courtePossession = true;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("UnePossessionCourteEstElleNecessaire"));
            }

            return _courtePossession;
        }
    }
}
