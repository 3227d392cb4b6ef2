/*
 * Holds the 3d presentation data for a match: penetration types with their start distances,
 * movement speeds, animation descriptors, and ball offsets for each animation in the model's local
 * frame. Two methods convert between court coordinates and a 3d frame centred on the court. A
 * third method turns a local ball offset into game coordinates using the player's position and the
 * point he faces. The GetPositionBalle* helpers pick an offset by comparing the animation's Item1,
 * scale it, then pass it to that conversion. The other helpers turn image counts into ticks or
 * milliseconds, and a penetration type into a start distance or a speed. Every value lives in
 * public static members read at call time, including Terrain_CONSTANTES dimensions, so a
 * reassignment affects every later call.
 */
using LibCONSTANTES.Systemes;
using LibTRANSVERSE.Classes;
using System;


namespace LibCONSTANTES.Matchs
{
    /// <summary>
    /// Classe des constantes de représentation 3d (animations, vitesses, positions de la balle)
    /// </summary>
    public class Representations_CONSTANTES
    {
        //état du ballon passé à Ballon.AjouterPosition (0 tenu, 1 en passe, 2 en tir, 8 tenu par l'arbitre)
        public static class ANIMATION_BALLE
        {
            /// <summary>
            /// Public const values are copied into the assemblies that use them at compile time, so
            /// a change here only takes effect elsewhere after those assemblies are rebuilt.
            /// </summary>
            public const byte TIR = 2;
        }

        /// <summary>
        /// Types de pénétration
        /// </summary>
        public const byte TYPE_PENETRATION_LAYUP_COURT = 0;
        /// <summary>
        /// These values are the case labels of GetDistanceDepartAnimFromType, so they must stay
        /// distinct. Their numbering does not follow distance: 0 is the short lay-up at 2.4 m, 1
        /// the dunk at 1.13 m, 2 the long lay-up at 3.358 m.
        /// </summary>
        public const byte TYPE_PENETRATION_LAYUP_LONG = 2;
        public const byte TYPE_PENETRATION_DUNK = 1;

        /// <summary>
        /// Distances en m de départ des animations de pénétration
        /// </summary>
        public const double DISTANCE_LAYUP_COURT = 2.4;
        /// <summary>
        /// GetVitessePenetration divides these distances by a fixed 1.2 s, so each one scales the
        /// penetration speed linearly: 3.358 m gives about 2.80 m/s.
        /// </summary>
        public const double DISTANCE_LAYUP_LONG = 3.358;
        public const double DISTANCE_DUNK = 1.13;
        public const double DISTANCE_DUNK_FIN = 1.13;

        /// <summary>
        /// Vitesses de déplacement en m/s
        /// </summary>
        public const float VitesseCourseLente = 2f;
        /// <summary>
        /// Metres per second, stored as float. At 6.1 m/s a sprinter covers the default 28 m court
        /// length in about 4.6 s.
        /// </summary>
        public const float VitesseCourseArriere = 2.52f;
        public const float VitesseCourseNormale = 3.2f;
        public const float VitesseCourseRapide = 4.8f;
        public const float VitesseCourseSprint = 6.1f;
        public const float VitesseMarche = 1.5f;
        public const float VitesseMarcheArriere = 1.5f;
        public const float VitessePasChassesNormaux = 1.25f;
        public const float VitessePasChassesAvant = 1.25f;
        public const float VitessePasChassesArriere = 1.25f;

        /// <summary>
        /// Nombre d'images par seconde des animations 3d
        /// </summary>
        public static int NB_IMAGES_PAR_SECONDES_3D = 30;

