/*
 * Shared base for a match. It holds the CalendrierMatch entry, the competition, the team rank the
 * user controls, the home team and a running list of per-quarter scores. Static helpers pick the
 * other team of a pair and test whether a point lies in the attacking half for the side the score
 * reports. Other helpers mirror court coordinates, either through the court centre or across the
 * width only. ParametresThreadSimulations packs one CalendrierMatch into a single object.
 */
using System;
using System.Collections.Generic;

using LibMETIER.Calendrier;
using LibMETIER.Competitions;

using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Helper;
using LibTRANSVERSE.Classes;

using LibMETIER.Matchs.Reqs;
using LibMETIER.Joueurs;

using LibMETIER.Matchs.ActionsPrecedentes;

namespace LibMETIER.Matchs
{
    public abstract class Match
    {
       #region Attributs

       private CalendrierMatch _objetMatch;
       private Competition _competition;
       /// <summary>
       /// Rank of the user-controlled team. It defaults to 0, so team 0 counts as the user's and
       /// team 1 as AI until this is set.
       /// </summary>
       private byte _userId = 0;
       /// <summary>
       /// Appended to in call order by AjouterScoreDuQuartTemps. Nothing checks for repeated or
       /// missing quarter indexes.
       /// </summary>
       protected List<ScoreQT> _scoresQT;

       /// <summary>
       /// Stays -1 until EquipeQuiJoueADomicile is assigned.
       /// </summary>
       protected int equipe_qui_joue_a_domicile = -1;

       #endregion

       #region Constructeur
       public Match(CalendrierMatch cm)
       {
           this._scoresQT = new List<ScoreQT>();
           this._objetMatch = cm;
       }

       #endregion

       #region Methodes Utilitaires

       /// <summary>
       /// Maps 0 to 1 and every other value to 0, so 1 gives 0, but an out-of-range 5 also gives 0.
       /// </summary>
       public static byte GetEquipeAutre(byte rang_equipe)
       {
           byte equipeAutre = 0;
           if (rang_equipe == 0) equipeAutre = 1;

           return equipeAutre;
       }

       /// <summary>
       /// True for every rank other than UserId.
       /// </summary>
       public bool IsEquipeIA(byte rang_equipe)
       {
           return rang_equipe != this._userId;
       }

       public void AjouterScoreDuQuartTemps(int index_qt, int score_home, int score_away)
       {
           this._scoresQT.Add(new ScoreQT(index_qt, score_home, score_away));
       }

       #endregion

       #region MIS A 1/2 TERRAIN OFFENSIF
       /// <summary>
       /// These method are for players who want to dribble / move alone at AI level
       /// ATTENTION ne prend pas en compte la dimension affichage
       /// </summary>
       public static bool IsPositionDansDemiTerrainOffensif(ReqFaitTonBoulotJoueur req, int rang_equipe_attaquante, Position _posDeReference, double decaler=0)
       {
           // When an exception occurs, it is logged and the method returns false.
           bool isPositionDansDemiTerrainOffensif = false;
           try
           {
              // Attacking right: the half starts past the half-width line. Subtracting decaler
              // makes the point qualify only when it is more than decaler beyond that line. With
              // decaler 1, X must exceed half-width + 1.
              if (req.Parent.Score.IsDroite)
              {
                  if (_posDeReference.X - decaler > Terrain_CONSTANTES.DimensionDemiTerrainLargeur)
                  { isPositionDansDemiTerrainOffensif = true;}
                  else
                  { isPositionDansDemiTerrainOffensif = false; }
           
              }
              else
              {
                  // Attacking left: X must be at most half-width − decaler, so a positive decaler
                  // again pushes the boundary deeper into the attacking half. The midline itself
                  // counts here, while on the right side it does not.
                  if (_posDeReference.X + decaler <= Terrain_CONSTANTES.DimensionDemiTerrainLargeur)
                  { isPositionDansDemiTerrainOffensif = true; }
                  else
                  { isPositionDansDemiTerrainOffensif = false; }
              }
           }
           catch (Exception _e)
           {
              Monitoring.Exception(_e, "Match > " + MethodInfoHelper.GetCurrentMethod("IsPositionDansDemiTerrainOffensif"));
           }
           return isPositionDansDemiTerrainOffensif;
        }


       

        /// <summary>
        /// Mirrors a point through the court centre: X becomes width − X and Y becomes height − Y.
        /// On a court of width W, X = 3 maps to W − 3. Both branches compute the same formula.
        /// </summary>
        public static Position InverserCoordonnees(Position _position, bool balle = false)
        {
          int decalage = -1;
          double plus = 0;
          if(balle)
          {
             plus = 0;
          }
          double sommeLargeur = Terrain_CONSTANTES.DimensionTerrainLargeur - plus;
          double sommeHauteur = Terrain_CONSTANTES.DimensionTerrainHauteur - plus;

          double u = 0; double v = 0;

          if(balle)
          {
             u = sommeLargeur + decalage * _position.X;
             v = sommeHauteur + decalage * _position.Y;
             return new Position(u, v);
          }
          else
          {
             u = sommeLargeur + decalage * _position.X;
             v = sommeHauteur + decalage * _position.Y;
             return new Position(u, v);                        
          }
        }

        /// <summary>
        /// Mirrors across the width only, with Y unchanged. The width is first rounded to an int by
        /// Convert.ToInt32, so a fractional width shifts the mirror line to the nearest whole
        /// value.
        /// </summary>
        public static Position InverserCoordonneesX(Position _position, bool balle = false)
        {
            int decalage = -1;
            double plus = 0.55;
            if (balle)
            {
                plus = .7;
            }
            int sommeLargeur = Convert.ToInt32(Terrain_CONSTANTES.DimensionTerrainLargeur);
            int sommeHauteur = Convert.ToInt32(Terrain_CONSTANTES.DimensionTerrainHauteur);

            double u = 0; double v = 0;

            if (balle)
            {
                u = sommeLargeur + decalage * _position.X;
                v = _position.Y ;
                return new Position(u, v);
            }
            else
            {
                u = sommeLargeur + decalage * _position.X;
                v = _position.Y;
                return new Position(u, v);
            }
        }
        #endregion

        #region Getter/Setter

        public CalendrierMatch ObjetMatch
        {
            get { return _objetMatch; }
            set { _objetMatch = value; }
        }

        public byte UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        public Competition CompetitionDuMatch
        {
            get { return _competition; }
            set { _competition = value; }
        }

        #endregion

        #region Getter/Setter Anonymes

        public int EquipeQuiJoueADomicile
        {
            get { return this.equipe_qui_joue_a_domicile; }
            set { this.equipe_qui_joue_a_domicile = value; }
        }

        /// <summary>
        /// Exposes the live list itself, so callers adding to it change this match's quarter
        /// scores.
        /// </summary>
        public List<ScoreQT> ScoresParQT
        {
            get
            {
                return this._scoresQT;
            }
        }
        #endregion
    }

    public class ParametresThreadSimulations
    {
        public CalendrierMatch _cm;
        public ParametresThreadSimulations(CalendrierMatch cm)
        {
            _cm = cm;
        }
    }

}
