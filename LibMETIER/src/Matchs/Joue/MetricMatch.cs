/*
 * Accumulates the seconds a match spends at each speed and in each display mode, plus a count of
 * simulated quarters. Each change method is called with the mode being left. It stamps the current
 * time and adds the time since its previous stamp to that mode's total. The totals are exposed
 * through read/write properties.
 */
using System;

namespace LibMETIER.Matchs.Joue
{
    public class MetricMatch
    {
        /// <summary>
        /// Seconds accumulated per display mode and per speed; only the two change methods add to
        /// them.
        /// </summary>
        private int _time3D;
        private int _time2D;
        private int _timeX1;
        private int _timeX2;
        private int _timeX4;
        private int _timePause;
        private int _nbQuarterSimulated;
        /// <summary>
        /// Stamp of the last change, starting at 0; while it is 0 a call only records the time and
        /// credits nothing.
        /// </summary>
        private int _timestampDernierChangementVitesse;
        private int _timestampDernierChangementAffichage;

        public MetricMatch()
        {
            _nbQuarterSimulated = 0;
            _time2D = 0;
            _time3D = 0;
            _timePause = 0;
            _timeX1 = 0;
            _timeX2 = 0;
            _timeX4 = 0;
            _timestampDernierChangementAffichage = 0;
            _timestampDernierChangementVitesse = 0;
        }

        /// <summary>
        /// Passing true sets the count to 100 instead of counting; otherwise each call adds one
        /// quarter.
        /// </summary>
        public void SimulerLeResteDuQT(Boolean match_entier = false)
        {
            if (match_entier) _nbQuarterSimulated = 100;
            else _nbQuarterSimulated++;
        }
        public void ChangementDeVitesse(int ancienne_vitesse)
        {
            try
            {
                // The previous stamp is kept before overwriting it, so the difference measures
                // exactly the time spent at ancienne_vitesse.
                int MomentDuLastChangement = _timestampDernierChangementVitesse;
                _timestampDernierChangementVitesse = Dates.DateMetier.RechercherNombreSecondesDansLaDate(DateTime.Now);
                if(MomentDuLastChangement > 0)
                {
                    int tempsTmp = _timestampDernierChangementVitesse - MomentDuLastChangement;
                    // Only 0, 1, 2 and 4 are counted. For example, stamps 100 then 160 with
                    // ancienne_vitesse 2 add 60 to _timeX2. Any other value is dropped, yet the
                    // stamp still moves on.
                    switch(ancienne_vitesse)
                    {
                        case 0:
                            _timePause += tempsTmp;
                            break;
                        case 1:
                            _timeX1 += tempsTmp;
                            break;
                        case 2:
                            _timeX2 += tempsTmp;
                            break;
                        case 4:
                            _timeX4 += tempsTmp;
                            break;
                    }
                }
            }
            catch(Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        public void ChangementDAffichage(int ancien_mode)
        {
            try
            {
                int MomentDuLastChangement = _timestampDernierChangementAffichage;
                _timestampDernierChangementAffichage = Dates.DateMetier.RechercherNombreSecondesDansLaDate(DateTime.Now);
                if (MomentDuLastChangement > 0)
                {
                    int tempsTmp = _timestampDernierChangementAffichage - MomentDuLastChangement;
                    // Mode 0 adds to the 2D total and mode 1 to the 3D total; any other mode is
                    // dropped, but the stamp is still updated.
                    switch (ancien_mode)
                    {
                        case 0:
                            _time2D += tempsTmp;
                            break;
                        case 1:
                            _time3D += tempsTmp;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, this.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// These setters overwrite totals directly, without touching the change stamps.
        /// </summary>
        public int Time3D
        {
            get
            {
                return _time3D;
            }

            set
            {
                _time3D = value;
            }
        }

        public int Time2D
        {
            get
            {
                return _time2D;
            }

            set
            {
                _time2D = value;
            }
        }

        public int TimeX1
        {
            get
            {
                return _timeX1;
            }

            set
            {
                _timeX1 = value;
            }
        }

        public int TimeX2
        {
            get
            {
                return _timeX2;
            }

            set
            {
                _timeX2 = value;
            }
        }

        public int TimeX4
        {
            get
            {
                return _timeX4;
            }

            set
            {
                _timeX4 = value;
            }
        }

        public int TimePause
        {
            get
            {
                return _timePause;
            }

            set
            {
                _timePause = value;
            }
        }

        public int NbQuarterSimulated
        {
            get
            {
                return _nbQuarterSimulated;
            }

            set
            {
                _nbQuarterSimulated = value;
            }
        }
    }
}