        /// <summary>
        /// Animations d'attente
        /// </summary>
        public static AnimationDetails AttendreSansBallon = new AnimationDetails("idle", 61, 0);
        /// <summary>
        /// Each descriptor is one shared static instance. The methods below recognise animations
        /// only by comparing Item1 strings, so two descriptors with equal Item1 are treated as the
        /// same animation.
        /// </summary>
        public static AnimationDetails AttendreSansBallonDef = new AnimationDetails("idle_def", 49, 0);
        public static AnimationDetails AttendreSansBallonDefenseExterieureGauche = new AnimationDetails("wait_noball_ext_L", 31, 0);
        public static AnimationDetails AttendreSansBallonDefenseExterieureDroite = new AnimationDetails("wait_noball_ext_R", 31, 0);
        public static AnimationDetails AttendreSansBallonDefenseInterieureGauche = new AnimationDetails("wait_noball_int_L", 31, 0);
        public static AnimationDetails AttendreSansBallonDefenseInterieureDroite = new AnimationDetails("wait_noball_int_R", 31, 0);
        public static AnimationDetails WaitingStandingWithArmsCrossed = new AnimationDetails("Waiting_arms_crossed", 20, 0);
        public static AnimationDetails AttendreAvecBallonEnDribblantMainDroite = new AnimationDetails("dribble_idle", 0, 0);
        public static AnimationDetails AttendreAvecBallonExterieurGauche = new AnimationDetails("wait_ball_ext_L", 31, 0);
        public static AnimationDetails AttendreAvecBallonExterieurDroite = new AnimationDetails("wait_ball_ext_R", 31, 0);
        public static AnimationDetails AttendreAvecBallonInterieurDroite = new AnimationDetails("wait_ball_int_R", 31, 0);
        public static AnimationDetails AttendreAvecBallonInterieurGauche = new AnimationDetails("wait_ball_int_L", 31, 0);
        public static AnimationDetails AttendreAvecBallonInterieurEnDribblantMainDroite = new AnimationDetails("idle_dribble_R", 0, 0);
        public static AnimationDetails AttendreAvecBallonInterieurEnDribblantMainGauche = new AnimationDetails("idle_dribble_L", 0, 0);

        /// <summary>
        /// Contre
        /// </summary>
        public static AnimationDetails Contre = new AnimationDetails("block", 8, 11);

        /// <summary>
        /// Déplacements sans ballon
        /// </summary>
        public static AnimationDetails CourseArriereSansBallon = new AnimationDetails("jog_back", 31, 0);
        public static AnimationDetails CourseLenteSansBallon = new AnimationDetails("run_slow", 31, 0);
        public static AnimationDetails CourseNormaleSansBallon = new AnimationDetails("run_mid", 27, 0);
        public static AnimationDetails CourseRapideSansBallon = new AnimationDetails("run_fast", 25, 0);
        public static AnimationDetails MarcheSansBallon = new AnimationDetails("walk", 37, 0);
        public static AnimationDetails MarcheArriereSansBallon = new AnimationDetails("walk_back", 37, 0);
        public static AnimationDetails PasChassesGaucheSansBallon = new AnimationDetails("straf_def_L", 13, 0);
        public static AnimationDetails PasChassesDroiteSansBallon = new AnimationDetails("straf_def_R", 13, 0);
        public static AnimationDetails PasChassesAvanceSansBallon = new AnimationDetails("straf_def_F", 13, 0);
        public static AnimationDetails PasChassesArriereSansBallon = new AnimationDetails("straf_def_B", 13, 0);

