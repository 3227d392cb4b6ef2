/*
 * Holds fixed referee data for a match: crew sizes, shirt colours, model scale, a whistle delay,
 * animation clips as AnimationDetails, and court positions for each crew size and referee index.
 * Everything is static or const and is set up when the class is first used, so callers read the
 * fields directly and never create an instance. The one method with real logic,
 * GetPositionBalleFromTypePasse, compares a clip's name with the pass and reception clips to pick
 * a ball offset, scales it, and passes it to Representations_CONSTANTES to place it relative to
 * the player and the point looked at.
 */
using UnityEngine;
using System;
using LibTRANSVERSE.Classes;

namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Every member is static or const, so the class is only ever used through its type name.
    /// </summary>
    public class Arbitres_CONSTANTES
    {
        /// <summary>
        /// Supported referee crew sizes. The POSITION_2_* and POSITION_3_* sets below match these
        /// two counts.
        /// </summary>
        public const byte NOMBRE_ARBITRES_2 = 2;
        public const byte NOMBRE_ARBITRES_3 = 3;

        /// <summary>
        /// Unity Color takes 0–1 floats, so byte channel values are divided by 255, e.g. 206/255 ≈
        /// 0.808.
        /// </summary>
        public static Color
        CouleurMaillot1 = new Color(206 / 255.0f, 211 / 255.0f, 217 / 255.0f),
        CouleurMaillot2 = new Color(37 / 255.0f, 37 / 255.0f, 37 / 255.0f),
        CouleurMaillotAlternatif1 = Color.white,
        CouleurMaillotAlternatif2 = Color.black;

        /// <summary>
        /// Uniform scale applied to the referee model.
        /// </summary>
        public const float scaleReferee = 0.9154886f;


        public static void MettreAJourLesPositionsDesArbitres()
        {
            Console.WriteLine("UPDATE REFEREES' PositionS NOT IMPLEMENTED");
        }

        /// <summary>
        /// Always returns false for now, whatever animation is passed.
        /// </summary>
        public static bool EstCeQueLAnimationGereSonDeplacement(string animation)
        {
            return false;
        }

		/// <summary>
		/// Delay in milliseconds before the whistle sound is triggered.
		/// </summary>
		public const int TEMPS_EN_MS_POUR_DECLENCHER_SIFFLET = 300;
		
        #region Annonces

        /// <summary>
        /// AnimationDetails built from a clip name, a frame count and a second value. Several
        /// entries share one clip with different names.
        /// </summary>
        public static AnimationDetails AnnoncerFinDes24Secondes = new AnimationDetails("violation_24", 56, 0);
        /// <summary>
        /// Shares its clip name and frame count with AnnonceDesNumeros, so a comparison on Item1
        /// cannot tell the two apart.
        /// </summary>
        public static AnimationDetails AnnoncerFinDes8Secondes = new AnimationDetails("annonce_numbers", 48, 0);
        /// <summary>
        /// Always returns the same clip. The number argument is not used.
        /// </summary>
        public static AnimationDetails AnnonceDesNumeros(int numero)
        {
            // Builds a new AnimationDetails on each call instead of returning a static field.
            return new AnimationDetails("annonce_numbers", 48, 0);
        }

        #endregion

        #region SPRITESHEET

        #region Posesions
        /// <summary>
        /// Referee court positions. Suffix _0/_1/_2 is the referee index, and 2 or 3 after
        /// POSITION_ is the crew size.
        /// </summary>
        public static Position POSITION_2_ENTRE_DEUX_0 = new Position(14, -0.7d);
        /// <summary>
        /// Court positions take two coordinates, while the ball offsets further down take three.
        /// </summary>
        public static Position POSITION_2_ENTRE_DEUX_1 = new Position(14d, 9d);

        /// <summary>
        /// TOP and BOTTOM hold the same coordinates for referee 0, so choosing between them does
        /// not move this referee.
        /// </summary>
        public static Position POSITION_2_ATTAQUE_GAUCHE_TOP_0 = new Position(-1.5d, 3d);
        public static Position POSITION_2_ATTAQUE_GAUCHE_BOTTOM_0 = new Position(-1.5d, 3d);
        /// <summary>
        /// Referee 1 also has identical TOP and BOTTOM points, (13, 15.5).
        /// </summary>
        public static Position POSITION_2_ATTAQUE_GAUCHE_TOP_1 = new Position(13d, 15.5d);
        public static Position POSITION_2_ATTAQUE_GAUCHE_BOTTOM_1 = new Position(13d, 15.5d);

        public static Position POSITION_2_LF_GAUCHE_0 = new Position(-1.5d, 8.5d);
        public static Position POSITION_2_LF_GAUCHE_1 = new Position(10, 15.5);

        /// <summary>
        /// This line is declared before its _0 partner. Static initialisers run in text order, but
        /// none of these fields reads another, so the order has no effect.
        /// </summary>
        public static Position POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_1 = new Position(10.5d, 16.2d);
        public static Position POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_0 = new Position(-1.5, 3.0);
        /// <summary>
        /// The AVANT_DEMI_TERRAIN variant keeps referee 0 at the same point as the plain side
        /// throw-in, (-1.5, 3.0), and moves only referee 1, from x 10.5 to x 23.0.
        /// </summary>
        public static Position POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1 = new Position(23.0, 16.2);
        public static Position POSITION_2_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_0 = new Position(-1.5, 3.0);
        public static Position POSITION_2_REMISE_EN_JEU_FOND_DROITE_0 = new Position(-1.5, 4.2);
        /// <summary>
        /// For the end-line throw-in, referee 1 goes to the far x of 29.5, and referee 0 moves up
        /// from y 3.0 to 4.2.
        /// </summary>
        public static Position POSITION_2_REMISE_EN_JEU_FOND_DROITE_1 = new Position(29.5, 12);


        /// <summary>
        /// The three-referee sets reuse the two-referee names with an extra _2 index. Referee 1's
        /// ENTRE_DEUX point, (14, 9), is the same in both crew sizes.
        /// </summary>
        public static Position POSITION_3_ENTRE_DEUX_0 = new Position(10d, -1.0d);
        public static Position POSITION_3_ENTRE_DEUX_1 = new Position(14d, 9d);
        /// <summary>
        /// Referee 2 sits at y -0.7 in every three-referee set in this file. Only x changes, from
        /// 13 up to 29.5.
        /// </summary>
        public static Position POSITION_3_ENTRE_DEUX_2 = new Position(18, -0.7d);

        public static Position POSITION_3_ATTAQUE_GAUCHE_TOP_0 = new Position(-1.5d, 3d);
        public static Position POSITION_3_ATTAQUE_GAUCHE_BOTTOM_0 = new Position(-1.5d, 3d);
        /// <summary>
        /// With a third referee, referee 1 moves from x 13 to x 5 and from y 15.5 to 16.5, and
        /// referee 2 takes over x 13.
        /// </summary>
        public static Position POSITION_3_ATTAQUE_GAUCHE_TOP_1 = new Position(5d, 16.5d);
        public static Position POSITION_3_ATTAQUE_GAUCHE_BOTTOM_1 = new Position(5d, 16.5d);
        public static Position POSITION_3_ATTAQUE_GAUCHE_TOP_2 = new Position(13, -0.7d);
        public static Position POSITION_3_ATTAQUE_GAUCHE_BOTTOM_2 = new Position(13, -0.7d);

        /// <summary>
        /// Referee 0's LF point matches the two-referee set. Only the added referee 2 and the
        /// shifted referee 1 (x 10 to 5) differ.
        /// </summary>
        public static Position POSITION_3_LF_GAUCHE_0 = new Position(-1.50d, 8.5d);
        public static Position POSITION_3_LF_GAUCHE_1 = new Position(5, 15.50);
        public static Position POSITION_3_LF_GAUCHE_2 = new Position(13, -0.7);

        public static Position POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_0 = new Position(-1.5, 3.0);
        /// <summary>
        /// The x of 10.5 matches the two-referee set, but y is 16.5 instead of 16.2.
        /// </summary>
        public static Position POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_1 = new Position(10.50, 16.50);
        public static Position POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_2 = new Position(13d, -0.7d);
        public static Position POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_0 = new Position(-1.5, 3.0);
        public static Position POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_1 = new Position(23.0, 16.5);
        public static Position POSITION_3_REMISE_EN_JEU_COTE_GAUCHE_BAS_AVANT_DEMI_TERRAIN_2 = new Position(15, -0.7);
        public static Position POSITION_3_REMISE_EN_JEU_FOND_DROITE_0 = new Position(-1.5, 4.2);
        /// <summary>
        /// Referee 1 comes in from (29.5, 12) in the two-referee set to (21, 15.5), and referee 2
        /// takes the x of 29.5.
        /// </summary>
        public static Position POSITION_3_REMISE_EN_JEU_FOND_DROITE_1 = new Position(21, 15.5);
        public static Position POSITION_3_REMISE_EN_JEU_FOND_DROITE_2 = new Position(29.5, -0.7);

        #endregion

        #region Mouvements
        /// <summary>
        /// Movement clips with their frame counts. The ball variants mirror the no-ball ones.
        /// </summary>
        public static AnimationDetails AttendreSansBallon = new AnimationDetails("idle", 60, 0);
		/// <summary>
		/// Each with-ball clip keeps the frame count of its no-ball twin, except the slow run: 30
		/// frames with the ball against 31 without.
		/// </summary>
		public static AnimationDetails AttendreAvecBallon = new AnimationDetails("idle_ball", 60, 0);
        /// <summary>
        /// The backward jog is the only movement clip here with no with-ball twin.
        /// </summary>
        public static AnimationDetails CourseArriereSansBallon = new AnimationDetails("jog_back", 31, 0);
        public static AnimationDetails CourseLenteSansBallon = new AnimationDetails("run_slow", 31, 0);
		public static AnimationDetails CourseNormaleSansBallon = new AnimationDetails("run_mid", 27, 0);
		public static AnimationDetails CourseRapideSansBallon = new AnimationDetails("run_fast", 25, 0);
        public static AnimationDetails MarcheSansBallon = new AnimationDetails("walk", 36, 0);
		public static AnimationDetails CourseLenteAvecBallon = new AnimationDetails("run_slow_ball", 30, 0);
        public static AnimationDetails CourseNormaleAvecBallon = new AnimationDetails("run_mid_ball", 27, 0);
        public static AnimationDetails CourseRapideAvecBallon = new AnimationDetails("run_fast_ball", 25, 0);
        public static AnimationDetails MarcheAvecBallon = new AnimationDetails("walk_ball", 36, 0);
        #endregion

        #region Autre
        /// <summary>
        /// These three defensive foul entries share one clip name and frame count, so anything that
        /// compares Item1 treats them as the same.
        /// </summary>
        public static AnimationDetails AnnoncerFauteDefensiveHolding = new AnimationDetails("foul_defensive_holding", 51, 0);
        public static AnimationDetails AnnoncerFauteDefensive = new AnimationDetails("foul_defensive_holding", 51, 0);
        public static AnimationDetails AnnoncerFauteDefensivePush = new AnimationDetails("foul_defensive_holding", 51, 0);
        public static AnimationDetails AnnoncerFauteOffensiveBrasDroit = new AnimationDetails("foul_offensive_R", 48, 0);
        public static AnimationDetails AnnoncerFauteOffensiveBrasGauche = new AnimationDetails("foul_offensive_L", 48, 0);
        /// <summary>
        /// Reuses the idle clip with 30 frames, half of AttendreSansBallon's 60.
        /// </summary>
        public static AnimationDetails Siffler = new AnimationDetails("idle", 30, 0);
        /// <summary>
        /// Uses "foul_defensive", a clip name distinct from the "foul_defensive_holding" entries
        /// above.
        /// </summary>
        public static AnimationDetails SifflerFaute = new AnimationDetails("foul_defensive", 51, 0);
        /// <summary>
        /// All four free-throw announcements share "annonce_ft" at 51 frames, so they cannot be
        /// told apart by clip alone.
        /// </summary>
        public static AnimationDetails Annoncer3LancerFrancs = new AnimationDetails("annonce_ft", 51, 0);
        public static AnimationDetails Annoncer2LancerFrancs = new AnimationDetails("annonce_ft", 51, 0);
        public static AnimationDetails Annoncer1LancerFranc = new AnimationDetails("annonce_ft", 51, 0);
        public static AnimationDetails Annoncer1LancerFranc1And1 = new AnimationDetails("annonce_ft", 51, 0);
        public static AnimationDetails AnnoncerMarcher = new AnimationDetails("travelling", 51, 0);
        /// <summary>
        /// All three basket announcements reuse the idle clip at 15 frames.
        /// </summary>
        public static AnimationDetails AnnoncerPanier3PtsReussi = new AnimationDetails("idle", 15, 0);
        public static AnimationDetails AnnoncerPanier2PtsReussi = new AnimationDetails("idle", 15, 0);
        public static AnimationDetails AnnoncerPanier1PtReussi = new AnimationDetails("idle", 15, 0);
        /// <summary>
        /// Pass clips. Each one is paired with a ball offset below that
        /// GetPositionBalleFromTypePasse looks up by clip name.
        /// </summary>
        public static AnimationDetails PasseLobee = new AnimationDetails("pass_lob", 6, 6);
        /// <summary>
        /// Pass clips carry 6 and 6 as frame count and second value, and reception clips carry 8
        /// and 4.
        /// </summary>
        public static AnimationDetails PasseDirecte = new AnimationDetails("pass_direct", 6, 6);
        public static AnimationDetails PasseATerre = new AnimationDetails("pass_rebound", 6, 6);
        /// <summary>
        /// Ball offsets in the 3ds Max frame, converted to the game frame with
        /// ConvertirPositionDansLeRepereDuJeuDepuis3DSMAX.
        /// </summary>
        public static Position PositionPasseDirecte = new Position(0.02061423, -0.6303750, 1.499757) ;
        public static Position PositionPasseLobee = new Position(-0.03239647, -0.4022750, 1.09001);
        public static Position PositionPasseATerre = new Position(-0.04499411, -0.9481447, 1.093004);
        /// <summary>
        /// Reception clips are matched by GetPositionBalleFromTypePasse as well, each one against
        /// its own PositionReception offset.
        /// </summary>
        public static AnimationDetails ReceptionPasseLobee = new AnimationDetails("reception_lob", 8, 4);
        public static AnimationDetails ReceptionPasseDirecte = new AnimationDetails("reception_direct", 8, 4);
        public static AnimationDetails ReceptionPasseATerre = new AnimationDetails("reception_rebound", 8, 4);
        public static Position PositionReceptionPasseDirecte = new Position(-0.0512328, -1.233947, 1.446504);
        /// <summary>
        /// The lob reception has the largest third component here, 2.46576.
        /// </summary>
        public static Position PositionReceptionPasseLobee = new Position(0.184615, -0.115317, 2.46576);
        public static Position PositionReceptionPasseATerre = new Position(0.00322249, -0.4132221, 1.335828);

        /// <summary>
        /// Right-arm and left-arm possession signals are separate clips of 45 frames each.
        /// </summary>
        public static AnimationDetails AnnoncerSensPossessionBrasDroit = new AnimationDetails("possession_R", 45, 0);
        public static AnimationDetails AnnoncerSensPossessionBrasGauche = new AnimationDetails("possession_L", 45, 0);
        #endregion

        /// <summary>
        /// Matches by clip name (Item1) only, so two entries sharing a name resolve to the first
        /// branch that matches. Unknown clips fall back to the direct pass offset.
        /// </summary>
        public static Position GetPositionBalleFromTypePasse(AnimationDetails animation_de_passe, Position _positionDuJoueur, Position _pointRegarde, float scale)
        {
            Position _position = PositionPasseDirecte;

            // Any AnimationDetails whose Item1 equals PasseLobee's clip name selects the lob
            // offset, even if its frame values differ.
            if (animation_de_passe.Item1 == PasseLobee.Item1)
            {
                _position = PositionPasseLobee;
            }
            else if (animation_de_passe.Item1 == PasseATerre.Item1)
            {
                _position = PositionPasseATerre;
            }
            else if (animation_de_passe.Item1 == PasseDirecte.Item1)
            {
                _position = PositionPasseDirecte;
            }
            else if (animation_de_passe.Item1 == ReceptionPasseATerre.Item1)
            {
                // Reception clips map to the PositionReception offsets rather than the pass
                // offsets. For example, "reception_lob" selects PositionReceptionPasseLobee.
                _position = PositionReceptionPasseATerre;
            }
            else if (animation_de_passe.Item1 == ReceptionPasseDirecte.Item1)
            {
                _position = PositionReceptionPasseDirecte;
            }
            else if (animation_de_passe.Item1 == ReceptionPasseLobee.Item1)
            {
                _position = PositionReceptionPasseLobee;
            }

            // The offset is scaled before the frame conversion, so the scale acts in model space,
            // around the player.
            _position *= scale;

            // The converted position is returned unchanged. With scale 1 the table offset is
            // converted as stored, and with scale 0.5 every component is halved first.
            return Representations_CONSTANTES.ConvertirPositionDansLeRepereDuJeuDepuis3DSMAX( _position, _positionDuJoueur, _pointRegarde);
        }

        #endregion
    }
}
