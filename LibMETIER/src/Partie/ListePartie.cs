/*
 * Display entry for one partie with its name, coach, team, formatted date, summary text and team
 * id, implementing INotifyPropertyChanged. Values are fixed at construction: the date is turned
 * into text and Infos is composed once from the coach and team names.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace LibMETIER.Partie
{
    public class ListePartie : INotifyPropertyChanged
    {
        private string _nomPartie;
        private string _nomCoach;
        private string _nomEquipe;
        private string _infos;
        private string _datePartie;
        private int _id_equipe;

        public ListePartie(string anomPartie, string anomCoach, string anomEquipe, DateTime adatePartie, int id_equipe, string str)
        {
            _nomPartie = anomPartie;
            _nomEquipe = anomEquipe;
            _nomCoach = anomCoach;
            // The "d" short-date pattern of the current culture is applied once, so the text does
            // not follow a later culture change.
            _datePartie = adatePartie.ToString("d", CultureInfo.CurrentCulture);
            // Reads NomCoach, which is already set above; coach A and team B give "A (B) " with a
            // trailing space. Infos is not rebuilt when NomCoach or NomEquipe change later.
            _infos = NomCoach + " (" + _nomEquipe + ") ";
            _id_equipe = id_equipe;
        }

        public int IdEquipe
        {
            get
            {
                return _id_equipe;
            }
            set
            {
                _id_equipe = value;
            }
        }

        public string nomPartie
        {
            get
            {
                return _nomPartie;
            }
            set
            {
                _nomPartie = value;
                // Only this setter raises PropertyChanged, and the other setters notify no one.
                // The null-conditional call does nothing when no handler is attached.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("nomPartie"));
            }
        }

        public string NomCoach
        {
            get
            {
                return _nomCoach;
            }
            set
            {
                _nomCoach = value;
            }
        }

        public string NomEquipe
        {
            get
            {
                return _nomEquipe;
            }
            set
            {
                _nomEquipe = value;
            }
        }

        public string datePartie
        {
            get
            {
                return _datePartie;
            }
            set
            {
                _datePartie = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Infos
        {
            get
            {
                return _infos;
            }
            set
            {
                _infos = value;
            }
        }
    }
}