        /// <summary>
        /// Déplacements avec ballon
        /// </summary>
        public static AnimationDetails CourseLenteAvecBallon_R = new AnimationDetails("run_slow_dribble", 31, 0);
        public static AnimationDetails CourseNormaleAvecBallon_R = new AnimationDetails("run_mid_dribble", 27, 0);
        public static AnimationDetails CourseRapideAvecBallon_R = new AnimationDetails("run_fast_dribble", 25, 0);
        public static AnimationDetails MarcheAvecBallon_R = new AnimationDetails("walk_dribble", 37, 0);
        public static AnimationDetails MarcheArriereAvecBallon_R = new AnimationDetails("walk_back_dribble", 35, 0);
        public static AnimationDetails CourseLenteAvecBallon_L = new AnimationDetails("run_slow_dribble_L", 31, 0);
        public static AnimationDetails CourseNormaleAvecBallon_L = new AnimationDetails("run_mid_dribble_L", 27, 0);
        public static AnimationDetails CourseRapideAvecBallon_L = new AnimationDetails("run_fast_dribble_L", 25, 0);
        public static AnimationDetails MarcheAvecBallon_L = new AnimationDetails("walk_dribble", 37, 0);
        public static AnimationDetails MarcheArriereAvecBallon_L = new AnimationDetails("walk_back_dribble", 35, 0);
        public static AnimationDetails DribbleArrierePivotMainDroite = new AnimationDetails("dribble_back_R", 0, 0);
        public static AnimationDetails DribbleArrierePivotMainGauche = new AnimationDetails("dribble_back_L", 0, 0);

        /// <summary>
        /// Dunk
        /// </summary>
        public static AnimationDetails Dunk1 = new AnimationDetails("dunk", 14, 21);

        /// <summary>
        /// Animations diverses
        /// </summary>
        public static AnimationDetails FaireEcran1 = new AnimationDetails("setting_screen", 31, 0);
        public static AnimationDetails CalmDown = new AnimationDetails("calmdown", 84, 0);
        public static AnimationDetails AskingForAFoul = new AnimationDetails("asking_for_a_foul", 75, 0);
        public static AnimationDetails Congratulate = new AnimationDetails("congratulate", 83, 0);

        /// <summary>
        /// Interceptions
        /// </summary>
        public static AnimationDetails Interception = new AnimationDetails("intercept", 16, 4);
        public static AnimationDetails InterceptionEnHaut1 = new AnimationDetails("intercept_air", 16, 4);

        /// <summary>
        /// Lancers francs
        /// </summary>
        public static Position PositionTirLancerFranc_R = new Position(-0.006668, -0.382174, 2.23032);
        /// <summary>
        /// The local frame is read with negated Y as forward distance and Z as height. For a player
        /// facing +X with scale 1, this offset puts the ball about 0.382 m ahead of him at 2.23 m
        /// height; the _R and _L variants differ only in the sign of X, which becomes the sideways
        /// component.
        /// </summary>
        public static Position PositionTirLancerFranc_L = new Position(0.006668, -0.382174, 2.23032);
        public static AnimationDetails TirLancerFranc_R = new AnimationDetails("free_throw_R", 27, 34);
        public static AnimationDetails TirLancerFranc_L = new AnimationDetails("free_throw_L", 27, 34);

        /// <summary>
        /// Lay-ups et tear drop
        /// </summary>
        public static Position PositionLayUpGaucheLong1 = new Position(0.288921, -0.230425, 3.16219);
        /// <summary>
        /// Read by GetPositionBalleFromTir when the chosen animation's Item1 matches the matching
        /// lay-up. For the left long lay-up, that is 0.230425 m forward and 3.16219 m up before
        /// scaling.
        /// </summary>
        public static Position PositionLayUpDroiteLong1 = new Position(-0.223367, -0.281853, 3.15517);
        public static Position PositionLayUpGaucheCourt1 = new Position(0.288921, -0.230425, 3.20725);
        public static Position PositionLayUpDroiteCourt1 = new Position(-0.157935, -0.281853, 3.20706);
        public static Position PositionTearDrop1 = new Position(0.078048, -0.40646, 2.62027);
        public static AnimationDetails LayUpDroiteLong1 = new AnimationDetails("lay_up_R_6m", 22, 15);
        public static AnimationDetails LayUpGaucheLong1 = new AnimationDetails("lay_up_L_6m", 22, 15);
        public static AnimationDetails LayUpDroiteCourt1 = new AnimationDetails("lay_up_R_5m", 22, 15);
        public static AnimationDetails LayUpGaucheCourt1 = new AnimationDetails("lay_up_L_5m", 22, 15);
        public static AnimationDetails TearDrop1 = new AnimationDetails("tear_drop", 9, 16);

