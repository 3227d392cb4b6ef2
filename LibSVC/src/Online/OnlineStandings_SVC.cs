/*
 * Client for an online rankings web API. It logs users in, registers them, resets passwords, and
 * reports game events to the server as query-string URLs: game creation or loading, session end,
 * match results, trophies and achievements. Responses are routed by TYPE_REQUETE to a matching
 * Fin* parser, which deserializes the JSON answer, updates shared static state (IsConnected,
 * _user, _currentPartie) and fires the stored callback. Most reporting calls that fail the
 * connection or login check are queued as InformationEchouee records, saved to a binary file
 * between runs and replayed in order by EnvoyerLesInformationsEchouees, which a successful login
 * triggers. InitialiserLesClassementsEnLigne must run first because it creates that queue and sets
 * the storage path, and a game must be created or loaded before match results are sent.
 */
using LibMEMOIRE.Partie;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Simule;
using LibMETIER.Online;
using LibMETIER.Online.OffLineStorage;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web.Script.Serialization;
using LibCONSTANTES.Options;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions;
using LibSVC.Competitions;
using LibLOCA;

namespace LibSVC.Online
{
    public class OnlineStandings_SVC
    {
        /// <summary>
        /// Result handed to the login callback; WRONG_LOGIN_PASS is produced only for one specific
        /// server code, and every other failure collapses to UNKNOWN_ERROR or NO_CONNECTION.
        /// </summary>
        public enum TYPE_ERREUR_CONNEXION { SUCCESS, NO_CONNECTION, UNKNOWN_ERROR,WRONG_LOGIN_PASS }
        public enum TYPE_ERREUR_INSCRIPTION { SUCCESS, EXISTING_USERNAME,EXISTING_EMAIL,NO_CONNECTION, UNKNOWN_ERROR, INVALID_NICKNAME, INVALID_EMAIL }
        public enum TYPE_ERREUR_RESET_PASSWORD { SUCCESS, WRONG_EMAIL, NO_CONNECTION, UNKNOWN_ERROR }
        public enum TYPE_CREATION_PARTIE { SUCCESS, UNKNOWN_ERROR }
        public enum TYPE_CHARGER_PARTIE { SUCCESS, UNKNOWN_ERROR }
        public enum TYPE_AJOUT_TROPHEE { SUCCESS, UNKNOWN_ERROR }
        public enum TYPE_AJOUT_SUCCES { SUCCESS, UNKNOWN_ERROR }
        public enum TYPE_RESULTAT_MATCH { SUCCESS, UNKNOWN_ERROR }
        public enum TYPE_TERMINER_SESSION { SUCCESS, UNKNOWN_ERROR }
        /// <summary>
        /// Selects which Fin* parser the dispatch switches run on a response; DEBUT_SESSION has no
        /// case in those switches, so an answer for it would not be parsed.
        /// </summary>
        public enum TYPE_REQUETE { CONNEXION, INSCRIPTION, RESET_PASS, DEBUT_SESSION, FIN_SESSION, CREER_PARTIE,CHARGER_PARTIE, AJOUT_RESULTAT_MATCH, AJOUT_SUCCES, AJOUT_TROPHEE, GET_RANKING}
        /// <summary>
        /// Base of every API call; each method appends an endpoint path and its query string to it.
        /// </summary>
        private const string _urlAPI = "http://www.hoopsgame.example/apipbm/";
        /// <summary>
        /// Prefix for Monitoring log entries, combined with the current method name.
        /// </summary>
        private const string nomClasse = "OnlineStandings_SVC";

        /// <summary>
        /// Set by InitialiserLesClassementsEnLigne; SauvegarderLesInformationsEchouees overwrites
        /// this file with the pending queue.
        /// </summary>
        private static string _fileOffLineStorage = "";
        /// <summary>
        /// One serializer instance shared by every Fin* parser to turn the response text into
        /// ServeurAnswer or ServeurAnswerStandings objects.
        /// </summary>
        private static JavaScriptSerializer serializer = new JavaScriptSerializer();
        private static WebClient client = new WebClient();
        /// <summary>
        /// Becomes true only when a login answer has result 1, and is reset to false at the start
        /// of each login or password reset; the reporting methods require it together with a
        /// non-null _user.
        /// </summary>
        public static bool IsConnected = false;
        /// <summary>
        /// Filled from the login answer; its id and token are embedded in every game, achievement
        /// and ranking URL.
        /// </summary>
        private static UserOnlineStanding _user;
        /// <summary>
        /// Game currently open on the server, set by FinCreationPartie or FinChargerPartie and
        /// cleared by TerminerSession and by initialization; match results require it and trophies
        /// take its id unless given one.
        /// </summary>
        private static ServerPartie _currentPartie;
        /// <summary>
        /// Each callback field holds only the most recent caller's delegate, since every new
        /// request of that kind overwrites it before the response is parsed.
        /// </summary>
        public static CallBackConnexion _callBackConnection;
        private static CallBackResetPassWord _callBackResetPassword;
        private static CallBackRegister _callBackRegister;
        private static RafraichissementEnCours _callbackRafraichissement;
        private static RafraichissementTermine _callbackRafraichissementTermine;
        /// <summary>
        /// Pending reports that could not be sent; null until InitialiserLesClassementsEnLigne
        /// runs, and AjouterInformationEchouee ignores additions while it is null.
        /// </summary>
        private static List<InformationEchouee> _informationsEchouees;
        private static CallBackClassement _callBackClassement;

        public delegate void CallBackConnexion(TYPE_ERREUR_CONNEXION retour);
        public delegate void CallBackRegister(TYPE_ERREUR_INSCRIPTION retour);
        public delegate void CallBackResetPassWord(TYPE_ERREUR_RESET_PASSWORD retour);

        #region methodes connexion/inscription/reset password
        /// <summary>
        /// Connexion d'un utilisateur avec son pseudo et password
        /// </summary>
        public static void ConnecterLUtilisateur(string pseudo, string password, CallBackConnexion callback, bool isAsync = false)
        {
            try
            {
                // Stored in a static field because the Fin* handler reached through the dispatcher
                // has no other way to get back to the caller.
                _callBackConnection = callback;
                // Cleared before the attempt so any failure path leaves the client in a logged-out
                // state.
                IsConnected = false;
                // Pseudo and password are escaped with Uri.EscapeDataString so characters such as
                // '&' or spaces cannot break the query string; the game version is sent as v.
                string url = _urlAPI + "login/?pseudo=" + Uri.EscapeDataString(pseudo) + "&pass=" + Uri.EscapeDataString(password) + "&v="+Options_CONSTANTES.vjeu;
                // When the reachability check fails, the server is never contacted and the
                // callback receives NO_CONNECTION directly.
                if (ConnexionInternet_SVC.VerifierConnexion("http://www.google.com"))
                {
                    // With isAsync false the request is synchronous, so FinRequeteConnexion and
                    // the callback have both run before this method returns.
                    if(isAsync)
                        AppelerLeServeur(url,  TYPE_REQUETE.CONNEXION);
                    else
                        AppelerLeServeurNonAsync(url,  TYPE_REQUETE.CONNEXION);
                }
                else
                    callback(TYPE_ERREUR_CONNEXION.NO_CONNECTION);
            }
            catch (Exception e)
            {
                // Any exception is logged and reported to the caller as UNKNOWN_ERROR, so the
                // callback fires on every path that does not reach the server.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ConnecterLUtilisateur"));
                callback(TYPE_ERREUR_CONNEXION.UNKNOWN_ERROR);
            }
        }

