using System;
using LibTRANSVERSE.Helper;
using LibLOCA;

namespace LibMETIER.Matchs.Joue.Scores
{
    /// <summary>
    /// Une case de type "Serie en cours actuelle".
    /// </summary>
    public class SerieEnCoursActuelle
    {
        /// <summary>
        /// Score du match.
        /// </summary>
        private ScoreMatch _parent;
        /// <summary>
        /// Série de l'équipe owner.
        /// </summary>
        private short _serieHome;
        /// <summary>
        /// Série de l'équipe invité.
        /// </summary>
        private short _serieAway;
        /// <summary>
        /// Temps écoulé depuis le début de la série.
        /// </summary>
        private int _debutSerie;

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="parent">Score.</param>
        public SerieEnCoursActuelle(ScoreMatch parent)
        {
            _parent = parent;
            _serieHome = 0;
            _serieAway = 0;
            _debutSerie = 0;
        }

        /// <summary>
        /// Méthode permettant de rajouter des points dans la série en fonction de l'équipe choisie.
        /// </summary>
        /// <param name="index_equipe">Index équipe (0: home; 1: away).</param>
        /// <param name="nb_points">Nombre de points.</param>
        public void AjouterScore(int index_equipe, short nb_points)
        {
            try
            {
                // The run continues when the scoring team already leads it, or when its points are
                // smaller than the current gap. For example, with home 6 and away 0, away scoring
                // 2 gives 6 - 2 > 0, so the run becomes 6 - 2. Anything else, including the first
                // score from 0 - 0, restarts the run.
                if (((_serieHome > _serieAway) && index_equipe == 0) || ((_serieAway > _serieHome) && index_equipe == 1) ||
                    Math.Abs(_serieHome - _serieAway) - nb_points > 0)
                {
                    switch (index_equipe)
                    {
                        case 0:
                            _serieHome += nb_points;
                            break;
                        case 1:
                            _serieAway += nb_points;
                            break;
                    }

                    double ratio = 0;
                    int ss1 = _serieAway, ss2 = _serieHome;
                    if (_serieAway > _serieHome)
                    {
                        ss1 = _serieHome;
                        ss2 = _serieAway;
                    }
                    ratio = (double)ss1 / (double)ss2;

                    // A run stops being one-sided once the smaller side passes 5 and reaches 40%
                    // of the larger. For example, home 12 against away 6 gives 0.5, so the run
                    // restarts with only the latest points.
                    if (ss1 > 5 && ratio >= 0.4)
                        RefaireUneSerie(index_equipe, nb_points);
                }
                else
                    RefaireUneSerie(index_equipe, nb_points);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterScore"));
            }
        }

        /// <summary>
        /// Méthode permettant de recommencer une série.
        /// </summary>
        /// <param name="index_equipe">Index équipe (0: home; 1: away).</param>
        /// <param name="nb_points">Nombre de points.</param>
        private void RefaireUneSerie(int index_equipe, short nb_points)
        {
            _serieHome = 0;
            _serieAway = 0;

            switch (index_equipe)
            {
                case 0:
                    _serieHome += nb_points;
                    break;
                case 1:
                    _serieAway += nb_points;
                    break;
            }

            // The start of the run is the parent's elapsed time at the moment of the restart.
            _debutSerie = _parent.TempsEcoule;
        }

        /// <summary>
        /// Méthode permettant de retourner la série en cours actuelle.
        /// </summary>
        /// <param name="nom_home">Nom de l'équipe home.</param>
        /// <param name="nom_away">Nom de l'équipe away.</param>
        /// <returns>Série en cours actuelle.</returns>
        public string GetSerieEnCours(string nom_home, string nom_away)
        {
            string serie = string.Empty;
            try
            {
                // Any tie shows the literal "0 - 0", whatever the counts are.
                if (_serieHome == _serieAway)
                {
                    serie = "0 - 0";
                }
                else
                {
                    int ss = _parent.TempsEcoule - _debutSerie;

                    // The duration is in milliseconds. The 1000 ms floor makes a run that has just
                    // started show 0' 01 instead of 0' 00.
                    if (ss < 1000)
                        ss = 1000;

                    int minutes = Convert.ToInt32(Math.Floor(((decimal)ss / new decimal(60000))));
                    // Example: 125000 ms gives 2 minutes and 5 seconds, shown as "2' 05".
                    int secondes = ((ss - (minutes * 60000))) / 1000;

                    string time = string.Empty;
                    if (secondes < 10)
                    {
                        time = minutes.ToString() + "' 0" + secondes.ToString();
                    }
                    else
                    {
                        time = minutes.ToString() + "' " + secondes.ToString();
                    }
                    // The leading team's count is always placed first.
                    if (_serieHome > _serieAway)
                        serie = Localisation.GetStringFromResources("MATCH_SERIE_TIME_EN_COURS").Replace("#team", nom_home).Replace("#s1", (_serieHome).ToString() + " - " + (_serieAway).ToString()).Replace("#time", time);
                    else
                        serie = Localisation.GetStringFromResources("MATCH_SERIE_TIME_EN_COURS").Replace("#team", nom_away).Replace("#s1", (_serieAway).ToString() + " - " + (_serieHome).ToString()).Replace("#time", time);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetSerieEnCours"));
            }
            // Empty string when an exception was caught.
            return serie;
        }
    }
}