        /// <summary>
        /// Passes
        /// </summary>
        public static Position PositionPasseDirecte = new Position(-0.02313, -0.68251, 1.51002);
        public static Position PositionPasseLobee = new Position(0.061401, -0.641678, 2.14897);
        public static Position PositionPasseATerre = new Position(0.04725, -1.00306, 1.05964);
        public static AnimationDetails PasseLobee = new AnimationDetails("pass_lob", 8, 5);
        public static AnimationDetails PasseDirecte = new AnimationDetails("pass_direct", 8, 5);
        public static AnimationDetails PasseATerre = new AnimationDetails("pass_rebound", 8, 5);

        /// <summary>
        /// Réceptions de passes
        /// </summary>
        public static Position PositionReceptionPasseDirecte = new Position(0.0492, -1.23618, 1.45047);
        public static Position PositionReceptionPasseLobee = new Position(0.184615, -0.115317, 2.46576);
        public static Position PositionReceptionPasseATerre = new Position(-0.003127, -0.414944, 1.33615);
        public static AnimationDetails ReceptionPasseLobee = new AnimationDetails("reception_lob", 8, 5);
        public static AnimationDetails ReceptionPasseDirecte = new AnimationDetails("reception_direct", 8, 5);
        public static AnimationDetails ReceptionPasseATerre = new AnimationDetails("reception_rebound", 8, 5);

        /// <summary>
        /// Rebonds
        /// </summary>
        public static Position PositionRebond = new Position(0.146456, -0.065209, 2.83911);
        /// <summary>
        /// Its Item1 equals InterceptionEnHaut1's, so comparisons on Item1 cannot tell these two
        /// apart.
        /// </summary>
        public static AnimationDetails PrendreUnRebond = new AnimationDetails("intercept_air", 16, 9);

        /// <summary>
        /// Banc
        /// </summary>
        public static AnimationDetails Assis = new AnimationDetails("sit_01", 121, 0);
        public static AnimationDetails Assis_2 = new AnimationDetails("seated", 48, 0);
        public static AnimationDetails SAsseoir = new AnimationDetails("sitdown", 42, 0);
        public static AnimationDetails SeLever = new AnimationDetails("seated", 41, 0);

        /// <summary>
        /// Tirs
        /// </summary>
        public static Position PositionTirExterieur1_R = new Position(0.005169, -0.369292, 2.74184);
        /// <summary>
        /// Mirrors the _R offset across the facing direction, because the X sign becomes the
        /// sideways component after conversion.
        /// </summary>
        public static Position PositionTirExterieur1_L = new Position(-0.005169, -0.369292, 2.74184);
        public static Position PositionTirInterieur1_R = new Position(-0.203475, -0.540393, 2.65975);
        public static Position PositionTirInterieur1_L = new Position(-0.203475, -0.540393, 2.65975);
        public static Position PositionTirSousLeCercleGauche = new Position(0.064602, -0.294042, 2.7634);
        public static Position PositionTirSousLeCercleDroite = new Position(-0.067923, -0.257751, 2.76986);
        /// <summary>
        /// After the axis swap, the negated Y makes this about 1.514 m forward, the farthest
        /// forward offset among the shot positions.
        /// </summary>
        public static Position PositionTirDunk1 = new Position(-0.03185, -1.51403, 3.00911);
        public static AnimationDetails TirExterieur1_R = new AnimationDetails("shoot_ext_R", 14, 12);
        public static AnimationDetails TirExterieur1_L = new AnimationDetails("shoot_ext_L", 14, 12);
        public static AnimationDetails TirInterieur1_R = new AnimationDetails("shoot_int_R", 16, 17);
        public static AnimationDetails TirInterieur1_L = new AnimationDetails("shoot_int_R", 16, 17);
        public static AnimationDetails TirSousLeCercleGauche = new AnimationDetails("shoot_raquette_L", 9, 18);
        public static AnimationDetails TirSousLeCercleDroite = new AnimationDetails("shoot_raquette_R", 9, 18);