        /// <summary>
        /// Turns the login response text into a TYPE_ERREUR_CONNEXION, records the user on success
        /// and notifies the stored callback.
        /// </summary>
        private static void FinRequeteConnexion(string retour_requete)
        {
            // The UNKNOWN_ERROR default covers an empty or null body, an unparsable answer and any
            // failure code other than the one recognized below.
            TYPE_ERREUR_CONNEXION type = TYPE_ERREUR_CONNEXION.UNKNOWN_ERROR;
            try
            {
                if(retour_requete == null || retour_requete.Length == 0)
                    type = TYPE_ERREUR_CONNEXION.UNKNOWN_ERROR;
                else
                {
                    ServeurAnswer answer = serializer.Deserialize<ServeurAnswer>(retour_requete);
                    // result == 1 is the server's success marker; the answer's user object then
                    // becomes _user.
                    if(answer!=null && answer.result == 1)
                    {
                        type = TYPE_ERREUR_CONNEXION.SUCCESS;
                        IsConnected = true;
                        _user = answer.user;
                    }
                    else if(answer != null)
                    {
                        // Only code PBMce02 is mapped, to WRONG_LOGIN_PASS; any other non-null
                        // code falls through the switch and keeps UNKNOWN_ERROR.
                        if(answer.code !=null)
                        {
                            switch(answer.code)
                            {
                                case "PBMce02":
                                    type = TYPE_ERREUR_CONNEXION.WRONG_LOGIN_PASS;
                                    break;
                            }
                        }
                        else
                            type = TYPE_ERREUR_CONNEXION.UNKNOWN_ERROR;
                    }
                    else
                        type = TYPE_ERREUR_CONNEXION.UNKNOWN_ERROR;
                }

                // Queued offline reports are flushed right after a successful login, synchronously
                // and before the callback fires, since only now is a valid token available for
                // their URLs.
                if(type == TYPE_ERREUR_CONNEXION.SUCCESS)
                    EnvoyerLesInformationsEchouees();
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinRequeteConnexion"));
            }
            // Invoked outside the try so the callback still fires after a parse exception,
            // carrying UNKNOWN_ERROR.
            if(_callBackConnection != null)
                _callBackConnection(type);
        }

        /// <summary>
        /// Asks the server to start a password reset for the given email; the request is always
        /// synchronous, so the callback has fired by the time this returns.
        /// </summary>
        public static void ResetPassword(string email, CallBackResetPassWord callback)
        {
            try
            {
                _callBackResetPassword = callback;
                // Marks the client as logged out; _user is left as it was, but the reporting
                // methods check IsConnected and will stop sending.
                IsConnected = false;
                string url = _urlAPI + "resetpass/?email=" + Uri.EscapeDataString(email);
                // Unreachable network gives NO_CONNECTION without contacting the server.
                if (ConnexionInternet_SVC.VerifierConnexion("http://www.google.com"))
                {
                    AppelerLeServeurNonAsync(url, TYPE_REQUETE.RESET_PASS);
                }
                else
                    callback(TYPE_ERREUR_RESET_PASSWORD.NO_CONNECTION);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ResetPassword"));
                callback(TYPE_ERREUR_RESET_PASSWORD.UNKNOWN_ERROR);
            }
        }

