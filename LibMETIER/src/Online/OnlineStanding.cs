/*
 * Plain data types with public auto-properties and no logic. ServeurAnswer carries a result, a
 * code, a message, the user, session and partie objects and an errors array, and
 * ServeurAnswerStandings adds an OnlineStanding. OnlineStanding holds positions, pages, counters
 * and a list of OnlineStandingBackup snapshots, which repeat the counters with a date string and a
 * ranking but have no page fields.
 */
using System.Collections.Generic;

namespace LibMETIER.Online
{

    public class OnlineStanding
    {
        public int position { get; set; }
        public int page { get; set; }
        public int position_country { get; set; }
        public int page_country { get; set; }
        public int nb_sessions { get; set; }
        public int nb_trophy_1 { get; set; }
        public int nb_trophy_2 { get; set; }
        public int nb_trophy_3 { get; set; }
        public int nb_victoire { get; set; }
        public int nb_victoire_simule { get; set; }
        public int nb_defaite { get; set; }
        public int nb_success { get; set; }
        /// <summary>
        /// Not initialised, so backup is null until something assigns it; readers must check before
        /// iterating.
        /// </summary>
        public List<OnlineStandingBackup> backup { get; set; }
    }
    public class OnlineStandingBackup
    {
        public string date { get; set; }
        public int ranking { get; set; }
        public int position { get; set; }
        public int position_country { get; set; }
        public int nb_sessions { get; set; }
        public int nb_success { get; set; }
        public int nb_trophy_1 { get; set; }
        public int nb_trophy_2 { get; set; }
        public int nb_trophy_3 { get; set; }
        public int nb_victoire { get; set; }
        public int nb_victoire_simule { get; set; }
        public int nb_defaite { get; set; }
    }
    public class ServerAnswerError
    {
        public string code { get; set; }
        public string msg { get; set; }
    }
    public class ServerPartie
    {
        public int id { get; set; }
    }
    public class ServerSession
    {
        public int result { get; set; }
        public string code { get; set; }
        public string msg { get; set; }
    }
    public class ServeurAnswer
    {
        public int result { get; set; }
        public UserOnlineStanding user { get; set; }
        public string code { get; set; }
        public string msg { get; set; }
        /// <summary>
        /// Like every reference property here, errors, session, partie and user default to null
        /// when not set.
        /// </summary>
        public ServerAnswerError[] errors { get; set; }
        public ServerSession session { get; set; }
        public ServerPartie partie { get; set; }
    }

    /// <summary>
    /// Inherits all the answer fields, so a standings reply exposes result, code and msg alongside
    /// datas.
    /// </summary>
    public class ServeurAnswerStandings : ServeurAnswer
    {
        public OnlineStanding datas { get; set; }
    }

    public class UserOnlineStanding
    {
        public int id { get; set; }
        public string pseudo { get; set; }
        public int country { get; set; }
        public string token { get; set; }
        public string avatar { get; set; }
    }

}