        /// <summary>
        /// Chutes
        /// </summary>
        public static AnimationDetails Tomber = new AnimationDetails("falling_down", 42, 0);
        public static AnimationDetails Laying = new AnimationDetails("laying", 4, 0);
        public static AnimationDetails SeLeverApresEtreTombe = new AnimationDetails("falling_standup", 61, 0);

        /// <summary>
        /// Convertit une position du terrain dans le repère 3d.
        /// </summary>
        public static Position ConvertirUnePositionDansLeRepere3D(Position _pos)
        {
            // Moves the origin to the court centre and swaps axes. With the default 28 x 15 court,
            // the court point (14, 7.5) maps to (0, 0), and (0, 0) maps to (-7.5, 14). The
            // dimensions are read at each call, so resizing the court through the
            // Terrain_CONSTANTES setters changes later results.
            float x = (float)(_pos.Y - Terrain_CONSTANTES.DimensionTerrainHauteur / 2d);
            float y = -1f * (float)(_pos.X - Terrain_CONSTANTES.DimensionTerrainLargeur / 2d);
            // Each coordinate passes through float, so the result keeps only float precision,
            // about seven significant digits, even though Position stores doubles.
            return new Position((double)x, (double)y, (double)(float)_pos.Z);
        }

        /// <summary>
        /// Convertit une position du repère 3d vers le terrain.
        /// </summary>
        public static Position ConvertirUnePositionDepuisLeRepere3D(Position _pos)
        {
            // Exact inverse of ConvertirUnePositionDansLeRepere3D apart from float rounding. With
            // the default court, (-7.5, 14) gives x = -14 + 14 = 0 and y = -7.5 + 7.5 = 0, back to
            // (0, 0).
            float x = (float)(-1d * _pos.Y + Terrain_CONSTANTES.DimensionTerrainLargeur / 2d);
            float y = (float)(_pos.X + Terrain_CONSTANTES.DimensionTerrainHauteur / 2d);
            return new Position((double)x, (double)y, (double)(float)_pos.Z);
        }