        /// <summary>
        /// Same parsing pattern as the login handler: only code PBMce04 is mapped, to WRONG_EMAIL,
        /// and everything else that is not result 1 becomes UNKNOWN_ERROR.
        /// </summary>
        private static void FinRequeteResetPass(string retour_requete)
        {
            TYPE_ERREUR_RESET_PASSWORD type = TYPE_ERREUR_RESET_PASSWORD.UNKNOWN_ERROR;
            try
            {
                if (retour_requete == null || retour_requete.Length == 0)
                    type = TYPE_ERREUR_RESET_PASSWORD.UNKNOWN_ERROR;
                else
                {
                    ServeurAnswer answer = serializer.Deserialize<ServeurAnswer>(retour_requete);
                    if (answer != null && answer.result == 1)
                    {
                        type = TYPE_ERREUR_RESET_PASSWORD.SUCCESS;
                    }
                    else if (answer != null)
                    {
                        if (answer.code != null)
                        {
                            switch (answer.code)
                            {
                                case "PBMce04":
                                    type = TYPE_ERREUR_RESET_PASSWORD.WRONG_EMAIL;
                                    break;
                            }
                        }
                        else
                            type = TYPE_ERREUR_RESET_PASSWORD.UNKNOWN_ERROR;
                    }
                    else
                        type = TYPE_ERREUR_RESET_PASSWORD.UNKNOWN_ERROR;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinRequeteResetPass"));
            }
            // Fires after the try so the callback is notified even when deserialization throws.
            if (_callBackResetPassword != null)
                _callBackResetPassword(type);
        }

        /// <summary>
        /// Registers a new account; id_pays goes into the query as an integer country id. It does
        /// not log the user in, so IsConnected and _user are untouched.
        /// </summary>
        public static void InscrireLUtilisateur(string pseudo, string mdp, string email, int id_pays, CallBackRegister callback)
        {
            try
            {
                _callBackRegister = callback;
                string url = _urlAPI + "subscribe/?pseudo=" + Uri.EscapeDataString(pseudo) + "&pass="+Uri.EscapeDataString(mdp)+"&email="+Uri.EscapeDataString(email)+"&country="+id_pays;
                if (ConnexionInternet_SVC.VerifierConnexion("http://www.google.com"))
                {
                    AppelerLeServeurNonAsync(url, TYPE_REQUETE.INSCRIPTION);
                }
                else
                    callback(TYPE_ERREUR_INSCRIPTION.NO_CONNECTION);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InscrireLUtilisateur"));
                callback(TYPE_ERREUR_INSCRIPTION.UNKNOWN_ERROR);
            }
        }

        /// <summary>
        /// Maps the registration response to TYPE_ERREUR_INSCRIPTION, reading per-field error codes
        /// when the server rejects the form.
        /// </summary>
        private static void FinRequeteInscription(string retour_requete)
        {
            TYPE_ERREUR_INSCRIPTION type = TYPE_ERREUR_INSCRIPTION.UNKNOWN_ERROR;
            try
            {
                if (retour_requete == null || retour_requete.Length == 0)
                    type = TYPE_ERREUR_INSCRIPTION.UNKNOWN_ERROR;
                else
                {
                    ServeurAnswer answer = serializer.Deserialize<ServeurAnswer>(retour_requete);
                    if (answer != null && answer.result == 1)
                    {
                        type = TYPE_ERREUR_INSCRIPTION.SUCCESS;
                    }
                    else if (answer != null)
                    {
                        if (answer.code != null)
                        {
                            switch (answer.code)
                            {
                                // PBMce03 carries a list of field-level errors in answer.errors;
                                // with no list the result stays UNKNOWN_ERROR.
                                case "PBMce03":
                                    if (answer.errors != null)
                                    {
                                        // SUCCESS is used here as a "nothing matched yet" marker
                                        // that keeps the loop running.
                                        type = TYPE_ERREUR_INSCRIPTION.SUCCESS;
                                        // The loop stops at the first recognized field code; for
                                        // errors [unrecognized, PBMce03b, PBMce03a] the result is
                                        // EXISTING_USERNAME and the nickname error is not
                                        // reported.
                                        for (int i = 0; i < answer.errors.Length && type == TYPE_ERREUR_INSCRIPTION.SUCCESS; i++)
                                        {
                                            switch (answer.errors[i].code)
                                            {
                                                case "PBMce03a":
                                                    type = TYPE_ERREUR_INSCRIPTION.INVALID_NICKNAME;
                                                    break;
                                                case "PBMce03b":
                                                    type = TYPE_ERREUR_INSCRIPTION.EXISTING_USERNAME;
                                                    break;
                                                case "PBMce03e":
                                                    type = TYPE_ERREUR_INSCRIPTION.EXISTING_EMAIL;
                                                    break;
                                                case "PBMce03d":
                                                    type = TYPE_ERREUR_INSCRIPTION.INVALID_EMAIL;
                                                    break;
                                            }
                                        }
                                        // If no field code was recognized the marker is turned
                                        // into UNKNOWN_ERROR, so a rejected registration is not
                                        // reported as SUCCESS.
                                        if (type == TYPE_ERREUR_INSCRIPTION.SUCCESS)
                                            type = TYPE_ERREUR_INSCRIPTION.UNKNOWN_ERROR;
                                    }
                                    break;
                            }
                        }
                        else
                            type = TYPE_ERREUR_INSCRIPTION.UNKNOWN_ERROR;
                    }
                    else
                        type = TYPE_ERREUR_INSCRIPTION.UNKNOWN_ERROR;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinRequeteInscription"));
            }
            if (_callBackRegister != null)
                _callBackRegister(type);
        }

        #endregion

        #region methodes classements
        /// <summary>
        /// Opens a new game on the server for the chosen club, championship and national team; on
        /// the synchronous path FinCreationPartie sets _currentPartie before this returns.
        /// </summary>
        public static void CreerUnePartie(bool async, string nomPartie, int id_equipe_club, int id_championnat, int id_equipe_nationale, string date_start = "")
        {
            string retour = "";
            try
            {
                // An empty date_start is replaced by the local time as "yyyy-MM-dd HH:mm:ss";
                // replays pass the stored date, so the server receives the time of the original
                // call. A null date_start throws here and is only logged.
                if (date_start.Length == 0)
                    date_start = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Without connection, login or user, a CreationPartie record carrying the date is
                // queued so a later replay recreates the game.
                if (ConnexionInternet_SVC.VerifierConnexion("http://www.hoopsgame.example") && IsConnected && _user != null)
                {
                    // The game version is sent twice, as annee_jeu and as v.
                    string url = _urlAPI + "game/?action=create&id=" + _user.id + "&token=" + _user.token + "&date_start=" + date_start + "&id_equipe_club=" + id_equipe_club + "&id_equipe_nationale=" + id_equipe_nationale + "&id_championnat=" + id_championnat + "&nom_partie=" + nomPartie+ "&annee_jeu="+Options_CONSTANTES.vjeu + "&v=" + Options_CONSTANTES.vjeu;
                    if (async)
                        AppelerLeServeur(url, TYPE_REQUETE.CREER_PARTIE);
                    else
                        retour = AppelerLeServeurNonAsync(url, TYPE_REQUETE.CREER_PARTIE);
                }
                else
                    AjouterInformationEchouee(new CreationPartie(nomPartie, id_equipe_club, id_championnat, id_equipe_nationale, date_start));

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreerUnePartie"));
            }
        }

        /// <summary>
        /// Accepts the creation only if result is 1, the nested session object exists with result
        /// 1, and a partie is returned; a null answer throws, is logged, and gives UNKNOWN_ERROR.
        /// </summary>
        private static TYPE_CREATION_PARTIE FinCreationPartie(string retour)
        {
            TYPE_CREATION_PARTIE retourFin = TYPE_CREATION_PARTIE.UNKNOWN_ERROR;
            try
            {
                if(retour == null || retour.Length==0)
                    retourFin = TYPE_CREATION_PARTIE.UNKNOWN_ERROR;
                else
                {
                    ServeurAnswer answer = serializer.Deserialize<ServeurAnswer>(retour);
                    if (answer.result == 1 && answer.session != null && answer.session.result == 1 && answer.partie != null)
                    {
                        retourFin = TYPE_CREATION_PARTIE.SUCCESS;
                        // Later match and trophy URLs take their id_partie from this object.
                        _currentPartie = answer.partie;
                    }
                    else
                        retourFin = TYPE_CREATION_PARTIE.UNKNOWN_ERROR;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinCreationPartie"));
            }
            return retourFin;
        }

        /// <summary>
        /// Reopens an existing game by name (by_name=1 with the name in id_partie); returns the raw
        /// response only on the synchronous path, otherwise an empty string.
        /// </summary>
        public static string ChargerUnePartie(bool async, string nomPartie, string date_start = "")
        {
            string retour = string.Empty;
            try
            {
                // Same default as creation: an empty date_start becomes the current local time.
                if (date_start.Length == 0)
                    date_start = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // Failing the checks queues a ChargerPartie record with the name and date for
                // replay.
                if (ConnexionInternet_SVC.VerifierConnexion("http://www.hoopsgame.example") && IsConnected && _user != null)
                {
                    string url = _urlAPI + "game/?action=start&id=" + _user.id + "&token=" + _user.token + "&date_start=" + date_start + "&by_name=1&id_partie=" + nomPartie + "&v=" + Options_CONSTANTES.vjeu;
                    if (async)
                        AppelerLeServeur(url, TYPE_REQUETE.CHARGER_PARTIE);
                    else
                        retour = AppelerLeServeurNonAsync(url, TYPE_REQUETE.CHARGER_PARTIE);
                }
                else
                    AjouterInformationEchouee(new ChargerPartie(nomPartie, date_start));

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChargerUnePartie"));
            }
            return retour;
        }

        /// <summary>
        /// Unlike FinCreationPartie, loading needs no session object: result 1 plus a returned
        /// partie is enough to set _currentPartie.
        /// </summary>
        private static TYPE_CHARGER_PARTIE FinChargerPartie(string retour)
        {
            TYPE_CHARGER_PARTIE retourFin = TYPE_CHARGER_PARTIE.UNKNOWN_ERROR;
            try
            {
                if (retour == null || retour.Length == 0)
                    retourFin = TYPE_CHARGER_PARTIE.UNKNOWN_ERROR;
                else
                {
                    ServeurAnswer answer = serializer.Deserialize<ServeurAnswer>(retour);
                    if (answer.result == 1 && answer.partie != null)
                    {
                        retourFin = TYPE_CHARGER_PARTIE.SUCCESS;
                        _currentPartie = answer.partie;
                    }
                    else
                        retourFin = TYPE_CHARGER_PARTIE.UNKNOWN_ERROR;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinChargerPartie"));
            }
            return retourFin;
        }

        public static void DemarrerSession()
        {
        }

        /// <summary>
        /// Closes the server session for the current game and returns the raw response on the
        /// synchronous path.
        /// </summary>
        public static string TerminerSession(bool async,string date_end = "")
        {
            // Cleared first, whatever happens next, so until another create or load, match results
            // are dropped while online and trophies are neither sent nor queued.
            _currentPartie = null;
            string retour = string.Empty;
            try
            {
                // Empty date_end defaults to the current local time in "yyyy-MM-dd HH:mm:ss".
                if (date_end.Length == 0)
                    date_end = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                // Failing the checks queues a FinSession record holding date_end.
                if (ConnexionInternet_SVC.VerifierConnexion("http://www.hoopsgame.example") && IsConnected && _user != null)
                {
                    string url = _urlAPI + "game/?action=end&id=" + _user.id + "&token=" + _user.token + "&date_end=" + date_end + "&v=" + Options_CONSTANTES.vjeu;
                    if (async)
                        AppelerLeServeur(url, TYPE_REQUETE.FIN_SESSION);
                    else
                        retour = AppelerLeServeurNonAsync(url, TYPE_REQUETE.FIN_SESSION);
                }
                else
                    AjouterInformationEchouee(new FinSession( date_end));

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("TerminerSession"));
            }
            return retour;
        }

        /// <summary>
        /// Success depends only on result == 1; empty input or an exception yields UNKNOWN_ERROR.
        /// </summary>
        private static TYPE_TERMINER_SESSION FinTerminerSession(string retour)
        {
            TYPE_TERMINER_SESSION retourFin = TYPE_TERMINER_SESSION.UNKNOWN_ERROR;
            try
            {
                if (retour == null || retour.Length == 0)
                    retourFin = TYPE_TERMINER_SESSION.UNKNOWN_ERROR;
                else
                {
                    ServeurAnswer answer = serializer.Deserialize<ServeurAnswer>(retour);
                    if (answer.result == 1)
                    {
                        retourFin = TYPE_TERMINER_SESSION.SUCCESS;
                    }
                    else
                        retourFin = TYPE_TERMINER_SESSION.UNKNOWN_ERROR;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinTerminerSession"));
            }
            return retourFin;
        }

        /// <summary>
        /// Reports a played match for the user's team, sent asynchronously with is_match_simule=0.
        /// </summary>
        public static void AjouterUnMatch(MatchJoue match)
        {
            try
            {
                // UserId indexes Equipes; index 0 is paired with the home score, so with home 80,
                // away 75 and UserId 0, score_equipe_joueur is 80 and score_equipe_autre 75.
                byte idEquipeJoueur = match.UserId;

                // A UserId of 10 sends nothing.
                if (idEquipeJoueur != 10)
                {
                    // Index of the opposing team in Equipes, used for its id, rating, renown and
                    // score.
                    byte idAutre = Match.GetEquipeAutre(idEquipeJoueur);
                    // Sent only when the user's Moyennej exceeds the opponent's by less than 3:
                    // 72.5 against 70 gives 2.5 and is sent, 74 against 70 gives 4 and is skipped;
                    // any case where the user is rated lower also passes.
                    if(match.Equipes[idEquipeJoueur].Moyennej - match.Equipes[idAutre].Moyennej <3)
                            AjouterUnMatch(true, false, match.ObjetMatch.IdMatch, match.Equipes[idEquipeJoueur].ObjetEquipe.IdEquipe,
                            match.Equipes[idAutre].ObjetEquipe.IdEquipe, idEquipeJoueur == match.EquipeQuiJoueADomicile,
                            match.Equipes[idAutre].Moyennej, match.Equipes[idEquipeJoueur].Moyennej,
                            System.Convert.ToInt32(match.Equipes[idAutre].ObjetEquipe.Renomee), System.Convert.ToInt32(match.Equipes[idEquipeJoueur].ObjetEquipe.Renomee),
                            idEquipeJoueur == 0 ? match.Score.GetPointsAway() : match.Score.GetPointsHome(), idEquipeJoueur == 0 ? match.Score.GetPointsHome() : match.Score.GetPointsAway(),match.CompetitionDuMatch.Id);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnMatch"));
            }
        }
        /// <summary>
        /// Same rules as the played-match overload, but with is_match_simule=1 and scores read from
        /// ScoreHome and ScoreAway.
        /// </summary>
        public static void AjouterUnMatch(MatchSimule match)
        {
            try
            {
                byte idEquipeJoueur = match.UserId;

                if (idEquipeJoueur != 10)
                {
                    byte idAutre = Match.GetEquipeAutre(idEquipeJoueur);
                    if (match.Equipes[idEquipeJoueur].Moyennej - match.Equipes[idAutre].Moyennej < 3)
                        AjouterUnMatch(true, true, match.ObjetMatch.IdMatch, match.Equipes[idEquipeJoueur].ObjetEquipe.IdEquipe,
                            match.Equipes[idAutre].ObjetEquipe.IdEquipe, idEquipeJoueur == match.EquipeQuiJoueADomicile,
                            match.Equipes[idAutre].Moyennej, match.Equipes[idEquipeJoueur].Moyennej,
                            System.Convert.ToInt32(match.Equipes[idAutre].ObjetEquipe.Renomee), System.Convert.ToInt32(match.Equipes[idEquipeJoueur].ObjetEquipe.Renomee),
                            idEquipeJoueur == 0 ? match.ScoreAway : match.ScoreHome, idEquipeJoueur == 0 ? match.ScoreHome : match.ScoreAway,match.CompetitionDuMatch.Id);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnMatch"));
            }
        }
        /// <summary>
        /// Builds and sends the match result URL; without connection, login or user it queues an
        /// AjoutResultatMatch record instead, which later takes the id_partie current at replay
        /// time.
        /// </summary>
        private static void AjouterUnMatch(bool async, bool isSimule, int id_match, int id_equipe_joueur, int id_equipe_autre, bool is_equipe_joueur_a_domicile, double moyenne_equipe_autre, double moyenne_equipe_joueur, int renommee_equipe_autre, int renommee_equipe_joueur, int score_equipe_autre, int score_equipe_joueur,int id_competition)
        {
            string retour = "";
            try
            {
                if (ConnexionInternet_SVC.VerifierConnexion("http://www.hoopsgame.example") && IsConnected && _user != null)
                {
                    // When online but no game is open, the result is neither sent nor queued.
                    if (_currentPartie != null)
                    {
                        // Ratings are formatted with InvariantCulture so 71.5 is sent as "71.5"
                        // rather than "71,5" under a French culture; booleans travel as "1" or
                        // "0".
                        string url = _urlAPI + "game/?action=match&id=" + _user.id + "&token=" + _user.token + "&id_partie=" + _currentPartie.id + "&id_equipe_joueur=" + id_equipe_joueur + "&id_equipe_autre=" + id_equipe_autre + "&is_equipe_joueur_a_domicile=" + (is_equipe_joueur_a_domicile ? "1" : "0") + "&moyenne_equipe_autre=" + moyenne_equipe_autre.ToString(CultureInfo.InvariantCulture) + "&moyenne_equipe_joueur=" + moyenne_equipe_joueur.ToString(CultureInfo.InvariantCulture) + "&renomee_equipe_autre=" + renommee_equipe_autre + "&renomee_equipe_joueur=" + renommee_equipe_joueur+"&is_match_simule=" +(isSimule? "1":"0")
                            +"&score_equipe_autre=" + score_equipe_autre+ "&score_equipe_joueur=" + score_equipe_joueur+"&id_match="+id_match +"&id_competition="+id_competition+ "&v="+Options_CONSTANTES.vjeu;
                        if(async)
                            AppelerLeServeur(url, TYPE_REQUETE.AJOUT_RESULTAT_MATCH);
                        else
                            retour= AppelerLeServeurNonAsync(url, TYPE_REQUETE.AJOUT_RESULTAT_MATCH);
                    }
                }
                else
                    AjouterInformationEchouee(new AjoutResultatMatch(isSimule, id_match, id_equipe_joueur, id_equipe_autre, is_equipe_joueur_a_domicile, moyenne_equipe_autre, moyenne_equipe_joueur, renommee_equipe_autre, renommee_equipe_joueur, score_equipe_autre, score_equipe_joueur,id_competition));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnMatch"));
            }
        }
        /// <summary>
        /// Success depends only on result == 1; an empty body or exception gives UNKNOWN_ERROR.
        /// </summary>
        private static TYPE_RESULTAT_MATCH FinAjoutResultatMatch(string retour)
        {
            TYPE_RESULTAT_MATCH retourFin = TYPE_RESULTAT_MATCH.UNKNOWN_ERROR;
            try
            {
                if (retour == null || retour.Length == 0)
                    retourFin = TYPE_RESULTAT_MATCH.UNKNOWN_ERROR;
                else
                {
                    ServeurAnswer answer = serializer.Deserialize<ServeurAnswer>(retour);
                    if (answer.result == 1)
                    {
                        retourFin = TYPE_RESULTAT_MATCH.SUCCESS;
                    }
                    else
                        retourFin = TYPE_RESULTAT_MATCH.UNKNOWN_ERROR;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinAjoutResultatMatch"));
            }
            return retourFin;
        }

        /// <summary>
        /// Reports a trophy asynchronously; only a positive IdCompetition is sent, and the
        /// competition's reputation comes from Competitions_SVC while the season is the year of
        /// Partie_Memoire.DateActuelle.
        /// </summary>
        public static void AjouterUnTrophee(Trophee trophee)
        {
            try
            {
                if (trophee.IdCompetition > 0)
                {
                    // A competition id that Competitions_SVC cannot resolve makes this throw,
                    // which is logged and nothing is sent or queued.
                    AjouterUnTrophee(true, trophee.IdCompetition, trophee.IdEquipe, (int)trophee.Position, Competitions_SVC.RechercherCompetitionParId(trophee.IdCompetition).Reputation, Partie_Memoire.DateActuelle.Year);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnTrophee"));
            }
        }
        /// <summary>
        /// id_partie &gt; 0 overrides _currentPartie, letting a replayed trophy reach the game it
        /// was earned in; when the checks fail, the trophy is queued only if a game is open,
        /// capturing that game's id.
        /// </summary>
        private static void AjouterUnTrophee(bool async, int id_competition, int id_equipe, int position_equipe, int reputation_competition, int annee,int id_partie = 0)
        {
            string retour = "";
            try
            {
                // Sends when online and logged in with either an open game or an explicit id;
                // otherwise an offline trophy with no open game is dropped.
                if (ConnexionInternet_SVC.VerifierConnexion("http://www.hoopsgame.example") && IsConnected && _user != null && (_currentPartie != null || id_partie > 0))
                {
                    string url = _urlAPI + "game/?action=trophy&id=" + _user.id + "&token=" + _user.token + "&id_partie=" + ((id_partie > 0) ? id_partie : _currentPartie.id) + "&id_competition=" + id_competition + "&id_equipe=" + id_equipe + "&position_equipe=" + position_equipe + "&reputation_competition=" + reputation_competition + "&saison=" + annee + "&v=" + Options_CONSTANTES.vjeu;
                    if (async)
                    {
                        AppelerLeServeur(url, TYPE_REQUETE.AJOUT_TROPHEE);
                    }
                    else
                        retour= AppelerLeServeurNonAsync(url, TYPE_REQUETE.AJOUT_TROPHEE);
                }
                else if(_currentPartie!=null)
                    AjouterInformationEchouee(new AjoutTrophee(id_competition,id_equipe,position_equipe,reputation_competition,annee,_currentPartie.id));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnTrophee"));
            }
        }
        /// <summary>
        /// Success depends only on result == 1.
        /// </summary>
        private static TYPE_AJOUT_TROPHEE FinAjoutTrophee(string retour)
        {
            TYPE_AJOUT_TROPHEE retourFin = TYPE_AJOUT_TROPHEE.UNKNOWN_ERROR;
            try
            {
                if (retour == null || retour.Length == 0)
                    retourFin = TYPE_AJOUT_TROPHEE.UNKNOWN_ERROR;
                else
                {
                    ServeurAnswer answer = serializer.Deserialize<ServeurAnswer>(retour);
                    if (answer.result == 1)
                    {
                        retourFin = TYPE_AJOUT_TROPHEE.SUCCESS;
                    }
                    else
                        retourFin = TYPE_AJOUT_TROPHEE.UNKNOWN_ERROR;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinAjoutTrophee"));
            }
            return retourFin;
        }

        /// <summary>
        /// Reports an achievement key for the user; it is not tied to a game, so no _currentPartie
        /// check is made.
        /// </summary>
        public static void AjouterUnSucces(bool async,string cle_succes)
        {
            string retour = "";
            try
            {
                // Failing the checks queues an AjoutSucces record with the key.
                if (ConnexionInternet_SVC.VerifierConnexion("http://www.hoopsgame.example") && IsConnected && _user != null)
                {
                    string url = _urlAPI + "success/?action=trophy&id=" + _user.id + "&token=" + _user.token + "&cle_succes=" + cle_succes + "&v=" + Options_CONSTANTES.vjeu;
                    if (async)
                        AppelerLeServeur(url, TYPE_REQUETE.AJOUT_SUCCES);
                    else
                        retour = AppelerLeServeurNonAsync(url, TYPE_REQUETE.AJOUT_SUCCES);
                }
                else
                    AjouterInformationEchouee(new AjoutSucces(cle_succes));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterUnSucces"));
            }
        }

        /// <summary>
        /// Success depends only on result == 1.
        /// </summary>
        private static TYPE_AJOUT_SUCCES FinAjoutSucces(string retour)
        {
            TYPE_AJOUT_SUCCES retourFin = TYPE_AJOUT_SUCCES.UNKNOWN_ERROR;
            try
            {
                if (retour == null || retour.Length == 0)
                    retourFin = TYPE_AJOUT_SUCCES.UNKNOWN_ERROR;
                else
                {
                    ServeurAnswer answer = serializer.Deserialize<ServeurAnswer>(retour);
                    if (answer.result == 1)
                    {
                        retourFin = TYPE_AJOUT_SUCCES.SUCCESS;
                    }
                    else
                        retourFin = TYPE_AJOUT_SUCCES.UNKNOWN_ERROR;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinAjoutSucces"));
            }
            return retourFin;
        }

        /// <summary>
        /// Replays every queued report synchronously, with progress and completion callbacks around
        /// the run; it dereferences the queue, so InitialiserLesClassementsEnLigne must have run.
        /// </summary>
        public static void EnvoyerLesInformationsEchouees()
        {
            try
            {
                // Nothing happens, and no callback fires, when the queue is empty or the
                // reachability check fails.
                if (_informationsEchouees.Count > 0 && ConnexionInternet_SVC.VerifierConnexion("http://www.google.com"))
                {
                    // The progress callback receives the localized ONLINE_RAFRAICHISSEMENT_ENCOURS
                    // text.
                    if (_callbackRafraichissement != null)
                        _callbackRafraichissement(Localisation.GetStringFromResources("ONLINE_RAFRAICHISSEMENT_ENCOURS"));
                    // Snapshot then clear: a replayed call that still fails its checks re-queues
                    // itself through AjouterInformationEchouee, so those items land in the emptied
                    // live list instead of the list being walked, which would otherwise keep
                    // growing under the loop.
                    List<InformationEchouee> liste = new List<InformationEchouee>(_informationsEchouees);
                    _informationsEchouees.Clear();
                    // Order matters: a replayed creation or loading sets _currentPartie
                    // synchronously, so the match results queued after it attach to that game.
                    for (int i = 0; i < liste.Count; i++)
                    {
                        EnvoyerInformationEchouee(liste[i]);

                    }
                    if (_callbackRafraichissementTermine != null)
                        _callbackRafraichissementTermine();
                }
            }
            catch (Exception e)
            {
                // On an exception the live queue is emptied, so snapshot items not yet replayed
                // and items re-queued during the run are both lost.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerLesInformationsEchouees"));
                _informationsEchouees.Clear();
            }
        }

        /// <summary>
        /// Routes one queued record to its sender by runtime type, always with async false so each
        /// finishes before the next; an unlisted subtype is ignored, and an exception is logged
        /// here so the outer loop continues.
        /// </summary>
        private static void EnvoyerInformationEchouee(InformationEchouee informationEchouee)
        {
            try
            {
                if (informationEchouee is AjoutResultatMatch)
                {
                    AjoutResultatMatch item = (AjoutResultatMatch)informationEchouee;
                    AjouterUnMatch(false,item.isSimule, item.id_match, item.id_equipe_joueur, item.id_equipe_autre, item.is_equipe_joueur_a_domicile, item.moyenne_equipe_autre, item.moyenne_equipe_joueur, item.renommee_equipe_autre, item.renommee_equipe_joueur, item.score_equipe_autre, item.score_equipe_joueur,item.id_competition);
                }
                else if (informationEchouee is AjoutSucces)
                {
                    AjoutSucces item = (AjoutSucces)informationEchouee;
                    AjouterUnSucces(false,item.cle_succes);
                }
                else if (informationEchouee is AjoutTrophee)
                {
                    AjoutTrophee item = (AjoutTrophee)informationEchouee;
                    // Passes the stored id_partie so the trophy targets the game it was earned in,
                    // even if another game is open now.
                    AjouterUnTrophee(false,item.id_competition, item.id_equipe, item.position_equipe, item.reputation_competition, item.annee,item.id_partie);
                }
                else if (informationEchouee is ChargerPartie)
                {
                    ChargerPartie item = (ChargerPartie)informationEchouee;
                    ChargerUnePartie(false, item.nomPartie, item.date_start );
                }
                else if (informationEchouee is CreationPartie)
                {
                    CreationPartie item = (CreationPartie)informationEchouee;
                    CreerUnePartie(false, item._nomPartie, item._idEquipeClub, item._idChampionnat, item._idEquipeNationale, item.date_start);
                }
                else if (informationEchouee is FinSession)
                {
                    FinSession item = (FinSession)informationEchouee;
                    TerminerSession(false,item.date_end);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EnvoyerInformationEchouee"));
            }
        }

        /// <summary>
        /// No-op while the queue is uninitialized; no duplicate check is made, so the same report
        /// can be queued twice.
        /// </summary>
        public static void AjouterInformationEchouee(InformationEchouee information)
        {
            if(_informationsEchouees!=null)
                _informationsEchouees.Add(information);
        }

        /// <summary>
        /// Receives a localized text describing the replay under way.
        /// </summary>
        public delegate void RafraichissementEnCours(string operation);
        public delegate void RafraichissementTermine();
        /// <summary>
        /// Initialise les classements en ligne et recharge les informations qui n'ont pas pû être envoyées en ligne
        /// </summary>
        public static void InitialiserLesClassementsEnLigne(RafraichissementEnCours callback, RafraichissementTermine callback_fin)
        {
            // Sets the replay callbacks, resets the queue and open game, and reloads reports saved
            // by an earlier run.
            try
            {
                _callbackRafraichissement = callback;
                _callbackRafraichissementTermine = callback_fin;
                // A fresh list ensures the queue exists even when the file is missing or cannot be
                // read.
                _informationsEchouees = new List<InformationEchouee>();
                _currentPartie = null;
                // Stored under Options_CONSTANTES.dossierMesDocuments in a Parameters folder;
                // SauvegarderLesInformationsEchouees writes to the same path.
                _fileOffLineStorage = Path.Combine(Options_CONSTANTES.dossierMesDocuments, "Parameters", "offlineStorage.pbm");
                // I/O errors such as a locked file are swallowed, leaving the empty queue in
                // place.
                try
                {
                    if (File.Exists(_fileOffLineStorage))
                    {
                        using (Stream stream = File.Open(_fileOffLineStorage, FileMode.Open))
                        {
                            BinaryFormatter bf = new BinaryFormatter();
                            // The binder limits which types the file may instantiate; a disallowed
                            // type throws SerializationException, which the outer catch logs,
                            // leaving the empty list.
                            bf.Binder = new InformationsEchoueesBinder();
                            _informationsEchouees = (List<InformationEchouee>)bf.Deserialize(stream);
                        }
                    }
                }
                catch (IOException) { }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InitialiserLesClassementsEnLigne"));
            }
        }
        /// <summary>
        /// Writes the pending queue to the storage file, trimming it first; it needs
        /// InitialiserLesClassementsEnLigne to have set the path and created the list.
        /// </summary>
        public static void SauvegarderLesInformationsEchouees()
        {
            try
            {
                if (_informationsEchouees != null)
                {
                    // Entries are appended at the end, so this drops the 50 oldest; the trim
                    // happens once per save: 260 entries become 210, while 400 become 350.
                    if (_informationsEchouees.Count > 250)
                        _informationsEchouees.RemoveRange(0, 50);

                    try
                    {
                        // FileMode.Create truncates any existing file, so saving an empty queue
                        // after a successful replay leaves a file with no pending reports.
                        using (Stream stream = File.Open(_fileOffLineStorage, FileMode.Create))
                        {
                            BinaryFormatter bf1 = new BinaryFormatter();
                            bf1.Serialize(stream, _informationsEchouees);
                        }
                    }
                    catch (IOException e)
                    {
                        Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SauvegarderLesInformationsEchouees"));
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SauvegarderLesInformationsEchouees"));
            }
        }

        /// <summary>
        /// Restricts binary deserialization of the offline file to the queue's own types and simple
        /// value types.
        /// </summary>
        private sealed class InformationsEchoueesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Tries the assembly-qualified name first, then the bare type name, without
                // throwing when neither resolves.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null)
                    type = Type.GetType(typeName, false);
                // Allowed: the list or array of InformationEchouee, any subtype of it, any type in
                // its namespace, primitives, enums, string, DateTime and decimal.
                if (type != null && (type == typeof(List<InformationEchouee>) || type == typeof(InformationEchouee[])
                    || typeof(InformationEchouee).IsAssignableFrom(type) || type.Namespace == typeof(InformationEchouee).Namespace
                    || type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal)))
                    return type;
                // Any other or unresolved type aborts the whole deserialization with this
                // exception.
                throw new SerializationException("Type non autorisé : " + typeName);
            }
        }
        #endregion

        #region Classement
        /// <summary>
        /// Receives the downloaded ranking, or null when the request or parsing fails.
        /// </summary>
        public delegate void CallBackClassement(OnlineStanding classement);
        /// <summary>
        /// Requests the user's ranking asynchronously; when the connection or login checks fail,
        /// nothing is sent or queued and the callback is not called.
        /// </summary>
        public static void GetClassement(CallBackClassement callback)
        {
            try
            {
                _callBackClassement = callback;
                

                if (ConnexionInternet_SVC.VerifierConnexion("http://www.hoopsgame.example") && IsConnected && _user != null)
                {
                    string url = _urlAPI + "ranking/?id=" + _user.id + "&token=" + _user.token +"&v="+Options_CONSTANTES.vjeu;

                    AppelerLeServeur(url, TYPE_REQUETE.GET_RANKING);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GetClassement"));
            }
        }

        /// <summary>
        /// Parses the ranking answer and always calls the stored callback, passing null unless
        /// result is 1 and datas is present.
        /// </summary>
        private static void FinGetClassement(string retour_requete)
        {
            OnlineStanding classement = null;
            try
            {
                if (retour_requete == null || retour_requete.Length == 0)
                    classement = null;
                else
                {
                    // Rankings use ServeurAnswerStandings rather than ServeurAnswer, because the
                    // payload sits in datas.
                    ServeurAnswerStandings answer = serializer.Deserialize<ServeurAnswerStandings>(retour_requete);
                    if (answer != null && answer.result == 1 && answer.datas!=null)
                    {
                        classement = answer.datas;
                    }

                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FinGetClassement"));
            }
            if (_callBackClassement != null)
                _callBackClassement(classement);
        }

        /// <summary>
        /// Builds a web link to the ranking page with the user's id and token; with is_national
        /// true it uses page_country and adds countryr=1, so page 3 and page_country 7 give pager=7
        /// for the national view.
        /// </summary>
        public static string GetLinkClassement(OnlineStanding classement,bool is_national)
        {
            // Not logged in gives an empty string instead of a link.
            if (_user == null || !IsConnected)
                return string.Empty;
            else
                return "http://www.hoopsgame.example/getBPM.php?type=rank&lang=FR&v="+Options_CONSTANTES.vjeu+"&idr=" + _user.id + "&tokenr=" + _user.token + "&pager="+(is_national?classement.page_country:classement.page) + (is_national ? "&countryr=1":"")+"&v=" +Options_CONSTANTES.vjeu;
        }
        #endregion

        #region faire appel au serveur online
        /// <summary>
        /// Entry point for requests whose result is delivered only through the stored callbacks and
        /// state updates of the Fin* handlers.
        /// </summary>
        private static void AppelerLeServeur(string url,  TYPE_REQUETE type)
        {
            try
            {
                try
                {
                }
                catch (WebException e)
                {
                    using (StreamReader stream = new StreamReader(e.Response.GetResponseStream()))
                    {
                        string responseFromServer = stream.ReadToEnd();
                    }

                    // Passing null sends each Fin* handler down its empty-answer path, so a login,
                    // registration or reset callback receives UNKNOWN_ERROR and a ranking callback
                    // receives null.
                    switch (type)
                    {
                        case TYPE_REQUETE.CONNEXION:
                            FinRequeteConnexion(null);
                            break;
                        case TYPE_REQUETE.INSCRIPTION:
                            FinRequeteInscription(null);
                            break;
                        case TYPE_REQUETE.RESET_PASS:
                            FinRequeteResetPass(null);
                            break;
                        case TYPE_REQUETE.CREER_PARTIE:
                            FinCreationPartie(null);
                            break;
                        case TYPE_REQUETE.AJOUT_RESULTAT_MATCH:
                            FinAjoutResultatMatch(null);
                            break;
                        case TYPE_REQUETE.FIN_SESSION:
                            FinTerminerSession(null);
                            break;
                        case TYPE_REQUETE.AJOUT_TROPHEE:
                            FinAjoutTrophee(null);
                            break;
                        case TYPE_REQUETE.AJOUT_SUCCES:
                            FinAjoutSucces(null);
                            break;
                        case TYPE_REQUETE.CHARGER_PARTIE:
                            FinChargerPartie(null);
                            break;
                        case TYPE_REQUETE.GET_RANKING:
                            FinGetClassement(null);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AppelerLeServeur") + " > " + e.Message);
            }
        }

        /// <summary>
        /// Performs a blocking HTTP GET and returns the body decoded with Encoding.Default rather
        /// than any charset the response declares; HTTP errors surface as WebException to the
        /// caller.
        /// </summary>
        public static string ReadHTMLPage(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                using (Stream stream = response.GetResponseStream())
                {
                    StreamReader reader = new StreamReader(stream, System.Text.Encoding.Default);
                    return reader.ReadToEnd();
                }
            }
        }

        private static string ReadStreamFromResponse(WebResponse response, OnlineStandings_SVC.TYPE_REQUETE type)
        {
            try
            {
                using (Stream stream = response.GetResponseStream())
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        string strsb = sr.ReadToEnd();
                        switch (type)
                        {
                            case TYPE_REQUETE.CONNEXION:
                                FinRequeteConnexion(strsb);
                                break;
                            case TYPE_REQUETE.INSCRIPTION:
                                FinRequeteInscription(strsb);
                                break;
                            case TYPE_REQUETE.RESET_PASS:
                                FinRequeteResetPass(strsb);
                                break;
                            case TYPE_REQUETE.CREER_PARTIE:
                                FinCreationPartie(strsb);
                                break;
                            case TYPE_REQUETE.AJOUT_RESULTAT_MATCH:
                                FinAjoutResultatMatch(strsb);
                                break;
                            case TYPE_REQUETE.FIN_SESSION:
                                FinTerminerSession(strsb);
                                break;
                            case TYPE_REQUETE.AJOUT_TROPHEE:
                                FinAjoutTrophee(strsb);
                                break;
                            case TYPE_REQUETE.AJOUT_SUCCES:
                                FinAjoutSucces(strsb);
                                break;
                            case TYPE_REQUETE.CHARGER_PARTIE:
                                FinChargerPartie(strsb);
                                break;
                            case TYPE_REQUETE.GET_RANKING:
                                FinGetClassement(strsb);
                                break;
                        }
                        return strsb;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ReadStreamFromResponse"));
                return null;
            }
        }

        /// <summary>
        /// Synchronous request: fetches the page, runs the matching Fin* handler on the body, and
        /// returns the raw text, or an empty string when the request fails.
        /// </summary>
        private static string AppelerLeServeurNonAsync(string url,  TYPE_REQUETE type)
        {
            string retour = "";
            try
            {
                try
                {
                    retour= ReadHTMLPage(url);
                    // The handler runs before this method returns, so state such as IsConnected or
                    // _currentPartie is already updated for the caller.
                    switch (type)
                    {
                        case TYPE_REQUETE.CONNEXION:
                            FinRequeteConnexion(retour);
                            break;
                        case TYPE_REQUETE.INSCRIPTION:
                            FinRequeteInscription(retour);
                            break;
                        case TYPE_REQUETE.RESET_PASS:
                            FinRequeteResetPass(retour);
                            break;
                        case TYPE_REQUETE.CREER_PARTIE:
                            FinCreationPartie(retour);
                            break;
                        case TYPE_REQUETE.AJOUT_RESULTAT_MATCH:
                            FinAjoutResultatMatch(retour);
                            break;
                        case TYPE_REQUETE.FIN_SESSION:
                            FinTerminerSession(retour);
                            break;
                        case TYPE_REQUETE.AJOUT_TROPHEE:
                            FinAjoutTrophee(retour);
                            break;
                        case TYPE_REQUETE.AJOUT_SUCCES:
                            FinAjoutSucces(retour);
                            break;
                        case TYPE_REQUETE.CHARGER_PARTIE:
                            FinChargerPartie(retour);
                            break;
                        case TYPE_REQUETE.GET_RANKING:
                            FinGetClassement(retour);
                            break;
                    }
                }
                catch (WebException e)
                {
                    // Response is null when no HTTP reply arrived, as with a failed name lookup or
                    // a timeout.
                    if (e.Response != null)
                    {
                        using (StreamReader stream = new StreamReader(e.Response.GetResponseStream()))
                        {
                            string responseFromServer = stream.ReadToEnd();
                        }
                    }

                    // Failed requests still reach their handler with null, so stored callbacks
                    // fire with an error result instead of never returning.
                    switch (type)
                    {
                        case TYPE_REQUETE.CONNEXION:
                            FinRequeteConnexion(null);
                            break;
                        case TYPE_REQUETE.INSCRIPTION:
                            FinRequeteInscription(null);
                            break;
                        case TYPE_REQUETE.RESET_PASS:
                            FinRequeteResetPass(null);
                            break;
                        case TYPE_REQUETE.CREER_PARTIE:
                            FinCreationPartie(null);
                            break;
                        case TYPE_REQUETE.AJOUT_RESULTAT_MATCH:
                            FinAjoutResultatMatch(null);
                            break;
                        case TYPE_REQUETE.FIN_SESSION:
                            FinTerminerSession(null);
                            break;
                        case TYPE_REQUETE.AJOUT_TROPHEE:
                            FinAjoutTrophee(null);
                            break;
                        case TYPE_REQUETE.AJOUT_SUCCES:
                            FinAjoutSucces(null);
                            break;
                        case TYPE_REQUETE.CHARGER_PARTIE:
                            FinChargerPartie(null);
                            break;
                        case TYPE_REQUETE.GET_RANKING:
                            FinGetClassement(null);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions other than WebException, such as a malformed URL, are only logged: no
                // handler runs, no callback fires, and the empty string is returned.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AppelerLeServeurNonAsync") + " > " + e.Message);
            }
            return retour;
        }
        #endregion
        #region Getters & Setters

        /// <summary>
        /// Null until a login succeeds; ResetPassword and a failed later login do not clear it.
        /// </summary>
        public static UserOnlineStanding GetUser()
        {
            return _user;
        }
        #endregion
    }
}