        /// <summary>
        /// Convertit une position relative au joueur (repère 3DS MAX) dans le repère du jeu,
        /// en tenant compte de la direction vers laquelle le joueur regarde.
        /// </summary>
        public static Position ConvertirPositionDansLeRepereDuJeuDepuis3DSMAX(Position _posAConvertir, Position _positionDuJoueur, Position _pointRegarde)
        {
            // Swaps and negates the local X and Y, so the local negative Y axis becomes the
            // forward direction (+xLocal) and negative X becomes +yLocal. Z is passed through as
            // the height, unchanged.
            double xLocal = -_posAConvertir.Y;
            double yLocal = -_posAConvertir.X;
            double zLocal = _posAConvertir.Z;

            // angleRegard is the absolute angle between the facing direction and the X axis, in
            // the range 0 to π/2. It ignores on which side the watched point lies; the sign table
            // below supplies that.
            double angleRegard = 0d;
            // When the Y values are equal the angle stays 0. This also covers a watched point
            // equal to the player's position, where the distance would be 0 and the division would
            // otherwise fail to give a usable angle.
            if (_pointRegarde.Y != _positionDuJoueur.Y)
                angleRegard = Math.Asin(Math.Abs(_pointRegarde.Y - _positionDuJoueur.Y) / Position.RetourneDistanceEntreDeuxPositions(_positionDuJoueur, _pointRegarde));

            // Together with the Atan2 step, this polar round trip yields composanteX equal to
            // xLocal and composanteY equal to yLocal, up to rounding.
            double norme = Math.Sqrt(xLocal * xLocal + yLocal * yLocal);
            // If both local X and Y are 0, the norm is 0 and Atan2 yields 0, so both components
            // are 0.
            double angleLocal = Math.Atan2(yLocal, xLocal);
            // Atan2 returns -π to π, so composanteY keeps the sign of yLocal.
            double composanteX = Math.Cos(angleLocal) * norme;
            double composanteY = Math.Sin(angleLocal) * norme;

            // These defaults equal the final else branch, and one of the four branches always
            // overwrites them.
            double signeCosX = 1d;
            double signeSinX = -1d;
            double signeSinY = -1d;
            double signeCosY = 1d;

            // The branches pick the quadrant of the watched point relative to the player. Ties on
            // X fall into the "X <=" branches, and ties on Y fall into the "Y >=" branches. A
            // watched point equal to the player therefore takes the third branch with angle 0.
            if (_pointRegarde.Y < _positionDuJoueur.Y && _pointRegarde.X > _positionDuJoueur.X)
            {
                signeCosX = 1d;
                signeSinX = -1d;
                signeSinY = -1d;
                signeCosY = -1d;
            }
            else if (_pointRegarde.Y < _positionDuJoueur.Y && _pointRegarde.X <= _positionDuJoueur.X)
            {
                signeCosX = -1d;
                signeSinX = 1d;
                signeSinY = -1d;
                signeCosY = -1d;
            }
            else if (_pointRegarde.Y >= _positionDuJoueur.Y && _pointRegarde.X <= _positionDuJoueur.X)
            {
                signeCosX = -1d;
                signeSinX = 1d;
                signeSinY = 1d;
                signeCosY = 1d;
            }
            else
            {
                signeCosX = 1d;
                signeSinX = -1d;
                signeSinY = 1d;
                signeCosY = 1d;
            }

            // Worked case: player at (0, 0) facing (1, 0) with local offset (0, -0.5, 2). This
            // gives xLocal 0.5, yLocal 0 and angleRegard 0, and takes the else branch. The results
            // are xJeu = 0.5 and yJeu = 0, so the ball sits half a metre ahead of the player.
            double xJeu = _positionDuJoueur.X + signeCosX * Math.Cos(angleRegard) * composanteX + signeSinX * Math.Sin(angleRegard) * composanteY;
            double yJeu = _positionDuJoueur.Y + signeSinY * Math.Sin(angleRegard) * composanteX + signeCosY * Math.Cos(angleRegard) * composanteY;
            // The height is the local Z alone, after any scaling done by the caller; the player's
            // own Z is not added.
            return new Position(xJeu, yJeu, zLocal);
        }

        /// <summary>
        /// Retourne le nombre de ticks correspondant à un nombre d'images.
        /// </summary>
        public static int GetNombreDeTicksFromNbImages(int nb_images)
        {
            // The result equals nb_images * 1000 / (NB_IMAGES_PAR_SECONDES_3D * INTERVAL_TICK). At
            // 30 images per second, 15 images give 500 / INTERVAL_TICK ticks.
            double dureeImage = 1d / NB_IMAGES_PAR_SECONDES_3D;
            double ticksParSeconde = 1000d / (double)Systemes_CONSTANTES.INTERVAL_TICK;
            double ticksParImage = dureeImage * ticksParSeconde;
            // Math.Round uses round-half-to-even by default, so a result of exactly 2.5 gives 2.
            // Convert.ToInt32 throws OverflowException if the value is infinite or exceeds the int
            // range.
            return Convert.ToInt32(Math.Round(nb_images * ticksParImage));
        }

        /// <summary>
        /// Retourne le nombre de millisecondes correspondant à un nombre d'images.
        /// </summary>
        public static int GetNombreDeMsFromNbImages(int nb_images)
        {
            // At 30 images per second each image lasts 33.333… ms. NB_IMAGES_PAR_SECONDES_3D is a
            // mutable static, read at each call.
            double msParImage = 1000d / NB_IMAGES_PAR_SECONDES_3D;
            // Floor truncates rather than rounds, so 10 images give 333 ms rather than 333.33 ms.
            // Results can therefore be up to 1 ms lower than the exact duration.
            return Convert.ToInt32(Math.Floor(nb_images * msParImage));
        }

        /// <summary>
        /// Indique si l'animation gère elle-même le déplacement du joueur.
        /// </summary>
        public static bool EstCeQueLAnimationGereSonDeplacement(string animation)
        {
            // Returns true only for the four lay-up names and the dunk name. The comparison is
            // ordinal and case-sensitive, and a null argument returns false.
            bool gereSonDeplacement = false;
            if (animation == LayUpDroiteCourt1.Item1
                || animation == LayUpDroiteLong1.Item1
                || animation == LayUpGaucheCourt1.Item1
                || animation == LayUpGaucheLong1.Item1
                || animation == Dunk1.Item1)
                gereSonDeplacement = true;
            return gereSonDeplacement;
        }

        /// <summary>
        /// Retourne la position de la balle au lâcher d'un lancer franc.
        /// </summary>
        public static Position GetPositionBalleFromTirLF(AnimationDetails _AnimationChoisie, Position _positionDuJoueur, Position _pointRegarde, float scale)
        {
            Position positionBalle = null;
            // The animation is chosen by comparing Item1 strings. The right and left free-throw
            // offsets differ only in the sign of X, so the hand choice mirrors the release point
            // sideways.
            if (_AnimationChoisie.Item1 == TirLancerFranc_R.Item1)
                positionBalle = PositionTirLancerFranc_R;
            else if (_AnimationChoisie.Item1 == TirLancerFranc_L.Item1)
                positionBalle = PositionTirLancerFranc_L;
            // Scaling is applied in the local frame before conversion, so scale resizes the offset
            // from the player but never the player's own position.
            positionBalle *= scale;
            return ConvertirPositionDansLeRepereDuJeuDepuis3DSMAX(positionBalle, _positionDuJoueur, _pointRegarde);
        }

        /// <summary>
        /// Retourne la distance de départ de l'animation selon le type de pénétration.
        /// </summary>
        public static double GetDistanceDepartAnimFromType(byte type)
        {
            // Any byte other than 0, 1 or 2 falls back to the short lay-up distance of 2.4 m.
            switch (type)
            {
                case TYPE_PENETRATION_DUNK:
                    return DISTANCE_DUNK;
                case TYPE_PENETRATION_LAYUP_COURT:
                    return DISTANCE_LAYUP_COURT;
                case TYPE_PENETRATION_LAYUP_LONG:
                    return DISTANCE_LAYUP_LONG;
                default:
                    return DISTANCE_LAYUP_COURT;
            }
        }

        /// <summary>
        /// Retourne la vitesse de pénétration selon le type de pénétration.
        /// </summary>
        public static double GetVitessePenetration(byte type)
        {
            double distance = GetDistanceDepartAnimFromType(type);
            // 36 image durations at 30 images per second equal 1.2 s. This gives 2.0 m/s for the
            // short lay-up, about 2.80 m/s for the long lay-up and about 0.94 m/s for the dunk.
            // Any unknown type gets 2.0 m/s through the distance fallback.
            double duree = 1d / NB_IMAGES_PAR_SECONDES_3D * 36d;
            return distance / duree;
        }

        /// <summary>
        /// Retourne la position de la balle selon l'animation de passe ou de réception.
        /// </summary>
        public static Position GetPositionBalleFromTypePasse(AnimationDetails animation_de_passe, Position _positionDuJoueur, Position _pointRegarde, float scale)
        {
            // Starting from the direct-pass offset means any animation whose Item1 matches none of
            // the six pass or reception names still gets the direct-pass position.
            Position positionBalle = PositionPasseDirecte;
            if (animation_de_passe.Item1 == PasseLobee.Item1)
            {
                positionBalle = PositionPasseLobee;
            }
            else if (animation_de_passe.Item1 == PasseATerre.Item1)
            {
                positionBalle = PositionPasseATerre;
            }
            else if (animation_de_passe.Item1 == PasseDirecte.Item1)
            {
                positionBalle = PositionPasseDirecte;
            }
            else if (animation_de_passe.Item1 == ReceptionPasseATerre.Item1)
            {
                positionBalle = PositionReceptionPasseATerre;
            }
            else if (animation_de_passe.Item1 == ReceptionPasseDirecte.Item1)
            {
                positionBalle = PositionReceptionPasseDirecte;
            }
            else if (animation_de_passe.Item1 == ReceptionPasseLobee.Item1)
            {
                positionBalle = PositionReceptionPasseLobee;
            }
            // The offset is scaled in the local frame before conversion, as in the free-throw
            // helper, so only the distance from the player changes.
            positionBalle *= scale;
            return ConvertirPositionDansLeRepereDuJeuDepuis3DSMAX(positionBalle, _positionDuJoueur, _pointRegarde);
        }

        /// <summary>
        /// Retourne la position de la balle lors d'un rebond.
        /// </summary>
        public static Position GetPositionBalleFromTypeRebond(AnimationDetails animation_de_passe, Position _positionDuJoueur, Position _pointRegarde, float scale)
        {
            // Every animation, whether it matches PrendreUnRebond or not, yields PositionRebond,
            // scaled and converted around the player.
            Position positionBalle = PositionRebond;
            if (animation_de_passe.Item1 == PrendreUnRebond.Item1)
            {
                positionBalle = PositionRebond;
            }
            positionBalle *= scale;
            return ConvertirPositionDansLeRepereDuJeuDepuis3DSMAX(positionBalle, _positionDuJoueur, _pointRegarde);
        }

        /// <summary>
        /// Retourne la position de la balle au lâcher d'un tir.
        /// </summary>
        public static Position GetPositionBalleFromTir(AnimationDetails _AnimationChoisie, Position _positionDuJoueur, Position _pointRegarde, float scale)
        {
            Position positionBalle = null;
            // The checks run in order and the first equal Item1 wins. Any descriptors sharing an
            // Item1 resolve to whichever branch comes first.
            if (_AnimationChoisie.Item1 == TirExterieur1_R.Item1)
                positionBalle = PositionTirExterieur1_R;
            else if (_AnimationChoisie.Item1 == TirExterieur1_L.Item1)
                positionBalle = PositionTirExterieur1_L;
            else if (_AnimationChoisie.Item1 == TirInterieur1_R.Item1)
                positionBalle = PositionTirInterieur1_R;
            else if (_AnimationChoisie.Item1 == TirInterieur1_L.Item1)
                positionBalle = PositionTirInterieur1_L;
            else if (_AnimationChoisie.Item1 == TirSousLeCercleDroite.Item1)
                positionBalle = PositionTirSousLeCercleDroite;
            else if (_AnimationChoisie.Item1 == TirSousLeCercleGauche.Item1)
                positionBalle = PositionTirSousLeCercleGauche;
            else if (_AnimationChoisie.Item1 == LayUpGaucheLong1.Item1)
                positionBalle = PositionLayUpGaucheLong1;
            else if (_AnimationChoisie.Item1 == LayUpDroiteLong1.Item1)
                positionBalle = PositionLayUpDroiteLong1;
            else if (_AnimationChoisie.Item1 == LayUpGaucheCourt1.Item1)
                positionBalle = PositionLayUpGaucheCourt1;
            else if (_AnimationChoisie.Item1 == LayUpDroiteCourt1.Item1)
                positionBalle = PositionLayUpDroiteCourt1;
            else if (_AnimationChoisie.Item1 == TearDrop1.Item1)
                positionBalle = PositionTearDrop1;
            else if (_AnimationChoisie.Item1 == Dunk1.Item1)
                positionBalle = PositionTirDunk1;
            // Scaling is applied to a new Position built from the selected constant, not to the
            // shared static reference.
            positionBalle = new Position(positionBalle);
            positionBalle *= scale;
            return ConvertirPositionDansLeRepereDuJeuDepuis3DSMAX(positionBalle, _positionDuJoueur, _pointRegarde);
        }
    }
}
